/*
 * Runs SQL against an OLE DB database through one shared connection and hands back rows, tables,
 * counts, single values or binary data. Instance lazily creates one shared object, and the `_Conn`
 * field on it is reused by every method that runs SQL. Each such method reopens the connection
 * from its own connection string when the field is null or not open, so that string only takes
 * effect on the first call or after a close or failed open. Each of those methods catches its own
 * exceptions, passes a context string to brarilia.MainClass.RecordErrlog and returns a fallback
 * such as 0, an empty string or null. Several methods build SQL by concatenating table, field and
 * filter text supplied by the caller. Some methods also tie rows to files on disk: GetRecordTable
 * copies an 18-column result into a typed table, and DeleteRecordTableData removes files after
 * deleting their rows.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.IO;
using jslibrary;
using brarilia;

namespace jsaccessobject
{
	/// <summary>
	/// Every method that runs SQL reads and replaces the single `_Conn` field, so callers that go
	/// through Instance all share one connection; the public constructor still allows separate
	/// objects, each with its own connection.
	/// </summary>
	public class MainClass
	{
		/// <summary>
		/// 该处为record表字段的数组位置声明begin
		/// </summary>
		private const int Col_ID = 0;
		/// <summary>
		/// GetRecordTable uses these positions twice: as the reader ordinal and as the index of the
		/// DataTable column. The query passed to it must return its columns in exactly this order,
		/// and Col_ID (0) and Col_Filename (17) bound its copy loop.
		/// </summary>
		private const int Col_NO = 1;
		private const int Col_ChannelID = 2;
		private const int Col_ChannelNumber = 3;
		private const int Col_Direction = 4;
		private const int Col_RecordStartTime = 5;
		private const int Col_RecordEndTime = 6;
		private const int Col_RecordDuration = 7;
		private const int Col_CallerID = 8;
		private const int Col_CalledID = 9;
		private const int Col_Ext = 10;
		private const int Col_User = 11;
		private const int Col_Dept = 12;
		private const int Col_TRK = 13;
		private const int Col_RingCount = 14;
		private const int Col_CompanyID = 15;
		private const int Col_LinkmanID = 16;
		private const int Col_Filename = 17;
		/// <summary>
		/// 该处为record表字段的数组位置声明end
		/// </summary>

		private static MainClass _Instance;
		/// <summary>
		/// Replaced whenever it is null or its State is not Open; OpenConnection and
		/// CloseConnection set it to null, which makes the next query method open a fresh
		/// connection.
		/// </summary>
		private OleDbConnection _Conn;

		public MainClass()
		{
		}

		/// <summary>
		/// The first call creates the object and later calls return that same object, so every
		/// caller shares its connection.
		/// </summary>
		public static MainClass Instance()
		{
			if ( _Instance == null )
			{
				_Instance = new MainClass();
			}
			return _Instance;
		}
		
		/// <summary>
		/// On failure the field is set back to null and the message goes to the console, not to the
		/// error log. A later query method then retries with the connection string it was given.
		/// </summary>
		public void OpenConnection(string ConnectionString)
		{
			try
			{
				_Conn = new OleDbConnection( ConnectionString );
				_Conn.Open();
			}
			catch(Exception ex)
			{
				_Conn = null;
				Console.WriteLine(ex.Message);
			}
		}
		
		/// <summary>
		/// The finally block clears the field even when Close or Dispose throws, so the next query
		/// method always builds a new connection.
		/// </summary>
		public void CloseConnection()
		{
			try
			{
				if ( _Conn!=null )
				{
					_Conn.Close();
					_Conn.Dispose();
				}
			}
			catch(Exception ex)
			{
				Console.WriteLine(ex.Message.Trim());
			}
			finally
			{
				_Conn = null;
			}
		}

		/// <summary>
		/// Returns ExecuteNonQuery's affected-row count, or 0 on any failure. The block counter
		/// records how far execution got and is logged as "SQL:block". For example, a failed Open
		/// logs ":0" and a failed statement logs ":3".
		/// </summary>
		public int ExcuteSQL(string ConnectionString,string strSQL)
		{
			OleDbCommand cmd = null;
			int rows = 0;
			int block = 0;
			try
			{
				if ( _Conn == null || _Conn.State != ConnectionState.Open )
				{
					_Conn = new OleDbConnection( ConnectionString );
					_Conn.Open();
				}
				
				// A blank or whitespace-only statement returns 1 without running anything, which
				// looks the same as a one-row success. A null strSQL throws on Trim and is logged
				// with block 1.
				block = 1;
				if(strSQL.Trim() == "")
					return 1;

				cmd = _Conn.CreateCommand();
				block = 2;
				cmd.CommandText = strSQL;
				block = 3;
				// Runs only after the connection is known to be open and the text is non-blank;
				// when the statement affects no rows, 0 is returned, which matches the failure
				// value.
				rows = cmd.ExecuteNonQuery();
			}
			catch(Exception ex)
			{
				brarilia.MainClass.RecordErrlog(ex.Message,"jsaccessobject","ExcuteSQL",strSQL+":"+block.ToString());
			}
			return rows;
		}

		/// <summary>
		/// Same flow as the two-argument overload, but the timeout is applied to the command before
		/// its text is set. A negative timeout makes the CommandTimeout setter throw, which is
		/// logged with block 1.
		/// </summary>
		public int ExcuteSQL(string ConnectionString,string strSQL, int timeout )
		{
			OleDbCommand cmd = null;
			int rows = 0;
			int block = 0;
			try
			{
				if ( _Conn == null || _Conn.State != ConnectionState.Open )
				{
					_Conn = new OleDbConnection( ConnectionString );
					_Conn.Open();
				}
				
				block = 1;
				if(strSQL.Trim() == "")
					return 1;

				cmd = _Conn.CreateCommand();
				cmd.CommandTimeout = timeout;
				block = 2;
				cmd.CommandText = strSQL;
				block = 3;
				rows = cmd.ExecuteNonQuery();
			}
			catch(Exception ex)
			{
				brarilia.MainClass.RecordErrlog(ex.Message,"jsaccessobject","ExcuteSQL",strSQL+":"+block.ToString());
			}
			return rows;
		}

		/// <summary>
		/// The cause text is used only on failure, where it is appended after a ";" to the logged
		/// context, e.g. "delete from t:3;cleanup".
		/// </summary>
		public int ExcuteSQL(string ConnectionString,string strSQL,string cause)
		{
			OleDbCommand cmd = null;
			int rows = 0;
			int block = 0;
			try
			{
				if ( _Conn == null || _Conn.State != ConnectionState.Open )
				{
					_Conn = new OleDbConnection( ConnectionString );
					_Conn.Open();
				}
				
				block = 1;
				if(strSQL.Trim() == "")
					return 1;

				cmd = _Conn.CreateCommand();
				block = 2;
				cmd.CommandText = strSQL;
				block = 3;
				rows = cmd.ExecuteNonQuery();
			}
			catch(Exception ex)
			{
				brarilia.MainClass.RecordErrlog(ex.Message,"jsaccessobject","ExcuteSQL",strSQL+":"+block.ToString()+";"+cause);
			}
			return rows;
		}

		/// <summary>
		/// Combines the cause suffix in the log with a command timeout, and keeps the same
		/// 1-for-blank and 0-for-failure return values.
		/// </summary>
		public int ExcuteSQL(string ConnectionString,string strSQL,string cause, int timeout)
		{
			OleDbCommand cmd = null;
			int rows = 0;
			int block = 0;
			try
			{
				if ( _Conn == null || _Conn.State != ConnectionState.Open )
				{
					_Conn = new OleDbConnection( ConnectionString );
					_Conn.Open();
				}
				
				block = 1;
				if(strSQL.Trim() == "")
					return 1;

				cmd = _Conn.CreateCommand();
				cmd.CommandTimeout = timeout;
				block = 2;
				cmd.CommandText = strSQL;
				block = 3;
				rows = cmd.ExecuteNonQuery();
			}
			catch(Exception ex)
			{
				brarilia.MainClass.RecordErrlog(ex.Message,"jsaccessobject","ExcuteSQL",strSQL+":"+block.ToString()+";"+cause);
			}
			return rows;
		}

		/// <summary>
		/// Runs the insert in strSQL and, when it affects at least one row, reads back the largest
		/// IDName value from TableName as a string. The result is the highest matching ID, which is
		/// the new row's ID only when that row holds the largest value. An empty string comes back
		/// when nothing was affected, when the select finds no row, or on failure.
		/// </summary>
		public string AddNewRecordAndReturnIndex(string ConnectionString,string strSQL,string IDName,string TableName,string Filter)
		{
			OleDbCommand cmd = null;
			OleDbDataReader rs=null;
			string strSql = string.Empty;
			string returnValue = string.Empty;
			int block = 0;
			try
			{
				if(_Conn==null || _Conn.State!=ConnectionState.Open)
				{
					_Conn = new OleDbConnection( ConnectionString );
					_Conn.Open();
				}

				block = 1;
				cmd = _Conn.CreateCommand();
				cmd.CommandText = strSQL;
				block = 2;
				if (cmd.ExecuteNonQuery()>0)
				{
					// With IDName "id", TableName "t" and Filter "dept=2", the finished text is
					// "Select Top 1 id From t Where dept=2 Order By id Desc".
					strSql = "Select Top 1 "+IDName+" From "+TableName+"";
					// A blank Filter leaves out the Where clause; a null Filter throws here and is
					// logged with block 2.
					if (Filter.Trim() != "")
					{
						strSql = strSql + " Where "+Filter+"";
					}
					block = 3;
					strSql = strSql + " Order By "+IDName+" Desc";
					cmd = _Conn.CreateCommand();
					block = 4;
					cmd.CommandText = strSql;
					rs = cmd.ExecuteReader();
	                
					block = 5;
					if (rs.HasRows)
					{
						block = 6;
						rs.Read();
						block = 7;
						// Reads the column by IDName, so IDName must be a plain column name that
						// the select returns under that same name.
						returnValue = jslibrary.MainClass.NullToStr(rs[IDName]);
						rs.Close();
					}
				}
			}
			catch(Exception ex)
			{
				// The log context holds both statements separated by "||", then the block number,
				// so it shows whether the insert or the follow-up select failed.
				brarilia.MainClass.RecordErrlog(ex.Message,"jsaccessobject","AddNewRecordAndReturnIndex",strSQL+"||"+strSql+":"+block.ToString());
			}
			finally
			{
				// The reader is disposed on every path. A reader left open on the shared
				// connection would stop the next command on that connection from running.
				if ( rs!=null )
				{
					rs.Dispose();
				}
			}

			return returnValue;
		}

		/// <summary>
		/// Same flow as the five-argument overload, with the timeout applied to both the insert
		/// command and the follow-up select.
		/// </summary>
		public string AddNewRecordAndReturnIndex(string ConnectionString,string strSQL,string IDName,string TableName,string Filter, int timeout)
		{
			OleDbCommand cmd = null;
			OleDbDataReader rs=null;
			string strSql = string.Empty;
			string returnValue = string.Empty;
			int block = 0;
			try
			{
				if(_Conn==null || _Conn.State!=ConnectionState.Open)
				{
					_Conn = new OleDbConnection( ConnectionString );
					_Conn.Open();
				}

				block = 1;
				cmd = _Conn.CreateCommand();
				cmd.CommandText = strSQL;
				cmd.CommandTimeout = timeout;
				block = 2;
				if (cmd.ExecuteNonQuery()>0)
				{
					strSql = "Select Top 1 "+IDName+" From "+TableName+"";
					if (Filter.Trim() != "")
					{
						strSql = strSql + " Where "+Filter+"";
					}
					block = 3;
					strSql = strSql + " Order By "+IDName+" Desc";
					cmd = _Conn.CreateCommand();
					cmd.CommandTimeout = timeout;
					block = 4;
					cmd.CommandText = strSql;
					rs = cmd.ExecuteReader();
	                
					block = 5;
					if (rs.HasRows)
					{
						block = 6;
						rs.Read();
						block = 7;
						returnValue = jslibrary.MainClass.NullToStr(rs[IDName]);
						rs.Close();
					}
				}
			}
			catch(Exception ex)
			{
				brarilia.MainClass.RecordErrlog(ex.Message,"jsaccessobject","AddNewRecordAndReturnIndex",strSQL+"||"+strSql+":"+block.ToString());
			}
			finally
			{
				if ( rs!=null )
				{
					rs.Dispose();
				}
			}

			return returnValue;
		}


		/// <summary>
		/// Fills a new DataSet with the result under the table name dsName. Null comes back only
		/// when the failure comes before the DataSet is created (block 0 or 1). If Fill itself
		/// fails, the empty DataSet created at block 2 is returned.
		/// </summary>
		public DataSet GetDataSet(string ConnectionString,string strSQL,string dsName)
		{
			OleDbDataAdapter adpt = null;
			DataSet ds = null;
			int block = 0;
			try
			{
				if ( _Conn == null || _Conn.State != ConnectionState.Open )
				{
					_Conn = new OleDbConnection( ConnectionString );
					_Conn.Open();
				}
				
				block = 1;
				adpt = new OleDbDataAdapter( strSQL, _Conn);
				block = 2;
				ds = new DataSet();
				// The adapter is given an already open connection, so Fill leaves it open for the
				// next caller.
				adpt.Fill(ds, dsName);
				block = 3;
			}
			catch(Exception ex)
			{
				brarilia.MainClass.RecordErrlog(ex.Message,"jsaccessobject","GetDataSet",strSQL+":"+block);
			}

			return ds;
		}
		
		/// <summary>
		/// The command, including its timeout, is built before block is set to 1. Failures while
		/// creating it are therefore logged with block 0.
		/// </summary>
		public DataSet GetDataSet(string ConnectionString,string strSQL,string dsName, int timeout)
		{
			OleDbDataAdapter adpt = null;
			OleDbCommand cmd = null;
			DataSet ds = null;
			int block = 0;
			try
			{
				if ( _Conn == null || _Conn.State != ConnectionState.Open )
				{
					_Conn = new OleDbConnection( ConnectionString );
					_Conn.Open();
				}

				cmd = _Conn.CreateCommand();
				cmd.CommandTimeout = timeout;
				cmd.CommandText = strSQL;

				block = 1;
				adpt = new OleDbDataAdapter( cmd );
				block = 2;
				ds = new DataSet();
				adpt.Fill(ds, dsName);
				block = 3;
			
				// Only disposed when Fill succeeds; on failure the command object is simply
				// dropped.
				cmd.Dispose();
			}
			catch(Exception ex)
			{
				brarilia.MainClass.RecordErrlog(ex.Message,"jsaccessobject","GetDataSet",strSQL+":"+block);
			}
			return ds;
		}

		/// <summary>
		/// Does no database access: wraps the given table in a view with RowFilter as a filter
		/// expression and Sort as a sort expression, over current rows. An invalid expression is
		/// logged with an empty context, and null is returned. The ref parameter is never
		/// reassigned.
		/// </summary>
		public DataView GetDataView(ref DataTable dt,string RowFilter,string Sort)
		{
			DataView dv = null;
			
			try
			{
				dv = new DataView(dt, RowFilter, Sort, System.Data.DataViewRowState.CurrentRows);
			}
			catch(Exception ex)
			{
				brarilia.MainClass.RecordErrlog(ex.Message,"jsaccessobject","GetDataView","");
			}

			return dv;
		}

		/// <summary>
		/// Fills an unnamed table and builds the view over Tables[0]. Null is returned when the
		/// query, the fill or the filter or sort expression fails.
		/// </summary>
		public DataView GetDataView(string ConnectionString,string strSQL,string RowFilter,string Sort)
		{
			OleDbDataAdapter  adpt = null;
			DataSet  ds = null;
			DataView dv=null;

			try
			{
				if ( _Conn == null || _Conn.State != ConnectionState.Open )
				{
					_Conn = new OleDbConnection( ConnectionString );
					_Conn.Open();
				}
				
				adpt = new OleDbDataAdapter( strSQL, _Conn);
				ds = new DataSet();
				adpt.Fill(ds);
				dv = new DataView(ds.Tables[0],RowFilter,Sort, System.Data.DataViewRowState.CurrentRows);
			}
			catch(Exception ex)
			{
				brarilia.MainClass.RecordErrlog(ex.Message,"jsaccessobject","GetDataView",strSQL);
			}

			return dv;
		}

		/// <summary>
		/// Fills a DataSet under dtName and returns that table by looking it up by the same name,
		/// or null on failure. GetRowsCount relies on this null to report 0.
		/// </summary>
		public DataTable GetDataTable(string ConnectionString,string strSQL,string dtName)
		{
			DataSet ds = null;
			OleDbDataAdapter adpt = null;
			DataTable dt = null;

			try
			{
				if ( _Conn == null || _Conn.State != ConnectionState.Open )
				{
					_Conn = new OleDbConnection( ConnectionString );
					_Conn.Open();
				}

				adpt = new OleDbDataAdapter( strSQL, _Conn);
				ds = new DataSet();
				ds.Tables.Clear();
				adpt.Fill(ds, dtName);
				
				dt = new DataTable();
				// Replaces the freshly created table with the filled one; the returned table is
				// the one from the DataSet's Tables collection.
				dt = ds.Tables[dtName];

				ds.Dispose();
			}
			catch(Exception ex)
			{
				// Failures here are logged under the method name GetDataSet, so log entries from
				// this method carry that label.
				brarilia.MainClass.RecordErrlog(ex.Message,"jsaccessobject","GetDataSet",strSQL);
			}
			finally
			{
				ds = null;
			}

			return dt;
		}
		
		/// <summary>
		/// Same as the three-argument overload, with the timeout set on an explicit command that
		/// the adapter uses; the command is disposed only on success.
		/// </summary>
		public DataTable GetDataTable(string ConnectionString,string strSQL,string dtName, int timeout)
		{
			DataSet ds = null;
			OleDbDataAdapter adpt = null;
			OleDbCommand cmd = null;
			DataTable dt = null;

			try
			{
				if ( _Conn == null || _Conn.State != ConnectionState.Open )
				{
					_Conn = new OleDbConnection( ConnectionString );
					_Conn.Open();
				}

				cmd = _Conn.CreateCommand();
				cmd.CommandText = strSQL;
				cmd.CommandTimeout = timeout;

				adpt = new OleDbDataAdapter( cmd );
				ds = new DataSet();
				ds.Tables.Clear();
				adpt.Fill(ds, dtName);
				
				dt = new DataTable();
				dt = ds.Tables[dtName];

				ds.Dispose();
				cmd.Dispose();
			}
			catch(Exception ex)
			{
				brarilia.MainClass.RecordErrlog(ex.Message,"jsaccessobject","GetDataSet",strSQL);
			}
			finally
			{
				ds = null;
			}

			return dt;
		}

		/// <summary>
		/// Returns the first row of the result, or null when the SQL is blank, the result is empty
		/// or anything fails. A blank statement returns before the connection is touched.
		/// </summary>
		public DataRow GetDataRow(string ConnectionString,string strSQL)
		{
			DataSet ds = null;
			OleDbDataAdapter adpt = null;
			DataRow dr = null;

			try
			{
				if(strSQL.Trim() == "")
					return null;

				if ( _Conn == null || _Conn.State != ConnectionState.Open )
				{
					_Conn = new OleDbConnection( ConnectionString );
					_Conn.Open();
				}

				adpt = new OleDbDataAdapter(strSQL, _Conn);
				ds = new DataSet();
				adpt.Fill(ds);
				// The row stays attached to the DataSet's table, so its columns can be read
				// through the returned row.
				if(ds.Tables[0].Rows.Count>0)
					dr = ds.Tables[0].Rows[0];
			}
			catch(Exception ex)
			{
				brarilia.MainClass.RecordErrlog(ex.Message,"jsaccessobject","GetDataRow",strSQL);
			}

			return dr;
		}
		
		/// <summary>
		/// Same as the two-argument overload, with the timeout set on the command that the adapter
		/// runs.
		/// </summary>
		public DataRow GetDataRow(string ConnectionString,string strSQL,int timeout)
		{
			DataSet ds = null;
			OleDbCommand cmd = null;
			OleDbDataAdapter adpt = null;
			DataRow dr = null;

			try
			{
				if(strSQL.Trim() == "")
					return null;

				if ( _Conn == null || _Conn.State != ConnectionState.Open )
				{
					_Conn = new OleDbConnection( ConnectionString );
					_Conn.Open();
				}

				cmd = _Conn.CreateCommand();
				cmd.CommandTimeout = timeout;
				cmd.CommandText = strSQL;

				adpt = new OleDbDataAdapter(cmd);
				ds = new DataSet();
				adpt.Fill(ds);

				if(ds.Tables[0].Rows.Count>0)
					dr = ds.Tables[0].Rows[0];

				cmd.Dispose();
			}
			catch(Exception ex)
			{
				brarilia.MainClass.RecordErrlog(ex.Message,"jsaccessobject","GetDataRow",strSQL);
			}

			return dr;
		}
		
		/// <summary>
		/// Reads only the first row of the result and returns its FieldName column through
		/// jslibrary.MainClass.NullToStr; an empty result or a failure gives "". Failures are
		/// logged under the label GetDataSet.
		/// </summary>
		public string GetFieldValue(string ConnectionString,string strSQL,string FieldName)
		{
			OleDbCommand cmd = null;
			OleDbDataReader rs=null;
			
			string returnValue="";
			try
			{
				if ( _Conn == null || _Conn.State != ConnectionState.Open )
				{
					_Conn = new OleDbConnection( ConnectionString );
					_Conn.Open();
				}
				
				cmd = _Conn.CreateCommand();
				cmd.CommandText = strSQL;
				// Any further rows are never read; the finally block disposes the reader so that
				// the shared connection is free again.
				rs = cmd.ExecuteReader();
				if (rs.HasRows)
				{
					rs.Read();
					returnValue = jslibrary.MainClass.NullToStr(rs[FieldName]);
					rs.Close();
				}
			}
			catch (Exception ex)
			{
				brarilia.MainClass.RecordErrlog(ex.Message,"jsaccessobject","GetDataSet",strSQL);
			}
			finally
			{
				if ( rs != null )
				{
					rs.Dispose();
				}
			}
			return returnValue;
		}
		
		/// <summary>
		/// Same as the three-argument overload, but the finally block also disposes the command.
		/// </summary>
		public string GetFieldValue(string ConnectionString,string strSQL,string FieldName, int timeout)
		{
			OleDbCommand cmd = null;
			OleDbDataReader rs=null;
			
			string returnValue="";
			try
			{
				if ( _Conn == null || _Conn.State != ConnectionState.Open )
				{
					_Conn = new OleDbConnection( ConnectionString );
					_Conn.Open();
				}
				
				cmd = _Conn.CreateCommand();
				cmd.CommandText = strSQL;
				cmd.CommandTimeout = timeout;
				
				rs = cmd.ExecuteReader();
				if (rs.HasRows)
				{
					rs.Read();
					returnValue = jslibrary.MainClass.NullToStr(rs[FieldName]);
					rs.Close();
				}
			}
			catch (Exception ex)
			{
				brarilia.MainClass.RecordErrlog(ex.Message,"jsaccessobject","GetDataSet",strSQL);
			}
			finally
			{
				if ( rs != null )
				{
					rs.Dispose();
				}
				if ( cmd != null )
				{
					cmd.Dispose();
				}
			}
			return returnValue;
		}


		/// <summary>
		/// Counts rows by loading the whole result into a table named "Temp" through GetDataTable,
		/// so every row is fetched. A null table, which follows a failure that GetDataTable has
		/// already logged, gives 0.
		/// </summary>
		public int GetRowsCount(string ConnectionString,string strSQL)
		{
			int returnValue=0;
			try
			{
				DataTable dt = GetDataTable(ConnectionString,strSQL,"Temp");
				if(dt!=null)
				{
					returnValue = dt.Rows.Count;
				}
			}
			catch (Exception ex)
			{
				brarilia.MainClass.RecordErrlog(ex.Message,"jsaccessobject","GetRowsCount",strSQL);
			}
			return returnValue;
		}
		
		/// <summary>
		/// Same as the two-argument overload, passing the timeout through to GetDataTable.
		/// </summary>
		public int GetRowsCount(string ConnectionString,string strSQL, int timeout)
		{
			int returnValue=0;
			try
			{
				DataTable dt = GetDataTable(ConnectionString,strSQL,"Temp", timeout);
				if(dt!=null)
				{
					returnValue = dt.Rows.Count;
				}
			}
			catch (Exception ex)
			{
				brarilia.MainClass.RecordErrlog(ex.Message,"jsaccessobject","GetRowsCount",strSQL);
			}
			return returnValue;
		}

		/// <summary>
		/// Copies each row of the result into a new table with 18 fixed, typed columns. A blank
		/// ConnectionString returns null before the shared connection is checked, even if it is
		/// already open. Any failure, including a result with fewer than 18 columns or a null
		/// ConnectionString, is logged and gives null rather than a partly filled table.
		/// </summary>
		public DataTable GetRecordTable(string ConnectionString, string strSQL)
		{
			OleDbDataReader oleDataReader = null;
			OleDbCommand cmd = null;
			DataTable dtTable = null;
			DataRow dr = null;
			int colLoop=0;
			
			try
			{
				if(ConnectionString.Trim() == "")
					return null;

				if ( _Conn == null || _Conn.State != ConnectionState.Open )
				{
					_Conn = new OleDbConnection( ConnectionString );
					_Conn.Open();
				}
				
				cmd = new OleDbCommand(strSQL,_Conn);
				oleDataReader = cmd.ExecuteReader();

				dtTable = new DataTable();
				// The column order here must match the Col_ constants, because rows are filled by
				// index, not by name.
				dtTable.Columns.Add( new System.Data.DataColumn( "id", System.Type.GetType("System.Int64") ) );
				dtTable.Columns.Add( new System.Data.DataColumn( "no", System.Type.GetType("System.String") ) );
				dtTable.Columns.Add( new System.Data.DataColumn( "channelid", System.Type.GetType("System.Int32") ) );
				dtTable.Columns.Add( new System.Data.DataColumn( "channelnumber", System.Type.GetType("System.String") ) );
				dtTable.Columns.Add( new System.Data.DataColumn( "direction", System.Type.GetType("System.String") ) );
				dtTable.Columns.Add( new System.Data.DataColumn( "recordstarttime", System.Type.GetType("System.String") ) );
				dtTable.Columns.Add( new System.Data.DataColumn( "recordendtime", System.Type.GetType("System.String") ) );
				dtTable.Columns.Add( new System.Data.DataColumn( "recordduration", System.Type.GetType("System.String") ) );
				dtTable.Columns.Add( new System.Data.DataColumn( "callerid", System.Type.GetType("System.String") ) );
				dtTable.Columns.Add( new System.Data.DataColumn( "calledid", System.Type.GetType("System.String") ) );
				dtTable.Columns.Add( new System.Data.DataColumn( "ext", System.Type.GetType("System.String") ) );
				dtTable.Columns.Add( new System.Data.DataColumn( "user", System.Type.GetType("System.String") ) );
				dtTable.Columns.Add( new System.Data.DataColumn( "dept", System.Type.GetType("System.String") ) );
				dtTable.Columns.Add( new System.Data.DataColumn( "trk", System.Type.GetType("System.String") ) );
				dtTable.Columns.Add( new System.Data.DataColumn( "ringcount", System.Type.GetType("System.Int32") ) );
				dtTable.Columns.Add( new System.Data.DataColumn( "companyid", System.Type.GetType("System.Int64") ) );
				dtTable.Columns.Add( new System.Data.DataColumn( "linkmanid", System.Type.GetType("System.Int64") ) );
				dtTable.Columns.Add( new System.Data.DataColumn( "filename", System.Type.GetType("System.String") ) );

				while (oleDataReader.Read())
				{
					dr = dtTable.NewRow();

					// Walks positions 0 through 17, and the switch picks the converter for each
					// one: numeric columns use GetContentLong and the rest use GetContent.
					for(colLoop=Col_ID;colLoop<=Col_Filename;colLoop++)
					{
						switch(colLoop)
						{
						case Col_ID:
							// A database null comes back as DBNull, which GetContentLong turns
							// into 0 because the conversion throws inside it.
							dr[colLoop] = GetContentLong(oleDataReader[colLoop]);
							break;
						case Col_NO:
							// GetContent turns DBNull into "" because DBNull.ToString returns an
							// empty string.
							dr[colLoop] = GetContent(oleDataReader[colLoop]);
							break;
						case Col_ChannelID:
							dr[colLoop] = GetContentLong(oleDataReader[colLoop]);
							break;
						case Col_ChannelNumber:
							dr[colLoop] = GetContent(oleDataReader[colLoop]);
							break;
						case Col_Direction:
							dr[colLoop] = GetContent(oleDataReader[colLoop]);
							break;
						case Col_RecordStartTime:
							dr[colLoop] = GetContent(oleDataReader[colLoop]);
							break;
						case Col_RecordEndTime:
							dr[colLoop] = GetContent(oleDataReader[colLoop]);
							break;
						case Col_RecordDuration:
							dr[colLoop] = GetContent(oleDataReader[colLoop]);
							break;
						case Col_CallerID:
							dr[colLoop] = GetContent(oleDataReader[colLoop]);
							break;
						case Col_CalledID:
							dr[colLoop] = GetContent(oleDataReader[colLoop]);
							break;
						case Col_Ext:
							dr[colLoop] = GetContent(oleDataReader[colLoop]);
							break;
						case Col_User:
							dr[colLoop] = GetContent(oleDataReader[colLoop]);
							break;
						case Col_Dept:
							dr[colLoop] = GetContent(oleDataReader[colLoop]);
							break;
						case Col_TRK:
							dr[colLoop] = GetContent(oleDataReader[colLoop]);
							break;
						case Col_RingCount:
							dr[colLoop] = GetContentLong(oleDataReader[colLoop]);
							break;
						case Col_CompanyID:
							dr[colLoop] = GetContentLong(oleDataReader[colLoop]);
							break;
						case Col_LinkmanID:
							dr[colLoop] = GetContentLong(oleDataReader[colLoop]);
							break;
						case Col_Filename:
							dr[colLoop] = GetContent(oleDataReader[colLoop]);
							break;
						}
					}
					dtTable.Rows.Add(dr);
				}
				oleDataReader.Close();
			}
			catch(Exception ex)
			{
				brarilia.MainClass.RecordErrlog(ex.Message,"jsaccessobject","GetRecordTable",strSQL);
				// Drops any rows copied before the failure, so callers see either the complete
				// table or null.
				dtTable = null;
			}
			finally
			{
				// Disposes the reader on every path so that the shared connection can run the next
				// command.
				if ( oleDataReader != null )
				{
					oleDataReader.Dispose();
					oleDataReader = null;
				}
				cmd = null;
			}

			return dtTable;
		}
		
		/// <summary>
		/// Same as the two-argument overload, with the timeout set on the reader's command before
		/// it executes.
		/// </summary>
		public DataTable GetRecordTable(string ConnectionString, string strSQL, int timeout)
		{
			OleDbDataReader oleDataReader = null;
			OleDbCommand cmd = null;
			DataTable dtTable = null;
			DataRow dr = null;
			int colLoop=0;
			
			try
			{
				if(ConnectionString.Trim() == "")
					return null;

				if ( _Conn == null || _Conn.State != ConnectionState.Open )
				{
					_Conn = new OleDbConnection( ConnectionString );
					_Conn.Open();
				}
				
				cmd = new OleDbCommand(strSQL,_Conn);
				cmd.CommandTimeout = timeout;
				
				oleDataReader = cmd.ExecuteReader();

				dtTable = new DataTable();
				dtTable.Columns.Add( new System.Data.DataColumn( "id", System.Type.GetType("System.Int64") ) );
				dtTable.Columns.Add( new System.Data.DataColumn( "no", System.Type.GetType("System.String") ) );
				dtTable.Columns.Add( new System.Data.DataColumn( "channelid", System.Type.GetType("System.Int32") ) );
				dtTable.Columns.Add( new System.Data.DataColumn( "channelnumber", System.Type.GetType("System.String") ) );
				dtTable.Columns.Add( new System.Data.DataColumn( "direction", System.Type.GetType("System.String") ) );
				dtTable.Columns.Add( new System.Data.DataColumn( "recordstarttime", System.Type.GetType("System.String") ) );
				dtTable.Columns.Add( new System.Data.DataColumn( "recordendtime", System.Type.GetType("System.String") ) );
				dtTable.Columns.Add( new System.Data.DataColumn( "recordduration", System.Type.GetType("System.String") ) );
				dtTable.Columns.Add( new System.Data.DataColumn( "callerid", System.Type.GetType("System.String") ) );
				dtTable.Columns.Add( new System.Data.DataColumn( "calledid", System.Type.GetType("System.String") ) );
				dtTable.Columns.Add( new System.Data.DataColumn( "ext", System.Type.GetType("System.String") ) );
				dtTable.Columns.Add( new System.Data.DataColumn( "user", System.Type.GetType("System.String") ) );
				dtTable.Columns.Add( new System.Data.DataColumn( "dept", System.Type.GetType("System.String") ) );
				dtTable.Columns.Add( new System.Data.DataColumn( "trk", System.Type.GetType("System.String") ) );
				dtTable.Columns.Add( new System.Data.DataColumn( "ringcount", System.Type.GetType("System.Int32") ) );
				dtTable.Columns.Add( new System.Data.DataColumn( "companyid", System.Type.GetType("System.Int64") ) );
				dtTable.Columns.Add( new System.Data.DataColumn( "linkmanid", System.Type.GetType("System.Int64") ) );
				dtTable.Columns.Add( new System.Data.DataColumn( "filename", System.Type.GetType("System.String") ) );

				while (oleDataReader.Read())
				{
					dr = dtTable.NewRow();
					for(colLoop=Col_ID;colLoop<=Col_Filename;colLoop++)
					{
						switch(colLoop)
						{
						case Col_ID:
							dr[colLoop] = GetContentLong(oleDataReader[colLoop]);
							break;
						case Col_NO:
							dr[colLoop] = GetContent(oleDataReader[colLoop]);
							break;
						case Col_ChannelID:
							dr[colLoop] = GetContentLong(oleDataReader[colLoop]);
							break;
						case Col_ChannelNumber:
							dr[colLoop] = GetContent(oleDataReader[colLoop]);
							break;
						case Col_Direction:
							dr[colLoop] = GetContent(oleDataReader[colLoop]);
							break;
						case Col_RecordStartTime:
							dr[colLoop] = GetContent(oleDataReader[colLoop]);
							break;
						case Col_RecordEndTime:
							dr[colLoop] = GetContent(oleDataReader[colLoop]);
							break;
						case Col_RecordDuration:
							dr[colLoop] = GetContent(oleDataReader[colLoop]);
							break;
						case Col_CallerID:
							dr[colLoop] = GetContent(oleDataReader[colLoop]);
							break;
						case Col_CalledID:
							dr[colLoop] = GetContent(oleDataReader[colLoop]);
							break;
						case Col_Ext:
							dr[colLoop] = GetContent(oleDataReader[colLoop]);
							break;
						case Col_User:
							dr[colLoop] = GetContent(oleDataReader[colLoop]);
							break;
						case Col_Dept:
							dr[colLoop] = GetContent(oleDataReader[colLoop]);
							break;
						case Col_TRK:
							dr[colLoop] = GetContent(oleDataReader[colLoop]);
							break;
						case Col_RingCount:
							dr[colLoop] = GetContentLong(oleDataReader[colLoop]);
							break;
						case Col_CompanyID:
							dr[colLoop] = GetContentLong(oleDataReader[colLoop]);
							break;
						case Col_LinkmanID:
							dr[colLoop] = GetContentLong(oleDataReader[colLoop]);
							break;
						case Col_Filename:
							dr[colLoop] = GetContent(oleDataReader[colLoop]);
							break;
						}
					}
					dtTable.Rows.Add(dr);
				}
				oleDataReader.Close();
			}
			catch(Exception ex)
			{
				brarilia.MainClass.RecordErrlog(ex.Message,"jsaccessobject","GetRecordTable",strSQL);
				dtTable = null;
			}
			finally
			{
				if ( oleDataReader != null )
				{
					oleDataReader.Dispose();
					oleDataReader = null;
				}
				cmd = null;
			}

			return dtTable;
		}

		/// <summary>
		/// Converts a reader value to text; a C# null gives "", and so does DBNull, since its
		/// ToString returns an empty string.
		/// </summary>
		private string GetContent(object obj)
		{
			string returnValue = "";
			if ( obj != null )
			{
				returnValue = obj.ToString();
			}
			return returnValue;
		}
		
		/// <summary>
		/// Returns false for a C# null. Convert.ToBoolean throws on DBNull or text that is not a
		/// boolean, and nothing here catches it.
		/// </summary>
		private bool GetContentBool(object obj)
		{
			bool returnValue = false;
			if ( obj != null )
			{
				returnValue = Convert.ToBoolean( obj );
			}
			return returnValue;
		}
		
		/// <summary>
		/// Any conversion failure yields 0, so 0 cannot be told apart from a stored zero. For
		/// example, 12 or "12" gives 12, while "abc" or DBNull gives 0.
		/// </summary>
		private long GetContentLong(object obj)
		{
			long returnValue = 0;
			try
			{
				if ( obj != null )
				{
					returnValue = Convert.ToInt64( obj );
				}
			}
			catch
			{
			}
			return returnValue;
		}

		/// <summary>
		/// Counts the non-null values of fieldName, which can be fewer than the table's rows when
		/// that column holds nulls. With fieldName "id" and TableName "t", the query is "Select
		/// Count(id) as TCount From t". A blank TableName returns 0 without any query, and failures
		/// return 0 after being logged.
		/// </summary>
		public long GetTableRows(string ConnectionString,string TableName, string fieldName)
		{
			long rowcount = 0;
			string strSQL = "Select Count(" + fieldName + ") as TCount From " + TableName;
			OleDbCommand cmd = null;
			OleDbDataReader rs=null;

			try
			{
				if(TableName.Trim() == "")
					return 0;

				if ( _Conn == null || _Conn.State != ConnectionState.Open )
				{
					_Conn = new OleDbConnection( ConnectionString );
					_Conn.Open();
				}
				
				cmd = _Conn.CreateCommand();
				cmd.CommandText = strSQL;
				rs = cmd.ExecuteReader();
				if(rs.Read())
				{
					// Reads the count through the TCount alias set in the query text.
					rowcount = GetContentLong( rs["TCount"] );
				}
				rs.Close();
				cmd.Dispose();
			}
			catch(Exception ex)
			{
				brarilia.MainClass.RecordErrlog(ex.Message.Trim(),"jsaccessobject","GetTableRows",strSQL);
			}
			finally
			{
				rs = null;
				cmd = null;
			}
			return rowcount;
		}
		
		/// <summary>
		/// Same as the three-argument overload, with the timeout always applied to the command.
		/// </summary>
		public long GetTableRows(string ConnectionString,string TableName, string fieldName, int timeout)
		{
			long rowcount = 0;
			string strSQL = "Select Count(" + fieldName + ") as TCount From " + TableName;
			OleDbCommand cmd = null;
			OleDbDataReader rs=null;

			try
			{
				if(TableName.Trim() == "")
					return 0;

				if ( _Conn == null || _Conn.State != ConnectionState.Open )
				{
					_Conn = new OleDbConnection( ConnectionString );
					_Conn.Open();
				}
				
				cmd = _Conn.CreateCommand();
				cmd.CommandTimeout = timeout;
				cmd.CommandText = strSQL;
				rs = cmd.ExecuteReader();
				if(rs.Read())
				{
					rowcount = GetContentLong( rs["TCount"] );
				}
				rs.Close();
				cmd.Dispose();
			}
			catch(Exception ex)
			{
				brarilia.MainClass.RecordErrlog(ex.Message.Trim(),"jsaccessobject","GetTableRows",strSQL);
			}
			finally
			{
				rs = null;
				cmd = null;
			}
			return rowcount;
		}
		
		/// <summary>
		/// The whereFilter is appended after a space with no keyword added, so it must contain its
		/// own "where". With "id", "t" and "where x=1" the query is "select count(id) as tcount
		/// from t where x=1". A timeout of 0 or less leaves the command's default.
		/// </summary>
		public long GetTableRows(string ConnectionString,string TableName, string fieldName, string whereFilter, int timeout)
		{
			long rowcount = 0;

			OleDbCommand cmd = null;
			OleDbDataReader rs=null;

			try
			{
				if ( _Conn == null || _Conn.State != ConnectionState.Open )
				{
					_Conn = new OleDbConnection( ConnectionString );
					_Conn.Open();
				}
				
				cmd = _Conn.CreateCommand();
				cmd.CommandText = "select count(" + fieldName + ") as tcount " + " from " + TableName + " " + whereFilter;
				if (timeout>0)
				{
					cmd.CommandTimeout = timeout;
				}
				rs = cmd.ExecuteReader();
				if(rs.Read())
				{
					rowcount = GetContentLong( rs["tcount"] );
				}
				cmd.Dispose();
				rs.Close();
			}
			catch(Exception ex)
			{
				// This log context joins the table name, field name and filter with ";" in place
				// of the SQL text.
				brarilia.MainClass.RecordErrlog(ex.Message.Trim(),"jsaccessobject","GetTableRows",TableName + ";" + fieldName + ";" + whereFilter);
			}
			finally
			{
				cmd = null;
				rs = null;
			}
			return rowcount;
		}

		/// <param name="ConnectionString">数据库文件位置</param>
		/// <param name="BackupPath">备份目标目录</param>
		public string BackupDatabase(string ConnectionString,string BackupPath)
		{
			// ConnectionString here is the path of the database file, not an OLE DB connection
			// string. A blank backup directory returns "" before anything else happens.
			if(BackupPath.Trim() == "")
			{
				return "";
			}
			try
			{
				// Errors while creating the directory are ignored here; if the directory is still
				// missing, the copy fails below and that failure is logged.
				if(!Directory.Exists(BackupPath))
				{
					Directory.CreateDirectory(BackupPath);
				}
			}
			catch{}

			string returnValue="";
			// A source file that does not exist returns "" without writing to the log.
			if(File.Exists(ConnectionString))
			{
				try
				{
					FileInfo fi = new FileInfo(ConnectionString);
					// For a source path ending in "a.mdb" and a BackupPath of "D:\bak", the target
					// is "D:\bak\a.mdb". The name keeps the source file's name.
					returnValue = BackupPath + @"\" + fi.Name.Trim();
					// The true argument overwrites any earlier backup of the same name, and the
					// returned value is the backup's full path.
					File.Copy(ConnectionString,returnValue,true);
				}
				catch (Exception ex)
				{
					returnValue = "";
					brarilia.MainClass.RecordErrlog(ex.Message.Trim(),"jsaccessobject","BackupDatabase",ConnectionString);
				}
			}
			return returnValue;
		}
		
		/// <summary>
		/// Writes the bytes of the file at sImagePath into column sFeild for the rows that match
		/// sFilter. The result is 1 once the update runs, whatever number of rows it affected, and
		/// 0 when the file is missing or anything fails. Failures are logged under the module label
		/// "accesshanlde".
		/// </summary>
		public int InsertImageToField(string ConnectionString,string sTable,string sFeild,string sFilter,string sImagePath)
		{
			try
			{
				if ( _Conn == null || _Conn.State != ConnectionState.Open )
				{
					_Conn = new OleDbConnection( ConnectionString );
					_Conn.Open();
				}
				
				//非存储过程方法
				//这里ACCESS数据库的图片等文件应该存储在OLE字段中，OLE字段在ACCESS中占用空间大。
				OleDbCommand odc = new OleDbCommand("update " + sTable + " set " + sFeild + "=@Image Where " + sFilter,_Conn);//可以添加其他过滤条件

				string FileName = sImagePath;//第一个文件路径，而且是绝对路径
				// The update command already exists at this point, but a missing file returns 0
				// before anything runs.
				if (!File.Exists(FileName))//判断文件是否存在
				{
					return 0;	
				}

				FileStream fs1=new FileStream(FileName,FileMode.Open,FileAccess.Read);
				//以打开方式只读打开文件
				byte[] buffer1 = new byte[fs1.Length];//byte数组作为载体
				fs1.Read(buffer1,0,buffer1.Length);//将fs1文件流中的内容读进byte数组
				fs1.Close();    //关闭文件流
				// The parameter carries the whole byte array as a Binary input whose size equals
				// the file length.
				OleDbParameter prm = new OleDbParameter("@Image",OleDbType.Binary,
					buffer1.Length,ParameterDirection.Input,false,0,0,
					null,DataRowVersion.Current,buffer1);
				odc.Parameters.Add(prm);//添加参数
				odc.ExecuteNonQuery();//执行
				return 1;
			}
			catch(System.Exception exception)
			{
				brarilia.MainClass.RecordErrlog(exception.Message.ToString(),"accesshanlde","InsertImageToField",sImagePath);
			}
			return 0;
		}

		/// <summary>
		/// Runs the query and returns the sFeild column as a byte array. When several rows come
		/// back, the last row's value wins, and no rows gives null. If the cast fails on a later
		/// row, for example on DBNull, the error is logged and the value from the earlier row is
		/// returned.
		/// </summary>
		public byte[] GetObjectFromDatabase(string _ConnectionString,string strSQL, string sFeild)
		{
			OleDbCommand cmd = null;
			OleDbDataReader rs = null;
			byte[] returnValue = null;
			try
			{
				if ( _Conn == null || _Conn.State != ConnectionState.Open )
				{
					_Conn = new OleDbConnection( _ConnectionString );
					_Conn.Open();
				}
				
				cmd = _Conn.CreateCommand();
				cmd.CommandType = System.Data.CommandType.Text;
				cmd.CommandText = strSQL;
				rs = cmd.ExecuteReader();
				while(rs.Read())
				{
					returnValue = (System.Byte[])rs[sFeild];
				}
				rs.Close();
			}
			catch ( Exception ex )
			{
				brarilia.MainClass.RecordErrlog(ex.Message.ToString(),"jsaccessobject","GetObjectFromDatabase",strSQL);
			}
			finally
			{
				if ( rs != null )
				{
					rs.Dispose();
				}
			}
			return returnValue;
		}

		/// <summary>
		/// Counts record_id values in the record table. whereFilter is appended after a space and
		/// must include "where" itself: "where ext='8001'" gives "select count(record_id) as tcount
		/// from record where ext='8001'". Failures return 0.
		/// </summary>
		public long GetRecordRowsCount(string ConnectionString,string whereFilter)
		{
			OleDbCommand cmd = null;
			OleDbDataReader rs=null;

			long rowcount = 0;

			try
			{
				if ( _Conn == null || _Conn.State != ConnectionState.Open )
				{
					_Conn = new OleDbConnection( ConnectionString );
					_Conn.Open();
				}
				
				cmd = _Conn.CreateCommand();
				cmd.CommandText = "select count(record_id) as tcount from record " + whereFilter;
				rs = cmd.ExecuteReader();
				if(rs.Read())
				{
					rowcount = GetContentLong( rs["tcount"] );
				}
				cmd.Dispose();
				rs.Close();
			}
			catch(Exception ex)
			{
				brarilia.MainClass.RecordErrlog(ex.Message.Trim(),"jsaccessobject","GetRecordRowsCount",whereFilter);
			}
			finally
			{
				if(cmd!=null)
					cmd = null;
				if(rs!=null)
					rs = null;
			}
			return rowcount;
		}
		
		/// <summary>
		/// Same as the two-argument overload, with the timeout always applied to the command.
		/// </summary>
		public long GetRecordRowsCount(string ConnectionString,string whereFilter, int timeout)
		{
			OleDbCommand cmd = null;
			OleDbDataReader rs=null;

			long rowcount = 0;

			try
			{
				if ( _Conn == null || _Conn.State != ConnectionState.Open )
				{
					_Conn = new OleDbConnection( ConnectionString );
					_Conn.Open();
				}
				
				cmd = _Conn.CreateCommand();
				cmd.CommandText = "select count(record_id) as tcount from record " + whereFilter;
				cmd.CommandTimeout = timeout;
				rs = cmd.ExecuteReader();
				if(rs.Read())
				{
					rowcount = GetContentLong( rs["tcount"] );
				}
				cmd.Dispose();
				rs.Close();
			}
			catch(Exception ex)
			{
				brarilia.MainClass.RecordErrlog(ex.Message.Trim(),"jsaccessobject","GetRecordRowsCount",whereFilter);
			}
			finally
			{
				if(cmd!=null)
					cmd = null;
				if(rs!=null)
					rs = null;
			}
			return rowcount;
		}
		
		/// <summary>
		/// Generic form of the count: counts MainField in Tablename with the caller's raw filter
		/// text. A timeout of 0 or less leaves the default, and failures return 0.
		/// </summary>
		public long GetTableRecordCountByFilter(string ConnectionString, string Tablename, string MainField, string whereFilter,int timeout)
		{
			OleDbCommand cmd = null;
			OleDbDataReader rs=null;

			long rowcount = 0;

			try
			{
				if ( _Conn == null || _Conn.State != ConnectionState.Open )
				{
					_Conn = new OleDbConnection( ConnectionString );
					_Conn.Open();
				}
				
				cmd = _Conn.CreateCommand();
				cmd.CommandText = "select count(" + MainField + ") as tcount from " + Tablename + " " + whereFilter;
				if (timeout>0)
				{
					cmd.CommandTimeout = timeout;
				}
				rs = cmd.ExecuteReader();
				if(rs.Read())
				{
					rowcount = GetContentLong( rs["tcount"] );
				}
				cmd.Dispose();
				rs.Close();
			}
			catch(Exception ex)
			{
				brarilia.MainClass.RecordErrlog(ex.Message.Trim(),"jsaccessobject","GetTableRecordCountByFilter",Tablename + ";" + whereFilter);
			}
			finally
			{
				if(cmd!=null)
					cmd = null;
				if(rs!=null)
					rs = null;
			}
			return rowcount;
		}

		/// <summary>
		/// Deletes the matching rows one at a time, and after each successful delete also deletes
		/// the file named in that row's record_recordfilename column. If a delete throws, the loop
		/// stops and the error is logged. Rows and files deleted before that point stay deleted.
		/// </summary>
		public void DeleteRecordTableData(string ConnectionString, string TableName, string whereFilter,int timeout)
		{
			OleDbCommand cmd = null;
			OleDbDataReader rs=null;

			try
			{
				if ( _Conn == null || _Conn.State != ConnectionState.Open )
				{
					_Conn = new OleDbConnection( ConnectionString );
					_Conn.Open();
				}
				
				cmd = _Conn.CreateCommand();
				cmd.CommandText = "select record_id,record_recordfilename from " + TableName + " " + whereFilter;
				if (timeout>0)
				{
					cmd.CommandTimeout = timeout;
				}
				rs = cmd.ExecuteReader();
				// Every id and file path is copied into memory, and the reader is closed before
				// any delete. The same shared connection and command are then used for the
				// deletes, which cannot run while the reader is open.
				System.Collections.Generic.List<string[]> rows = new System.Collections.Generic.List<string[]>();
				while(rs.Read())
				{
					rows.Add(new string[] { GetContent(rs[0]), GetContent(rs[1]) });
				}
				rs.Close();
				foreach(string[] row in rows)
				{
					string recordID = row[0];
					string filePath = row[1];

					// record_id goes into the text unquoted, so it must be numeric; an id of 42
					// gives "delete from T where record_id=42".
					cmd.CommandText = "delete from " + TableName + " where record_id=" + recordID;
					// The file is deleted only when the row delete affected a row. Errors while
					// deleting the file are ignored, so a row can be gone while its file remains.
					if(cmd.ExecuteNonQuery()>0)
					{
						try
						{
							if(File.Exists(filePath))
								File.Delete(filePath);
						}
						catch{}
					}
				}
			}
			catch(Exception ex)
			{
				brarilia.MainClass.RecordErrlog(ex.Message.Trim(),"jsaccessobject","DeleteRecordTableData",TableName + ";" + whereFilter);
			}
			finally
			{
				if(cmd!=null)
					cmd = null;
				if(rs!=null)
					rs = null;
			}
		}

		/// <summary>
		/// Returns a one-column table of TABLE_NAME values from the provider's table schema. The
		/// "Table" restriction in the fourth slot limits the list to entries of type TABLE. Null is
		/// returned on failure.
		/// </summary>
		public DataTable GetRecordTableList(string ConnectionString, int timeout)
		{
			DataTable t = null;
			try
			{
				if ( _Conn == null || _Conn.State != ConnectionState.Open )
				{
					_Conn = new OleDbConnection( ConnectionString );
					_Conn.Open();
				}
				
				t = _Conn.GetOleDbSchemaTable(
					System.Data.OleDb.OleDbSchemaGuid.Tables,
				    new object[] {null,null,null,"Table"});
								
				// remove any other than column TABLE_NAME
				for(int i=t.Columns.Count-1; i>=0; i--) 
				{
					// Iterating from the last index downward means RemoveAt never shifts a column
					// that is still to be checked; the name comparison ignores case by
					// upper-casing.
					if(t.Columns[i].ColumnName.ToUpper() != "TABLE_NAME")
						t.Columns.RemoveAt(i);
				}
			}
			catch(Exception ex)
			{
				brarilia.MainClass.RecordErrlog(ex.Message.Trim(),"jsaccessobject","GetRecordTableList","");
			}
			return t;
		}
		
		/// <summary>
		/// Writes the first column of the query's first row to FilePath as raw bytes and returns
		/// FilePath, or "" when there is no row or anything fails. An existing file at FilePath is
		/// deleted first, even if the query later returns nothing.
		/// </summary>
		public string DownloadVoiceFromDatabase(string FilePath, string ConnectionString, string sql)
		{
			string returnValue = "";
			OleDbDataReader dr = null;
			FileStream fw = null;
			try
			{
				//如果文件已经存在就删除
				if(File.Exists(FilePath))
				{
					try
					{
						File.Delete(FilePath);
					}
					catch{}
				}
				
				if ( _Conn == null || _Conn.State != ConnectionState.Open )
				{
					_Conn = new OleDbConnection( ConnectionString );
					_Conn.Open();
				}
				
				OleDbCommand cmd = _Conn.CreateCommand();
				cmd.CommandText = sql;
				cmd.CommandType = CommandType.Text;
				dr = cmd.ExecuteReader();
	
				// Read is called before HasRows is checked; HasRows reflects the whole result, so
				// an empty result is caught just below.
				dr.Read();
	
				if(dr.HasRows==false)
				{
					dr.Close();
					returnValue = "";
					// The early return still runs the finally block, which calls Close again on
					// the closed reader.
					return "";
				}

				// Passing a null buffer makes GetBytes return the field's total length. A field
				// longer than Int32.MaxValue bytes fails in Convert.ToInt32 and is logged.
				int byteCount = Convert.ToInt32(dr.GetBytes(0,0,null,0,int.MaxValue));
                
				byte[] streamByte = new byte[byteCount];

				// Copies the whole field into the buffer in one call, starting at offset 0 of the
				// data.
				dr.GetBytes(0,0,streamByte,0,streamByte.Length);

				dr.Close();
	
				// FileMode.Create creates the file or truncates one that exists.
				fw = new FileStream(FilePath,FileMode.Create);
	
				fw.Write(streamByte, 0, streamByte.Length);
				fw.Close();
				returnValue = FilePath;
			}
			catch (Exception ex)
			{
				brarilia.MainClass.RecordErrlog(ex.Message.Trim(),"jsaccessobject","DownloadVoiceFromDatabase",FilePath+";"+sql);
			}
			finally
			{
				// Closes the reader and the file stream when the failure happened between opening
				// them and their normal Close calls; closing an object that is already closed does
				// nothing here.
				if(dr!=null)
					dr.Close();
				if(fw!=null)
					fw.Close();
			}
			return returnValue;
		}
	}
}
