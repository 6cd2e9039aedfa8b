using System;

namespace example
{
	/// <summary>
	/// Records a call-in, reads it back and prints it, then opens the product manager on the same database.
	/// Usage: example.exe &lt;database type: 0 Access, 1 SQL Server, 2 MySQL&gt; &lt;connection string&gt;
	/// </summary>
	public class Program
	{
		[STAThread]
		public static void Main(string[] args)
		{
			int dbType = int.Parse(args[0]);
			string conn = args[1];

			jscallin.callin call = new jscallin.callin();
			call.callin_datetime = string.Format("{0:yyyy-MM-dd HH:mm:ss}", DateTime.Now);
			call.callin_phone = "13800000000";
			call.callin_ch = 1;
			call.callin_recordno = "example-" + DateTime.Now.Ticks;
			jscallin.callinfactory.InsertCallInRecord(call, conn, dbType);
			long id;
			long.TryParse(jsdataoperate.MainClass.GetFieldValue(conn, dbType, "select max(callin_id) as id from callin", "id"), out id);

			jscallin.callin read = jscallin.callinfactory.GetCallInObject(id, conn, dbType);
			if (read == null)
			{
				Console.WriteLine("no call-in was recorded: see errorlog\\errorLog.txt");
				return;
			}
			Console.WriteLine("call-in " + read.callin_id + ": " + read.callin_datetime + " from " + read.callin_phone + " on channel " + read.callin_ch + ", recording " + read.callin_recordno);

			jslibrary.QueryRecordPara qrp = new jslibrary.QueryRecordPara();
			qrp.ConnectionString = conn;
			qrp.DBType = dbType;
			talrevan.MainClass.ShowProductManager(qrp);
		}
	}
}
