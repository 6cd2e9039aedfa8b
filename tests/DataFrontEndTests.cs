/*
 * Drives jsdataoperate.MainClass through each back end by its type code (0, 1 and 2) and checks
 * what each call returns: row counts from statements, new ids, rows, tables, views and single
 * values from queries, recordings read into a renamed table, files kept in binary fields, scripts
 * run from a folder, a shared connection, backups and timeouts. Each test first calls
 * Databases.Fresh, which rebuilds the schema empty, so counts and ids start from nothing. Folders
 * come from Databases.NewFolder, which empties them first. In the failing cases tested, the result
 * is expected as 0, null or an empty string, not as an exception.
 */
using System.Data;
using System.IO;
using System.Linq;
using Xunit;
using Data = jsdataoperate.MainClass;

namespace BackEnd.Tests
{
	/// <summary>
	/// jsdataoperate.MainClass, the data front end, over each back end by its type code.
	/// </summary>
	public class DataFrontEndTests
	{
		/// <summary>
		/// Inserts one recording by string concatenation, so no and filename must hold no quotes;
		/// the fixed channel id 3, linkman id 9 and dept value are what the record-table test reads
		/// back.
		/// </summary>
		private static void AddRecord(string conn, int dbType, string no, int ringcount, string filename)
		{
			Data.ExcuteSQL(conn, dbType, "insert into record (record_no,record_channelid,record_channelnumber,record_direction,record_starttime,record_endtime,record_duration,record_callerid,record_calledid,record_ext,record_user,record_dept,record_trk,record_ringcount,record_companyid,record_linkmanid,record_recordfilename) values ('" + no + "',3,'8001','in','2026-12-13 10:00:00','2026-12-13 10:01:00','60','13800000000','8001','201','li','sales','T1'," + ringcount + ",7,9,'" + filename + "')");
		}

		[Theory]
		[InlineData(0)]
		[InlineData(1)]
		[InlineData(2)]
		public void ExcuteSQLRunsEachFormAndAddNewRecordReturnsTheNewId(int dbType)
		{
			string conn = Databases.Fresh(dbType);
			string insert = "insert into product (product_no,product_name) values ('{0}','n')";
			// Each of the four overloads (plain, with a timeout in seconds, with a cause string,
			// and with both) is expected to report the one row it inserted.
			Assert.Equal(1, Data.ExcuteSQL(conn, dbType, string.Format(insert, "P1")));
			Assert.Equal(1, Data.ExcuteSQL(conn, dbType, string.Format(insert, "P2"), 30));
			Assert.Equal(1, Data.ExcuteSQL(conn, dbType, string.Format(insert, "P3"), "cause"));
			Assert.Equal(1, Data.ExcuteSQL(conn, dbType, string.Format(insert, "P4"), "cause", 30));
			// A statement that fails gives 0, not an exception.
			Assert.Equal(0, Data.ExcuteSQL(conn, dbType, "insert into nosuchtable values (1)"));

			// P1 to P4 took ids 1 to 4, so P5, found by its filter, comes back as the string "5".
			string id = Data.AddNewRecordAndReturnIndex(conn, dbType, string.Format(insert, "P5"), "product_id", "product", "product_no='P5'");
			Assert.Equal("5", id);
			// With an empty filter the new row's id is still expected, here 6.
			Assert.Equal("6", Data.AddNewRecordAndReturnIndex(conn, dbType, string.Format(insert, "P6"), "product_id", "product", "", 30));
			Assert.Equal("P5", Data.GetFieldValue(conn, dbType, "select product_no from product where product_id=" + id, "product_no"));
		}

		[Theory]
		[InlineData(0)]
		[InlineData(1)]
		[InlineData(2)]
		public void QueriesReadRowsIntoEachForm(int dbType)
		{
			string conn = Databases.Fresh(dbType);
			Data.ExcuteSQL(conn, dbType, "insert into product (product_no,product_name,product_price) values ('A1','apple',2.5)");
			Data.ExcuteSQL(conn, dbType, "insert into product (product_no,product_name,product_price) values ('B2','pear',4)");
			string sql = "select product_no,product_name,product_price from product order by product_no";

			DataSet ds = Data.GetDataSet(conn, dbType, sql, "p");
			Assert.Equal(2, ds.Tables["p"].Rows.Count);
			Assert.Equal(2, Data.GetDataSet(conn, dbType, sql, "p", 30).Tables["p"].Rows.Count);

			DataTable dt = Data.GetDataTable(conn, dbType, sql, "p");
			Assert.Equal("pear", dt.Rows[1]["product_name"]);
			Assert.Equal(2, Data.GetDataTable(conn, dbType, sql, "p", 30).Rows.Count);

			// The filter keeps only the row priced 4, B2, and the sort applies on the view.
			DataView dv = Data.GetDataView(conn, dbType, sql, "product_price > 3", "product_no desc");
			Assert.Equal("B2", Assert.Single(dv.Cast<DataRowView>())["product_no"]);
			// This overload sorts a table already loaded, passed by ref; the empty filter keeps
			// both rows, and descending order puts B2 first.
			DataView fromTable = Data.GetDataView(dbType, ref dt, "", "product_no desc");
			Assert.Equal("B2", fromTable[0]["product_no"]);

			// GetDataRow and GetFieldValue both read the first row of the result, A1 and apple
			// here.
			Assert.Equal("A1", Data.GetDataRow(conn, dbType, sql)["product_no"]);
			// A query matching nothing gives null, not an empty row.
			Assert.Null(Data.GetDataRow(conn, dbType, "select * from product where product_no='none'", 30));
			Assert.Equal("apple", Data.GetFieldValue(conn, dbType, sql, "product_name", 30));
			Assert.Equal(2, Data.GetRowsCount(conn, dbType, sql));
			Assert.Equal(1, Data.GetRowsCount(conn, dbType, "select * from product where product_no='A1'", 30));
			Assert.Null(Data.GetDataTable(conn, dbType, "select * from nosuchtable", "p"));
		}

		[Theory]
		[InlineData(0)]
		[InlineData(1)]
		[InlineData(2)]
		public void RecordTableAndCountsReadTheRecordings(int dbType)
		{
			string conn = Databases.Fresh(dbType);
			AddRecord(conn, dbType, "R1", 1, "a.wav");
			AddRecord(conn, dbType, "R2", 2, "b.wav");

			// GetRecordTable reshapes record rows into its own 18 columns with short names such as
			// id, no and filename, not the record_ names.
			DataTable dt = Data.GetRecordTable(conn, dbType, "select * from record order by record_id");
			Assert.Equal(18, dt.Columns.Count);
			Assert.Equal(2, dt.Rows.Count);
			DataRow row = dt.Rows[1];
			// Types differ by field: id and linkmanid come back as long, channelid and ringcount
			// as int, and the start time as the string it was stored as.
			Assert.Equal(2L, row["id"]);
			Assert.Equal("R2", row["no"]);
			Assert.Equal(3, row["channelid"]);
			Assert.Equal("2026-12-13 10:00:00", row["recordstarttime"]);
			Assert.Equal("sales", row["dept"]);
			Assert.Equal(2, row["ringcount"]);
			Assert.Equal(9L, row["linkmanid"]);
			Assert.Equal("b.wav", row["filename"]);
			Assert.Single(Data.GetRecordTable(conn, dbType, "select * from record where record_no='R1'", 30).Rows);

			// GetTableRows counts a table through its key column; the filtered overload takes a
			// whole where clause, keyword included.
			Assert.Equal(2, Data.GetTableRows(conn, dbType, "record", "record_id"));
			Assert.Equal(2, Data.GetTableRows(conn, dbType, "record", "record_id", 30));
			Assert.Equal(1, Data.GetTableRows(conn, dbType, "record", "record_id", "where record_ringcount=2", 30));
			// This count names no table: it counts the record table, and an empty clause counts
			// all rows.
			Assert.Equal(1, Data.GetRecordTableRecordCount(conn, dbType, "where record_no='R1'"));
			Assert.Equal(2, Data.GetRecordTableRecordCount(conn, dbType, "", 30));
			Assert.Equal(1, Data.GetTableRecordCountByFilter(conn, dbType, "record", "record_id", "where record_ringcount=1", 30));
		}

		[Theory]
		[InlineData(0)]
		[InlineData(1)]
		[InlineData(2)]
		public void AFileStoredInABinaryFieldReadsBack(int dbType)
		{
			string conn = Databases.Fresh(dbType);
			string dir = Databases.NewFolder("voice");
			// 70000 bytes, well over 64 KB, with the byte cast wrapping i*7 so the pattern repeats
			// only every 256 bytes.
			byte[] voice = Enumerable.Range(0, 70000).Select(i => (byte)(i * 7)).ToArray();
			string source = Path.Combine(dir, "in.wav");
			File.WriteAllBytes(source, voice);
			AddRecord(conn, dbType, "V1", 1, source);

			// The file on disk goes into record_voice of the row the where clause picks; one row
			// updated gives 1.
			Assert.Equal(1, Data.InsertImageIntoTable(conn, dbType, "record", "record_voice", "record_no='V1'", source));
			Assert.Equal(voice, Data.GetObjectFromDatabase(conn, dbType, "select record_voice from record where record_no='V1'", "record_voice"));
			string target = Path.Combine(dir, "out.wav");
			// The field is written to the given path, and that path is returned.
			Assert.Equal(target, Data.DownloadVoiceFromDatabase(target, conn, dbType, "select record_voice from record where record_no='V1'"));
			Assert.Equal(voice, File.ReadAllBytes(target));
			Assert.Equal(0, Data.InsertImageIntoTable(conn, dbType, "record", "record_voice", "record_no='V1'", Path.Combine(dir, "missing.wav")));
		}

		[Theory]
		[InlineData(0)]
		[InlineData(1)]
		[InlineData(2)]
		public void DeleteRecordTableDataRemovesTheRowsAndTheirFiles(int dbType)
		{
			string conn = Databases.Fresh(dbType);
			string dir = Databases.NewFolder("records");
			string[] files = { Path.Combine(dir, "1.wav"), Path.Combine(dir, "2.wav"), Path.Combine(dir, "3.wav") };
			for (int i = 0; i < 3; i++)
			{
				File.WriteAllText(files[i], "voice");
				// Only D2 gets ringcount 5, so the delete's filter below matches D0 and D1.
				AddRecord(conn, dbType, "D" + i, i == 2 ? 5 : 1, files[i]);
			}

			// Besides the rows, the delete removes the file each matched row names in
			// record_recordfilename, leaving D2's file in place.
			Data.DeleteRecordTableData(conn, dbType, "record", "where record_ringcount=1", 30);

			Assert.Equal("D2", Data.GetFieldValue(conn, dbType, "select record_no from record", "record_no"));
			Assert.Equal(1, Data.GetTableRows(conn, dbType, "record", "record_id"));
			Assert.False(File.Exists(files[0]));
			Assert.False(File.Exists(files[1]));
			Assert.True(File.Exists(files[2]));
		}

		[Theory]
		[InlineData(0)]
		[InlineData(1)]
		[InlineData(2)]
		public void GetRecordTableListNamesTheTables(int dbType)
		{
			string conn = Databases.Fresh(dbType);
			DataTable dt = Data.GetRecordTableList(conn, dbType, 30);
			// Names are lowercased so the check holds however each back end cases them.
			string[] names = dt.Rows.Cast<DataRow>().Select(r => r[0].ToString().ToLower()).ToArray();
			Assert.Contains("callin", names);
			Assert.Contains("callout", names);
			Assert.Contains("product", names);
			Assert.Contains("record", names);
		}

		[Theory]
		[InlineData(0)]
		[InlineData(1)]
		[InlineData(2)]
		public void CheckAndExcuteUpdateScriptRunsEachScriptOnceAndDeletesIt(int dbType)
		{
			string conn = Databases.Fresh(dbType);
			string dir = Databases.NewFolder("scripts");
			File.WriteAllText(Path.Combine(dir, "m_1.jss"), "insert into product (product_no) values ('S1')");
			File.WriteAllText(Path.Combine(dir, "x_2.jss"), "insert into product (product_no) values ('S2')");
			File.WriteAllText(Path.Combine(dir, "readme.txt"), "insert into product (product_no) values ('S3')");

			// Running the folder twice checks that a script, once run, is deleted and never runs
			// again.
			Data.CheckAndExcuteUpdateScript(conn, dbType, dir);
			Data.CheckAndExcuteUpdateScript(conn, dbType, dir);

			// m_ is MySQL's script: the other types skip it; the unprefixed one runs on every type.
			Assert.Equal(dbType == 2 ? 2 : 1, Data.GetRowsCount(conn, dbType, "select * from product"));
			// Both .jss files are gone, the m_ one too on the types that skip it, while the .txt
			// file is left alone.
			Assert.Equal(new[] { "readme.txt" }, Directory.GetFiles(dir).Select(Path.GetFileName).ToArray());
		}

		[Theory]
		[InlineData(0)]
		public void OpenConnectionIsSharedUntilCloseConnection(int dbType)
		{
			string conn = Databases.Fresh(dbType);
			// other points at a second Access file, so the insert through it can land in conn's
			// database only if the open connection is reused, whatever string the call passes.
			string other = conn.Replace(Databases.AccessFile, Path.Combine(Databases.NewFolder("other"), "other.mdb"));
			Data.OpenConnection(conn, dbType);
			Data.ExcuteSQL(other, dbType, "insert into product (product_no) values ('shared')");
			Assert.Equal(1, Data.GetRowsCount(conn, dbType, "select * from product"));
			Data.CloseConnection(dbType);
			// After the close, a call with the other string opens its own connection and no longer
			// sees the row.
			Assert.Equal(0, Data.GetRowsCount(other, dbType, "select * from product"));
			// A second close with nothing open is expected to pass without error.
			Data.CloseConnection(dbType);
			// An open that fails leaves no connection behind: the next call opens its own.
			Data.OpenConnection(conn.Replace(Databases.AccessFile, "/nonexistent/x.mdb"), dbType);
			Assert.Equal(1, Data.ExcuteSQL(conn, dbType, "insert into product (product_no) values ('again')"));
			Data.CloseConnection(dbType);
		}

		[Theory]
		[InlineData(0)]
		[InlineData(1)]
		public void BackupDatabaseWritesACopyOfTheDatabase(int dbType)
		{
			string conn = Databases.Fresh(dbType);
			string backup = Databases.NewFolder("backup");
			// The Access back end takes the database file's path; the server type takes its
			// connection string.
			string copy = Data.BackupDatabase(dbType == 0 ? Databases.AccessFile : conn, dbType, backup);
			// The returned path may use backslashes; turning them into slashes lets
			// Path.GetFileName find the name on any platform.
			FileInfo file = new FileInfo(Path.Combine(backup, Path.GetFileName(copy.Replace('\\', '/'))));
			Assert.True(file.Exists && file.Length > 0);
			if (dbType == 0)
			{
				Assert.Equal(File.ReadAllBytes(Databases.AccessFile), File.ReadAllBytes(file.FullName));
				// A second backup into the same folder replaces the first.
				Data.ExcuteSQL(conn, dbType, "insert into product (product_no) values ('later')");
				// The name is the same the second time, so the copy is overwritten and must match
				// the database as it now is, later row included.
				Assert.Equal(copy, Data.BackupDatabase(Databases.AccessFile, dbType, backup));
				Assert.Equal(File.ReadAllBytes(Databases.AccessFile), File.ReadAllBytes(file.FullName));
			}
		}

		[Theory]
		[InlineData(1)]
		[InlineData(2)]
		public void ATimeoutInSecondsCutsOffALongQuery(int dbType)
		{
			string conn = Databases.Fresh(dbType);
			// Indexed by type code, with no slow query for type 0: type 1 counts recursively to
			// ten million and type 2 sleeps three seconds. Both take longer than the one-second
			// timeout below.
			string[] slow = { null, "with recursive c(x) as (select 1 union all select x+1 from c where x<10000000) select count(*) as n from c", "select sleep(3) as n" };
			// A query cut off by the timeout gives an empty string and a count of 0.
			Assert.Equal("", Data.GetFieldValue(conn, dbType, slow[dbType], "n", 1));
			Assert.Equal(0, Data.GetRowsCount(conn, dbType, slow[dbType], 1));
		}

		[Fact]
		public void AFailedCountOrDeleteGivesItsConnectionBack()
		{
			// With a pool of one connection and a two-second connect timeout, a connection left
			// open by a failing call would make later opens wait and fail. So the insert and count
			// below pass only if each failure gave its connection back.
			string conn = Databases.Fresh(1) + ";Max Pool Size=1;Connect Timeout=2";
			Data.DeleteRecordTableData(conn, 1, "record", "where nosuchfield=1", 30);
			Assert.Equal(0, Data.GetTableRows(conn, 1, "nosuchtable", "record_id"));
			AddRecord(conn, 1, "P1", 1, "p.wav");
			Assert.Equal(1, Data.GetTableRows(conn, 1, "record", "record_id"));
		}
	}
}
