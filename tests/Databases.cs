using System;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BackEnd.Tests
{
	/// <summary>
	/// The test databases, one a type code, each made afresh from its schema file under schema/.
	/// </summary>
	public static class Databases
	{
		public static readonly string Root = FindRoot();

		private static string FindRoot()
		{
			string dir = AppDomain.CurrentDomain.BaseDirectory;
			while (!Directory.Exists(Path.Combine(dir, "schema")))
			{
				dir = Path.GetDirectoryName(dir.TrimEnd('/', '\\'));
			}
			return dir;
		}

		/// <summary>
		/// The Access database file.
		/// </summary>
		public static readonly string AccessFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "jstest.mdb");

		public static string ConnectionString(int dbType)
		{
			switch (dbType)
			{
				case 0:
					return "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + AccessFile;
				case 1:
					return Setting("SQLSERVER_CONNECTION_STRING");
				case 2:
					return Setting("MYSQL_CONNECTION_STRING");
			}
			throw new ArgumentException("no test database for type " + dbType);
		}

		private static string Setting(string name)
		{
			string value = Environment.GetEnvironmentVariable(name);
			if (string.IsNullOrEmpty(value))
			{
				throw new InvalidOperationException(name + " is not set: run the tests with the README's test command");
			}
			return value;
		}

		/// <summary>
		/// Creates the schema's tables anew, empty, and gives the connection string.
		/// </summary>
		public static string Fresh(int dbType)
		{
			string conn = ConnectionString(dbType);
			if (dbType == 0)
			{
				// The Access back end keeps one shared connection: close it before the file goes.
				jsdataoperate.MainClass.CloseConnection(0);
				File.Delete(AccessFile);
			}
			string[] files = { "access.sql", "sqlserver.sql", "mysql.sql" };
			string sql = File.ReadAllText(Path.Combine(Root, "schema", files[dbType]));
			jsdataoperate.MainClass.ExcuteSQL(conn, dbType, sql);
			return conn;
		}

		/// <summary>
		/// A new empty folder under the test's base directory.
		/// </summary>
		public static string NewFolder(string name)
		{
			string dir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, name);
			if (Directory.Exists(dir))
			{
				Directory.Delete(dir, true);
			}
			Directory.CreateDirectory(dir);
			return dir;
		}
	}
}
