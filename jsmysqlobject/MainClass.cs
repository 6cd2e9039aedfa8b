/*
 * Runs SQL against MySQL through MySql.Data for callers that pass a connection string on each
 * call, returning row counts, generated keys, tables, views, single rows or values, and blob
 * bytes. Each database method opens its own MySqlConnection, does its work, and closes and
 * disposes it in a finally block, so nothing spans two calls. Most failures are caught, logged
 * through brarilia.MainClass.RecordErrlog with the method name and SQL, and turned into 0, an
 * empty string or null. Overloads with a timeout parameter set it as CommandTimeout, in seconds,
 * on the commands they run.
 */
using System;
using System.Collections.Generic;
using System.Text;
using MySql.Data.MySqlClient;
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.Data.Odbc;

namespace jsmysqlobject
{
    /// <summary>
    /// The instance keeps no per-call data; every method works only from its arguments, so one
    /// instance can serve any number of connection strings.
    /// </summary>
    public class MainClass
    {
        /// <summary>
        /// Column positions used by both GetRecordTable overloads to read the reader and fill the
        /// output row by the same index, so the caller's SELECT must return at least 18 columns in
        /// this order; for example the reader column at index 6 lands in "recordendtime". Col_ID
        /// and Col_Filename also bound the copy loop.
        /// </summary>
        private const int Col_ID = 0;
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
        /// Holds the single instance created on the first Instance call; null until then, and the
        /// only static state besides the column constants.
        /// </summary>
        private static MainClass _Instance = null;

        /// <summary>
        /// Returns the same MainClass on every call after the first, creating it only while
        /// _Instance is still null.
        /// </summary>
        public static MainClass Instance()
        {
            if (_Instance == null)
            {
                _Instance = new MainClass();
            }
            return _Instance;
        }

        /// <summary>
        /// Has an empty body: the data methods below build and close their own connection from the
        /// string passed to each of them, so nothing has to be opened first.
        /// </summary>
        public void OpenConnection(string ConnectionString)
        {

        }

        /// <summary>
        /// Also empty; no connection outlives a single method call, so there is nothing here to
        /// close.
        /// </summary>
        public void CloseConnection()
        {

        }



        /// <summary>
        /// 执行SQL语句；add，udpate，等sql语句
        /// </summary>
        public int ExcuteSQL(string ConnectionString, string strSQL)
        {
            // Holds the affected-row count from ExecuteNonQuery, or 0 when anything throws, so a
            // failure and an update that matched nothing look the same to the caller.
            int returnValue = 0;
            // Records how far the method got so the error log can show it: a failure in Open logs
            // ":0", one in ExecuteNonQuery logs ":3".
            int step = 0;
            MySqlConnection sqlcon = null;
            try
            {
                sqlcon = new MySqlConnection(ConnectionString);
                // The connection is opened before the empty-SQL check, so a bad connection string
                // is logged and yields 0 even when strSQL is blank.
                sqlcon.Open();
                step = 1;
                // Blank or whitespace-only SQL returns 1 without running anything, and the finally
                // block still closes the connection. A null strSQL throws here instead and ends in
                // the catch with result 0.
                if (strSQL.Trim() == "")
                {
                    return 1;
                }
                MySqlCommand cmd = sqlcon.CreateCommand();
                step = 2;
                cmd.CommandText = strSQL;
                step = 3;
                // For example "update t set a=1 where b=2" matching three rows returns 3.
                returnValue = cmd.ExecuteNonQuery();
                cmd.Dispose();
            }
            catch (Exception ex)
            {
                // The detail argument joins the SQL and the step, e.g. "delete from t:3" when the
                // statement itself failed.
                brarilia.MainClass.RecordErrlog(ex.Message, "jsmysqlobject", "ExcuteSQL", strSQL + ":" + step.ToString());
            }
            finally
            {
                // Runs on every exit, including the early return for blank SQL, so the connection
                // opened above is closed and disposed.
                if (sqlcon != null)
                {
                    sqlcon.Close();
                    sqlcon.Dispose();
                    sqlcon = null;
                }
            }
            return returnValue;
        }

        /// <summary>
        /// Same as the two-argument form, except the command gets a CommandTimeout before it runs.
        /// </summary>
        public int ExcuteSQL(string ConnectionString, string strSQL, int timeout)
        {
            int returnValue = 0;
            int step = 0;
            MySqlConnection sqlcon = null;
            try
            {
                sqlcon = new MySqlConnection(ConnectionString);
                sqlcon.Open();
                step = 1;
                if (strSQL.Trim() == "")
                {
                    return 1;
                }
                MySqlCommand cmd = sqlcon.CreateCommand();
                // CommandTimeout is in seconds; as with other ADO.NET providers, 0 means wait
                // without limit.
                cmd.CommandTimeout = timeout;
                step = 2;
                cmd.CommandText = strSQL;
                step = 3;
                returnValue = cmd.ExecuteNonQuery();
                cmd.Dispose();
            }
            catch (Exception ex)
            {
                brarilia.MainClass.RecordErrlog(ex.Message, "jsmysqlobject", "ExcuteSQL", strSQL + ":" + step.ToString());
            }
            finally
            {
                if (sqlcon != null)
                {
                    sqlcon.Close();
                    sqlcon.Dispose();
                    sqlcon = null;
                }
            }
            return returnValue;
        }

        /// <summary>
        /// Same as the two-argument form but appends ";" and cause to the logged detail, letting
        /// the caller label which operation failed, e.g. "update t set a=1:3;nightly job".
        /// </summary>
        public int ExcuteSQL(string ConnectionString, string strSQL, string cause)
        {
            int returnValue = 0;
            int step = 0;
            MySqlConnection sqlcon = null;
            try
            {
                sqlcon = new MySqlConnection(ConnectionString);
                sqlcon.Open();
                step = 1;
                if (strSQL.Trim() == "")
                {
                    return 1;
                }
                MySqlCommand cmd = sqlcon.CreateCommand();
                step = 2;
                cmd.CommandText = strSQL;
                step = 3;
                returnValue = cmd.ExecuteNonQuery();
                cmd.Dispose();
            }
            catch (Exception ex)
            {
                brarilia.MainClass.RecordErrlog(ex.Message, "jsmysqlobject", "ExcuteSQL", strSQL + ":" + step.ToString() + ";" + cause);
            }
            finally
            {
                if (sqlcon != null)
                {
                    sqlcon.Close();
                    sqlcon.Dispose();
                    sqlcon = null;
                }
            }
            return returnValue;
        }

        /// <summary>
        /// Combines both variants: cause is appended to the log detail and timeout sets the
        /// command's CommandTimeout.
        /// </summary>
        public int ExcuteSQL(string ConnectionString, string strSQL, string cause, int timeout)
        {
            int returnValue = 0;
            int step = 0;
            MySqlConnection sqlcon = null;
            try
            {
                sqlcon = new MySqlConnection(ConnectionString);
                sqlcon.Open();
                step = 1;
                if (strSQL.Trim() == "")
                {
                    return 1;
                }
                MySqlCommand cmd = sqlcon.CreateCommand();
                cmd.CommandTimeout = timeout;
                step = 2;
                cmd.CommandText = strSQL;
                step = 3;
                returnValue = cmd.ExecuteNonQuery();
                cmd.Dispose();
            }
            catch (Exception ex)
            {
                brarilia.MainClass.RecordErrlog(ex.Message, "jsmysqlobject", "ExcuteSQL", strSQL + ":" + step.ToString() + ";" + cause);
            }
            finally
            {
                if (sqlcon != null)
                {
                    sqlcon.Close();
                    sqlcon.Dispose();
                    sqlcon = null;
                }
            }
            return returnValue;
        }

        /// <summary>
        /// 添加新记录，并返回Identity
        /// </summary>
        public string AddNewRecordAndReturnIndex(string ConnectionString, string strSQL, string IDName, string TableName, string Filter)
        {

            // Holds the follow-up SELECT; declared outside the try so the catch can log it next to
            // strSQL.
            string strOrder = string.Empty;

            // Stays empty when the insert affected no rows, when the lookup finds nothing, or when
            // anything throws.
            string ReID = string.Empty;
            int step = 0;
            MySqlConnection sqlcon = null;
            try
            {
                sqlcon = new MySqlConnection(ConnectionString);
                sqlcon.Open();
                step = 1;
                MySqlCommand cmd = sqlcon.CreateCommand();
                cmd.CommandText = strSQL;
                step = 2;
                // The lookup runs only when the insert changed at least one row.
                if (cmd.ExecuteNonQuery() > 0)
                {
                    // LAST_INSERT_ID() in MySQL is kept per connection, so this SELECT must run on
                    // the same open sqlcon as the insert; on a new connection it would not see the
                    // generated value.
                    strOrder = "Select " + IDName + " From " + TableName + " Where " + IDName + "=LAST_INSERT_ID()";
                    // Filter narrows the lookup further and is wrapped in parentheses so an OR
                    // inside it cannot widen the match. A null Filter throws here, after the
                    // insert has already been made.
                    if (Filter.Trim() != "")
                    {
                        strOrder += " And (" + Filter + ")";
                    }
                    step = 3;
                    // With IDName "id", TableName "calls" and Filter "dept='A'" the full query is
                    // "Select id From calls Where id=LAST_INSERT_ID() And (dept='A') Order By id
                    // Desc limit 0,1".
                    strOrder += " Order By " + IDName + " Desc limit 0,1";
                    cmd = sqlcon.CreateCommand();
                    step = 4;
                    cmd.CommandText = strOrder;
                    MySqlDataReader sqldr = cmd.ExecuteReader();
                    step = 5;
                    // Only the first row is read; its IDName column goes through
                    // jslibrary.MainClass.NullToStr to give the returned string.
                    if (sqldr.HasRows)
                    {
                        step = 6;
                        sqldr.Read();
                        step = 7;
                        ReID = jslibrary.MainClass.NullToStr(sqldr[IDName]);
                        sqldr.Close();
                    }
                    sqldr = null;
                }
                cmd.Dispose();
            }
            catch (Exception ex)
            {
                // Both statements go to the log, separated by "||", followed by the step; step 2
                // means the insert itself failed, step 4 the lookup query.
                brarilia.MainClass.RecordErrlog(ex.Message, "jsmysqlobject", "AddNewRecordAndReturnIndex", strSQL + "||" + strOrder + ":" + step.ToString());
            }
            finally
            {
                if (sqlcon != null)
                {
                    sqlcon.Close();
                    sqlcon.Dispose();
                    sqlcon = null;
                }
            }
            return ReID;
        }

        /// <summary>
        /// Same as the five-argument form with the timeout applied to both the insert and the
        /// lookup command.
        /// </summary>
        public string AddNewRecordAndReturnIndex(string ConnectionString, string strSQL, string IDName, string TableName, string Filter, int timeout)
        {
            string strOrder = string.Empty;

            string ReID = string.Empty;
            int step = 0;
            MySqlConnection sqlcon = null;
            try
            {
                sqlcon = new MySqlConnection(ConnectionString);
                sqlcon.Open();
                step = 1;
                MySqlCommand cmd = sqlcon.CreateCommand();
                cmd.CommandTimeout = timeout;
                cmd.CommandText = strSQL;
                step = 2;
                if (cmd.ExecuteNonQuery() > 0)
                {
                    strOrder = "Select " + IDName + " From " + TableName + " Where " + IDName + "=LAST_INSERT_ID()";
                    if (Filter.Trim() != "")
                    {
                        strOrder += " And (" + Filter + ")";
                    }
                    step = 3;
                    strOrder += " Order By " + IDName + " Desc limit 0,1";
                    // The fresh command needs its own timeout, since CommandTimeout was set only
                    // on the first one.
                    cmd = sqlcon.CreateCommand();
                    cmd.CommandTimeout = timeout;
                    step = 4;
                    cmd.CommandText = strOrder;
                    MySqlDataReader sqldr = cmd.ExecuteReader();
                    step = 5;
                    if (sqldr.HasRows)
                    {
                        step = 6;
                        sqldr.Read();
                        step = 7;
                        ReID = jslibrary.MainClass.NullToStr(sqldr[IDName]);
                        sqldr.Close();
                    }
                    sqldr = null;
                }
                cmd = null;
            }
            catch (Exception ex)
            {
                brarilia.MainClass.RecordErrlog(ex.Message, "jsmysqlobject", "AddNewRecordAndReturnIndex", strSQL + "||" + strOrder + ":" + step.ToString());
            }
            finally
            {
                if (sqlcon != null)
                {
                    sqlcon.Close();
                    sqlcon.Dispose();
                    sqlcon = null;
                }
            }
            return ReID;
        }


        /// <summary>
        /// Fills a new DataSet with the query's result under the table name dsName and returns it;
        /// if Open or the adapter fails the result is null, and if Fill throws an empty or partly
        /// filled DataSet comes back.
        /// </summary>
        public DataSet GetDataSet(string ConnectionString, string strSQL, string dsName)
        {
            DataSet ds = null;
            int step = 0;
            MySqlConnection conn = null;
            try
            {
                conn = new MySqlConnection(ConnectionString);
                conn.Open();
                step = 1;
                // The adapter wraps strSQL in its SelectCommand on the already open connection;
                // Fill leaves a connection it did not open still open, and the finally block
                // closes it.
                MySqlDataAdapter da = new MySqlDataAdapter(strSQL, conn);
                step = 2;
                ds = new DataSet();
                // If the query returns several result sets, Fill names them dsName, dsName1,
                // dsName2 and so on.
                da.Fill(ds, dsName);
                step = 3;
                da.Dispose();
            }
            catch (Exception ex)
            {
                // The step goes into the log detail: 0 for Open, 1 for creating the adapter, 2 for
                // Fill.
                brarilia.MainClass.RecordErrlog(ex.Message, "jsmysqlobject", "GetDataSet", strSQL + ":" + step);
            }
            finally
            {
                if (conn != null)
                {
                    conn.Close();
                    conn.Dispose();
                    conn = null;
                }
            }
            return ds;
        }

        /// <summary>
        /// Same as the three-argument GetDataSet with the timeout set on the adapter's
        /// SelectCommand, the command Fill runs.
        /// </summary>
        public DataSet GetDataSet(string ConnectionString, string strSQL, string dsName, int timeout)
        {
            DataSet ds = null;
            int step = 0;
            MySqlConnection conn = null;
            try
            {
                conn = new MySqlConnection(ConnectionString);
                conn.Open();
                step = 1;
                MySqlDataAdapter da = new MySqlDataAdapter(strSQL, conn);
                da.SelectCommand.CommandTimeout = timeout;
                step = 2;
                ds = new DataSet();
                da.Fill(ds, dsName);
                step = 3;
                da.Dispose();
            }
            catch (Exception ex)
            {
                brarilia.MainClass.RecordErrlog(ex.Message, "jsmysqlobject", "GetDataSet", strSQL + ":" + step);
            }
            finally
            {
                if (conn != null)
                {
                    conn.Close();
                    conn.Dispose();
                    conn = null;
                }
            }
            return ds;
        }

        /// <summary>
        /// Builds a DataView over the caller's table showing current rows that pass RowFilter,
        /// ordered by Sort; the view reads dt directly, so later changes to dt appear in it. A
        /// malformed filter or sort expression is logged and gives null.
        /// </summary>
        public DataView GetDataView(ref DataTable dt, string RowFilter, string Sort)
        {
            DataView dv = null;
            try
            {
                dv = new DataView(dt, RowFilter, Sort, DataViewRowState.CurrentRows);
            }
            catch (Exception ex)
            {
                brarilia.MainClass.RecordErrlog(ex.Message, "jsmysqlobject", "GetDataView", "");
            }
            return dv;
        }

        /// <summary>
        /// Runs strSQL, takes the first table Fill produced, and returns a filtered and sorted
        /// DataView over it; the data stays in memory after the connection closes.
        /// </summary>
        public DataView GetDataView(string ConnectionString, string strSQL, string RowFilter, string Sort)
        {
            MySqlConnection conn = null;
            DataSet ds = null;
            DataView dv = null;
            try
            {
                conn = new MySqlConnection(ConnectionString);
                conn.Open();
                MySqlDataAdapter da = new MySqlDataAdapter(strSQL, conn);
                ds = new DataSet();
                da.Fill(ds);
                // RowFilter uses DataColumn expression syntax, e.g. "ext = '201'", and Sort a
                // column list such as "recordstarttime DESC"; both apply in memory, not in MySQL.
                dv = new DataView(ds.Tables[0], RowFilter, Sort, DataViewRowState.CurrentRows);
                da.Dispose();
            }
            catch (Exception ex)
            {
                // Any failure, including a bad filter expression, leaves dv null.
                brarilia.MainClass.RecordErrlog(ex.Message, "jsmysqlobject", "GetDataView", strSQL);
            }
            finally
            {
                if (conn != null)
                {
                    conn.Close();
                    conn.Dispose();
                    conn = null;
                }
            }
            return dv;
        }



        /// <summary>
        /// Returns the result table named dtName, or null when the query fails.
        /// </summary>
        public DataTable GetDataTable(string ConnectionString, string strSQL, string dtName)
        {
            DataSet ds = null;
            DataTable returnTable = null;
            MySqlConnection conn = null;
            try
            {
                conn = new MySqlConnection(ConnectionString);
                conn.Open();
                MySqlDataAdapter da = new MySqlDataAdapter(strSQL, conn);
                ds = new DataSet();
                ds.Tables.Clear();
                da.Fill(ds, dtName);
                
                returnTable = new DataTable();
                // Fill stored the first result set under dtName, so this lookup finds it and
                // replaces the placeholder created on the line above.
                returnTable = ds.Tables[dtName];
                da.Dispose();
                // Disposing the DataSet does not remove its tables, so the returned table keeps
                // its rows.
                ds.Dispose();
            }
            catch (Exception ex)
            {
                // Failures are logged and give null; GetRowsCount relies on that null to report 0.
                brarilia.MainClass.RecordErrlog(ex.Message, "jsmysqlobject", "GetDataSet", strSQL);
            }
            finally
            {
                if (conn != null)
                {
                    conn.Close();
                    conn.Dispose();
                    conn = null;

                }
                ds = null;
            }
            return returnTable;
        }

        /// <summary>
        /// Same as the three-argument GetDataTable with the timeout applied to the adapter's
        /// SelectCommand.
        /// </summary>
        public DataTable GetDataTable(string ConnectionString, string strSQL, string dtName, int timeout)
        {
            DataSet ds = null;
            DataTable returnTable = null;
            MySqlConnection conn = null;
            try
            {
                conn = new MySqlConnection(ConnectionString);
                conn.Open();
                MySqlDataAdapter da = new MySqlDataAdapter(strSQL, conn);
                da.SelectCommand.CommandTimeout = timeout;
                ds = new DataSet();
                ds.Tables.Clear();
                da.Fill(ds, dtName);

                returnTable = new DataTable();
                returnTable = ds.Tables[dtName];
                ds.Dispose();
            }
            catch (Exception ex)
            {
                brarilia.MainClass.RecordErrlog(ex.Message, "jsmysqlobject", "GetDataSet", strSQL);
            }
            finally
            {
                if (conn != null)
                {
                    conn.Close();
                    conn.Dispose();
                    conn = null;

                }
                ds = null;
            }
            return returnTable;
        }

        /// <summary>
        /// 如果存在数据记录则，返回其中的第一行数据，否则返回null
        /// </summary>
        public DataRow GetDataRow(string ConnectionString, string strSQL)
        {
            DataSet ds = null;
            MySqlConnection conn = null;
            DataRow returnValue = null;
            try
            {
                // Blank SQL returns null before any connection is opened; a null strSQL throws
                // here, is logged and also gives null.
                if (strSQL.Trim() == "")
                {
                    return null;
                }
                conn = new MySqlConnection(ConnectionString);
                conn.Open();
                MySqlDataAdapter da = new MySqlDataAdapter(strSQL, conn);
                ds = new DataSet();
                da.Fill(ds);
                // Only the first row is returned; it stays attached to its DataTable, so its
                // columns can be read by name, e.g. row["ext"].
                if (ds.Tables[0].Rows.Count > 0)
                {
                    returnValue = ds.Tables[0].Rows[0];
                }
                da.Dispose();
            }
            catch (Exception ex)
            {
                // Failures are logged and give null, the same result as a query with no rows.
                brarilia.MainClass.RecordErrlog(ex.Message, "jsmysqlobject", "GetDataRow", strSQL);
            }
            finally
            {
                if (conn != null)
                {
                    conn.Close();
                    conn.Dispose();
                    conn = null;
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Same as the two-argument GetDataRow with the timeout applied to the adapter's
        /// SelectCommand.
        /// </summary>
        public DataRow GetDataRow(string ConnectionString, string strSQL, int timeout)
        {
            DataSet ds = null;
            DataRow returnValue = null;
            MySqlConnection conn = null;
            try
            {
                if (strSQL.Trim() == "")
                {
                    return null;
                }
                conn = new MySqlConnection(ConnectionString);
                conn.Open();
                MySqlDataAdapter da = new MySqlDataAdapter(strSQL, conn);
                da.SelectCommand.CommandTimeout = timeout;
                ds = new DataSet();
                da.Fill(ds);
                if (ds.Tables[0].Rows.Count > 0)
                {
                    returnValue = ds.Tables[0].Rows[0];
                }
                da.Dispose();
            }
            catch (Exception ex)
            {
                brarilia.MainClass.RecordErrlog(ex.Message, "jsmysqlobject", "GetDataRow", strSQL);
            }
            finally
            {
                if (conn != null)
                {
                    conn.Close();
                    conn.Dispose();
                    conn = null;
                }
            }

            return returnValue;
        }


        /// <summary>
        /// 根据列明，取出其值
        /// </summary>
        public string GetFieldValue(string ConnectionString, string strSQL, string FieldName)
        {
            // Stays "" when the query returns no rows or when reading fails.
            string returnValue = "";
            MySqlConnection sqlcon = null;
            try
            {
                sqlcon = new MySqlConnection(ConnectionString);
                sqlcon.Open();
                MySqlCommand cmd = sqlcon.CreateCommand();
                cmd.CommandText = strSQL;
                // The reader streams rows but only the first is read, so a query returning many
                // rows still yields one value.
                MySqlDataReader sqldr = cmd.ExecuteReader();
                if (sqldr.HasRows)
                {
                    sqldr.Read();
                    // FieldName is looked up by name in the result; a name not in the SELECT list
                    // throws, is logged, and the method returns "". The value passes through
                    // jslibrary.MainClass.NullToStr.
                    returnValue = jslibrary.MainClass.NullToStr(sqldr[FieldName]);
                    sqldr.Close();
                }
                sqldr = null;
                cmd.Dispose();
            }
            catch (Exception ex)
            {
                brarilia.MainClass.RecordErrlog(ex.Message, "jsmysqlobject", "GetDataSet", strSQL);
            }
            finally
            {
                if (sqlcon != null)
                {
                    sqlcon.Close();
                    sqlcon.Dispose();
                    sqlcon = null;
                }

            }
            return returnValue;
        }


        /// <summary>
        /// Same as the three-argument GetFieldValue with the timeout set on the command before the
        /// reader opens.
        /// </summary>
        public string GetFieldValue(string ConnectionString, string strSQL, string FieldName, int timeout)
        {
            string returnValue = "";
            MySqlConnection sqlcon = null;
            try
            {
                sqlcon = new MySqlConnection(ConnectionString);
                sqlcon.Open();
                MySqlCommand cmd = sqlcon.CreateCommand();
                cmd.CommandTimeout = timeout;
                cmd.CommandText = strSQL;
                MySqlDataReader sqldr = cmd.ExecuteReader();
                if (sqldr.HasRows)
                {
                    sqldr.Read();
                    returnValue = jslibrary.MainClass.NullToStr(sqldr[FieldName]);
                    sqldr.Close();
                }
                sqldr = null;
                cmd.Dispose();
            }
            catch (Exception ex)
            {
                brarilia.MainClass.RecordErrlog(ex.Message, "jsmysqlobject", "GetDataSet", strSQL);
            }
            finally
            {
                if (sqlcon != null)
                {
                    sqlcon.Close();
                    sqlcon.Dispose();
                    sqlcon = null;
                }

            }
            return returnValue;
        }


        /// <summary>
        /// Counts rows by loading the whole result through GetDataTable into a table named "Temp"
        /// and reading Rows.Count, so every row is fetched; GetTableRows sends a COUNT query and
        /// fetches one value instead.
        /// </summary>
        public int GetRowsCount(string ConnectionString, string strSQL)
        {
            int nValue = 0;
            try
            {
                DataTable curTable = GetDataTable(ConnectionString, strSQL, "Temp");
                // GetDataTable catches its own errors and returns null, so a failed query gives 0
                // here rather than reaching the catch below.
                if (curTable != null)
                {
                    nValue = curTable.Rows.Count;
                }

            }
            catch (Exception ex)
            {
                brarilia.MainClass.RecordErrlog(ex.Message, "jsmysqlobject", "GetRowsCount", strSQL);
            }
            return nValue;
        }


        /// <summary>
        /// Same as the two-argument GetRowsCount with the timeout passed through to GetDataTable.
        /// </summary>
        public int GetRowsCount(string ConnectionString, string strSQL, int timeout)
        {
            int nValue = 0;
            try
            {
                DataTable curTable = GetDataTable(ConnectionString, strSQL, "Temp", timeout);
                if (curTable != null)
                {
                    nValue = curTable.Rows.Count;
                }

            }
            catch (Exception ex)
            {
                brarilia.MainClass.RecordErrlog(ex.Message, "jsmysqlobject", "GetRowsCount", strSQL);
            }
            return nValue;
        }

        /// <summary>
        /// Copies a query result into a DataTable with 18 fixed, typed columns, converting each
        /// field by position through GetContent or GetContentLong; returns null on a blank
        /// connection string or any error.
        /// </summary>
        public DataTable GetRecordTable(string ConnectionString, string strSQL)
        {
            DataTable curTable = null;
            DataRow curRow = null;
            MySqlConnection sqlcon = null;
            try
            {
                // A null ConnectionString throws here and is logged; a blank one returns null
                // without touching the database.
                if (ConnectionString.Trim() == "")
                {
                    return null;
                }
                sqlcon = new MySqlConnection(ConnectionString);
                sqlcon.Open();
                // strSQL must select its columns in the Col_ order, since fields are read by
                // index, not by name.
                MySqlCommand cmd = new MySqlCommand(strSQL, sqlcon);
                MySqlDataReader sqldr = cmd.ExecuteReader();
                curTable = new DataTable();
                // Column order here matches the Col_ constants, so curRow[colIndex] and
                // sqldr[colIndex] refer to the same field.
                curTable.Columns.Add(new DataColumn("id", typeof(long)));
                curTable.Columns.Add(new DataColumn("no", typeof(string)));
                curTable.Columns.Add(new DataColumn("channelid", typeof(int)));
                curTable.Columns.Add(new DataColumn("channelnumber", typeof(string)));
                curTable.Columns.Add(new DataColumn("direction", typeof(string)));
                curTable.Columns.Add(new DataColumn("recordstarttime", typeof(string)));
                curTable.Columns.Add(new DataColumn("recordendtime", typeof(string)));
                curTable.Columns.Add(new DataColumn("recordduration", typeof(string)));
                curTable.Columns.Add(new DataColumn("callerid", typeof(string)));
                curTable.Columns.Add(new DataColumn("calledid", typeof(string)));
                curTable.Columns.Add(new DataColumn("ext", typeof(string)));
                curTable.Columns.Add(new DataColumn("user", typeof(string)));
                curTable.Columns.Add(new DataColumn("dept", typeof(string)));
                curTable.Columns.Add(new DataColumn("trk", typeof(string)));
                curTable.Columns.Add(new DataColumn("ringcount", typeof(int)));
                curTable.Columns.Add(new DataColumn("companyid", typeof(long)));
                curTable.Columns.Add(new DataColumn("linkmanid", typeof(long)));
                curTable.Columns.Add(new DataColumn("filename", typeof(string)));
                // Each reader row becomes one table row; an empty result gives an empty table that
                // still has all 18 columns.
                while (sqldr.Read())
                {
                    curRow = curTable.NewRow();
                    int colIndex = 0;
                    // Walks indexes 0 to 17; the switch picks numeric conversion for id,
                    // channelid, ringcount, companyid and linkmanid and text conversion for the
                    // rest.
                    for (colIndex = Col_ID; colIndex <= Col_Filename; colIndex++)
                    {
                        switch (colIndex)
                        {
                            case Col_ID:
                                // GetContentLong turns a NULL or non-numeric id into 0 rather than
                                // throwing.
                                curRow[colIndex] = GetContentLong(sqldr[colIndex]);
                                break;
                            case Col_NO:
                                // GetContent turns a NULL field into "", since DBNull's ToString
                                // is empty.
                                curRow[colIndex] = GetContent(sqldr[colIndex]);
                                break;
                            case Col_ChannelID:
                                curRow[colIndex] = GetContentLong(sqldr[colIndex]);
                                break;
                            case Col_ChannelNumber:
                                curRow[colIndex] = GetContent(sqldr[colIndex]);
                                break;
                            case Col_Direction:
                                curRow[colIndex] = GetContent(sqldr[colIndex]);
                                break;
                            case Col_RecordStartTime:
                                curRow[colIndex] = GetContent(sqldr[colIndex]);
                                break;
                            case Col_RecordEndTime:
                                curRow[colIndex] = GetContent(sqldr[colIndex]);
                                break;
                            case Col_RecordDuration:
                                curRow[colIndex] = GetContent(sqldr[colIndex]);
                                break;
                            case Col_CallerID:
                                curRow[colIndex] = GetContent(sqldr[colIndex]);
                                break;
                            case Col_CalledID:
                                curRow[colIndex] = GetContent(sqldr[colIndex]);
                                break;
                            case Col_Ext:
                                curRow[colIndex] = GetContent(sqldr[colIndex]);
                                break;
                            case Col_User:
                                curRow[colIndex] = GetContent(sqldr[colIndex]);
                                break;
                            case Col_Dept:
                                curRow[colIndex] = GetContent(sqldr[colIndex]);
                                break;
                            case Col_TRK:
                                curRow[colIndex] = GetContent(sqldr[colIndex]);
                                break;
                            case Col_RingCount:
                                curRow[colIndex] = GetContentLong(sqldr[colIndex]);
                                break;
                            case Col_CompanyID:
                                curRow[colIndex] = GetContentLong(sqldr[colIndex]);
                                break;
                            case Col_LinkmanID:
                                curRow[colIndex] = GetContentLong(sqldr[colIndex]);
                                break;
                            case Col_Filename:
                                curRow[colIndex] = GetContent(sqldr[colIndex]);
                                break;
                        }
                    }
                    // Added only after all 18 fields are set, so no half-filled row enters the
                    // table.
                    curTable.Rows.Add(curRow);
                }
                sqldr.Close();
                sqldr = null;
                cmd.Dispose();
                cmd = null;
            }
            catch (Exception ex)
            {
                brarilia.MainClass.RecordErrlog(ex.Message, "jsmysqlobject", "GetRecordTable", strSQL);
                // Setting curTable to null means callers get nothing rather than the rows read
                // before the failure.
                curTable = null;
            }
            finally
            {
                if (sqlcon != null)
                {
                    sqlcon.Close();
                    sqlcon.Dispose();
                    sqlcon = null;
                }
            }
            return curTable;
        }

        /// <summary>
        /// Same as the two-argument GetRecordTable with the timeout set on the command before the
        /// reader opens.
        /// </summary>
        public DataTable GetRecordTable(string ConnectionString, string strSQL, int timeout)
        {
            DataTable curTable = null;
            DataRow curRow = null;
            MySqlConnection sqlcon = null;
            try
            {
                if (ConnectionString.Trim() == "")
                {
                    return null;
                }
                sqlcon = new MySqlConnection(ConnectionString);
                sqlcon.Open();
                MySqlCommand cmd = new MySqlCommand(strSQL, sqlcon);
                cmd.CommandTimeout = timeout;
                MySqlDataReader sqldr = cmd.ExecuteReader();
                curTable = new DataTable();
                curTable.Columns.Add(new DataColumn("id", typeof(long)));
                curTable.Columns.Add(new DataColumn("no", typeof(string)));
                curTable.Columns.Add(new DataColumn("channelid", typeof(int)));
                curTable.Columns.Add(new DataColumn("channelnumber", typeof(string)));
                curTable.Columns.Add(new DataColumn("direction", typeof(string)));
                curTable.Columns.Add(new DataColumn("recordstarttime", typeof(string)));
                curTable.Columns.Add(new DataColumn("recordendtime", typeof(string)));
                curTable.Columns.Add(new DataColumn("recordduration", typeof(string)));
                curTable.Columns.Add(new DataColumn("callerid", typeof(string)));
                curTable.Columns.Add(new DataColumn("calledid", typeof(string)));
                curTable.Columns.Add(new DataColumn("ext", typeof(string)));
                curTable.Columns.Add(new DataColumn("user", typeof(string)));
                curTable.Columns.Add(new DataColumn("dept", typeof(string)));
                curTable.Columns.Add(new DataColumn("trk", typeof(string)));
                curTable.Columns.Add(new DataColumn("ringcount", typeof(int)));
                curTable.Columns.Add(new DataColumn("companyid", typeof(long)));
                curTable.Columns.Add(new DataColumn("linkmanid", typeof(long)));
                curTable.Columns.Add(new DataColumn("filename", typeof(string)));
                while (sqldr.Read())
                {
                    curRow = curTable.NewRow();
                    int colIndex = 0;
                    // Same field mapping as the overload above: index i of the reader feeds column
                    // i of the row.
                    for (colIndex = Col_ID; colIndex <= Col_Filename; colIndex++)
                    {
                        switch (colIndex)
                        {
                            case Col_ID:
                                curRow[colIndex] = GetContentLong(sqldr[colIndex]);
                                break;
                            case Col_NO:
                                curRow[colIndex] = GetContent(sqldr[colIndex]);
                                break;
                            case Col_ChannelID:
                                curRow[colIndex] = GetContentLong(sqldr[colIndex]);
                                break;
                            case Col_ChannelNumber:
                                curRow[colIndex] = GetContent(sqldr[colIndex]);
                                break;
                            case Col_Direction:
                                curRow[colIndex] = GetContent(sqldr[colIndex]);
                                break;
                            case Col_RecordStartTime:
                                curRow[colIndex] = GetContent(sqldr[colIndex]);
                                break;
                            case Col_RecordEndTime:
                                curRow[colIndex] = GetContent(sqldr[colIndex]);
                                break;
                            case Col_RecordDuration:
                                curRow[colIndex] = GetContent(sqldr[colIndex]);
                                break;
                            case Col_CallerID:
                                curRow[colIndex] = GetContent(sqldr[colIndex]);
                                break;
                            case Col_CalledID:
                                curRow[colIndex] = GetContent(sqldr[colIndex]);
                                break;
                            case Col_Ext:
                                curRow[colIndex] = GetContent(sqldr[colIndex]);
                                break;
                            case Col_User:
                                curRow[colIndex] = GetContent(sqldr[colIndex]);
                                break;
                            case Col_Dept:
                                curRow[colIndex] = GetContent(sqldr[colIndex]);
                                break;
                            case Col_TRK:
                                curRow[colIndex] = GetContent(sqldr[colIndex]);
                                break;
                            case Col_RingCount:
                                curRow[colIndex] = GetContentLong(sqldr[colIndex]);
                                break;
                            case Col_CompanyID:
                                curRow[colIndex] = GetContentLong(sqldr[colIndex]);
                                break;
                            case Col_LinkmanID:
                                curRow[colIndex] = GetContentLong(sqldr[colIndex]);
                                break;
                            case Col_Filename:
                                curRow[colIndex] = GetContent(sqldr[colIndex]);
                                break;
                        }
                    }
                    curTable.Rows.Add(curRow);
                }
                sqldr.Close();
                sqldr = null;
                cmd.Dispose();
                cmd = null;
            }
            catch (Exception ex)
            {
                brarilia.MainClass.RecordErrlog(ex.Message, "jsmysqlobject", "GetRecordTable", strSQL);
                curTable = null;
            }
            finally
            {
                if (sqlcon != null)
                {
                    sqlcon.Close();
                    sqlcon.Dispose();
                    sqlcon = null;
                }
            }
            return curTable;
        }

        /// <summary>
        /// Converts a field to text: null gives "", DBNull.Value also gives "" because its ToString
        /// is empty, and anything else uses its own ToString, e.g. 42 gives "42".
        /// </summary>
        private string GetContent(object obj)
        {
            string curStr = "";
            if (obj != null)
            {
                curStr = obj.ToString();
            }
            return curStr;
        }

        /// <summary>
        /// Returns false for null; otherwise Convert.ToBoolean decides, e.g. 1 gives true and
        /// "False" gives false. There is no catch, so DBNull.Value or an unparseable string throws
        /// to the caller.
        /// </summary>
        private bool GetContentBool(object obj)
        {
            bool bRelt = false;
            if (obj != null)
            {
                bRelt = Convert.ToBoolean(obj);
            }
            return bRelt;
        }

        /// <summary>
        /// Converts a field to long, returning 0 for null and for anything Convert.ToInt64 rejects:
        /// DBNull.Value, text such as "abc" or an out-of-range value all end in the empty catch,
        /// while "42" gives 42.
        /// </summary>
        private long GetContentLong(object obj)
        {
            long lReturnValue = 0;
            try
            {
                if (obj != null)
                {
                    lReturnValue = Convert.ToInt64(obj);
                }
            }
            catch
            {
            }
            return lReturnValue;
        }

        /// <summary>
        /// Counts values in fieldName across the whole table with SQL COUNT, which skips NULLs in
        /// that column unless fieldName is "*".
        /// </summary>
        public long GetTableRows(string ConnectionString, string TableName, string fieldName)
        {
            long RECNT = 0;
            // Built before the try so the catch can log it; with fieldName "id" and TableName
            // "calls" it reads "Select Count(id) as TCount From calls".
            string sSQL = "Select Count(" + fieldName + ") as TCount From " + TableName;

            MySqlConnection sqlcon = null;
            try
            {
                // Blank TableName returns 0 without connecting; a null one throws, is logged and
                // also gives 0.
                if (TableName.Trim() == "")
                {
                    return 0;
                }
                sqlcon = new MySqlConnection(ConnectionString);
                sqlcon.Open();
                MySqlCommand cmd = sqlcon.CreateCommand();
                cmd.CommandText = sSQL;
                MySqlDataReader sqldr = cmd.ExecuteReader();
                // An aggregate without GROUP BY yields one row, read through the "TCount" alias
                // and converted by GetContentLong.
                if (sqldr.Read())
                {
                    RECNT = GetContentLong(sqldr["TCount"]);
                }
                sqldr.Close();
                cmd.Dispose();
                cmd = null;
                sqldr = null;
            }
            catch (Exception ex)
            {
                brarilia.MainClass.RecordErrlog(ex.Message.Trim(), "jsmysqlobject", "GetTableRows", sSQL);
            }
            finally
            {
                if (sqlcon != null)
                {
                    sqlcon.Close();
                    sqlcon.Dispose();
                    sqlcon = null;
                }

            }
            return RECNT;
        }

        /// <summary>
        /// Same as the three-argument GetTableRows with the timeout applied to the command.
        /// </summary>
        public long GetTableRows(string ConnectionString, string TableName, string fieldName, int timeout)
        {
            long RECNT = 0;
            string sSQL = "Select Count(" + fieldName + ") as TCount From " + TableName;

            MySqlConnection sqlcon = null;
            try
            {
                if (TableName.Trim() == "")
                {
                    return 0;
                }
                sqlcon = new MySqlConnection(ConnectionString);
                sqlcon.Open();
                MySqlCommand cmd = sqlcon.CreateCommand();
                cmd.CommandTimeout = timeout;
                cmd.CommandText = sSQL;
                MySqlDataReader sqldr = cmd.ExecuteReader();
                if (sqldr.Read())
                {
                    RECNT = GetContentLong(sqldr["TCount"]);
                }
                sqldr.Close();
                cmd.Dispose();
                cmd = null;
                sqldr = null;
            }
            catch (Exception ex)
            {
                brarilia.MainClass.RecordErrlog(ex.Message.Trim(), "jsmysqlobject", "GetTableRows", sSQL);
            }
            finally
            {
                if (sqlcon != null)
                {
                    sqlcon.Close();
                    sqlcon.Dispose();
                    sqlcon = null;
                }

            }
            return RECNT;
        }

        /// <summary>
        /// Counts like GetTableRows but appends whereFilter after a space, so the filter must carry
        /// its own WHERE keyword: "where dept='A'" gives "select count(id) as tcount  from calls
        /// where dept='A'". An empty filter counts the whole table, and this overload has no
        /// blank-table check.
        /// </summary>
        public long GetTableRows(string ConnectionString, string TableName, string fieldName, string whereFilter, int timeout)
        {
            long RECNT = 0;
            MySqlConnection sqlcon = null;
            try
            {
                sqlcon = new MySqlConnection(ConnectionString);
                sqlcon.Open();
                MySqlCommand cmd = sqlcon.CreateCommand();
                cmd.CommandTimeout = timeout;
                cmd.CommandText = "select count(" + fieldName + ") as tcount  from " + TableName + " " + whereFilter;
                MySqlDataReader sqldr = cmd.ExecuteReader();
                if (sqldr.Read())
                {
                    RECNT = GetContentLong(sqldr["tcount"]);
                }
                cmd.Dispose();
                sqldr.Close();
                cmd = null;
                sqldr = null;
            }
            catch (Exception ex)
            {
                // The log records the three pieces rather than the assembled statement.
                brarilia.MainClass.RecordErrlog(ex.Message.Trim(), "jsmysqlobject", "GetTableRows", TableName + ";" + fieldName + ";" + whereFilter);
            }
            finally
            {
                if (sqlcon != null)
                {
                    sqlcon.Close();
                    sqlcon.Dispose();
                    sqlcon = null;
                }

            }
            return RECNT;
        }

        /// <summary>
        /// Treats ConnectionString as a file path and, if that file exists, copies it into
        /// BackupPath under the same file name, returning the destination path; it returns "" for a
        /// blank BackupPath or a missing source file.
        /// </summary>
        public string BackupDatabase(string ConnectionString, string BackupPath)
        {

            if (BackupPath.Trim() == "")
            {
                return "";
            }
            try
            {
                // Directory creation errors are ignored here; a missing directory then surfaces as
                // a failed copy below.
                if (!System.IO.Directory.Exists(BackupPath))
                {
                    System.IO.Directory.CreateDirectory(BackupPath);
                }
            }
            catch
            {
            }
            string BakFile = "";
            if (System.IO.File.Exists(ConnectionString))
            {
                try
                {
                    System.IO.FileInfo fileInfo = new System.IO.FileInfo(ConnectionString);
                    // With ConnectionString "data.db" and BackupPath "bak", BakFile becomes
                    // "bak\data.db".
                    BakFile = BackupPath + "\\" + fileInfo.Name.Trim();
                    // File.Copy without an overwrite flag throws when the destination exists;
                    // BakFile is already set, so that path is still returned after the error is
                    // logged.
                    System.IO.File.Copy(ConnectionString, BakFile);
                }
                catch (Exception ex)
                {
                    brarilia.MainClass.RecordErrlog(ex.Message.Trim(), "jsmysqlobject", "BackupDatabase", ConnectionString);

                }
            }
            return BakFile;
        }


        /// <summary>
        /// Reads a whole file into memory and writes its bytes into column sFeild of the rows in
        /// sTable matching sFilter, returning 1 when the update ran and 0 when the file is missing
        /// or anything throws.
        /// </summary>
        public int InsertImageToField(string ConnectionString, string sTable, string sFeild, string sFilter, string sImagePath)
        {
            MySqlConnection conn = null;
            try
            {

                conn = new MySqlConnection(ConnectionString);
                conn.Open();
                // sFilter is used as the WHERE clause text without the keyword, e.g. "id=5"; only
                // the file bytes travel as a parameter.
                MySqlCommand cmd = new MySqlCommand("update " + sTable + " set " + sFeild + "=@Image Where " + sFilter, conn);
                string fileName = sImagePath;
                System.IO.FileStream fs;
                byte[] imgbytearray;
                if (System.IO.File.Exists(fileName))
                {
                    fs = new System.IO.FileStream(fileName, System.IO.FileMode.Open, System.IO.FileAccess.Read);
                    // The buffer is sized from the file length, so the file must fit in one byte
                    // array.
                    imgbytearray = new byte[fs.Length];
                    fs.Read(imgbytearray, 0, imgbytearray.Length);
                    fs.Close();
                    // The bytes are bound as a LongBlob input parameter named @Image, matching the
                    // placeholder in the UPDATE text.
                    MySqlParameter p1 = new MySqlParameter("@Image", MySqlDbType.LongBlob, imgbytearray.Length, ParameterDirection.Input, false, 0, 0, null, DataRowVersion.Current, imgbytearray);
                    cmd.Parameters.Add(p1);
                    cmd.ExecuteNonQuery();
                    cmd.Dispose();
                    cmd = null;
                    // 1 is returned whatever ExecuteNonQuery reported, so an sFilter matching no
                    // rows still gives 1.
                    return 1;
                }
                else
                {
                    // The finally block still runs, closing the connection opened above.
                    return 0;
                }

            }
            catch (Exception ex)
            {
                // The log entry carries the connection string inside its method-name argument and
                // the image path as detail.
                brarilia.MainClass.RecordErrlog(ex.Message.ToString(), "MySQLHanlde", "InsertImageToField:" + ConnectionString, sImagePath);
                return 0;
            }
            finally
            {
                if (conn != null)
                {
                    conn.Close();
                    conn.Dispose();
                    conn = null;

                }
            }
        }

        /// <summary>
        /// Runs strSQL and returns the bytes in column sFeild, or null when no row comes back.
        /// </summary>
        public byte[] GetObjectFromDatabase(string _ConnectionString, string strSQL, string sFeild)
        {
            byte[] Image = null;

            MySqlConnection conn = null;

            try
            {
                conn = new MySqlConnection(_ConnectionString);
                conn.Open();

                MySqlCommand cmd = conn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = strSQL;

                MySqlDataReader sqldr = cmd.ExecuteReader();
                // Every row is read and each overwrites Image, so with several rows the last row's
                // bytes are returned.
                while (sqldr.Read())
                {
                    // A NULL value arrives as DBNull.Value and fails the byte[] cast; the
                    // exception is logged and Image keeps whatever an earlier row gave, or null.
                    Image = (byte[])sqldr[sFeild];
                }
                sqldr.Close();
                cmd.Dispose();
                cmd = null;
                sqldr = null;
            }
            catch (Exception ex)
            {
                brarilia.MainClass.RecordErrlog(ex.Message.ToString(), "jsmysqlobject", "GetObjectFromDatabase:" + _ConnectionString, strSQL);
            }
            finally
            {
                if (conn != null)
                {
                    conn.Close();
                    conn.Dispose();
                    conn = null;
                }
            }
            return Image;
        }

        /// <summary>
        /// Counts record_id values in the table named record, with whereFilter appended after a
        /// space, e.g. "where dept='A'"; an empty filter counts every row. Failures are logged and
        /// give 0.
        /// </summary>
        public long GetRecordRowsCount(string ConnectionString, string whereFilter)
        {
            long returnValue = 0;
            MySqlConnection sqlcon = null;
            try
            {


                sqlcon = new MySqlConnection(ConnectionString);
                sqlcon.Open();
                MySqlCommand cmd = sqlcon.CreateCommand();
                cmd.CommandText = "select count(record_id) as tcount from record " + whereFilter;
                MySqlDataReader sqldr = cmd.ExecuteReader();
                if (sqldr.Read())
                {
                    returnValue = GetContentLong(sqldr["tcount"]);
                }
                cmd.Dispose();
                sqldr.Close();
                cmd = null;
                sqldr = null;
            }
            catch (Exception ex)
            {
                brarilia.MainClass.RecordErrlog(ex.Message.Trim(), "jsmysqlobject", "GetRecordRowsCount", whereFilter);
            }
            finally
            {
                if (sqlcon != null)
                {
                    sqlcon.Close();
                    sqlcon.Dispose();
                    sqlcon = null;
                }

            }

            return returnValue;
        }

        /// <summary>
        /// Same as the two-argument GetRecordRowsCount with the timeout set on the command.
        /// </summary>
        public long GetRecordRowsCount(string ConnectionString, string whereFilter, int timeout)
        {
            long returnValue = 0;
            MySqlConnection sqlcon = null;
            try
            {
                sqlcon = new MySqlConnection(ConnectionString);
                sqlcon.Open();
                MySqlCommand cmd = sqlcon.CreateCommand();
                cmd.CommandTimeout = timeout;
                cmd.CommandText = "select count(record_id) as tcount from record " + whereFilter;
                MySqlDataReader sqldr = cmd.ExecuteReader();
                if (sqldr.Read())
                {
                    returnValue = GetContentLong(sqldr["tcount"]);
                }
                cmd.Dispose();
                sqldr.Close();
                cmd = null;
                sqldr = null;
            }
            catch (Exception ex)
            {
                brarilia.MainClass.RecordErrlog(ex.Message.Trim(), "jsmysqlobject", "GetRecordRowsCount", whereFilter);
            }
            finally
            {
                if (sqlcon != null)
                {
                    sqlcon.Close();
                    sqlcon.Dispose();
                    sqlcon = null;
                }

            }

            return returnValue;
        }

        /// <summary>
        /// Same count pattern for any table: with Tablename "calls", MainField "id" and whereFilter
        /// "where ext='201'" it runs "select count(id) as tcount from calls where ext='201'".
        /// </summary>
        public long GetTableRecordCountByFilter(string ConnectionString, string Tablename, string MainField, string whereFilter, int timeout)
        {
            long returnValue = 0;
            MySqlConnection sqlcon = null;
            try
            {
                sqlcon = new MySqlConnection(ConnectionString);
                sqlcon.Open();
                MySqlCommand cmd = sqlcon.CreateCommand();
                cmd.CommandTimeout = timeout;
                cmd.CommandText = "select count(" + MainField + ") as tcount from " + Tablename + " " + whereFilter;
                MySqlDataReader sqldr = cmd.ExecuteReader();
                if (sqldr.Read())
                {
                    // COUNT returns a single row; a failure before this read leaves 0.
                    returnValue = GetContentLong(sqldr["tcount"]);
                }
                cmd.Dispose();
                sqldr.Close();
                cmd = null;
                sqldr = null;
            }
            catch (Exception ex)
            {
                brarilia.MainClass.RecordErrlog(ex.Message.Trim(), "jsmysqlobject", "GetTableRecordCountByFilter", Tablename + ";" + whereFilter);
            }
            finally
            {
                if (sqlcon != null)
                {
                    sqlcon.Close();
                    sqlcon.Dispose();
                    sqlcon = null;
                }

            }

            return returnValue;

        }

        /// <summary>
        /// Deletes matching rows one by one and removes the file each row names, using the table's
        /// record_id and record_recordfilename columns.
        /// </summary>
        public void DeleteRecordTableData(string ConnectionString, string TableName, string whereFilter, int timeout)
        {
            MySqlConnection sqlcon = null;
            try
            {
                sqlcon = new MySqlConnection(ConnectionString);
                sqlcon.Open();
                MySqlCommand cmd = sqlcon.CreateCommand();
                cmd.CommandTimeout = timeout;
                // whereFilter is appended after a space and must start with its own WHERE keyword;
                // an empty filter selects, and later deletes, every row of the table.
                cmd.CommandText = "select record_id,record_recordfilename from " + TableName + " " + whereFilter;
                MySqlDataReader sqldr = cmd.ExecuteReader();
                // Ids and file names are collected first and the reader is closed before any
                // DELETE, because a MySqlConnection cannot run another command while a reader on
                // it is still open.
                List<string[]> rows = new List<string[]>();
                while (sqldr.Read())
                {
                    rows.Add(new string[] { GetContent(sqldr[0]), GetContent(sqldr[1]) });
                }
                sqldr.Close();
                foreach (string[] row in rows)
                {
                    string recID = row[0];
                    string recfilename = row[1];
                    // The same command object is reused; clearing its parameters before each row
                    // keeps exactly one @recID bound.
                    cmd.CommandText = "delete from " + TableName + " where record_id=@recID";
                    cmd.Parameters.Clear();
                    cmd.Parameters.AddWithValue("@recID", recID);
                    // A file is removed only after its row was actually deleted, so a row that was
                    // already gone leaves its file alone.
                    if (cmd.ExecuteNonQuery() > 0)
                    {
                        // File errors such as a locked file are ignored so the remaining rows are
                        // still processed.
                        try
                        {

                            if (System.IO.File.Exists(recfilename))
                            {
                                System.IO.File.Delete(recfilename);
                            }
                        }
                        catch
                        {
                        }
                    }
                }
                cmd.Dispose();
                cmd = null;
                sqldr = null;
            }
            catch (Exception ex)
            {
                // An exception from the SELECT or any DELETE stops the loop; rows deleted before
                // it stay deleted, as no transaction wraps them.
                brarilia.MainClass.RecordErrlog(ex.Message.Trim(), "jsmysqlobject", "DeleteRecordTableData", TableName + ";" + whereFilter);
            }
            finally
            {
                if (sqlcon != null)
                {
                    sqlcon.Close();
                    sqlcon.Dispose();
                    sqlcon = null;
                }

            }


        }

        /// <summary>
        /// Runs MySQL's SHOW TABLES and returns its one-column result, one row per table in the
        /// connection's current database; null on failure.
        /// </summary>
        public DataTable GetRecordTableList(string ConnectionString, int timeout)
        {
            DataTable curTable = null;
            DataSet ds = null;
            MySqlConnection conn = null;
            try
            {
                conn = new MySqlConnection(ConnectionString);
                conn.Open();
                MySqlDataAdapter da = new MySqlDataAdapter("show tables", conn);
                da.SelectCommand.CommandTimeout = timeout;
                ds = new DataSet();
                da.Fill(ds);
                curTable = ds.Tables[0];
                da.Dispose();
                da = null;
            }
            catch (Exception ex)
            {
                brarilia.MainClass.RecordErrlog(ex.Message.Trim(), "jsmysqlobject", "GetRecordTableList", "");
            }
            finally
            {
                if (conn != null)
                {
                    conn.Close();
                    conn.Dispose();
                    conn = null;
                }
            }
            return curTable;
        }

        /// <summary>
        /// Writes the binary value in the first column of the first row of sql to FilePath and
        /// returns FilePath, or "" when no row comes back or anything fails.
        /// </summary>
        public string DownloadVoiceFromDatabase(string FilePath, string ConnectionString, string sql)
        {
            string returnValue = "";
            MySqlConnection sqlcon = null;
            try
            {
                // Any existing file at FilePath is deleted first, even if the query later returns
                // nothing; a delete failure is ignored, and FileMode.Create below replaces the
                // file anyway.
                if (System.IO.File.Exists(FilePath))
                {
                    try
                    {
                        System.IO.File.Delete(FilePath);
                    }
                    catch
                    {
                    }
                }
                sqlcon = new MySqlConnection(ConnectionString);
                sqlcon.Open();
                MySqlCommand cmd = sqlcon.CreateCommand();
                cmd.CommandText = sql;
                cmd.CommandType = CommandType.Text;
                MySqlDataReader sqldr = cmd.ExecuteReader();

                sqldr.Read();
                // HasRows is checked after Read, so an empty result returns "" here; the finally
                // block still closes the connection.
                if (!sqldr.HasRows)
                {
                    sqldr.Close();
                    return "";
                }
                // Calling GetBytes with a null buffer returns the field's total length, e.g. 48000
                // for a 48000-byte blob, which sizes the array; the second call copies that many
                // bytes from offset 0.
                byte[] bBuffer = new byte[Convert.ToInt32(sqldr.GetBytes(0, 0, null, 0, Int32.MaxValue))];
                sqldr.GetBytes(0, 0, bBuffer, 0, bBuffer.Length);
                sqldr.Close();
                sqldr = null;
                // FileMode.Create makes a new file or truncates an existing one before the bytes
                // are written.
                System.IO.FileStream sf = new System.IO.FileStream(FilePath, System.IO.FileMode.Create);
                sf.Write(bBuffer, 0, bBuffer.Length);
                sf.Close();
                returnValue = FilePath;


            }
            catch (Exception ex)
            {
                brarilia.MainClass.RecordErrlog(ex.Message.Trim(), "jsmysqlobject", "DownloadVoiceFromDatabase", FilePath + ";" + sql);
            }
            finally
            {
                if (sqlcon != null)
                {
                    sqlcon.Close();
                    sqlcon.Dispose();
                    sqlcon = null;
                }

            }
            return returnValue;


        }



    }
}
