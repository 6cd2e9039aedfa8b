/*
 * Pairs a connection string with a database type number for the query helpers; they default to
 * empty and 0.
 */
namespace jslibrary
{
	/// <summary>
	/// 查询所用的数据库：连接字符串与数据库类型（0 Access 1 SQLServer 2 MySQL）
	/// </summary>
	public class QueryRecordPara
	{
		private string mConnectionString = "";
		private int mDBType = 0;

		public string ConnectionString
		{
			get { return mConnectionString; }
			set { mConnectionString = value; }
		}

		public int DBType
		{
			get { return mDBType; }
			set { mDBType = value; }
		}
	}
}
