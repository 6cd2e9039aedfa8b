/*
 * Maps callin objects to and from the callin table through three static methods. Each method
 * builds SQL text by concatenation and passes it to jsdataoperate.MainClass with the caller's
 * connection string and database type. String properties go through jslibrary.MainClass.FormatStr,
 * and numeric ones through ToString(). Every method catches any exception and logs the message,
 * the method name and the SQL text so far with brarilia.MainClass.RecordErrlog. It then returns
 * its default: 0 for the writes and null for the read.
 */
using System;

namespace jscallin
{
	/// <summary>
	/// 来电相关方法的定义
	/// </summary>
	public class callinfactory
	{
		/// <summary>
		/// 插入一条来电记录
		/// </summary>
		/// <param name="obj">来电对象</param>
		/// <param name="conn">连接字符串</param>
		/// <param name="dbtype">数据库类型</param>
		/// <returns>执行结果，出错时为0</returns>
		public static int InsertCallInRecord(jscallin.callin obj ,string conn,int dbtype)
		{
			// Stays 0 if building or running the statement throws, so a 0 result covers failure as
			// well as a 0 from ExcuteSQL.
			int rec=0;
			// callin_id is not in the column list, so obj.callin_id is ignored on insert. The
			// values appended below must follow this column order exactly.
			string strSQL="insert into callin(callin_datetime,callin_phone,callin_ch,callin_card,callin_localnumber,callin_linkmanid,callin_linkmanname,callin_companyid,callin_companyname,callin_recordno,callin_stationno,callin_memo,callin_placename) values(";
			try
			{
				// Example: for channel 3 and card -1, this appends the formatted datetime and
				// phone, then "3,", and the next line starts with "-1,".
				strSQL+=jslibrary.MainClass.FormatStr(obj.callin_datetime)+","+jslibrary.MainClass.FormatStr(obj.callin_phone)+","+obj.callin_ch.ToString()+",";
				strSQL+=obj.callin_card.ToString()+","+jslibrary.MainClass.FormatStr(obj.callin_localnumber)+","+obj.callin_linkmanid.ToString()+",";
				strSQL+=jslibrary.MainClass.FormatStr(obj.callin_linkmanname)+","+obj.callin_companyid.ToString()+","+jslibrary.MainClass.FormatStr(obj.callin_companyname)+",";
				strSQL+=jslibrary.MainClass.FormatStr(obj.callin_recordno)+","+jslibrary.MainClass.FormatStr(obj.callin_stationno)+",";
				strSQL+=jslibrary.MainClass.FormatStr(obj.callin_memo)+","+jslibrary.MainClass.FormatStr(obj.callin_placename)+")";
				rec=jsdataoperate.MainClass.ExcuteSQL(conn,dbtype,strSQL);		

			}
			catch(System.Exception e){brarilia.MainClass.RecordErrlog(e.Message,"callinfactory","InsertCallInRecord",strSQL);}
			
			// The SQL text logged on failure may be partial if the exception came while the
			// statement was still being built.
			return rec;
		}
		/// <summary>
		/// 更新一条来电记录
		/// </summary>
		/// <param name="obj">来电对象</param>
		/// <param name="conn">连接字符串</param>
		/// <param name="dbtype">数据库类型</param>
		/// <param name="byrecordno">true：以recordno为条件进行更新，false：以id进行更新</param>
		/// <returns>执行结果，出错时为0</returns>
		public static int UpdateCallInRecord(jscallin.callin obj ,string conn,int dbtype,bool byrecordno)
		{
			int rec=0;
			// callin_datetime is not in the set list, so updates never change the stored call
			// time.
			string strSQL="update callin set callin_phone=";
			try
			{
				strSQL+=jslibrary.MainClass.FormatStr(obj.callin_phone)+",callin_ch="+obj.callin_ch.ToString()+",callin_card=";
				strSQL+=obj.callin_card.ToString()+",callin_localnumber="+jslibrary.MainClass.FormatStr(obj.callin_localnumber)+",callin_linkmanid=";
				strSQL+=obj.callin_linkmanid.ToString()+",callin_linkmanname="+jslibrary.MainClass.FormatStr(obj.callin_linkmanname)+",callin_companyid=";
				strSQL+=obj.callin_companyid.ToString()+",callin_companyname="+jslibrary.MainClass.FormatStr(obj.callin_companyname)+",callin_placename="+jslibrary.MainClass.FormatStr(obj.callin_placename)+",";
				strSQL+="callin_recordno="+jslibrary.MainClass.FormatStr(obj.callin_recordno)+",callin_stationno="+jslibrary.MainClass.FormatStr(obj.callin_stationno)+",";
				// With byrecordno true, rows are matched on callin_recordno, which the same
				// statement sets to that same value, so the record number cannot change this way.
				// Every row sharing it is updated. With false, the match is on callin_id and the
				// record number can change.
				strSQL+="callin_memo="+jslibrary.MainClass.FormatStr(obj.callin_memo)+(byrecordno?" where callin_recordno="+jslibrary.MainClass.FormatStr(obj.callin_recordno):(" where callin_id="+obj.callin_id.ToString()));
				rec=jsdataoperate.MainClass.ExcuteSQL(conn,dbtype,strSQL);		

			}
			catch(System.Exception e){brarilia.MainClass.RecordErrlog(e.Message,"callinfactory","UpdateCallInRecord",strSQL);}
			
			return rec;
		}
		/// <summary>
		///  获取一个指定id的来电对象
		/// </summary>
		/// <param name="lngid">来电的id</param>
		/// <param name="conn">连接字符串</param>
		/// <param name="dbtype">数据库类型</param>
		/// <returns></returns>
		public static jscallin.callin GetCallInObject(long lngid,string conn,int dbtype)
		{
			// lngid is numeric, so it is appended directly without FormatStr.
			string strSQL="select * from callin where callin_id="+lngid.ToString();
			// Remains null when the table is null, has no rows, or reading throws.
			jscallin.callin obj=null;
			try
			{
				
				System.Data.DataTable dt=jsdataoperate.MainClass.GetDataTable(conn,dbtype,strSQL,"callin");
				if(dt!=null)
				{
					// Only row 0 is read, even if several rows were returned.
					if(dt.Rows.Count >0)
					{
						obj=new jscallin.callin();
						// Each column goes through the jslibrary NullTo helper matching the
						// property's type.
						obj.callin_card=jslibrary.MainClass.NullToInt(dt.Rows[0]["callin_card"]);
						obj.callin_ch=jslibrary.MainClass.NullToInt(dt.Rows[0]["callin_ch"]);
						obj.callin_companyid=jslibrary.MainClass.NullToLong(dt.Rows[0]["callin_companyid"]);
						obj.callin_companyname=jslibrary.MainClass.NullToStr(dt.Rows[0]["callin_companyname"]);
						obj.callin_datetime=jslibrary.MainClass.NullToStr(dt.Rows[0]["callin_datetime"]);
						obj.callin_placename=jslibrary.MainClass.NullToStr(dt.Rows[0]["callin_placename"]);
						// The id comes from the argument rather than the row, since the where
						// clause required them to be equal.
						obj.callin_id=lngid;
						obj.callin_linkmanid=jslibrary.MainClass.NullToLong(dt.Rows[0]["callin_linkmanid"]);
						obj.callin_linkmanname=jslibrary.MainClass.NullToStr(dt.Rows[0]["callin_linkmanname"]);
						obj.callin_localnumber=jslibrary.MainClass.NullToStr(dt.Rows[0]["callin_localnumber"]);
						obj.callin_memo=jslibrary.MainClass.NullToStr(dt.Rows[0]["callin_memo"]);
						obj.callin_phone=jslibrary.MainClass.NullToStr(dt.Rows[0]["callin_phone"]);
						obj.callin_recordno=jslibrary.MainClass.NullToStr(dt.Rows[0]["callin_recordno"]);
						obj.callin_stationno=jslibrary.MainClass.NullToStr(dt.Rows[0]["callin_stationno"]);
					}
					// Reached with or without rows, so an empty table is released before null is
					// returned.
					dt.Dispose();
					
				}
				
				
			}
			catch(System.Exception e){brarilia.MainClass.RecordErrlog(e.Message,"callinfactory","GetCallInObject",strSQL);}
			return obj;
		}
	}
}
