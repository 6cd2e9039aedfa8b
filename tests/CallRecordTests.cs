/*
 * Runs the call-in and call-out record factories against a fresh database of each type, 0, 1 and
 * 2, as xUnit theories. Each test inserts one record and looks up its generated id by record
 * number. It then updates the record first by id and then by record number, and reads it back by
 * id to check that both updates and the inserted fields persisted. A read of a missing id must
 * give null.
 */
using Xunit;
using Data = jsdataoperate.MainClass;

namespace BackEnd.Tests
{
	/// <summary>
	/// Call-in (jscallin.callinfactory) and call-out (tornenia.calloutfactory) records.
	/// </summary>
	public class CallRecordTests
	{
		[Theory]
		[InlineData(0)]
		[InlineData(1)]
		[InlineData(2)]
		public void CallInIsInsertedUpdatedByIdAndByRecordNoAndRead(int dbType)
		{
			string conn = Databases.Fresh(dbType);
			jscallin.callin obj = new jscallin.callin();
			obj.callin_datetime = "2026-12-13 09:30:00";
			obj.callin_phone = "13800000001";
			obj.callin_ch = 4;
			obj.callin_card = 1;
			obj.callin_linkmanid = 12;
			// The single quote checks that text with an apostrophe survives the insert and the
			// read unchanged.
			obj.callin_companyname = "O'Neil Ltd";
			obj.callin_recordno = "REC-1";
			Assert.Equal(1, jscallin.callinfactory.InsertCallInRecord(obj, conn, dbType));
			long id = long.Parse(Data.GetFieldValue(conn, dbType, "select callin_id from callin where callin_recordno='REC-1'", "callin_id"));

			obj.callin_id = id;
			obj.callin_memo = "by id";
			Assert.Equal(1, jscallin.callinfactory.UpdateCallInRecord(obj, conn, dbType, false));
			// With the id reset to 0, the update with true has to find the row by callin_recordno
			// REC-1; the read then checks the changed phone 13800000002.
			obj.callin_id = 0;
			obj.callin_phone = "13800000002";
			Assert.Equal(1, jscallin.callinfactory.UpdateCallInRecord(obj, conn, dbType, true));

			jscallin.callin read = jscallin.callinfactory.GetCallInObject(id, conn, dbType);
			Assert.Equal(id, read.callin_id);
			Assert.Equal("2026-12-13 09:30:00", read.callin_datetime);
			Assert.Equal("13800000002", read.callin_phone);
			Assert.Equal(4, read.callin_ch);
			Assert.Equal(12, read.callin_linkmanid);
			Assert.Equal("O'Neil Ltd", read.callin_companyname);
			Assert.Equal("by id", read.callin_memo);
			// A field that was never set must read back as an empty string, not null.
			Assert.Equal("", read.callin_placename);
			// The test expects no row at id + 1, so a missing id has to give null, not an empty
			// object.
			Assert.Null(jscallin.callinfactory.GetCallInObject(id + 1, conn, dbType));
		}

		[Theory]
		[InlineData(0)]
		[InlineData(1)]
		[InlineData(2)]
		public void CallOutIsInsertedUpdatedByIdAndByRecordNoAndRead(int dbType)
		{
			string conn = Databases.Fresh(dbType);
			tornenia.callout obj = new tornenia.callout();
			obj.callout_datetime = "2026-12-13 11:00:00";
			obj.callout_phone = "02100000001";
			obj.callout_ch = 2;
			obj.callout_companyid = 33;
			obj.callout_recordno = "OUT-1";
			Assert.Equal(1, tornenia.calloutfactory.InsertcalloutRecord(obj, conn, dbType));
			long id = long.Parse(Data.GetFieldValue(conn, dbType, "select callout_id from callout where callout_recordno='OUT-1'", "callout_id"));

			obj.callout_id = id;
			obj.callout_linkmanname = "Wang";
			Assert.Equal(1, tornenia.calloutfactory.UpdatecalloutRecord(obj, conn, dbType, false));
			// obj still carries Wang, so the update by record number OUT-1 writes that name again
			// along with the new memo.
			obj.callout_id = 0;
			obj.callout_memo = "by record no";
			Assert.Equal(1, tornenia.calloutfactory.UpdatecalloutRecord(obj, conn, dbType, true));

			tornenia.callout read = tornenia.calloutfactory.GetcalloutObject(id, conn, dbType);
			Assert.Equal(id, read.callout_id);
			Assert.Equal("02100000001", read.callout_phone);
			Assert.Equal(2, read.callout_ch);
			Assert.Equal(33, read.callout_companyid);
			Assert.Equal("Wang", read.callout_linkmanname);
			Assert.Equal("by record no", read.callout_memo);
			Assert.Null(tornenia.calloutfactory.GetcalloutObject(id + 1, conn, dbType));
		}
	}
}
