/*
 * A helper for SQL Server access: most public methods take a connection string and open a new
 * SqlConnection for that call alone. Each runs SQL text built by joining the caller's strings,
 * then closes and disposes everything in finally. Errors do not reach the caller: the exception
 * message goes to brarilia.MainClass.RecordErrlog and the method returns 0, an empty string or
 * null. Most methods come in pairs that differ only in setting CommandTimeout. Several methods
 * target call-record tables: GetRecordTable copies rows by the fixed Col_ ordinals, and
 * DeleteRecordTableData also removes each row's file on disk. Instance() hands out one shared
 * object.
 */
using System;
using System.Text;

namespace jssqlserverobject
{
    public class MainClass
    {
        #region "记录字段位置(注意新增字段时，统一修改索引)"
        /// <summary>
        /// Zero-based column ordinals, each one more than the previous: Col_ID=0, Col_NO=1,
        /// Col_ChannelID=2 and so on up to Col_RingCount=14, Col_CompanyID=15, Col_LinkmanID=16 and
        /// Col_Filename=17. GetRecordTable uses the same ordinal both to read the SqlDataReader and
        /// to write the DataTable it builds. The SELECT text passed in must therefore return these
        /// 18 columns in exactly this order, and the Columns.Add calls there must follow the same
        /// order.
        /// </summary>
        private const int Col_ID = 0;
        private const int Col_NO = Col_ID + 1;
        private const int Col_ChannelID = Col_NO + 1;
        private const int Col_ChannelNumber = Col_ChannelID + 1;
        private const int Col_Direction = Col_ChannelNumber + 1;
        private const int Col_RecordStartTime = Col_Direction + 1;
        private const int Col_RecordEndTime = Col_RecordStartTime + 1;
        private const int Col_RecordDuration = Col_RecordEndTime + 1;
        private const int Col_CallerID = Col_RecordDuration + 1;
        private const int Col_CalledID = Col_CallerID + 1;
        private const int Col_Ext = Col_CalledID + 1;
        private const int Col_User = Col_Ext + 1;
        private const int Col_Dept = Col_User + 1;
        private const int Col_TRK = Col_Dept + 1;
        private const int Col_RingCount = Col_TRK + 1;
        private const int Col_CompanyID = Col_RingCount + 1;
        private const int Col_LinkmanID = Col_CompanyID + 1;
        /// <summary>
        /// Col_Filename is also the inclusive upper bound of the copy loops in both GetRecordTable
        /// overloads (i &lt;= Col_Filename). A field appended after it would not be copied unless
        /// those loops are bounded by the new last constant.
        /// </summary>
        private const int Col_Filename = Col_LinkmanID + 1;
        #endregion

        #region "静态对象"
        /// <summary>
        /// Backing field for Instance(): it is null until the first call, and after that it keeps
        /// the one object every later call returns.
        /// </summary>
        private static MainClass _Instance;
        /// <summary>
        /// Read only by CloseConnection, which closes it when it is set and then always resets it
        /// to null.
        /// </summary>
        private System.Data.SqlClient.SqlConnection _Conn;
        #endregion
        #region "获取实例"
        /// <summary>
        /// Creates the object lazily on the first call and returns the same reference from then on.
        /// The query methods keep no state of their own between calls, so every caller can share
        /// the instance.
        /// </summary>
        public static MainClass Instance()
        {
            if (_Instance == null)
            {
                _Instance = new MainClass();
            }
            return _Instance;
        }
        #endregion

        #region "打开连接"
        public void OpenConnection(string ConnectionString)
        {
           
          
        }
        #endregion

        #region "关闭连接"
        /// <summary>
        /// Close runs inside try so that a failure is only passed to RecordErrlog. The finally
        /// block clears _Conn whether or not Close succeeded, so a second call does nothing.
        /// </summary>
        public void CloseConnection()
        {
            try
            {
                if (_Conn != null)
                {
                    _Conn.Close();
                }
            }
            catch (Exception Err)
            {
                brarilia.MainClass.RecordErrlog(Err.Message, "CloseConnection", "SQLServerHanlder", "");
            }
            finally
            {
                _Conn = null;
            }
        }
        #endregion

        #region "执行SQL命令语句"

        #region "返回影响的行数"
        /// <summary>
        /// 执行SQL命令语句
        /// </summary>
        /// <param name="ConnectionString">连接串</param>
        /// <param name="strSQL">要执行的sql语句</param>
        /// <returns>影响的行数</returns>
        public Int32 ExcuteSQL(string ConnectionString, string strSQL)
        {
            // Opens a connection, runs strSQL once through ExecuteNonQuery and returns its count.
            // For INSERT, UPDATE and DELETE this is the number of rows affected. For other
            // statements, or under SET NOCOUNT ON, it is -1. k starts at 0 and is left there by
            // any exception, so a failure returns 0, the same as a statement that touched no rows.
            System.Data.SqlClient.SqlConnection objConn = null;
            System.Data.SqlClient.SqlCommand objCmd = null;
            Int32 k = 0;
            try
            {
                objConn = new System.Data.SqlClient.SqlConnection(ConnectionString);
                objConn.Open();
                objCmd = objConn.CreateCommand();
                objCmd.CommandText = strSQL;
                // The count is saved before Close, so a later failure in Close would still be
                // logged but would not change the value already in k.
                k = objCmd.ExecuteNonQuery();
                objConn.Close();
            }
            catch (Exception ex)
            {
                // The full SQL text is passed as the last argument, which puts the failing
                // statement alongside the message.
                brarilia.MainClass.RecordErrlog(ex.Message, "jssqlserverobject", "ExcuteSQL", strSQL);
            }
            finally
            {
                // The command is disposed before its connection. These disposals also cover the
                // path where an exception skipped objConn.Close above.
                if(objCmd!=null)
                {
                    objCmd.Dispose();
                    objCmd = null;
                }
                if(objConn!=null)
                {
                    objConn.Dispose();
                    objConn=null;
                }
            }
            return k;
        }
        #endregion

        #region "返回影响的行数"
        /// <summary>
        /// 执行SQL命令语句
        /// </summary>
        /// <param name="ConnectionString">连接串</param>
        /// <param name="strSQL">要执行的sql语句</param>
        /// <returns>影响的行数</returns>
        public Int32 ExcuteSQL(string ConnectionString, string strSQL, int timeout)
        {
            // Same as the two-argument ExcuteSQL, but with CommandTimeout set in seconds. 0 means
            // no limit. A negative value makes the setter throw, which the catch turns into a
            // return of 0 before the SQL is run.
            System.Data.SqlClient.SqlConnection objConn = null;
            System.Data.SqlClient.SqlCommand objCmd = null;
            Int32 k = 0;
            try
            {
                objConn = new System.Data.SqlClient.SqlConnection(ConnectionString);
                objConn.Open();
                objCmd = objConn.CreateCommand();
                // The timeout has to be set before ExecuteNonQuery, because a command otherwise
                // waits the default 30 seconds.
                objCmd.CommandTimeout = timeout;
                objCmd.CommandText = strSQL;
                k = objCmd.ExecuteNonQuery();
                objConn.Close();
            }
            catch (Exception ex)
            {
                brarilia.MainClass.RecordErrlog(ex.Message, "jssqlserverobject", "ExcuteSQL", strSQL);
            }
            finally
            {
                if (objCmd != null)
                {
                    objCmd.Dispose();
                    objCmd = null;
                }
                if (objConn != null)
                {
                    objConn.Dispose();
                    objConn = null;
                }
            }
            return k;
        }
        #endregion

        #region "返回影响的行数"
        /// <summary>
        /// 执行SQL命令语句
        /// </summary>
        /// <param name="ConnectionString">连接串</param>
        /// <param name="strSQL">要执行的sql语句</param>
        /// <returns>影响的行数</returns>
        public Int32 ExcuteSQL(string ConnectionString, string strSQL,string cuase)
        {
            // Same as the two-argument ExcuteSQL. The extra string is used only on failure: it is
            // joined to the SQL with a semicolon in the log detail. For example, strSQL "delete
            // from t" with cuase "cleanup" is logged as "delete from t;cleanup".
            System.Data.SqlClient.SqlConnection objConn = null;
            System.Data.SqlClient.SqlCommand objCmd = null;
            Int32 k = 0;
            try
            {
                objConn = new System.Data.SqlClient.SqlConnection(ConnectionString);
                objConn.Open();
                objCmd = objConn.CreateCommand();
                objCmd.CommandText = strSQL;
                k = objCmd.ExecuteNonQuery();
                objConn.Close();
            }
            catch (Exception ex)
            {
                // The joined detail is the only place the extra argument appears. It has no effect
                // on the statement that is run.
                brarilia.MainClass.RecordErrlog(ex.Message, "jssqlserverobject", "ExcuteSQL", strSQL + ";" + cuase);
            }
            finally
            {
                if(objCmd!=null)
                {
                    objCmd.Dispose();
                    objCmd = null;
                }
                if(objConn!=null)
                {
                    objConn.Dispose();
                    objConn=null;
                }
            }
            return k;
        }
        #endregion
        #region "返回影响的行数"
        /// <summary>
        /// 执行SQL命令语句
        /// </summary>
        /// <param name="ConnectionString">连接串</param>
        /// <param name="strSQL">要执行的sql语句</param>
        /// <returns>影响的行数</returns>
        public Int32 ExcuteSQL(string ConnectionString, string strSQL, int timeout,string cuase)
        {
            // Combines the two previous overloads: CommandTimeout comes from timeout, and the log
            // detail is strSQL + ";" + cuase. On success or failure the return value follows the
            // same rules as the first ExcuteSQL.
            System.Data.SqlClient.SqlConnection objConn = null;
            System.Data.SqlClient.SqlCommand objCmd = null;
            Int32 k = 0;
            try
            {
                objConn = new System.Data.SqlClient.SqlConnection(ConnectionString);
                objConn.Open();
                objCmd = objConn.CreateCommand();
                objCmd.CommandTimeout = timeout;
                objCmd.CommandText = strSQL;
                k = objCmd.ExecuteNonQuery();
                objConn.Close();
            }
            catch (Exception ex)
            {
                brarilia.MainClass.RecordErrlog(ex.Message, "jssqlserverobject", "ExcuteSQL", strSQL + ";" + cuase);
            }
            finally
            {
                if (objCmd != null)
                {
                    objCmd.Dispose();
                    objCmd = null;
                }
                if (objConn != null)
                {
                    objConn.Dispose();
                    objConn = null;
                }
            }
            return k;
        }
        #endregion    
        #endregion

        #region "执行一条SQL命令并获取自动生成的自动编号的值"
        public string AddNewRecordAndReturnIndex(string ConnectionString, string strSQL, string IDName, string TableName, string Filter)
        {
            System.Data.SqlClient.SqlConnection objConn = null;
            System.Data.SqlClient.SqlCommand objCmd = null;
            System.Data.SqlClient.SqlDataReader objRd = null;
            string j = string.Empty;
            string RID = string.Empty;

            // Step marker appended to the logged SQL as "strSQL:s". It stays 0 through the insert
            // and the query building, and is 4 before ExecuteReader, 5 after it, 6 before Read and
            // 7 before the column is read.
            int s = 0;
            try
            {
                objConn = new System.Data.SqlClient.SqlConnection(ConnectionString);
                objConn.Open();
                objCmd = objConn.CreateCommand();
                objCmd.CommandText = strSQL;
                // The lookup runs only if the insert reported at least one affected row. With 0,
                // or with -1 under SET NOCOUNT ON, RID stays "" and no second query is sent.
                if (objCmd.ExecuteNonQuery() > 0)
                {
                    // The first command is disposed here because objCmd is about to be replaced by
                    // a new one from the same connection.
                    objCmd.Dispose();

                    // @@IDENTITY is the last identity value generated in the session in any table,
                    // including tables written by triggers. Comparing it to IDName inside
                    // TableName returns a row only when that value belongs to this table. Example:
                    // IDName "record_id", TableName "record" and Filter "channelid=3" give "Select
                    // Top 1 record_id From record Where record_id=@@IDENTITY And (channelid=3)
                    // Order By record_id Desc".
                    j = "Select Top 1 " + IDName + " From " + TableName + " Where " + IDName + "=@@IDENTITY";
                    // Filter must not be null. Here Trim would throw after the insert had already
                    // been committed: the method would log s=0 and return "" even though the row
                    // exists. An empty or blank Filter adds no extra condition.
                    if (Filter.Trim() != "")
                    {
                        // The parentheses keep an OR inside Filter from binding looser than the
                        // identity comparison.
                        j = j + " And (" + Filter + ")";
                    }
                    j = j + " Order By " + IDName + " Desc";
                    objCmd = objConn.CreateCommand();
                    s = 4;
                    objCmd.CommandText = j;
                    objRd = objCmd.ExecuteReader();

                    s = 5;
                    // HasRows is false when the identity value is not in TableName or fails
                    // Filter. RID then stays "".
                    if (objRd.HasRows)
                    {
                        s = 6;
                        objRd.Read();
                        s = 7;
                        // The column is fetched by IDName. This works because the select list is
                        // IDName itself, so IDName must be a plain column name and not an
                        // expression.
                        RID = jslibrary.MainClass.NullToStr(objRd[IDName]);
                        objRd.Close();
                    }
                }
                objConn.Close();
            }
            catch (Exception ex)
            {
                // The logged detail is the insert SQL plus ":" and the step marker. For example,
                // "insert into t values(1):5" means ExecuteReader had returned before the failure.
                brarilia.MainClass.RecordErrlog(ex.Message, "jssqlserverobject", "AddNewRecordAndReturnIndex", strSQL + ":" + s.ToString());
            }
            finally
            {
                // Disposal goes from reader to command to connection, the reverse of creation. The
                // reader is disposed here even when it was never closed because HasRows was false.
                if (objRd != null)
                {
                    objRd.Dispose();
                    objRd = null;
                }
                if (objCmd != null)
                {
                    objCmd.Dispose();
                    objCmd = null;
                }
                if (objConn != null)
                {
                    objConn.Dispose();
                    objConn = null;
                }
            }
            return RID;
        }
        #endregion

        #region "执行一条SQL命令并获取自动生成的自动编号的值(加入超时设置)"
        /// <summary>
        /// Same flow as the five-argument AddNewRecordAndReturnIndex, with timeout in seconds
        /// applied to both the insert and the identity lookup.
        /// </summary>
        public string AddNewRecordAndReturnIndex(string ConnectionString, string strSQL, string IDName, string TableName, string Filter,int timeout)
        {
            System.Data.SqlClient.SqlConnection objConn = null;
            System.Data.SqlClient.SqlCommand objCmd = null;
            System.Data.SqlClient.SqlDataReader objRd = null;
            string j = string.Empty;
            string RID = string.Empty;

            int s = 0;
            try
            {
                objConn = new System.Data.SqlClient.SqlConnection(ConnectionString);
                objConn.Open();
                objCmd = objConn.CreateCommand();
                objCmd.CommandTimeout = timeout;
                objCmd.CommandText = strSQL;
                if (objCmd.ExecuteNonQuery() > 0)
                {
                    objCmd.Dispose();

                    j = "Select Top 1 " + IDName + " From " + TableName + " Where " + IDName + "=@@IDENTITY";
                    if (Filter.Trim() != "")
                    {
                        j = j + " And (" + Filter + ")";
                    }
                    j = j + " Order By " + IDName + " Desc";
                    objCmd = objConn.CreateCommand();
                    s = 4;
                    objCmd.CommandText = j;
                    // The command from CreateCommand is a new object with the default 30-second
                    // timeout. Without this line the lookup would ignore timeout.
                    objCmd.CommandTimeout = timeout;
                    objRd = objCmd.ExecuteReader();

                    s = 5;
                    if (objRd.HasRows)
                    {
                        s = 6;
                        objRd.Read();
                        s = 7;
                        RID = jslibrary.MainClass.NullToStr(objRd[IDName]);
                        objRd.Close();
                    }
                }
                objConn.Close();
            }
            catch (Exception ex)
            {
                brarilia.MainClass.RecordErrlog(ex.Message, "jssqlserverobject", "AddNewRecordAndReturnIndex", strSQL + ":" + s.ToString());
            }
            finally
            {
                if (objRd != null)
                {
                    objRd.Dispose();
                    objRd = null;
                }
                if (objCmd != null)
                {
                    objCmd.Dispose();
                    objCmd = null;
                }
                if (objConn != null)
                {
                    objConn.Dispose();
                    objConn = null;
                }
            }
            return RID;
        }
        #endregion
        #region "获取记录集"

        #region "返回记录集"
        /// <summary>
        /// Fills a new DataSet from strSQL, naming the first result table dsName. If the connection
        /// fails to open, the result is null. If the failure comes during Fill, the set created
        /// just before is returned, possibly with no tables.
        /// </summary>
        public System.Data.DataSet GetDataSet(string ConnectionString, string strSQL, string dsName)
        {
            System.Data.SqlClient.SqlConnection objConn = null;
            System.Data.SqlClient.SqlDataAdapter objDA = null;
            System.Data.DataSet objDS = null;

            try
            {
                objConn = new System.Data.SqlClient.SqlConnection(ConnectionString);
                // The connection is opened here, so Fill leaves it open afterwards, and the
                // explicit Close below is needed.
                objConn.Open();
                objDA = new System.Data.SqlClient.SqlDataAdapter(strSQL, objConn);
                objDS = new System.Data.DataSet();
                // When strSQL returns several result sets, the adapter names the extra tables
                // dsName1, dsName2 and so on after the first.
                objDA.Fill(objDS, dsName);
                objConn.Close();
            }
            catch (Exception Err)
            {
                brarilia.MainClass.RecordErrlog(Err.Message, "jssqlserverobject", "GetDataSet", strSQL);
            }
            finally
            {
                if (objDA != null)
                {
                    objDA.Dispose();
                    objDA = null;
                }
                if (objConn != null)
                {
                    objConn.Dispose();
                    objConn = null;

                }
            }
            return objDS;
        }
        #endregion

        #region "返回记录集(添加Timeout)"
        /// <summary>
        /// Same as GetDataSet without a timeout, but the adapter is built around a command whose
        /// CommandTimeout is set. A timeout on the adapter is not a parameter that can be passed to
        /// it directly.
        /// </summary>
        public System.Data.DataSet GetDataSet(string ConnectionString, string strSQL, string dsName, int timeout)
        {
            System.Data.SqlClient.SqlConnection objConn = null;
            System.Data.SqlClient.SqlDataAdapter objDA = null;
            System.Data.SqlClient.SqlCommand objCmd = null;
            System.Data.DataSet objDS = null;

            try
            {
                objConn = new System.Data.SqlClient.SqlConnection(ConnectionString);
                objConn.Open();
                objCmd = objConn.CreateCommand();
                objCmd.CommandTimeout = timeout;
                objCmd.CommandText = strSQL;
                objDA = new System.Data.SqlClient.SqlDataAdapter(objCmd);
                objDS = new System.Data.DataSet();
                objDA.Fill(objDS,dsName);
                // The command is disposed only on the success path. The finally block just drops
                // the reference, so on failure it is left to the connection's disposal.
                objCmd.Dispose();
                objConn.Close();
            }
            catch (Exception Err)
            {
                brarilia.MainClass.RecordErrlog(Err.Message, "jssqlserverobject", "GetDataSet", strSQL);
            }
            finally
            {
                if (objCmd != null)
                {
                    objCmd = null;
                }
                if (objDA != null)
                {
                    objDA.Dispose();
                    objDA = null;
                }
                if (objConn != null)
                {
                    objConn.Dispose();
                    objConn = null;

                }
            }
            return objDS;
        }
        #endregion

        #endregion

        #region "获取DataView"

        #region "获取DataView"

        /// <summary>
        /// Works on rows already in memory without touching the database. The view shows dt's
        /// current rows that match RowFilter, ordered by Sort: for example RowFilter
        /// "direction='in'" with Sort "recordstarttime DESC". An empty Sort keeps table order. A
        /// bad filter or sort expression throws, the error is passed to RecordErrlog and null is
        /// returned. dt is never reassigned even though it is passed by ref.
        /// </summary>
        public System.Data.DataView GetDataView(ref System.Data.DataTable dt, string RowFilter, string Sort)
        {
            System.Data.DataView objDV = null;
            try
            {
                objDV = new System.Data.DataView(dt, RowFilter, Sort, System.Data.DataViewRowState.CurrentRows);
            }
            catch (Exception Err)
            {
                brarilia.MainClass.RecordErrlog(Err.Message, "jssqlserverobject", "GetDataView", "");
            }
            return objDV;
        }
        #endregion

        #region "获取DataView"
        /// <summary>
        /// Runs strSQL, loads the first result table and returns a filtered, sorted view over it.
        /// The rows stay in memory, so the view remains usable after the connection is disposed. A
        /// query that returns no result set makes Tables[0] throw, and the method returns null.
        /// </summary>
        public System.Data.DataView GetDataView(string ConnectionString, string strSQL, string RowFilter, string Sort)
        {
            System.Data.SqlClient.SqlConnection objConn = null;
            System.Data.SqlClient.SqlDataAdapter objDA = null;
            System.Data.DataSet objDS = null;
            System.Data.DataView objDV = null;
            try
            {
                objConn = new System.Data.SqlClient.SqlConnection(ConnectionString);
                objConn.Open();
                objDA = new System.Data.SqlClient.SqlDataAdapter(strSQL, objConn);
                objDS = new System.Data.DataSet();
                objDA.Fill(objDS);
                objDV = new System.Data.DataView(objDS.Tables[0], RowFilter, Sort, System.Data.DataViewRowState.CurrentRows);
                objConn.Close();
            }
            catch (Exception Err)
            {
                brarilia.MainClass.RecordErrlog(Err.Message, "jssqlserverobject", "GetDataView", strSQL);
            }
            finally
            {
                if (objDA != null)
                {
                    objDA.Dispose();
                    objDA = null;
                }
                if (objConn != null)
                {
                    objConn.Dispose();
                    objConn = null;

                }
            }
            return objDV;
        }
        #endregion

        #endregion

        #region "返回DataTable"

        #region "返回DataTable"
        /// <summary>
        /// Fills a DataSet with one table named dtName and returns that table, or null if anything
        /// failed. The table is still in objDS's Tables collection. Before it is added to another
        /// DataSet, it has to be removed from that collection.
        /// </summary>
        public System.Data.DataTable GetDataTable(string ConnectionString, string strSQL, string dtName)
        {
            System.Data.DataSet objDS = null;
            System.Data.SqlClient.SqlConnection objConn = null;
            System.Data.SqlClient.SqlDataAdapter objDA = null;
            System.Data.DataTable objDT = null;

            try
            {
                objConn = new System.Data.SqlClient.SqlConnection(ConnectionString);
                objConn.Open();
                objDA = new System.Data.SqlClient.SqlDataAdapter(strSQL, objConn);
                objDS = new System.Data.DataSet();
                objDS.Tables.Clear();
                objDA.Fill(objDS, dtName);
                objDT = new System.Data.DataTable();
                // Looking up the table by dtName finds the table Fill created, because Fill was
                // given the same name.
                objDT = objDS.Tables[dtName];
                objDS.Dispose();
                objConn.Close();
            }
            catch (Exception Err)
            {
                // Failures are reported under the label "GetDataSet", so log entries from this
                // method and from GetDataSet share that name.
                brarilia.MainClass.RecordErrlog(Err.Message,"jssqlserverobject", "GetDataSet", strSQL);
            }
            finally
            {
                if (objDA != null)
                {
                    objDA.Dispose();
                    objDA = null;
                }
                if (objConn != null)
                {
                    objConn.Dispose();
                    objConn = null;
                }
               objDS = null;
            }
            return objDT;
        }
        #endregion


        #region "返回DataTable(添加Timeout)"
        /// <summary>
        /// Same as the three-argument GetDataTable, except that the timeout goes on the
        /// SelectCommand the adapter built from strSQL and objConn, before Fill runs it.
        /// </summary>
        public System.Data.DataTable GetDataTable(string ConnectionString, string strSQL, string dtName,int timeout)
        {
            System.Data.DataSet objDS = null;
            System.Data.SqlClient.SqlConnection objConn = null;
            System.Data.SqlClient.SqlDataAdapter objDA = null;
            System.Data.DataTable objDT = null;

            try
            {
                objConn = new System.Data.SqlClient.SqlConnection(ConnectionString);
                objConn.Open();
                objDA = new System.Data.SqlClient.SqlDataAdapter(strSQL, objConn);
                objDA.SelectCommand.CommandTimeout = timeout;
                objDS = new System.Data.DataSet();
                objDS.Tables.Clear();
                objDA.Fill(objDS, dtName);
                objDT = new System.Data.DataTable();
                objDT = objDS.Tables[dtName];
                objDS.Dispose();
                objConn.Close();
            }
            catch (Exception Err)
            {
                brarilia.MainClass.RecordErrlog(Err.Message,"jssqlserverobject", "GetDataSet", strSQL);
            }
            finally
            {
                if (objDA != null)
                {
                    objDA.Dispose();
                    objDA = null;
                }
                if (objConn != null)
                {
                    objConn.Dispose();
                    objConn = null;
                }
               objDS = null;
            }
            return objDT;
        }
        #endregion
        #endregion

        #region "返回DataRow"

        #region "返回DataRow"
        /// <param name="strSQL">查询语句</param>
        /// <returns>返回数据行</returns>
        public System.Data.DataRow GetDataRow(string ConnectionString, string strSQL)
        {
            // Returns the first row of the first result table, or null when the query returns no
            // rows or fails. Any further rows are loaded but dropped. The returned row still
            // belongs to its table, so the whole table stays in memory while the caller holds the
            // row.
            System.Data.DataSet objDS = null;
            System.Data.SqlClient.SqlConnection objConn = null;
            System.Data.SqlClient.SqlDataAdapter objDA = null;
            System.Data.DataRow objRW = null;

            try
            {
                objConn = new System.Data.SqlClient.SqlConnection(ConnectionString);
                objConn.Open();
                objDA = new System.Data.SqlClient.SqlDataAdapter(strSQL, objConn);
                objDS = new System.Data.DataSet();
                objDA.Fill(objDS);
                // This check is what separates an empty result, which returns null, from a row.
                // Indexing Rows[0] on an empty table would throw.
                if (objDS.Tables[0].Rows.Count > 0)
                {
                    objRW = objDS.Tables[0].Rows[0];
                }
                objConn.Close();
            }
            catch (Exception Err)
            {
                brarilia.MainClass.RecordErrlog(Err.Message,"jssqlserverobject", "GetDataRow", strSQL);
            }
            finally
            {
                if (objDA != null)
                {
                    objDA.Dispose();
                    objDA = null;
                }
                if (objConn != null)
                {
                    objConn.Dispose();
                    objConn = null;

                }
            }
            return objRW;
        }


        #endregion
        #region "返回DataRow(加入timeout定义)"
        /// <summary>
        /// Same as the two-argument GetDataRow, except that the adapter runs a command with the
        /// given CommandTimeout.
        /// </summary>
        public System.Data.DataRow GetDataRow(string ConnectionString, string strSQL,int timeout)
        {
            System.Data.DataSet objDS = null;
            System.Data.SqlClient.SqlConnection objConn = null;
            System.Data.SqlClient.SqlDataAdapter objDA = null;
            System.Data.DataRow objRW = null;
            System.Data.SqlClient.SqlCommand objCmd = null;

            try
            {
                objConn = new System.Data.SqlClient.SqlConnection(ConnectionString);
                objConn.Open();
                objCmd = objConn.CreateCommand();
                objCmd.CommandTimeout = timeout;
                objCmd.CommandText = strSQL;
                objDA = new System.Data.SqlClient.SqlDataAdapter(objCmd);
                objDS = new System.Data.DataSet();
                objDA.Fill(objDS);
                if (objDS.Tables[0].Rows.Count > 0)
                {
                    objRW = objDS.Tables[0].Rows[0];
                }
                objConn.Close();
            }
            catch (Exception Err)
            {
                brarilia.MainClass.RecordErrlog(Err.Message,"jssqlserverobject", "GetDataRow", strSQL);
            }
            finally
            {
                // The command is only dereferenced here. Its connection is disposed just below.
                if (objCmd != null)
                {
                    objCmd = null;
                }
                if (objDA != null)
                {
                    objDA.Dispose();
                    objDA = null;
                }
                if (objConn != null)
                {
                    objConn.Dispose();
                    objConn = null;

                }
            }
            return objRW;
        }
        #endregion
        #endregion

        #region "返回字段的值（仅能返回一个值）"
        /// <summary>
        /// Reads FieldName from the first row of strSQL's result only, after passing it through
        /// jslibrary.MainClass.NullToStr. The result is "" when there are no rows. A FieldName not
        /// in the result makes the indexer throw, and the method logs the error and also returns
        /// "". Later rows are never read.
        /// </summary>
        public string GetFieldValue(string ConnectionString, string strSQL, string FieldName)
        {
            System.Data.SqlClient.SqlConnection objConn = null;
            System.Data.SqlClient.SqlCommand objCmd = null;
            System.Data.SqlClient.SqlDataReader objDr = null;
            string FValue = "";

            try
            {
                objConn = new System.Data.SqlClient.SqlConnection(ConnectionString);
                objConn.Open();
                objCmd = objConn.CreateCommand();
                objCmd.CommandText = strSQL;
                objDr = objCmd.ExecuteReader();

                if (objDr.HasRows)
                {
                    objDr.Read();
                    FValue = jslibrary.MainClass.NullToStr(objDr[FieldName]);
                    // The reader is closed only inside the branch. When there are no rows, it is
                    // released by Dispose in finally.
                    objDr.Close();
                }
                objConn.Close();
            }
            catch (Exception Err)
            {
                // Errors are logged under the label "GetDataSet", not this method's name.
                brarilia.MainClass.RecordErrlog(Err.Message,"jssqlserverobject", "GetDataSet", strSQL);
            }
            finally
            {
                if (objDr != null)
                {
                    objDr.Dispose();
                }
                objCmd = null;
                if (objConn != null)
                {

                    objConn.Dispose();
                    objConn = null;

                }

            }
            return FValue;
        }
        #endregion

        #region "返回字段的值（仅能返回一个值），加入超时时间"
        /// <summary>
        /// Same as the three-argument GetFieldValue, with CommandTimeout set in seconds before
        /// ExecuteReader.
        /// </summary>
        public string GetFieldValue(string ConnectionString, string strSQL, string FieldName,int timeout)
        {
            System.Data.SqlClient.SqlConnection objConn = null;
            System.Data.SqlClient.SqlCommand objCmd = null;
            System.Data.SqlClient.SqlDataReader objDr = null;
            string FValue = "";

            try
            {
                objConn = new System.Data.SqlClient.SqlConnection(ConnectionString);
                objConn.Open();
                objCmd = objConn.CreateCommand();
                objCmd.CommandTimeout = timeout;
                objCmd.CommandText = strSQL;
                objDr = objCmd.ExecuteReader();

                if (objDr.HasRows)
                {
                    objDr.Read();
                    FValue = jslibrary.MainClass.NullToStr(objDr[FieldName]);
                    objDr.Close();
                }
                objConn.Close();
            }
            catch (Exception Err)
            {
                brarilia.MainClass.RecordErrlog(Err.Message,"jssqlserverobject", "GetDataSet", strSQL);
            }
            finally
            {
                if (objDr != null)
                {
                    objDr.Dispose();
                }
                objCmd = null;
                if (objConn != null)
                {

                    objConn.Dispose();
                    objConn = null;

                }

            }
            return FValue;
        }
        #endregion

        #region "获取记录行数"

        #region "获取记录行数"
        /// <summary>
        /// Counts rows on the client: the whole result of strSQL is loaded through GetDataTable
        /// into a table called "Temp", and Rows.Count is returned. For example, a query returning
        /// 250 rows gives 250. GetDataTable returns null on failure, and that case gives 0.
        /// </summary>
        public Int32 GetRowsCount(string ConnectionString, string strSQL)
        {
            Int32 j = 0;
            try
            {
                System.Data.DataTable objDT = this.GetDataTable(ConnectionString, strSQL, "Temp");
                if (objDT != null)
                {
                    j = objDT.Rows.Count;
                }
            }
            catch (Exception Err)
            {
                brarilia.MainClass.RecordErrlog(Err.Message,"jssqlserverobject", "GetRowsCount", strSQL);
            }
            return j;
        }
        #endregion

        #region "获取记录行数（加入timeout）"
        /// <summary>
        /// Same as the two-argument GetRowsCount, but the fetch goes through the timeout overload
        /// of GetDataTable.
        /// </summary>
        public Int32 GetRowsCount(string ConnectionString, string strSQL,int timeout)
        {
            Int32 j = 0;
            try
            {
                System.Data.DataTable objDT = this.GetDataTable(ConnectionString, strSQL, "Temp",timeout);
                if (objDT != null)
                {
                    j = objDT.Rows.Count;
                }
            }
            catch (Exception Err)
            {
                brarilia.MainClass.RecordErrlog(Err.Message,"jssqlserverobject", "GetRowsCount", strSQL);
            }
            return j;
        }
        #endregion
        #endregion

        #region "获取指定语句返回的记录集........"
        /// <summary>
        /// 获取指定语句返回的记录集
        /// </summary>
        /// <param name="strSQL">语句</param>
        public System.Data.DataTable GetRecordTable(string ConnectionString, string strSQL)
        {
            // Copies a call-record query into a DataTable with a fixed 18-column schema, moving
            // values by position. On any failure, including a result with fewer than 18 columns,
            // it returns null. A query that succeeds with no rows returns an empty table. Callers
            // can therefore tell failure from no data.
            System.Data.SqlClient.SqlDataReader objDR = null;
            System.Data.SqlClient.SqlCommand objCmd = null;
            System.Data.SqlClient.SqlConnection objConn = null;
            System.Data.DataTable objDT = null;
            System.Data.DataRow objDTR = null;
            int i=0;
            try
            {
                // A blank connection string returns null before any connection is made. A null one
                // throws on Trim, which the catch also turns into null.
                if (ConnectionString.Trim() == "")
                {
                    return null;
                }
                objConn = new System.Data.SqlClient.SqlConnection(ConnectionString);
                objConn.Open();
                objCmd = new System.Data.SqlClient.SqlCommand(strSQL, objConn);
                objDR = objCmd.ExecuteReader();
                objDT = new System.Data.DataTable();
                // The columns are added in the order of the Col_ constants, because the loop below
                // writes objDTR[i] by ordinal. The id, companyid and linkmanid columns are Int64,
                // channelid and ringcount are Int32, and all the rest are strings.
                objDT.Columns.Add(new System.Data.DataColumn("id", typeof(Int64)));
                objDT.Columns.Add(new System.Data.DataColumn("no", typeof(string)));
                objDT.Columns.Add(new System.Data.DataColumn("channelid", typeof(Int32)));
                objDT.Columns.Add(new System.Data.DataColumn("channelnumber", typeof(string)));
                objDT.Columns.Add(new System.Data.DataColumn("direction", typeof(string)));
                objDT.Columns.Add(new System.Data.DataColumn("recordstarttime", typeof(string)));
                objDT.Columns.Add(new System.Data.DataColumn("recordendtime", typeof(string)));
                objDT.Columns.Add(new System.Data.DataColumn("recordduration", typeof(string)));
                objDT.Columns.Add(new System.Data.DataColumn("callerid", typeof(string)));
                objDT.Columns.Add(new System.Data.DataColumn("calledid", typeof(string)));
                objDT.Columns.Add(new System.Data.DataColumn("ext", typeof(string)));
                objDT.Columns.Add(new System.Data.DataColumn("user", typeof(string)));
                objDT.Columns.Add(new System.Data.DataColumn("dept", typeof(string)));
                objDT.Columns.Add(new System.Data.DataColumn("trk", typeof(string)));
                objDT.Columns.Add(new System.Data.DataColumn("ringcount", typeof(Int32)));
                objDT.Columns.Add(new System.Data.DataColumn("companyid", typeof(Int64)));
                objDT.Columns.Add(new System.Data.DataColumn("linkmanid", typeof(Int64)));
                objDT.Columns.Add(new System.Data.DataColumn("filename", typeof(string)));

                while (objDR.Read())
                {
                    objDTR = objDT.NewRow();
                    // i runs from 0 to Col_Filename inclusive, so every reader row has 18 values
                    // copied.
                    for (i = 0; i <= Col_Filename; i++)
                    {
                        switch (i)
                        {
                            // The five numeric ordinals (0, 2, 14, 15 and 16) go through
                            // GetContentLong. A database NULL or a value that cannot be converted
                            // therefore arrives as 0 and not as DBNull.
                            case Col_ID:
                            case Col_ChannelID:
                            case Col_RingCount:
                            case Col_CompanyID:
                            case Col_LinkmanID:
                                objDTR[i] = GetContentLong(objDR[i]);
                                break;
                            default:
                                // All other columns are passed through GetContent. Dates and
                                // numbers become their ToString text, and a database NULL becomes
                                // "", because DBNull.ToString returns an empty string.
                                objDTR[i] = GetContent(objDR[i]);
                                break;
                        }
                    }

                    objDT.Rows.Add(objDTR);
                }
                objDR.Close();
                objConn.Close();
            }
            catch (Exception ex)
            {
                // The table is set to null after logging, so a half-filled table from a failure in
                // the middle of the loop is never returned.
                brarilia.MainClass.RecordErrlog(ex.Message, "jssqlserverobject", "GetRecordTable", strSQL);
                objDT = null;
            }
            finally
            {
                // Disposal goes from reader to command to connection. This also covers the early
                // return for a blank connection string, where all three are still null.
                if (objDR != null)
                {
                    objDR.Dispose();
                    objDR = null;
                }
                if (objCmd != null)
                {
                    objCmd.Dispose();
                    objCmd = null;
                }
                if (objConn != null)
                {
                    objConn.Dispose();
                    objConn = null;
                }
               
            }
            return objDT;
        }
        #endregion

        #region "获取指定语句返回的记录集(添加Timeout，延长超时时间),执行时间较长时再用这个"
        /// <summary>
        /// Same as the two-argument GetRecordTable, with CommandTimeout set on the command before
        /// ExecuteReader. It is meant for queries that take longer than the default 30 seconds.
        /// </summary>
        public System.Data.DataTable GetRecordTable(string ConnectionString, string strSQL,int timeout)
        {
            System.Data.SqlClient.SqlDataReader objDR = null;
            System.Data.SqlClient.SqlCommand objCmd = null;
            System.Data.SqlClient.SqlConnection objConn = null;
            System.Data.DataTable objDT = null;
            System.Data.DataRow objDTR = null;
            int i = 0;
            try
            {
                if (ConnectionString.Trim() == "")
                {
                    return null;
                }
                objConn = new System.Data.SqlClient.SqlConnection(ConnectionString);
                objConn.Open();
                objCmd = new System.Data.SqlClient.SqlCommand(strSQL, objConn);
                // The timeout must be set before ExecuteReader, because the reader is opened under
                // whatever timeout the command has at that moment.
                objCmd.CommandTimeout = timeout;
                objDR = objCmd.ExecuteReader();
                objDT = new System.Data.DataTable();
                objDT.Columns.Add(new System.Data.DataColumn("id", typeof(Int64)));
                objDT.Columns.Add(new System.Data.DataColumn("no", typeof(string)));
                objDT.Columns.Add(new System.Data.DataColumn("channelid", typeof(Int32)));
                objDT.Columns.Add(new System.Data.DataColumn("channelnumber", typeof(string)));
                objDT.Columns.Add(new System.Data.DataColumn("direction", typeof(string)));
                objDT.Columns.Add(new System.Data.DataColumn("recordstarttime", typeof(string)));
                objDT.Columns.Add(new System.Data.DataColumn("recordendtime", typeof(string)));
                objDT.Columns.Add(new System.Data.DataColumn("recordduration", typeof(string)));
                objDT.Columns.Add(new System.Data.DataColumn("callerid", typeof(string)));
                objDT.Columns.Add(new System.Data.DataColumn("calledid", typeof(string)));
                objDT.Columns.Add(new System.Data.DataColumn("ext", typeof(string)));
                objDT.Columns.Add(new System.Data.DataColumn("user", typeof(string)));
                objDT.Columns.Add(new System.Data.DataColumn("dept", typeof(string)));
                objDT.Columns.Add(new System.Data.DataColumn("trk", typeof(string)));
                objDT.Columns.Add(new System.Data.DataColumn("ringcount", typeof(Int32)));
                objDT.Columns.Add(new System.Data.DataColumn("companyid", typeof(Int64)));
                objDT.Columns.Add(new System.Data.DataColumn("linkmanid", typeof(Int64)));
                objDT.Columns.Add(new System.Data.DataColumn("filename", typeof(string)));

                while (objDR.Read())
                {
                    objDTR = objDT.NewRow();
                    for (i = 0; i <= Col_Filename; i++)
                    {
                        switch (i)
                        {
                            case Col_ID:
                            case Col_ChannelID:
                            case Col_RingCount:
                            case Col_CompanyID:
                            case Col_LinkmanID:
                                objDTR[i] = GetContentLong(objDR[i]);
                                break;
                            default:
                                objDTR[i] = GetContent(objDR[i]);
                                break;
                        }
                    }

                    objDT.Rows.Add(objDTR);
                }
                objDR.Close();
                objConn.Close();
            }
            catch (Exception ex)
            {
                brarilia.MainClass.RecordErrlog(ex.Message, "jssqlserverobject", "GetRecordTable", strSQL);
                objDT = null;
            }
            finally
            {
                if (objDR != null)
                {
                    objDR.Dispose();
                    objDR = null;
                }
                if (objCmd != null)
                {
                    objCmd.Dispose();
                    objCmd = null;
                }
                if (objConn != null)
                {
                    objConn.Dispose();
                    objConn = null;
                }

            }
            return objDT;
        }
        #endregion

        #region "从object中获取string类型"
        /// <summary>
        /// Returns "" for a null reference. Any other value, including DBNull, becomes its ToString
        /// text.
        /// </summary>
        private string GetContent(object obj)
        {
            string j = "";
            if (obj != null)
            {
                j = obj.ToString();
            }
            return j;
        }
        #endregion

        #region "从object中获取bool类型"
        private bool GetContentBool(object obj)
        {
            bool j = false;
            if (obj != null)
            {
                j = Convert.ToBoolean(obj);
            }
            return j;
        }
        #endregion

        #region "从object中获取long类型"
        /// <summary>
        /// Returns 0 for null and for any value Convert.ToInt64 rejects, such as DBNull, "abc" or a
        /// number out of range. The exception is swallowed here so that GetRecordTable and the
        /// count methods never fail on a bad cell. Example: "42" gives 42. A decimal 2.5 gives 2,
        /// because Convert rounds halves to even.
        /// </summary>
        private long GetContentLong(object obj)
        {
            long j = 0;
            try
            {
                if (obj != null)
                {
                    j = Convert.ToInt64(obj);
                }
            }
            catch
            { 
            
            }
            return j;
        }
        #endregion

        #region "返回表中某个字段的条数，count(字段)"
        /// <summary>
        /// 返回表中某个字段的条数，count(字段)
        /// </summary>
        /// <param name="TableName">表名</param>
        /// <param name="fieldName">字段名</param>
        public long GetTableRows(string ConnectionString, string TableName, string fieldName)
        {
            // Counts the non-null values of fieldName in TableName; passing "*" counts every row.
            // Example: TableName "record" with fieldName "record_id" runs "Select Count(record_id)
            // as TCount From record". Failures return 0.
            long j = 0;
            string strsql = "Select Count(" + fieldName + ") as TCount From " + TableName;
            System.Data.SqlClient.SqlConnection objConn = null;
            System.Data.SqlClient.SqlCommand objCmd = null;
            System.Data.SqlClient.SqlDataReader objDR = null;

            try
            {
                // A blank TableName returns 0 before a connection is made. A null TableName throws
                // here inside try, which is also logged and returns 0.
                if (TableName.Trim() == "")
                {
                    return 0;
                }
                objConn = new System.Data.SqlClient.SqlConnection(ConnectionString);
                objConn.Open();
                objCmd = objConn.CreateCommand();
                objCmd.CommandText = strsql;
                objDR = objCmd.ExecuteReader();
                // Tmp defaults to "0", so Convert.ToInt64 gives 0 if no row is read, and never
                // sees an empty string.
                string Tmp = "0";
                if (objDR.Read())
                {
                    Tmp = GetContent(objDR[0]);
                }
                j = Convert.ToInt64(Tmp);
                // The command and reader are released here on the success path only. On failure,
                // disposing the connection in finally ends them with it.
                objCmd.Dispose();
                objDR.Close();
                objConn.Close();
            }
            catch (Exception ex)
            {
                brarilia.MainClass.RecordErrlog(ex.Message.Trim(), "jssqlserverobject", "GetTableRows", strsql);
            }
            finally
            {
                if (objConn != null)
                {
                    objConn.Dispose();
                }
                objConn = null;
                objCmd = null;
                objDR = null;
            }
            return j;
        }
        #endregion

        #region "返回表中某个字段的条数，count(字段)(添加Timeout)"
        /// <summary>
        /// 返回表中某个字段的条数，count(字段)
        /// </summary>
        /// <param name="TableName">表名</param>
        /// <param name="fieldName">字段名</param>
        public long GetTableRows(string ConnectionString, string TableName, string fieldName,int timeout)
        {
            // Same as the three-argument GetTableRows, with CommandTimeout set before the count
            // query runs.
            long j = 0;
            string strsql = "Select Count(" + fieldName + ") as TCount From " + TableName;
            System.Data.SqlClient.SqlConnection objConn = null;
            System.Data.SqlClient.SqlCommand objCmd = null;
            System.Data.SqlClient.SqlDataReader objDR = null;

            try
            {
                if (TableName.Trim() == "")
                {
                    return 0;
                }
                objConn = new System.Data.SqlClient.SqlConnection(ConnectionString);
                objConn.Open();
                objCmd = objConn.CreateCommand();
                objCmd.CommandText = strsql;
                objCmd.CommandTimeout = timeout;
                objDR = objCmd.ExecuteReader();
                string Tmp = "0";
                if (objDR.Read())
                {
                    Tmp = GetContent(objDR[0]);
                }
                j = Convert.ToInt64(Tmp);
                objCmd.Dispose();
                objDR.Close();
                objConn.Close();
            }
            catch (Exception ex)
            {
                brarilia.MainClass.RecordErrlog(ex.Message.Trim(), "jssqlserverobject", "GetTableRows", strsql);
            }
            finally
            {
                if (objConn != null)
                {
                    objConn.Dispose();
                }
                objConn = null;
                objCmd = null;
                objDR = null;
            }
            return j;
        }
        #endregion
        #region "返回表中某个字段的条数，count(字段)(添加Timeout和where filter)"
        /// <summary>
        /// 返回表中某个字段的条数，count(字段)
        /// </summary>
        /// <param name="TableName">表名</param>
        /// <param name="fieldName">字段名</param>
        public long GetTableRows(string ConnectionString, string TableName, string fieldName,string whereFilter,int timeout)
        {
            // whereFilter is appended as it stands after the table name, so it has to carry its
            // own WHERE keyword. An empty whereFilter counts every row. Example: TableName
            // "record", fieldName "record_id" and whereFilter "where channelid=2" give "select
            // count(record_id) as tcount  from record where channelid=2".
            long j = 0;
            System.Data.SqlClient.SqlConnection objConn = null;
            System.Data.SqlClient.SqlCommand objCmd = null;
            System.Data.SqlClient.SqlDataReader objDR = null;

            try
            {
                objConn = new System.Data.SqlClient.SqlConnection(ConnectionString);
                objConn.Open();
                objCmd = objConn.CreateCommand();
                objCmd.CommandText = "select count(" + fieldName + ") as tcount " + " " +
                                    "from " + TableName + " " + whereFilter;
                // Only a positive timeout is applied. A value of 0 or less keeps the default 30
                // seconds, so here 0 does not mean no limit as it does where the value is assigned
                // directly.
                if (timeout > 0)
                {
                    objCmd.CommandTimeout = timeout;
                }
                objDR = objCmd.ExecuteReader();
                if (objDR.Read())
                {
                    // The count is read through the tcount alias given in the SELECT text, and
                    // GetContentLong turns anything unreadable into 0.
                    j = GetContentLong(objDR["tcount"]);
                }
                objCmd.Dispose();
                objDR.Close();
                objConn.Close();
            }
            catch (Exception ex)
            {
                // The log detail is the three caller strings joined with semicolons, not the
                // assembled SQL.
                brarilia.MainClass.RecordErrlog(ex.Message.Trim(), "jssqlserverobject", "GetTableRows", TableName + ";" + fieldName + ";" + whereFilter);
            }
            finally
            {
                if (objConn != null)
                {
                    objConn.Dispose();
                }
                objConn = null;
                objCmd = null;
                objDR = null;
            }
            return j;
        }
        #endregion

        #region "备份数据库"
        /// <summary>
        /// 备份数据库
        /// </summary>
        /// <param name="BackupPath">备份目录</param>
        public string BackupDatabase(string ConnectionString, string BackupPath)
        {
            // Backs up the connection's current database to a new timestamped file under
            // BackupPath. It returns the bare file name on success, and "" if BackupPath is blank
            // or anything fails. BackupPath must not be null: the blank check runs before the try,
            // so a null reaches the caller as an exception.
            System.Data.SqlClient.SqlConnection objConn = null;
            string Database = string.Empty;
            string backfile = string.Empty;
            string FileName = "";
            if (BackupPath.Trim() == "")
            {
                return "";
            }
            try
            {
                
                // Errors while creating the directory are ignored, so a failure here shows up only
                // when BACKUP itself fails. The directory is created on the machine running this
                // code, while BACKUP TO DISK resolves the path on the database server. The two
                // match only when both run on the same host.
                try
                {
                    if (!System.IO.Directory.Exists(BackupPath))
                    {
                        System.IO.Directory.CreateDirectory(BackupPath);
                    }
                }
                catch
                {
                }
                objConn = new System.Data.SqlClient.SqlConnection(ConnectionString);
                objConn.Open();
                // The name comes from the open connection, meaning the database the connection
                // string selects or the login's default database.
                Database = objConn.Database.Trim();
                // The file name is the database name, then 14 digits for year through second, then
                // ".mdf". For example, database "Rec" gives "Rec" followed by those digits and
                // ".mdf". Two backups of the same database within the same second get the same
                // name.
                backfile = Database + string.Format("{0:yyyyMMddHHmmss}", System.DateTime.Now) + ".mdf";
                // INIT overwrites any backup sets already in a file of that name. The description
                // records the time of the backup as readable text.
                string strsql = "Backup database [" + Database + "]" + "\n" +
                                " to disk='" + BackupPath + "\\" + backfile + "'\n" +
                                " with description='RecordBackup at:" + string.Format("{0:yyyy-MM-dd HH:mm:ss}", System.DateTime.Now) + "'\n" +
                                ",init";
                System.Data.SqlClient.SqlCommand objCmd = objConn.CreateCommand();
                objCmd.CommandText = strsql;
                objCmd.ExecuteNonQuery();
                objCmd.Dispose();
                objConn.Close();
                // FileName is set only after the statement has run, so the return value is ""
                // whenever any earlier step threw.
                FileName = backfile;
            }
            catch (Exception ex)
            {
                brarilia.MainClass.RecordErrlog(ex.Message.Trim(), "BackupDatabase", "jssqlserverobject", "");
            }
            finally
            {
                if (objConn != null)
                {
                    objConn.Dispose();
                }
            }
            return FileName;

        }
        #endregion

        #region "将图片内容写入数据库"
        /// <summary>
        /// 将图片内容写入数据库
        /// </summary>
        /// <param name="sTable">表名</param>
        /// <param name="sFeild">字段名</param>
        /// <param name="sFilter">查询过滤条件</param>
        /// <param name="sImagePath">要写入的文件的路径</param>
        public Int32 InsertImageToField(string ConnectionString, string sTable, string sFeild, string sFilter, string sImagePath)
        {
            // Writes the whole of the file at sImagePath into sFeild of the rows in sTable that
            // match sFilter. sFilter is the bare condition, and the code adds WHERE itself. The
            // bytes are sent as a parameter, while the table, field and filter are joined into the
            // text. It returns 0 if the file is missing or anything throws, and otherwise 1.
            System.Data.SqlClient.SqlConnection objConn = null;
            System.IO.FileStream fs = null;
            try
            {

                objConn = new System.Data.SqlClient.SqlConnection(ConnectionString);
                System.Data.SqlClient.SqlCommand objCmd = new System.Data.SqlClient.SqlCommand("update " + sTable + " set " + sFeild + "=@Image Where " + sFilter + "", objConn);
                string fileName = sImagePath;

                // The file check happens before the connection is opened. A missing file therefore
                // returns 0 without any database contact, although the finally block still
                // disposes the unopened connection.
                if (!System.IO.File.Exists(fileName))
                {
                    return 0;
                }
                fs = new System.IO.FileStream(fileName, System.IO.FileMode.Open, System.IO.FileAccess.Read);
                // The buffer has the size of the whole file, so the entire image is held in
                // memory, and a file longer than the largest array length cannot be loaded.
                byte[] byteData = new byte[fs.Length];
                fs.Read(byteData, 0, byteData.Length);
                //读完关闭文件流
                fs.Close();
                // The parameter is declared Binary, with its size equal to the byte count, as an
                // input that does not accept null, with no precision or scale, no source column
                // and the Current row version. Its value is the file's bytes.
                System.Data.SqlClient.SqlParameter Image = new System.Data.SqlClient.SqlParameter("@Image", System.Data.SqlDbType.Binary, byteData.Length, System.Data.ParameterDirection.Input, false, 0, 0, null, System.Data.DataRowVersion.Current, byteData);
                objCmd.Parameters.Add(Image);

                // The connection is opened only after the file is read and closed, so it is not
                // held open during the file read.
                objConn.Open();
                objCmd.ExecuteNonQuery();
                objConn.Close();
                // The count from ExecuteNonQuery is ignored: 1 is returned even when sFilter
                // matched no rows.
                return 1;
            }
            catch (Exception ex)
            {
                brarilia.MainClass.RecordErrlog(ex.Message.ToString(), "SQLServerHanlde", "InsertImageToField", sImagePath);
                return 0;
            }
            finally
            {
                // The stream may be closed a second time here. Close on a stream that is already
                // closed does nothing, so both the early-failure path and the success path end
                // correctly.
                if (fs != null)
                {
                    fs.Close();
                }
                if (objConn != null)
                {
                    objConn.Dispose();
                }
            }
        }
        #endregion
        #region "将图片内容写入数据库(设置超时时间)"
        /// <summary>
        /// Same as the five-argument InsertImageToField, with CommandTimeout set on the update
        /// command before it runs.
        /// </summary>
        public Int32 InsertImageToField(string ConnectionString, string sTable, string sFeild, string sFilter, string sImagePath,int timeout)
        {
            System.Data.SqlClient.SqlConnection objConn = null;
            System.IO.FileStream fs = null;
            try
            {

                objConn = new System.Data.SqlClient.SqlConnection(ConnectionString);
                System.Data.SqlClient.SqlCommand objCmd = new System.Data.SqlClient.SqlCommand("update " + sTable + " set " + sFeild + "=@Image Where " + sFilter + "", objConn);
                objCmd.CommandTimeout = timeout;
                string fileName = sImagePath;

                if (!System.IO.File.Exists(fileName))
                {
                    return 0;
                }
                fs = new System.IO.FileStream(fileName, System.IO.FileMode.Open, System.IO.FileAccess.Read);
                byte[] byteData = new byte[fs.Length];
                fs.Read(byteData, 0, byteData.Length);
                //读完关闭文件流
                fs.Close();
                System.Data.SqlClient.SqlParameter Image = new System.Data.SqlClient.SqlParameter("@Image", System.Data.SqlDbType.Binary, byteData.Length, System.Data.ParameterDirection.Input, false, 0, 0, null, System.Data.DataRowVersion.Current, byteData);
                objCmd.Parameters.Add(Image);

                objConn.Open();
                objCmd.ExecuteNonQuery();
                objConn.Close();
                return 1;
            }
            catch (Exception ex)
            {
                brarilia.MainClass.RecordErrlog(ex.Message.ToString(), "SQLServerHanlde", "InsertImageToField", sImagePath);
                return 0;
            }
            finally
            {
                if (fs != null)
                {
                    fs.Close();
                }
                if (objConn != null)
                {
                    objConn.Dispose();
                }
            }
        }
        #endregion

        #region "从数据库读取二进制数据"
        /// <summary>
        /// 从数据库读取二进制数据
        /// </summary>
        /// <param name="strSQL">查询语句</param>
        /// <param name="sFeild">字段名</param>
        /// <returns>返回byte</returns>
        public byte[]GetObjectFromDatabase(string ConnectionString,string strSQL,string sFeild)
        {
            // Runs strSQL and reads sFeild as a byte array from every row, keeping only the last
            // row's value. For example, three matching rows return the third row's bytes. The
            // result is null when there are no rows or on failure. A NULL cell fails the cast and
            // leaves the value from any earlier row.
            System.Data.SqlClient.SqlConnection objConn = null;
            System.Data.SqlClient.SqlCommand objCmd = null;
            System.Data.SqlClient.SqlDataReader objDR = null;
            byte[] imgContent = null;
            try
            {
                objConn = new System.Data.SqlClient.SqlConnection(ConnectionString);
                objConn.Open();
                objCmd = objConn.CreateCommand();
                objCmd.CommandType = System.Data.CommandType.Text;
                objCmd.CommandText = strSQL;
                objDR = objCmd.ExecuteReader();
                while (objDR.Read())
                {
                    // The cast requires sFeild to hold binary data. Any other type, or DBNull,
                    // throws InvalidCastException, which ends the loop in the catch.
                    imgContent = (byte[])objDR[sFeild];
                }
                objDR.Close();
                objConn.Close();
            }
            catch (Exception ex)
            {
                brarilia.MainClass.RecordErrlog(ex.Message.ToString(), "SQLServerHanlde", "GetObjectFromDatabase", strSQL);
            }
            finally
            {
                if (objDR != null)
                {
                    objDR.Dispose();
                }
                if (objConn != null)
                {
                    objConn.Dispose();
                }
            }
            return imgContent;
        }
        #endregion
        #region "从数据库读取二进制数据(加入超时时间)"
        /// <summary>
        /// Same as the three-argument GetObjectFromDatabase, with CommandTimeout set before
        /// ExecuteReader.
        /// </summary>
        public byte[] GetObjectFromDatabase(string ConnectionString, string strSQL, string sFeild,int timeout)
        {
            System.Data.SqlClient.SqlConnection objConn = null;
            System.Data.SqlClient.SqlCommand objCmd = null;
            System.Data.SqlClient.SqlDataReader objDR = null;
            byte[] imgContent = null;
            try
            {
                objConn = new System.Data.SqlClient.SqlConnection(ConnectionString);
                objConn.Open();
                objCmd = objConn.CreateCommand();
                objCmd.CommandTimeout = timeout;
                objCmd.CommandType = System.Data.CommandType.Text;
                objCmd.CommandText = strSQL;
                objDR = objCmd.ExecuteReader();
                while (objDR.Read())
                {
                    imgContent = (byte[])objDR[sFeild];
                }
                objDR.Close();
                objConn.Close();
            }
            catch (Exception ex)
            {
                brarilia.MainClass.RecordErrlog(ex.Message.ToString(), "SQLServerHanlde", "GetObjectFromDatabase", strSQL);
            }
            finally
            {
                if (objDR != null)
                {
                    objDR.Dispose();
                }
                if (objConn != null)
                {
                    objConn.Dispose();
                }
            }
            return imgContent;
        }
        #endregion

        #region "根据查询条件获取记录行数"
        /// <summary>
        /// 根据查询条件获取记录行数
        /// </summary>
        public Int64 GetRecordRowsCount(string ConnectionString,string whereFilter)
        {
            // Counts record_id values in the fixed table record. whereFilter is appended as it
            // stands and must include WHERE when it is not empty. For example, "where channelid=1"
            // runs "select count(record_id) as tcount from record where channelid=1". Failures
            // return 0.
            System.Data.SqlClient.SqlConnection objConn = null;
            System.Data.SqlClient.SqlCommand objCmd = null;
            System.Data.SqlClient.SqlDataReader objDR = null;
            Int64 j = 0;
            try
            {
                objConn = new System.Data.SqlClient.SqlConnection(ConnectionString);
                objConn.Open();
                objCmd = objConn.CreateCommand();
                objCmd.CommandText = "select count(record_id) as tcount from record "+whereFilter;
                objDR = objCmd.ExecuteReader();
                if (objDR.Read())
                {
                    j = GetContentLong(objDR["tcount"]);
                }
                objCmd.Dispose();
                objDR.Close();
                objConn.Close();
            }
            catch (Exception ex)
            {
                brarilia.MainClass.RecordErrlog(ex.Message.Trim(), "jssqlserverobject", "GetRecordRowsCount", whereFilter);
            }
            finally
            {
                // Only the connection is disposed in this block. The command and reader are
                // released on the success path above, or end when the connection is disposed.
                if (objCmd != null)
                {
                    objCmd = null;
                }
                if (objDR != null)
                {
                    objDR = null;
                }
                if (objConn != null)
                {
                    objConn.Dispose();
                    objConn = null;
                }
            }
            return j;
        }
        #endregion
        #region "根据查询条件获取记录行数（添加超时时间）"
        /// <summary>
        /// Same as the two-argument GetRecordRowsCount, with CommandTimeout always assigned. Here 0
        /// means no limit, and a negative value throws and returns 0.
        /// </summary>
        public Int64 GetRecordRowsCount(string ConnectionString, string whereFilter,int timeout)
        {
            System.Data.SqlClient.SqlConnection objConn = null;
            System.Data.SqlClient.SqlCommand objCmd = null;
            System.Data.SqlClient.SqlDataReader objDR = null;
            Int64 j = 0;
            try
            {
                objConn = new System.Data.SqlClient.SqlConnection(ConnectionString);
                objConn.Open();
                objCmd = objConn.CreateCommand();
                objCmd.CommandTimeout = timeout;
                objCmd.CommandText = "select count(record_id) as tcount from record " + whereFilter;
                objDR = objCmd.ExecuteReader();
                if (objDR.Read())
                {
                    j = GetContentLong(objDR["tcount"]);
                }
                objCmd.Dispose();
                objDR.Close();
                objConn.Close();
            }
            catch (Exception ex)
            {
                brarilia.MainClass.RecordErrlog(ex.Message.Trim(), "jssqlserverobject", "GetRecordRowsCount", whereFilter);
            }
            finally
            {
                if (objCmd != null)
                {
                    objCmd = null;
                }
                if (objDR != null)
                {
                    objDR = null;
                }
                if (objConn != null)
                {
                    objConn.Dispose();
                    objConn = null;
                }
            }
            return j;
        }
        #endregion

        #region "获取表中符合条件的记录总条数(添加超时和查询条件)"
        /// <summary>
        /// Counts MainField in any table. whereFilter is appended after the table name and must
        /// start with WHERE when present. A timeout of 0 or less keeps the default 30 seconds. The
        /// count is read through the tcount alias and is 0 on any failure.
        /// </summary>
        public Int64 GetTableRecordCountByFilter(string ConnectionString, string Tablename,string MainField,string whereFilter,int timeout)
        {
            System.Data.SqlClient.SqlConnection objConn = null;
            System.Data.SqlClient.SqlCommand objCmd = null;
            System.Data.SqlClient.SqlDataReader objDR = null;
            Int64 j = 0;
            try
            {
                objConn = new System.Data.SqlClient.SqlConnection(ConnectionString);
                objConn.Open();
                objCmd = objConn.CreateCommand();
                if (timeout > 0)
                {
                    objCmd.CommandTimeout = timeout;
                }
                objCmd.CommandText = "select count(" + MainField + ") as tcount from " + Tablename + " " + whereFilter;
                objDR = objCmd.ExecuteReader();
                if (objDR.Read())
                {
                    j = GetContentLong(objDR["tcount"]);
                }
                objCmd.Dispose();
                objDR.Close();
                objConn.Close();
            }
            catch (Exception ex)
            {
                brarilia.MainClass.RecordErrlog(ex.Message.Trim(), "jssqlserverobject", "GetTableRecordCountByFilter", Tablename + ";" + whereFilter);
            }
            finally
            {
                if (objCmd != null)
                {
                    objCmd = null;
                }
                if (objDR != null)
                {
                    objDR = null;
                }
                if (objConn != null)
                {
                    objConn.Dispose();
                    objConn = null;
                }
            }
            return j;
        }        
        #endregion

        #region "根据过滤条件删除数据表中的记录以及磁盘上对应的录音文件(设置查询语句超时时间)"
        /// <summary>
        /// 根据过滤条件删除数据表中的记录以及磁盘上对应的录音文件
        /// </summary>
        /// <param name="TableName">要删除记录的那个表</param>
        /// <param name="whereFilter">删除条件</param>
        public void DeleteRecordTableData(string ConnectionString, string TableName, string whereFilter,int timeout)
        {
            // Deletes the matching rows of TableName one at a time, together with the file named
            // in each row. The table must have record_id and record_recordfilename columns.
            // whereFilter is appended after the table name with its own WHERE. Any failure stops
            // the run: rows already deleted stay deleted and the remaining ones are left in place.
            System.Data.SqlClient.SqlConnection objConn = null;
            System.Data.SqlClient.SqlCommand objCmd = null;
            System.Data.SqlClient.SqlDataReader objDR = null;
            try
            {
                objConn = new System.Data.SqlClient.SqlConnection(ConnectionString);
                objConn.Open();
                objCmd = objConn.CreateCommand();
                objCmd.CommandText = "select record_id,record_recordfilename from "+TableName+" "+whereFilter;
                // The timeout set here stays on objCmd. It therefore also applies to every DELETE
                // below, which reuses the same command.
                if (timeout > 0)
                {
                    objCmd.CommandTimeout = timeout;
                }
                objDR = objCmd.ExecuteReader();
                // All ids and file names are buffered before any deletion. A connection without
                // multiple active result sets cannot run ExecuteNonQuery while this reader is
                // open, which is why the reader is closed before the loop.
                System.Collections.Generic.List<string[]> rows = new System.Collections.Generic.List<string[]>();
                while (objDR.Read())
                {
                    rows.Add(new string[] { GetContent(objDR[0]), GetContent(objDR[1]) });
                }
                objDR.Close();
                foreach (string[] row in rows)
                {
                    string RecordID = row[0];
                    string Filename = row[1];
                    // RecordID is inserted without quotes, so record_id must be numeric. For
                    // example, id 57 gives "delete from record where record_id=57". A value that
                    // breaks this statement throws and ends the loop in the outer catch.
                    objCmd.CommandText = "delete from " + TableName + " where record_id=" + RecordID;
                    // The file is removed only when the database row was actually deleted, so a
                    // file stays on disk if its row was not removed.
                    if (objCmd.ExecuteNonQuery() > 0)
                    { 
                        //删除硬盘录音文件
                        try
                        {
                            if (System.IO.File.Exists(Filename))
                            {
                                // The path is resolved on the machine running this code. A failure
                                // to delete one file is swallowed so that the remaining rows are
                                // still processed.
                                System.IO.File.Delete(Filename);
                            }
                        }
                        catch
                        {
                        }
                    }
                }
                objConn.Close();
            }
            catch (Exception ex)
            {
                brarilia.MainClass.RecordErrlog(ex.Message.Trim(), "jssqlserverobject", "DeleteRecordTableData", TableName + ";" + whereFilter);
            }
            finally
            {
                if (objConn != null)
                {
                    objConn.Dispose();
                    objConn = null;
                }
                if (objCmd != null)
                {
                    objCmd = null;
                }
                if (objDR != null)
                {
                    objDR = null;
                }
            }
        }
        #endregion

        #region "获取已存在的录音数据表名称列表"
        /// <summary>
        /// 获取已存在的录音数据表名称列表
        /// </summary>
        public System.Data.DataTable GetRecordTableList(string ConnectionString,int timeout)
        {
            // Returns a table named "tnames" with one Name column, listing every user table (xtype
            // 'U' in sysobjects) in the database, sorted by name. On failure it returns null. Only
            // the timeout given here is applied to the query.
            System.Data.SqlClient.SqlConnection objConn = null;
            System.Data.SqlClient.SqlDataAdapter objDA = null;
            System.Data.DataSet objDS = null;
            System.Data.DataTable objDT = null;
            try
            {
                objConn = new System.Data.SqlClient.SqlConnection(ConnectionString);
                objConn.Open();
                string strSQL = "SELECT [Name] From sysobjects WHERE xtype='U' Order By [Name]";
                objDA = new System.Data.SqlClient.SqlDataAdapter(strSQL, objConn);
                objDA.SelectCommand.CommandTimeout = timeout;
                objDS = new System.Data.DataSet();
                objDS.Tables.Clear();
                objDA.Fill(objDS, "tnames");
                objDT = new System.Data.DataTable();
                // The returned table is still in objDS's Tables collection and has to be removed
                // from it before it can join another DataSet.
                objDT = objDS.Tables["tnames"];
                objDS.Dispose();
                objConn.Close();
            }
            catch (Exception Err)
            {
                brarilia.MainClass.RecordErrlog(Err.Message.Trim(),"jssqlserverobject", "GetRecordTableList", "");
            }
            finally
            {
                if (objDA != null)
                {
                    objDA.Dispose();
                }
                if (objConn != null)
                {
                    objConn.Dispose();
                }
            }
            return objDT;
        }
        #endregion

        #region "从数据库下载语音到本地"
        /// <summary>
        /// Saves the binary value in column 0 of the first row of sql to FilePath. It returns
        /// FilePath on success and "" when the query has no rows or anything fails. An existing
        /// file at FilePath is deleted first, and it is not restored if the download then fails.
        /// </summary>
        public string DownloadVoiceFromDatabase(string FilePath, string ConnectionString, string sql)
        {
            string FileName = "";
            System.Data.SqlClient.SqlConnection myConnection = null;
            System.Data.SqlClient.SqlDataReader myReader = null;
            System.IO.FileStream fs = null;
            try
            {
                //如果文件存在则删除
                if (System.IO.File.Exists(FilePath))
                {
                    // A failure to delete the old file is ignored here. It would show up later
                    // when FileMode.Create tries to open the same path.
                    try
                    {
                        System.IO.File.Delete(FilePath);
                    }
                    catch
                    {
                    }
                }
                //开始下载录音文件
                myConnection = new System.Data.SqlClient.SqlConnection(ConnectionString);
                myConnection.Open();
                System.Data.SqlClient.SqlCommand myCommand = myConnection.CreateCommand();
                myCommand.CommandText = sql;
                myCommand.CommandType = System.Data.CommandType.Text;
                myReader = myCommand.ExecuteReader();
                //Always call Read before accessing data.
                myReader.Read();
                // HasRows reflects the query result, so with no rows the else branch closes
                // everything and returns "" without creating a file.
                if (myReader.HasRows)
                {
                    // With a null buffer, GetBytes returns the field's full length in bytes.
                    // Converting that length to Int32 throws for values above Int32.MaxValue, and
                    // a NULL cell also throws. Both cases end in the catch and return "".
                    byte[] buffer = new byte[Convert.ToInt32(myReader.GetBytes(0, 0, null, 0, System.Int32.MaxValue))];
                    // The second call copies all the bytes from offset 0 into the buffer that was
                    // sized by the first call.
                    myReader.GetBytes(0, 0, buffer, 0, buffer.Length);
                    myReader.Close();
                    // FileMode.Create makes a new file or truncates an existing one, so the file
                    // holds exactly buffer.Length bytes.
                    fs = new System.IO.FileStream(FilePath,System.IO.FileMode.Create);
                    fs.Write(buffer, 0, buffer.Length);
                    fs.Close();
                    myConnection.Close();
                    myConnection.Dispose();
                    FileName = FilePath;
                }
                else
                {
                    myReader.Close();
                    myConnection.Close();
                    // The finally block still runs after this return, and disposes the reader and
                    // connection that were closed here.
                    return "";
                }
            }
            catch (Exception ex)
            {
                // FileName is still "" at this point, so every failure returns "". The log detail
                // joins FilePath and sql with a semicolon.
                brarilia.MainClass.RecordErrlog(ex.Message.Trim(), "jssqlserverobject", "DownloadVoiceFromDatabase", FilePath + ";" + sql);
            }
            finally
            {
                // Each resource may already be closed or disposed on the success path. Close and
                // Dispose can both be called again, so this block is the only cleanup the error
                // paths need.
                if (fs != null)
                {
                    fs.Close();
                }
                if (myReader != null)
                {
                    myReader.Dispose();
                }
                if (myConnection != null)
                {
                    myConnection.Dispose();
                }
            }
            return FileName;
        }
        #endregion
    }
}
