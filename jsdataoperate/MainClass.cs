/*
 * Routes the program's data-access requests to one of three database back ends, chosen by an
 * integer type code: 0 goes to jsaccessobject, 1 to jssqlserverobject and 2 to jsmysqlobject. Each
 * public static method is a switch on that code that passes its arguments to the object returned
 * by the matching back end's Instance() and hands back what that call returns, so connection
 * strings and command text pass through unchanged. The class keeps no state of its own, so
 * OpenConnection and CloseConnection must be given the same type code for the back end to reach
 * the same connection. Many calls pump the Windows Forms message queue with Application.DoEvents,
 * either before or after they forward. CheckAndExcuteUpdateScript uses ExcuteSQL to run update
 * script files from a folder and then deletes them.
 */
using System;

using System.Data;

using System.Windows.Forms;

using System.IO;





namespace jsdataoperate

{

    /// <summary>
    /// Static class with no fields; every member takes the type code on each call, so calls in one
    /// process can target different kinds of database.
    /// </summary>
    public class MainClass
    {

        /// <summary>
        /// 打开到指定数据源的连接
        /// </summary>
        /// <param name="Connection"></param>
        /// <param name="intDbType">0:Access  1:SQlServer 2:Mysql</param>
        public static void OpenConnection(string Connection, int intDbType)
        {
            // A code other than 0, 1 or 2 matches no case, so nothing is opened and no error is
            // raised; the caller cannot tell that the code was not recognised.
            switch (intDbType)
            {
                case 0:
                    // Only the connection string is passed; any open connection is held by the
                    // back end, and CloseConnection with the same code is the way back to it.
                    jsaccessobject.MainClass.Instance().OpenConnection(Connection);
                    break;
                case 1:
                    jssqlserverobject.MainClass.Instance().OpenConnection(Connection);
                    break;
                case 2:
                    jsmysqlobject.MainClass.Instance().OpenConnection(Connection);
                    break;

            }
            // Processes pending window messages after the open returns, so the UI can repaint; an
            // event handler that runs here can itself call into this class before OpenConnection
            // returns.
            Application.DoEvents();
        }

        /// <summary>
        /// 关闭到指定数据源的连接
        /// </summary>
        /// <param name="intDBType"></param>
        public static void CloseConnection(int intDBType)
        {
            // As in OpenConnection, an unrecognised code matches no case, so nothing is closed.
            switch (intDBType)
            {
                case 0:
                    jsaccessobject.MainClass.Instance().CloseConnection();
                    break;
                case 1:
                    jssqlserverobject.MainClass.Instance().CloseConnection();
                    break;
                case 2:
                    jsmysqlobject.MainClass.Instance().CloseConnection();
                    break;

            }
            // Messages are pumped only after the close returns, so the window stays unresponsive
            // while the back end closes.
            Application.DoEvents();
        }



        #region Update methods


        private static string FormatStr(object obj)
        {//将不规范的字符串转换为可写入数据库的规范格式字符串
            // Turns a value into a quoted SQL literal: ToString is taken, every single quote is
            // doubled and the result is wrapped in quotes, so O'Brien becomes 'O''Brien'.
            string strValue = "";
            try
            {
                // A null obj leaves strValue empty, which leads to the Null branch below.
                if (obj != null)
                    strValue = obj.ToString();
                // Null input and an empty string both give the bare keyword Null rather than the
                // literal '', so an empty text value is written as SQL NULL.
                if (strValue.Length > 0)
                {
                    // Doubling must come before the outer quotes are added; in the other order the
                    // wrapping quotes would be doubled as well.
                    strValue = strValue.Replace("'", "''");
                    strValue = "'" + strValue + "'";
                }
                else
                {
                    strValue = "Null";
                }
            }
            catch (Exception ex)
            {
                // If ToString throws, the result is the empty string rather than Null, and the
                // message goes only to the console.
                strValue = "";
                Console.WriteLine(ex.Message.ToString());
            }
            // The result has one of three forms: a quoted literal, the word Null, or the empty
            // string after an exception.
            return strValue;
        }


        /// <summary>
        /// 对数据库进行操作（插入、更新、删除）返回受影响的个数
        /// </summary>
        /// <param name="ConnectionString">数据库连接字符串</param>
        /// <param name="DBType">数据库类型</param>
        /// <param name="strSQL">命令文本</param>
        /// <returns></returns>
        public static int ExcuteSQL(string ConnectionString, int DBType, string strSQL)
        {
            // Stays 0 when the type code is not recognised, so the caller cannot tell that case
            // apart from a statement that affected no rows.
            int iResult = 0;
            switch (DBType)
            {
                case 0:
                    // The back end's count is returned as is; the connection string is sent with
                    // the statement on every call.
                    iResult = jsaccessobject.MainClass.Instance().ExcuteSQL(ConnectionString, strSQL);
                    break;
                case 1:
                    iResult = jssqlserverobject.MainClass.Instance().ExcuteSQL(ConnectionString, strSQL);
                    break;
                case 2:
                    iResult = jsmysqlobject.MainClass.Instance().ExcuteSQL(ConnectionString, strSQL);
                    break;
            }
            // DoEvents runs only after the statement finishes, so the window does not respond
            // while the statement runs.
            Application.DoEvents();
            return iResult;
        }

        /// <summary>
        /// 对数据库进行操作（插入、更新、删除）返回受影响的个数
        /// </summary>
        /// <param name="ConnectionString">数据库连接字符串</param>
        /// <param name="DBType">数据库类型</param>
        /// <param name="strSQL">命令文本</param>
        /// <returns></returns>
        public static int ExcuteSQL(string ConnectionString, int DBType, string strSQL, int timeout)
        {
            // C# picks this overload when the fourth argument is an int and the cause overload
            // when it is a string, so ExcuteSQL(cs, 1, sql, 30) passes 30 as the timeout.
            int iResult = 0;
            switch (DBType)
            {
                case 0:
                    // The timeout is passed on unchanged; its unit and what 0 means are decided in
                    // the back end.
                    iResult = jsaccessobject.MainClass.Instance().ExcuteSQL(ConnectionString, strSQL, timeout);
                    break;
                case 1:
                    iResult = jssqlserverobject.MainClass.Instance().ExcuteSQL(ConnectionString, strSQL, timeout);
                    break;
                case 2:
                    iResult = jsmysqlobject.MainClass.Instance().ExcuteSQL(ConnectionString, strSQL, timeout);
                    break;
            }
            Application.DoEvents();
            return iResult;
        }

        /// <summary>
        /// 对数据库进行操作（插入、更新、删除）返回受影响的个数,并记录日志
        /// </summary>
        /// <param name="ConnectionString">数据库连接字符串</param>
        /// <param name="DBType">数据库类型</param>
        /// <param name="strSQL">命令文本</param>
        /// <returns></returns>
        public static int ExcuteSQL(string ConnectionString, int DBType, string strSQL, string cause)
        {
            // With a string as the fourth argument, cause is passed to the back end together with
            // the statement.
            int iResult = 0;
            switch (DBType)
            {
                case 0:
                    iResult = jsaccessobject.MainClass.Instance().ExcuteSQL(ConnectionString, strSQL, cause);
                    break;
                case 1:
                    iResult = jssqlserverobject.MainClass.Instance().ExcuteSQL(ConnectionString, strSQL, cause);
                    break;
                case 2:
                    iResult = jsmysqlobject.MainClass.Instance().ExcuteSQL(ConnectionString, strSQL, cause);
                    break;
            }
            Application.DoEvents();
            return iResult;
        }

        /// <summary>
        /// 对数据库进行操作（插入、更新、删除）返回受影响的个数,并记录日志
        /// </summary>
        /// <param name="ConnectionString">数据库连接字符串</param>
        /// <param name="DBType">数据库类型</param>
        /// <param name="strSQL">命令文本</param>
        /// <returns></returns>
        public static int ExcuteSQL(string ConnectionString, int DBType, string strSQL, string cause, int timeout)
        {
            // Both cause and timeout are passed here; as in the other overloads, 0 is returned for
            // an unrecognised code.
            int iResult = 0;
            switch (DBType)
            {
                case 0:
                    iResult = jsaccessobject.MainClass.Instance().ExcuteSQL(ConnectionString, strSQL, cause, timeout);
                    break;
                case 1:
                    // The SQL Server back end is called with timeout before cause, unlike the
                    // other two; the two values have different types, so the order on this line
                    // has to match that back end's method.
                    iResult = jssqlserverobject.MainClass.Instance().ExcuteSQL(ConnectionString, strSQL, timeout, cause);
                    break;
                case 2:


                    iResult = jsmysqlobject.MainClass.Instance().ExcuteSQL(ConnectionString, strSQL, cause, timeout);
                    break;
            }
            Application.DoEvents();
            return iResult;

        }




        /// <summary>
        /// 添加记录，返回指定的索引值
        /// </summary>
        /// <param name="ConnectionString">数据库连接字符串</param>
        /// <param name="DBType">数据库类型</param>
        /// <param name="strSQL">命令文本</param>
        /// <param name="IDName">自增长字段名</param>
        /// <param name="TableName">数据表名</param>
        /// <param name="Filter">条数限制</param>
        /// <returns></returns>
        public static string AddNewRecordAndReturnIndex(string ConnectionString, int DBType, string strSQL, string IDName, string TableName, string Filter)
        {
            // The empty string is returned for an unrecognised code; otherwise the text the back
            // end returns for the new record's index is passed back unchanged.
            string strResult = "";
            switch (DBType)
            {
                case 0:
                     // The five values go to every back end in the same order; IDName, TableName
                     // and Filter are used only by the back end.
                     strResult= jsaccessobject.MainClass.Instance().AddNewRecordAndReturnIndex(ConnectionString, strSQL, IDName, TableName, Filter);
                    break;
                case 1:
                    strResult = jssqlserverobject.MainClass.Instance().AddNewRecordAndReturnIndex(ConnectionString, strSQL, IDName, TableName, Filter);
                    break;
                case 2:
                    strResult = jsmysqlobject.MainClass.Instance().AddNewRecordAndReturnIndex(ConnectionString, strSQL, IDName, TableName, Filter);
                    break;
            }
            // Unlike ExcuteSQL, this method never calls DoEvents, so the UI is not pumped around
            // an insert made this way.
            return strResult;
        }



        /// <summary>
        /// 添加记录，返回指定的索引值
        /// </summary>
        /// <param name="ConnectionString">数据库连接字符串</param>
        /// <param name="DBType">数据库类型</param>
        /// <param name="strSQL">命令文本</param>
        /// <param name="IDName">自增长字段名</param>
        /// <param name="TableName">数据表名</param>
        /// <param name="Filter">条数限制</param>
        /// <param name="timeout">超时</param>
        /// <returns></returns>
        public static string AddNewRecordAndReturnIndex(string ConnectionString, int DBType, string strSQL, string IDName, string TableName, string Filter,int timeout)
        {
            // Same dispatch as the overload above, with timeout added as the last argument for all
            // three back ends.
            string strResult = "";
            switch (DBType)
            {
                case 0:
                     strResult= jsaccessobject.MainClass.Instance().AddNewRecordAndReturnIndex(ConnectionString, strSQL, IDName, TableName, Filter,timeout);
                    break;
                case 1:
                    strResult = jssqlserverobject.MainClass.Instance().AddNewRecordAndReturnIndex(ConnectionString, strSQL, IDName, TableName, Filter, timeout);
                    break;
                case 2:
                    strResult = jsmysqlobject.MainClass.Instance().AddNewRecordAndReturnIndex(ConnectionString, strSQL, IDName, TableName, Filter, timeout);
                    break;
            }
            return strResult;
        }
        #endregion

        #region 得到DataSet DataView DataTable DataRow Fildvalue RowsCount;

        /// <summary>
        /// 返回DataSet
        /// </summary>
        /// <param name="ConnectionString">数据库连接字符串</param>
        /// <param name="DBType">数据库类型</param>
        /// <param name="strSQL">命令文本</param>
        /// <param name="dsName"></param>
        /// <returns>DataSet</returns>
        public static DataSet GetDataSet(string ConnectionString, int DBType, string strSQL, string dsName)
        {
            // The query methods pump messages before they forward, so queued window events are
            // handled first and the UI then stays frozen while the query runs.
            Application.DoEvents();
            switch (DBType)
            {
                case 0:
                    // Each case returns straight away, so nothing after the switch runs and no
                    // messages are pumped after the query.
                    return jsaccessobject.MainClass.Instance().GetDataSet(ConnectionString, strSQL, dsName);
                case 1:
                    return jssqlserverobject.MainClass.Instance().GetDataSet(ConnectionString, strSQL, dsName);
                case 2:
                    return jsmysqlobject.MainClass.Instance().GetDataSet(ConnectionString, strSQL, dsName);
                // For an unrecognised code DoEvents runs a second time and null is returned; a
                // caller that uses the DataSet without a null check fails at that point.
                default:
                    Application.DoEvents();
                    return null;
            }
        }


        /// <summary>
        /// 得到DataSet
        /// </summary>
        /// <param name="ConnectionString">数据库连接字符串</param>
        /// <param name="DBType">数据库类型</param>
        /// <param name="strSQL">命令文本</param>
        /// <param name="dsName"></param>
        /// <returns></returns>
        public static DataSet GetDataSet(string ConnectionString, int DBType, string strSQL, string dsName, int timeout)
        {
            // Messages are pumped before the query, as in the overload above; the timeout follows
            // dsName for every back end.
            Application.DoEvents();
            switch (DBType)
            {
                case 0:
                    return jsaccessobject.MainClass.Instance().GetDataSet(ConnectionString, strSQL, dsName, timeout);
                case 1:
                    return jssqlserverobject.MainClass.Instance().GetDataSet(ConnectionString, strSQL, dsName, timeout);
                case 2:
                    return jsmysqlobject.MainClass.Instance().GetDataSet(ConnectionString, strSQL, dsName, timeout);
                default:
                    Application.DoEvents();
                    return null;
            }
        }

        /// <summary>
        /// 得到DataView
        /// </summary>
        /// <param name="DBType">数据库类型</param>
        /// <param name="dt">DataTable</param>
        /// <param name="RowFilter">记录集过滤条件</param>
        /// <param name="Sort">记录集排序条件</param>
        /// <returns>DataView</returns>
        public static DataView GetDataView(int DBType, ref DataTable dt, string RowFilter, string Sort)
        {
            // This overload runs no query: the caller's table goes to the back end together with
            // RowFilter and Sort, and the back end's DataView is returned.
            Application.DoEvents();
            switch (DBType)
            {
                case 0:
                    // Because dt is passed by ref, the back end can assign a different table to
                    // the caller's variable.
                    return jsaccessobject.MainClass.Instance().GetDataView(ref dt, RowFilter, Sort);
                case 1:
                    return jssqlserverobject.MainClass.Instance().GetDataView(ref dt, RowFilter, Sort);
                case 2:
                    return jsmysqlobject.MainClass.Instance().GetDataView(ref dt, RowFilter, Sort);
                // An unrecognised code returns null and leaves the caller's dt untouched.
                default:
                    return null;
            }
        }

        /// <summary>
        /// 得到DataView
        /// </summary>
        /// <param name="DBType">数据库类型</param>
        /// <param name="ConnectionString">数据库连接字符串</param>
        /// <param name="strSQL">命令文本</param>
        /// <param name="RowFilter">记录集过滤条件</param>
        /// <param name="Sort">记录集排序条件</param>
        /// <returns>DataView</returns>
        /// 
        public static DataView GetDataView(string ConnectionString, int DBType, string strSQL, string RowFilter, string Sort)
        {
            // Here the rows come from running strSQL on ConnectionString, and RowFilter and Sort
            // go to the back end with them; in this overload the connection string comes before
            // the type code, unlike the other GetDataView.
            Application.DoEvents();
            switch (DBType)
            {
                case 0:
                    return jsaccessobject.MainClass.Instance().GetDataView(ConnectionString, strSQL, RowFilter, Sort);
                case 1:
                    return jssqlserverobject.MainClass.Instance().GetDataView(ConnectionString, strSQL, RowFilter, Sort);
                case 2:
                    return jsmysqlobject.MainClass.Instance().GetDataView(ConnectionString, strSQL, RowFilter, Sort);
                default:
                    return null;
            }
        }

        /// <summary>
        /// 返回DataTable
        /// </summary>
        /// <param name="ConnectionString">数据库连接字符串</param>
        /// <param name="DBType">数据库类型</param>
        /// <param name="strSQL">命令文本</param>
        /// <param name="dtName"></param>
        /// <returns>DataTable</returns>
        public static DataTable GetDataTable(string ConnectionString, int DBType, string strSQL, string dtName)
        {
            // dtName is passed to the back end; null is returned for an unrecognised code.
            Application.DoEvents();
            switch (DBType)
            {
                case 0:
                    return jsaccessobject.MainClass.Instance().GetDataTable(ConnectionString, strSQL, dtName);

                case 1:
                    return jssqlserverobject.MainClass.Instance().GetDataTable(ConnectionString, strSQL, dtName);
                case 2:
                    return jsmysqlobject.MainClass.Instance().GetDataTable(ConnectionString, strSQL, dtName);
                default:
                    return null;
            }
        }

        /// <summary>
        /// Timeout variant of GetDataTable; the int follows dtName for every back end, and null is
        /// still returned for an unrecognised code.
        /// </summary>
        public static DataTable GetDataTable(string ConnectionString, int DBType, string strSQL, string dtName, int timeout)
        {
            Application.DoEvents();
            switch (DBType)
            {
                case 0:
                    return jsaccessobject.MainClass.Instance().GetDataTable(ConnectionString, strSQL, dtName, timeout);

                case 1:
                    return jssqlserverobject.MainClass.Instance().GetDataTable(ConnectionString, strSQL, dtName, timeout);
                case 2:
                    return jsmysqlobject.MainClass.Instance().GetDataTable(ConnectionString, strSQL, dtName, timeout);
                default:
                    return null;
            }
        }


        /// <summary>
        /// 返回符合条件的记录
        /// </summary>
        /// <param name="ConnectionString">数据库连接字符串</param>
        /// <param name="DBType">数据库类型</param>
        /// <param name="strSQL">命令文本</param>
        /// <returns></returns>
        public static DataRow GetDataRow(string ConnectionString, int DBType, string strSQL)
        {
            // The back end decides which row of the result is returned; this layer only passes
            // strSQL on and returns null for an unrecognised code.
            Application.DoEvents();

            switch (DBType)
            {
                case 0:
                    return jsaccessobject.MainClass.Instance().GetDataRow(ConnectionString, strSQL);
                case 1:
                    return jssqlserverobject.MainClass.Instance().GetDataRow(ConnectionString, strSQL);
                case 2:
                    return jsmysqlobject.MainClass.Instance().GetDataRow(ConnectionString, strSQL);
                default:
                    return null;
            }
        }

        /// <summary>
        /// 返回符合条件的记录
        /// </summary>
        /// <param name="ConnectionString">数据库连接字符串</param>
        /// <param name="DBType">数据库类型</param>
        /// <param name="strSQL">命令文本</param>
        /// <returns></returns>
        public static DataRow GetDataRow(string ConnectionString, int DBType, string strSQL,int timeout)
        {
            // Timeout variant of GetDataRow, with the same null result for an unrecognised code.
            Application.DoEvents();

            switch (DBType)
            {
                case 0:
                    return jsaccessobject.MainClass.Instance().GetDataRow(ConnectionString, strSQL,timeout);
                case 1:
                    return jssqlserverobject.MainClass.Instance().GetDataRow(ConnectionString, strSQL,timeout);
                case 2:
                    return jsmysqlobject.MainClass.Instance().GetDataRow(ConnectionString, strSQL,timeout);
                default:
                    return null;
            }
        }

        /// <summary>
        /// 返回符合条件的记录的某个字段值
        /// </summary>
        /// <param name="ConnectionString">数据库连接字符串</param>
        /// <param name="DBType">数据库类型</param>
        /// <param name="strSQL">命令文本</param>
        /// <param name="FieldName">条件字段名称</param>
        /// <returns></returns>
        public static string GetFieldValue(string ConnectionString, int DBType, string strSQL, string FieldName)
        {
            // The field value comes back from the back end as text; here null, not the empty
            // string that AddNewRecordAndReturnIndex uses, marks an unrecognised code.
            Application.DoEvents();
            switch (DBType)
            {
                case 0:
                    return jsaccessobject.MainClass.Instance().GetFieldValue(ConnectionString, strSQL, FieldName);
                case 1:
                    return jssqlserverobject.MainClass.Instance().GetFieldValue(ConnectionString, strSQL, FieldName);
                case 2:
                    return jsmysqlobject.MainClass.Instance().GetFieldValue(ConnectionString, strSQL, FieldName);
                default:
                    return null;
            }
        }

        /// <summary>
        /// 返回符合条件的记录的某个字段值
        /// </summary>
        /// <param name="ConnectionString">数据库连接字符串</param>
        /// <param name="DBType">数据库类型</param>
        /// <param name="strSQL">命令文本</param>
        /// <param name="FieldName">条件字段名称</param>
        /// <returns></returns>
        public static string GetFieldValue(string ConnectionString, int DBType, string strSQL, string FieldName,int timeout)
        {
            // Timeout variant; the int follows FieldName for all three back ends.
            Application.DoEvents();
            switch (DBType)
            {
                case 0:
                    return jsaccessobject.MainClass.Instance().GetFieldValue(ConnectionString, strSQL, FieldName,timeout);
                case 1:
                    return jssqlserverobject.MainClass.Instance().GetFieldValue(ConnectionString, strSQL, FieldName,timeout);
                case 2:
                    return jsmysqlobject.MainClass.Instance().GetFieldValue(ConnectionString, strSQL, FieldName,timeout);
                default:
                    return null;
            }
        }

        /// <summary>
        /// 统计记录数
        /// </summary>
        /// <param name="ConnectionString">数据库连接字符串</param>
        /// <param name="DBType">数据库类型</param>
        /// <param name="strSQL">命令文本</param>
        /// <returns></returns>
        public static int GetRowsCount(string ConnectionString, int DBType, string strSQL)
        {
            // record stays 0 for an unrecognised code, the same value a count of no rows gives.
            int record=0;
            Application.DoEvents();
            switch (DBType)
            {
                case 0:
                    record=jsaccessobject.MainClass.Instance().GetRowsCount(ConnectionString, strSQL);
                    break;
                case 1:
                    record=jssqlserverobject.MainClass.Instance().GetRowsCount(ConnectionString, strSQL);
                    break;
                case 2:
                    record = jsmysqlobject.MainClass.Instance().GetRowsCount(ConnectionString, strSQL);
                    break;
                    
            }
            return record;
        }

        /// <summary>
        /// 统计记录数
        /// </summary>
        /// <param name="ConnectionString">数据库连接字符串</param>
        /// <param name="DBType">数据库类型</param>
        /// <param name="strSQL">命令文本</param>
        /// <returns></returns>
        public static int GetRowsCount(string ConnectionString, int DBType, string strSQL,int timeout)
        {
            // Timeout variant of GetRowsCount, with the same 0 default.
            int record = 0;
            Application.DoEvents();
            switch (DBType)
            {
                case 0:
                    record = jsaccessobject.MainClass.Instance().GetRowsCount(ConnectionString, strSQL,timeout);
                    break;
                case 1:
                    record = jssqlserverobject.MainClass.Instance().GetRowsCount(ConnectionString, strSQL,timeout);
                    break;
                case 2:
                    record = jsmysqlobject.MainClass.Instance().GetRowsCount(ConnectionString, strSQL, timeout);
                    break;
                    
            }
            return record;
        }



        /// <summary>
        /// 备份数据库
        /// </summary>
        /// <param name="ConnectionString">数据库连接字符串</param>
        /// <param name="DBType">数据库类型</param>
        /// <param name="BackupPath">备份路径</param>
        /// <returns></returns>
        public static string BackupDatabase(string ConnectionString, int DBType, string BackupPath)
        {

            // msg starts empty and is replaced by the back end's text only for codes 0 and 1.
            string msg = "";
            Application.DoEvents();
            switch (DBType)
            {
                case 0:
                    msg= jsaccessobject.MainClass.Instance().BackupDatabase(ConnectionString, BackupPath);
                    break;
                case 1:
                    msg = jssqlserverobject.MainClass.Instance().BackupDatabase(ConnectionString, BackupPath);
                    break;
                case 2:
                    // For code 2 no back-end call is made and the empty string is returned, the
                    // same value an unrecognised code gives.
                    msg = "";
                    break;
            }
            return msg;
        }


        /// <summary>
        /// 从视图中读取表数据
        /// </summary>
        /// <param name="ConnectionString">数据库连接字符串</param>
        /// <param name="DBType">数据库类型</param>
        /// <param name="strSQL">查询命令</param>
        /// <returns></returns>
        public static DataTable GetRecordTable(string ConnectionString, int DBType, string strSQL)
        {
            // dt stays null for an unrecognised code, so callers must check for null before
            // reading rows.
            DataTable dt = null;
            Application.DoEvents();
            switch (DBType)
            {
                case 0:
                    dt = jsaccessobject.MainClass.Instance().GetRecordTable(ConnectionString, strSQL);
                    break;
                case 1:
                    dt = jssqlserverobject.MainClass.Instance().GetRecordTable(ConnectionString, strSQL);
                    break;
                case 2:
                    dt = jsmysqlobject.MainClass.Instance().GetRecordTable(ConnectionString, strSQL);
                    break;
            }

            return dt;
        }
        /// <summary>
        /// 从视图中读取表数据
        /// </summary>
        /// <param name="ConnectionString">数据库连接字符串</param>
        /// <param name="DBType">数据库类型</param>
        /// <param name="strSQL">查询命令</param>
        /// <returns></returns>
        public static DataTable GetRecordTable(string ConnectionString, int DBType, string strSQL,int timeout)
        {
            // Timeout variant of GetRecordTable; the timeout follows strSQL for every back end.
            DataTable dt = null;
            Application.DoEvents();
            switch (DBType)
            {
                case 0:
                    dt = jsaccessobject.MainClass.Instance().GetRecordTable(ConnectionString, strSQL,timeout);
                    break;
                case 1:
                    dt = jssqlserverobject.MainClass.Instance().GetRecordTable(ConnectionString, strSQL,timeout);
                    break;
                case 2:
                    dt = jsmysqlobject.MainClass.Instance().GetRecordTable(ConnectionString, strSQL, timeout);
                    break;
            }

            return dt;
        }


        /// <summary>
        /// 获得数据库表行数
        /// </summary>
        /// <param name="ConnectionString">数据库连接字符串</param>
        /// <param name="DBType">数据库类型</param>
        /// <param name="TableName">表名称</param>
        ///<param name="fieldName">日期列名，用来快速排序</param>
        /// <returns></returns>
        public static long GetTableRows(string ConnectionString, int DBType, string TableName, string fieldName)
        {
            // The count is a long rather than an int; l stays 0 for an unrecognised code, and
            // fieldName is passed to the back end together with the table name.
            long l = 0;
            Application.DoEvents();
            switch (DBType)
            {
                case 0:
                    l = jsaccessobject.MainClass.Instance().GetTableRows(ConnectionString, TableName, fieldName);
                    break;
                case 1:
                    l = jssqlserverobject.MainClass.Instance().GetTableRows(ConnectionString, TableName, fieldName);
                    break;
                case 2:
                    l = jsmysqlobject.MainClass.Instance().GetTableRows(ConnectionString, TableName, fieldName);
                    break;
            }
            return l;
        }

        /// <summary>
        /// 获得数据库表行数
        /// </summary>
        /// <param name="ConnectionString">数据库连接字符串</param>
        /// <param name="DBType">数据库类型</param>
        /// <param name="TableName">表名称</param>
        ///<param name="fieldName">日期列名，用来快速排序</param>
        /// <returns></returns>
        public static long GetTableRows(string ConnectionString, int DBType, string TableName, string fieldName,int timeout)
        {
            // Timeout variant; 0 is still returned for an unrecognised code.
            long l = 0;
            Application.DoEvents();
            switch (DBType)
            {
                case 0:
                    l = jsaccessobject.MainClass.Instance().GetTableRows(ConnectionString, TableName, fieldName, timeout);
                    break;
                case 1:
                    l = jssqlserverobject.MainClass.Instance().GetTableRows(ConnectionString, TableName, fieldName, timeout);
                    break;
                case 2:
                    l = jsmysqlobject.MainClass.Instance().GetTableRows(ConnectionString, TableName, fieldName, timeout);
                    break;
            }
            return l;
        }

        /// <summary>
        /// 获得数据库表中符合条件的行数
        /// </summary>
        /// <param name="ConnectionString">数据库连接字符串</param>
        /// <param name="DBType">数据库类型</param>
        /// <param name="TableName">表名称</param>
        ///<param name="fieldName">日期列名，用来快速排序</param>
        /// <param name="whereFilter">过滤条件</param>
        /// <param name="timeout">超时</param>
        /// <returns></returns>
        public static long GetTableRows(string ConnectionString, int DBType, string TableName, string fieldName, string whereFilter, int timeout)
        {
            // whereFilter is passed as plain text after fieldName; this layer neither checks nor
            // escapes it.
            long l = 0;
            Application.DoEvents();
            switch (DBType)
            {
                case 0:
                    l = jsaccessobject.MainClass.Instance().GetTableRows(ConnectionString, TableName, fieldName, whereFilter, timeout);
                    break;
                case 1:
                    l = jssqlserverobject.MainClass.Instance().GetTableRows(ConnectionString, TableName, fieldName, whereFilter, timeout);
                    break;
                case 2:
                    l = jsmysqlobject.MainClass.Instance().GetTableRows(ConnectionString, TableName, fieldName, whereFilter, timeout);
                    break;
            }
            return l;
        }



        /// <summary>
        /// 将图片进入数据库
        /// </summary>
        /// <param name="ConnectionString">数据库连接字符串</param>
        /// <param name="DBType">数据库类型</param>
        /// <param name="TableName">表名</param>
        /// <param name="FieldName">字段名称</param>
        /// <param name="sFilter">过滤条件</param>
        /// <param name="ImagePath">图片路径</param>
        /// <returns></returns>
        public static int InsertImageIntoTable(string ConnectionString, int DBType, string TableName, string FieldName, string sFilter, string ImagePath)
        {
            // The back-end method is named InsertImageToField; ImagePath is handed on as a path,
            // and i stays 0 for an unrecognised code, otherwise it holds the back end's result.
            int i = 0;
            Application.DoEvents();
            switch (DBType)
            {
                case 0:
                    i = jsaccessobject.MainClass.Instance().InsertImageToField(ConnectionString, TableName, FieldName, sFilter, ImagePath);
                    break;
                case 1:
                    i = jssqlserverobject.MainClass.Instance().InsertImageToField(ConnectionString, TableName, FieldName, sFilter, ImagePath);
                    break;
                case 2:
                    i = jsmysqlobject.MainClass.Instance().InsertImageToField(ConnectionString, TableName, FieldName, sFilter, ImagePath);
                    break;

            }
            return i;
        }


        /// <summary>
        /// 从数据库中取出对象(流)
        /// </summary>
        /// <param name="ConnectionString">数据库连接字符串</param>
        /// <param name="DBType">数据库类型</param>
        /// <param name="strSQL">查询命令</param>
        /// <param name="strField">字段名称</param>
        /// <returns></returns>
        public static byte[] GetObjectFromDatabase(string ConnectionString, int DBType, string strSQL, string strField)
        {
            // buf stays null for an unrecognised code, so callers must check for null before
            // reading the bytes.
            byte[] buf = null;
            Application.DoEvents();
            switch (DBType)
            {
                case 0:
                    buf = jsaccessobject.MainClass.Instance().GetObjectFromDatabase(ConnectionString, strSQL, strField);
                    break;
                case 1:
                    buf = jssqlserverobject.MainClass.Instance().GetObjectFromDatabase(ConnectionString, strSQL, strField);
                    break;
                case 2:
                    buf = jsmysqlobject.MainClass.Instance().GetObjectFromDatabase(ConnectionString, strSQL, strField);
                    break;
            }
            return buf;
        }


        /// <summary>
        /// 获得数据库表记录行数
        /// </summary>
        /// <param name="ConnectionString">数据库连接字符串</param>
        /// <param name="DBType">数据库类型</param>
        /// <param name="whereFilter">过滤条件</param>
        /// <returns>行数</returns>
        public static long GetRecordTableRecordCount(string ConnectionString, int DBType, string whereFilter)
        {
            // This method and its timeout overload never call DoEvents; only the connection string
            // and whereFilter reach the back end's GetRecordRowsCount, with no table name.
            long l = 0;
            switch (DBType)
            {
                case 0:
                    l = jsaccessobject.MainClass.Instance().GetRecordRowsCount(ConnectionString, whereFilter);
                    break;
                case 1:
                    l = jssqlserverobject.MainClass.Instance().GetRecordRowsCount(ConnectionString, whereFilter);
                    break;
                case 2:
                    l = jsmysqlobject.MainClass.Instance().GetRecordRowsCount(ConnectionString, whereFilter);
                    break;
            }
            return l;
        }

        /// <summary>
        /// 获得数据库表记录行数
        /// </summary>
        /// <param name="ConnectionString">数据库连接字符串</param>
        /// <param name="DBType">数据库类型</param>
        /// <param name="whereFilter">过滤条件</param>
        /// <returns>行数</returns>
        public static long GetRecordTableRecordCount(string ConnectionString, int DBType, string whereFilter,int timeout)
        {
            // Timeout variant; like the overload above it never pumps messages.
            long l = 0;
            switch (DBType)
            {
                case 0:
                    l = jsaccessobject.MainClass.Instance().GetRecordRowsCount(ConnectionString, whereFilter,timeout);
                    break;
                case 1:
                    l = jssqlserverobject.MainClass.Instance().GetRecordRowsCount(ConnectionString, whereFilter,timeout);
                    break;
                case 2:
                    l = jsmysqlobject.MainClass.Instance().GetRecordRowsCount(ConnectionString, whereFilter,timeout);
                    break;
            }
            return l;
        }

        /// <summary>
        /// 检查目录中的文件，判断和数据库类型相同的文件名加入数据库
        /// </summary>
        /// <param name="sConnectionString">连接数据库的连接字符串</param>
        /// <param name="intDBType">连接数据库的连接的数据库类型</param>
        /// <param name="sDirectory">数据库更新脚本的存放路径</param>
        public static void CheckAndExcuteUpdateScript(string sConnectionString, int intDBType, string sDirectory)
        {
            // Runs the *.jss scripts in sDirectory that are for the given database (a_, s_ or m_
            // before the name, or none for every type), then deletes each file. A script is tried
            // at most once. After its file is deleted it is never run again, even if it failed.
            string sContent = string.Empty;
            // DoEvents runs only once, at the start; the loop below runs every script without
            // pumping messages.
            Application.DoEvents();

            try
            {
                // Directory.Exists returns false for a null or empty path, so such a path makes
                // the method return quietly.
                if (!Directory.Exists(sDirectory)) return;//如果目录不存在就返回
                // A null connection string throws on Trim here and is logged by the outer catch
                // instead of returning quietly.
                if (sConnectionString.Trim() == "") return;//如果数据库连接字符串为空的话，返回

                DirectoryInfo dirinfo = new DirectoryInfo(sDirectory);
                // Only the top level of the directory is searched, not its subfolders.
                FileInfo[] Files = dirinfo.GetFiles("*.jss");//取目录中所有的jss文件
                if (Files.Length < 1) return;

                #region 对每个支持的文件进行处理

                // Files are handled in the order GetFiles returns them, which is not guaranteed to
                // be alphabetical, so one script cannot rely on another having run first.
                for (int i = 0; i < Files.Length; i++)
                {
                    try
                    {
                        // File.OpenText reads the script as UTF-8, and the whole file becomes one
                        // string.
                        StreamReader sr = File.OpenText(Files[i].FullName);
                        sContent = sr.ReadToEnd();
                        sr.Dispose();
                        // Blank or whitespace-only files are not executed, but the finally block
                        // below still deletes them.
                        if (sContent.Trim() != "")
                        {
                            //如果文件的开始两个字母是 'a'且 intDBType=0;'s' and intDBType=1;'m' and intDBType=2 的话，
                            //执行sqlcontent的内容,否则将继续执行而不跳转。

                            if (Files[i].Name.Substring(0, 2).ToLower() == "a_" && intDBType == 0)
                            {
                                // The whole file goes to the three-argument ExcuteSQL as one
                                // command text, and the affected-row count is thrown away; the
                                // prefix test is not case-sensitive, so A_addcol.jss also runs
                                // when intDBType is 0.
                                ExcuteSQL(sConnectionString, intDBType, sContent);
                            }
                            else if ((Files[i].Name.Substring(0, 2).ToLower() == "s_") && intDBType == 1)
                            {
                                ExcuteSQL(sConnectionString, intDBType, sContent);
                            }
                            else if ((Files[i].Name.Substring(0, 2).ToLower() == "m_") && intDBType == 2)
                            {
                                ExcuteSQL(sConnectionString, intDBType, sContent);
                            }
                            else if (Files[i].Name.Substring(0, 2).ToLower() != "a_" && Files[i].Name.Substring(0, 2).ToLower() != "s_" && Files[i].Name.Substring(0, 2).ToLower() != "m_")
                            {
                                // Reached only when the first two characters of the name match
                                // none of the three prefixes; a name such as m_fix.jss with
                                // intDBType 1 matches no branch, so it is not run but is still
                                // deleted in finally.
                                ExcuteSQL(sConnectionString, intDBType, sContent);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // An error while reading or running one file is logged with that file's
                        // full path, and the loop goes on to the next file.
                        brarilia.MainClass.RecordErrlog(ex.Message, "DataHandle", "CheckAndExcuteUpdateScript", Files[i].FullName);
                    }
                    finally
                    {
                        try
                        {
                            // Runs after success, failure or a skip alike; if Delete itself fails
                            // the error is swallowed and the file stays in place, so the next call
                            // reads and runs it again.
                            Files[i].Delete();
                        }
                        catch
                        {

                        }

                    }
                }

                #endregion
            }
            catch(Exception ex) 
            {
                // Errors outside the per-file blocks. Those while reading a single script are
                // logged in its own block, and a failed statement by the back end.
                brarilia.MainClass.RecordErrlog(ex.Message.Trim(),"DataHandle","CheckAndExcuteUpdateScript",sDirectory);
            }
        }

        /// <summary>
        /// 获取指定表名中符合条件的数据总行数
        /// </summary>
        /// <param name="ConnectionString"></param>
        /// <param name="DBType"></param>
        /// <param name="TableName"></param>
        /// <param name="MainField"></param>
        /// <param name="whereFilter"></param>
        /// <param name="timeout"></param>
        /// <returns></returns>
        public static long GetTableRecordCountByFilter(string ConnectionString, int DBType, string TableName, string MainField, string whereFilter, int timeout)
        {
            // Dispatches like the filtered GetTableRows but to the back ends'
            // GetTableRecordCountByFilter, with MainField in the place fieldName has there; 0 is
            // returned for an unrecognised code.
            long l = 0;
            switch (DBType)
            {
                case 0:
                    l = jsaccessobject.MainClass.Instance().GetTableRecordCountByFilter(ConnectionString, TableName, MainField, whereFilter, timeout);
                    break;
                case 1:
                    l = jssqlserverobject.MainClass.Instance().GetTableRecordCountByFilter(ConnectionString, TableName, MainField, whereFilter, timeout);
                    break;
                case 2:
                    l = jsmysqlobject.MainClass.Instance().GetTableRecordCountByFilter(ConnectionString, TableName, MainField, whereFilter, timeout);
                    break;
            }
            return l;
        }

        /// <summary>
        /// 删除数据表记录数（清理垃圾）
        /// </summary>
        /// <param name="ConnectionString"></param>
        /// <param name="DBType"></param>
        /// <param name="TableName"></param>
        /// <param name="whereFilter"></param>
        /// <param name="timeout"></param>
        public static void DeleteRecordTableData(string ConnectionString, int DBType, string TableName, string whereFilter, int timeout)
        {
            // An unrecognised code deletes nothing and raises no error; whereFilter goes to the
            // back end unchanged.
            switch (DBType)
            {
                case 0:
                    jsaccessobject.MainClass.Instance().DeleteRecordTableData(ConnectionString, TableName, whereFilter, timeout);
                    break;
                case 1:
                    jssqlserverobject.MainClass.Instance().DeleteRecordTableData(ConnectionString, TableName, whereFilter, timeout);
                    break;
                case 2:
                    jsmysqlobject.MainClass.Instance().DeleteRecordTableData(ConnectionString, TableName, whereFilter, timeout);
                    break;
            }
        }

        /// <summary>
        /// 读取当前数据库中表的列表
        /// </summary>
        /// <param name="ConnectionString"></param>
        /// <param name="DBType"></param>
        /// <param name="timeout"></param>
        /// <returns></returns>
        public static DataTable GetRecordTableList(string ConnectionString, int DBType, int timeout)
        {
            // Listing tables needs only the connection string and timeout; dt stays null for an
            // unrecognised code.
            DataTable dt = null;
            switch (DBType)
            {
                case 0:
                    dt = jsaccessobject.MainClass.Instance().GetRecordTableList(ConnectionString, timeout);
                    break;
                case 1:
                    dt = jssqlserverobject.MainClass.Instance().GetRecordTableList(ConnectionString, timeout);
                    break;
                case 2:
                    dt = jsmysqlobject.MainClass.Instance().GetRecordTableList(ConnectionString, timeout);
                    break;
            }
            return dt;
        }


        /// <summary>
        /// 下载语音文件路径
        /// </summary>
        /// <param name="filename"></param>
        /// <param name="ConnectionString"></param>
        /// <param name="DBType"></param>
        /// <param name="sql"></param>
        /// <returns></returns>
        public static string DownloadVoiceFromDatabase(string filename, string ConnectionString, int DBType, string sql)
        {
            // This is the only method that takes filename before the connection string; the result
            // is the path text from the back end, or empty for an unrecognised code.
            string strPath = "";
            switch (DBType)
            {
                case 0:
                    strPath = jsaccessobject.MainClass.Instance().DownloadVoiceFromDatabase(filename,ConnectionString,sql);
                    break;
                case 1:
                    strPath = jssqlserverobject.MainClass.Instance().DownloadVoiceFromDatabase(filename, ConnectionString, sql);
                    break;
                case 2:
                    strPath = jsmysqlobject.MainClass.Instance().DownloadVoiceFromDatabase(filename, ConnectionString, sql);
                    break;
            }
            return strPath;
        }
        #endregion







    }
}
