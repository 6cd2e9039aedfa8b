// Stand-in for OLE DB with the Access engine (Jet/ACE), which these machines lack: Mono's System.Data.OleDb
// throws NotImplementedException. Compiled into jsaccessobject alone, its internal types take the place of
// System.Data's there. The database is an SQLite file (through Mono.Data.Sqlite), named by the connection
// string's Data Source. Of the Access SQL, only what SQLite lacks is turned into SQLite's (../SqliteDialect.cs):
// "Select Top N ..." and a "COUNTER PRIMARY KEY" column. Only the members that jsaccessobject calls are here.
using System.Data.Common;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
	internal enum OleDbType
	{
		Binary
	}

	internal static class OleDbSchemaGuid
	{
		public static readonly Guid Tables = new Guid("c8b52229-5cf3-11ce-ade5-00aa0044773d");
	}

	internal class OleDbConnection : IDisposable
	{
		internal SqliteConnection Inner;

		public OleDbConnection(string connectionString)
		{
			DbConnectionStringBuilder builder = new DbConnectionStringBuilder();
			builder.ConnectionString = connectionString;
			Inner = new SqliteConnection("Data Source=" + builder["Data Source"]);
		}

		public void Open()
		{
			Inner.Open();
		}

		public ConnectionState State
		{
			get { return Inner.State; }
		}

		public void Close()
		{
			Inner.Close();
		}

		public void Dispose()
		{
			Inner.Dispose();
		}

		public OleDbCommand CreateCommand()
		{
			return new OleDbCommand("", this);
		}

		/// <summary>
		/// The user tables, as rows of TABLE_NAME (the Tables schema is the only one asked for).
		/// </summary>
		public DataTable GetOleDbSchemaTable(Guid schema, object[] restrictions)
		{
			DataTable t = new DataTable("Tables");
			using (SqliteCommand cmd = new SqliteCommand("select name as TABLE_NAME from sqlite_master where type='table' and name not like 'sqlite_%' order by name", Inner))
			using (SqliteDataReader reader = cmd.ExecuteReader())
			{
				t.Load(reader);
			}
			return t;
		}
	}

	internal class OleDbCommand : IDisposable
	{
		private static readonly Regex Counter = new Regex(@"\bCOUNTER\s+PRIMARY\s+KEY\b", RegexOptions.IgnoreCase);
		internal SqliteCommand Inner;
		private OleDbParameterCollection mParameters;

		public OleDbCommand(string commandText, OleDbConnection connection)
		{
			Inner = new SqliteCommand(connection.Inner);
			mParameters = new OleDbParameterCollection(Inner);
			CommandText = commandText;
		}

		public string CommandText
		{
			get { return Inner.CommandText; }
			set
			{
				Inner.CommandText = SqliteDialect.ToSqlite(value, Counter);
			}
		}

		public int CommandTimeout
		{
			get { return Inner.CommandTimeout; }
			set { Inner.CommandTimeout = value; }
		}

		public CommandType CommandType
		{
			get { return Inner.CommandType; }
			set { Inner.CommandType = value; }
		}

		public OleDbParameterCollection Parameters
		{
			get { return mParameters; }
		}

		public int ExecuteNonQuery()
		{
			return Inner.ExecuteNonQuery();
		}

		public OleDbDataReader ExecuteReader()
		{
			return new OleDbDataReader(Inner.ExecuteReader());
		}

		public void Dispose()
		{
			Inner.Dispose();
		}
	}

	internal class OleDbParameter
	{
		internal string Name;
		internal object Value;

		public OleDbParameter(string name, OleDbType type, int size, ParameterDirection direction, bool isNullable, byte precision, byte scale, string srcColumn, DataRowVersion srcVersion, object value)
		{
			Name = name;
			Value = value;
		}
	}

	internal class OleDbParameterCollection
	{
		private SqliteCommand mCommand;

		internal OleDbParameterCollection(SqliteCommand command)
		{
			mCommand = command;
		}

		public void Add(OleDbParameter parameter)
		{
			mCommand.Parameters.AddWithValue(parameter.Name, parameter.Value);
		}
	}

	internal class OleDbDataReader : IDisposable
	{
		private SqliteDataReader mInner;

		internal OleDbDataReader(SqliteDataReader inner)
		{
			mInner = inner;
		}

		public bool HasRows
		{
			get { return mInner.HasRows; }
		}

		public object this[int i]
		{
			get { return mInner[i]; }
		}

		public object this[string name]
		{
			get { return mInner[name]; }
		}

		public bool Read()
		{
			return mInner.Read();
		}

		public long GetBytes(int i, long fieldOffset, byte[] buffer, int bufferOffset, int length)
		{
			return mInner.GetBytes(i, fieldOffset, buffer, bufferOffset, length);
		}

		public void Close()
		{
			mInner.Close();
		}

		public void Dispose()
		{
			mInner.Dispose();
		}
	}

	internal class OleDbDataAdapter : IDisposable
	{
		private SqliteDataAdapter mInner;

		public OleDbDataAdapter(OleDbCommand command)
		{
			mInner = new SqliteDataAdapter(command.Inner);
		}

		public OleDbDataAdapter(string commandText, OleDbConnection connection) : this(new OleDbCommand(commandText, connection))
		{
		}

		public int Fill(DataSet dataSet)
		{
			return mInner.Fill(dataSet);
		}

		public int Fill(DataSet dataSet, string srcTable)
		{
			return mInner.Fill(dataSet, srcTable);
		}

		public void Dispose()
		{
			mInner.Dispose();
		}
	}
}
