/*
 * Holds one call-recording record in memory and moves it to and from the callout table. The
 * callout class is a plain set of properties over private fields with defaults. The static
 * calloutfactory methods build SQL text from those properties and pass it, with a connection
 * string and database type, to jsdataoperate.MainClass. Insert and update return what ExcuteSQL
 * returns, or 0 when an exception is caught. The read returns a filled callout or null. Each
 * caught exception is passed to brarilia.MainClass.RecordErrlog together with the SQL text built
 * so far.
 */
using System;
using jslibrary;
using jsdataoperate;
using brarilia;

namespace tornenia
{
    /// <summary>
    /// 呼叫对象类，记录呼叫录音信息
    /// </summary>
    public class callout
    {
        /// <summary>
        /// Stays 0 until set. InsertcalloutRecord never writes it, and UpdatecalloutRecord uses it
        /// only in the where clause when brecordno is false.
        /// </summary>
        private long mcallout_id = 0;
        /// <summary>
        /// The call time is kept as text and is written only by InsertcalloutRecord, since the
        /// update statement leaves this column out.
        /// </summary>
        private string mcallout_datetime = "";
        private string mcallout_phone = "";
        /// <summary>
        /// Line and card default to -1 rather than 0, so a record that was never given them is
        /// written with -1 in both columns by insert and update.
        /// </summary>
        private int mcallout_ch = -1;
        private int mcallout_card = -1;
        /// <summary>
        /// Unlike the other string fields this one has no initializer, so it is null on a new
        /// object until it is set; GetcalloutObject always sets it.
        /// </summary>
        private string mcallout_localnumber;
        private long mcallout_linkmanid = 0;
        private string mcallout_linkmanname = "";
        private long mcallout_companyid = 0;
        private string mcallout_companyname = "";
        /// <summary>
        /// Besides being an ordinary column, the record file name can serve as the row key in
        /// UpdatecalloutRecord.
        /// </summary>
        private string mcallout_recordno = "";
        private string mcallout_stationno = "";
        private string mcallout_memo = "";
        private string mcallout_placename = "";

        /// <summary>
        /// Leaves every field at the default given above.
        /// </summary>
        public callout()
        {
        }

        /// <summary>
        /// 录音记录表主键
        /// </summary>
        public long callout_id
        {
            get
            {
                return mcallout_id;
            }
            set
            {
                mcallout_id = value;
            }
        }

        /// <summary>
        /// 呼叫时间
        /// </summary>
        public string callout_datetime
        {
            get
            {
                return mcallout_datetime;
            }
            set
            {
                mcallout_datetime = value;
            }
        }

        /// <summary>
        /// 呼叫电话
        /// </summary>
        public string callout_phone
        {
            get
            {
                return mcallout_phone;
            }
            set
            {
                mcallout_phone = value;
            }
        }

        /// <summary>
        /// 呼叫线路
        /// </summary>
        public int callout_ch
        {
            get
            {
                return mcallout_ch;
            }
            set
            {
                mcallout_ch = value;
            }
        }

        /// <summary>
        /// 呼叫卡号
        /// </summary>
        public int callout_card
        {
            get
            {
                return mcallout_card;
            }
            set
            {
                mcallout_card = value;
            }
        }

        /// <summary>
        /// 呼叫本机
        /// </summary>
        public string callout_localnumber
        {
            get
            {
                return mcallout_localnumber;
            }
            set
            {
                mcallout_localnumber = value;
            }
        }

        /// <summary>
        /// 联系人id
        /// </summary>
        public long callout_linkmanid
        {
            get
            {
                return mcallout_linkmanid;
            }
            set
            {
                mcallout_linkmanid = value;
            }
        }

        /// <summary>
        /// 联系人姓名
        /// </summary>
        public string callout_linkmanname
        {
            get
            {
                return mcallout_linkmanname;
            }
            set
            {
                mcallout_linkmanname = value;
            }
        }

        /// <summary>
        /// 公司id
        /// </summary>
        public long callout_companyid
        {
            get
            {
                return mcallout_companyid;
            }
            set
            {
                mcallout_companyid = value;
            }
        }

        /// <summary>
        /// 公司姓名
        /// </summary>
        public string callout_companyname
        {
            get
            {
                return mcallout_companyname;
            }
            set
            {
                mcallout_companyname = value;
            }
        }
        
        /// <summary>
        /// 录音文件名（不含路径）
        /// </summary>
        public string callout_recordno
        {
            get
            {
                return mcallout_recordno;
            }
            set
            {
                mcallout_recordno = value;
            }
        }

        /// <summary>
        /// 录音备注
        /// </summary>
        public string callout_memo
        {
            get
            {
                return mcallout_memo;
            }
            set
            {
                mcallout_memo = value;
            }
        }

        /// <summary>
        /// 本地目的地
        /// </summary>
        public string callout_placename
        {
            get
            {
                return mcallout_placename;
            }
            set
            {
                mcallout_placename = value;
            }
        }

        /// <summary>
        /// 呼叫工作站
        /// </summary>
        public string callout_stationno
        {
            get
            {
                return mcallout_stationno;
            }
            set
            {
                mcallout_stationno = value;
            }
        }
     }
    
    /// <summary>
    /// 呼叫记录工厂类
    /// </summary>
    public class calloutfactory
    {
        /// <summary>
        /// 插入呼叫记录
        /// </summary>
        public static int InsertcalloutRecord(callout obj, string conn,int dbtype)
        {
            // callout_id is not in the column list, so the object's id is never sent. The values
            // appended below must follow these thirteen columns in the same order.
            string sql = "insert into callout(callout_datetime,callout_phone,callout_ch,callout_card,callout_localnumber,callout_linkmanid,callout_linkmanname,callout_companyid,callout_companyname,callout_recordno,callout_stationno,callout_memo,callout_placename) values(";
            // Stays 0 if building or running the statement throws.
            int rst = 0;
            try
            {
                // String properties go through FormatStr before they are joined in. The int and
                // long properties are written with ToString, so an unset line and card appear as
                // the literal -1.
                sql += jslibrary.MainClass.FormatStr(obj.callout_datetime) + "," + jslibrary.MainClass.FormatStr(obj.callout_phone) + "," + obj.callout_ch.ToString() + ","
                    + obj.callout_card.ToString() + "," + jslibrary.MainClass.FormatStr(obj.callout_localnumber) + "," + obj.callout_linkmanid.ToString() + ","
                    + jslibrary.MainClass.FormatStr(obj.callout_linkmanname) + "," + obj.callout_companyid.ToString() + "," + jslibrary.MainClass.FormatStr(obj.callout_companyname) + ","
                    + jslibrary.MainClass.FormatStr(obj.callout_recordno) + "," + jslibrary.MainClass.FormatStr(obj.callout_stationno) + "," + jslibrary.MainClass.FormatStr(obj.callout_memo) + ","
                    + jslibrary.MainClass.FormatStr(obj.callout_placename) + ")";
                // The result is whatever ExcuteSQL reports for this statement and is returned
                // unchanged.
                rst = jsdataoperate.MainClass.ExcuteSQL(conn,dbtype, sql);
            }
            catch (Exception er)
            {
                // The sql passed here is the text built so far. It may be only the fixed prefix if
                // the failure happened while the values were being formatted.
                brarilia.MainClass.RecordErrlog(er.Message, "calloutfactory","InsertcalloutRecord",sql);
            }
            return rst;
        }

        /// <summary>
        /// 更新呼叫记录
        /// </summary>
        public static int UpdatecalloutRecord(callout obj, string conn, int dbtype, bool brecordno)
        {
            // The statement sets every column except callout_id and callout_datetime, so a stored
            // call time is never changed by an update.
            string sql = "update callout set callout_phone=";
            int rst = 0;
            try
            {
                // With brecordno true the row is found by callout_recordno, and that same value is
                // also written to the column, so this path cannot rename the record file. Every
                // row whose record number matches is updated. With brecordno false, callout_id
                // picks the row; for example, id 42 produces "where callout_id=42".
                sql += jslibrary.MainClass.FormatStr(obj.callout_phone) + ",callout_ch=" + obj.callout_ch.ToString()
                    + ",callout_card=" + obj.callout_card.ToString() + ",callout_localnumber=" + jslibrary.MainClass.FormatStr(obj.callout_localnumber) + ",callout_placename=" + jslibrary.MainClass.FormatStr(obj.callout_placename) + ",callout_linkmanid=" + obj.callout_linkmanid.ToString()
                    + ",callout_linkmanname=" + jslibrary.MainClass.FormatStr(obj.callout_linkmanname) + ",callout_companyid=" + obj.callout_companyid.ToString()
                    + ",callout_companyname=" + jslibrary.MainClass.FormatStr(obj.callout_companyname) + ",callout_recordno=" + jslibrary.MainClass.FormatStr(obj.callout_recordno)
                    +",callout_stationno="+jslibrary.MainClass.FormatStr(obj.callout_stationno) + ",callout_memo=" + jslibrary.MainClass.FormatStr(obj.callout_memo)
                    + (brecordno ? (" where callout_recordno=" + jslibrary.MainClass.FormatStr(obj.callout_recordno)) : (" where callout_id=" + obj.callout_id.ToString()));
                // As with insert, the value from ExcuteSQL is passed back to the caller as is.
                rst = jsdataoperate.MainClass.ExcuteSQL(conn,dbtype, sql);
            }
            catch (Exception er)
            {
                // The logged sql is the text built so far, as in the insert method.
                brarilia.MainClass.RecordErrlog(er.Message, "calloutfactory", "UpdatecalloutRecord",sql);
            }
            return rst;
        }


        /// <summary>
        /// 生成callout对象
        /// </summary>
        /// <returns>返回null表示无记录或失败，否则为读取的记录</returns>
        public static callout GetcalloutObject(long lngid, string conn,int dbtype)
        {
            // The id is written as a number with ToString, so it needs no FormatStr call.
            string sql = "select * from callout where callout_id=" + lngid.ToString();
            // Stays null when the table is null, when it has no rows, or when an exception is
            // caught before the object is created.
            callout myrecord = null;
            try
            {
                // The last argument gives the name for the returned table.
                System.Data.DataTable mytable = jsdataoperate.MainClass.GetDataTable(conn, dbtype, sql,"callout");
                if (mytable != null)
                {
                    // Only the first row is copied, even if more than one row matches.
                    if (mytable.Rows.Count > 0)
                    {
                        myrecord = new callout();
                        // NullToInt, NullToLong and NullToStr convert each column value before it
                        // is assigned. The order of these assignments does not matter, because
                        // each one sets a separate field.
                        myrecord.callout_card = jslibrary.MainClass.NullToInt(mytable.Rows[0]["callout_card"]);
                        myrecord.callout_ch = jslibrary.MainClass.NullToInt(mytable.Rows[0]["callout_ch"]);
                        myrecord.callout_companyid=jslibrary.MainClass.NullToLong(mytable.Rows[0]["callout_companyid"]);
                        myrecord.callout_companyname=jslibrary.MainClass.NullToStr(mytable.Rows[0]["callout_companyname"]);
                        myrecord.callout_datetime = jslibrary.MainClass.NullToStr(mytable.Rows[0]["callout_datetime"]);
                        myrecord.callout_placename = jslibrary.MainClass.NullToStr(mytable.Rows[0]["callout_placename"]);
                        // The id is taken from the argument instead of being read from the row.
                        myrecord.callout_id = lngid;
                        myrecord.callout_linkmanid = jslibrary.MainClass.NullToLong(mytable.Rows[0]["callout_linkmanid"]);
                        myrecord.callout_linkmanname=jslibrary.MainClass.NullToStr(mytable.Rows[0]["callout_linkmanname"]);
                        myrecord.callout_localnumber = jslibrary.MainClass.NullToStr(mytable.Rows[0]["callout_localnumber"]);
                        myrecord.callout_memo = jslibrary.MainClass.NullToStr(mytable.Rows[0]["callout_memo"]);
                        myrecord.callout_phone = jslibrary.MainClass.NullToStr(mytable.Rows[0]["callout_phone"]);
                        myrecord.callout_recordno=jslibrary.MainClass.NullToStr(mytable.Rows[0]["callout_recordno"]);
                        myrecord.callout_stationno = jslibrary.MainClass.NullToStr(mytable.Rows[0]["callout_stationno"]);
                    }
                    // The table is disposed once copying is done, whether or not it had any rows.
                    mytable.Dispose();
                }

            }
            catch (Exception er)
            {
                // Logged under GetcalloutObject with the full select text, which is already
                // complete when the query runs.
                brarilia.MainClass.RecordErrlog(er.Message, "calloutfactory", "GetcalloutObject",sql);
            }
            // Callers must check for null before they use the result.
            return myrecord;
        }

    }
}
