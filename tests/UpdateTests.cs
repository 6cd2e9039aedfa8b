/*
 * Checks that jsupdate.MainClass.StartUpdate runs each .udb script in the start folder's update
 * folder and takes only the section for the given database type. It also checks that a script,
 * once run, is deleted, and that scripts run in the order of their numbers.
 */
using System.IO;
using Xunit;
using Data = jsdataoperate.MainClass;

namespace BackEnd.Tests
{
	/// <summary>
	/// jsupdate.MainClass.StartUpdate over the .udb scripts of StartPath\update.
	/// </summary>
	public class UpdateTests
	{
		[Theory]
		[InlineData(0)]
		[InlineData(1)]
		[InlineData(2)]
		public void StartUpdateRunsTheScriptForTheDatabaseTypeOnce(int dbType)
		{
			string conn = Databases.Fresh(dbType);
			string start = Databases.NewFolder("start");
			string update = Directory.CreateDirectory(Path.Combine(start, "update")).FullName;
			string script = Path.Combine(update, "01addproduct.udb");
			string[] versions = { "access", "sqlserver", "mysql" };
			string xml = "<update>";
			foreach (string version in versions)
			{
				// One section per type, named as in versions, each holding its statement and an
				// excute flag of 0.
				xml += "<" + version + "><sql>insert into product (product_no) values ('" + version + "')</sql><excute>0</excute></" + version + ">";
			}
			File.WriteAllText(script, xml + "</update>");

			jsupdate.MainClass updater = new jsupdate.MainClass();
			updater.StartUpdate(start, conn, dbType);
			Assert.True(updater.ExcuteComplete);
			// The run deletes the script, so the second StartUpdate finds nothing to run.
			Assert.False(File.Exists(script));
			new jsupdate.MainClass().StartUpdate(start, conn, dbType);

			Assert.Equal(1, Data.GetRowsCount(conn, dbType, "select * from product"));
			// Only this type's section ran: one row, named after the type.
			Assert.Equal(versions[dbType], Data.GetFieldValue(conn, dbType, "select product_no from product", "product_no"));
		}

		[Fact]
		public void StartUpdateRunsTheScriptsByTheirNumbersAndKeepsOneItCannotRead()
		{
			string conn = Databases.Fresh(0);
			string start = Databases.NewFolder("start");
			string update = Directory.CreateDirectory(Path.Combine(start, "update")).FullName;
			// The letters after the numbers sort the other way, so create runs before fill only if
			// the numbers set the order; otherwise the insert into extra would fail.
			File.WriteAllText(Path.Combine(update, "01zcreate.udb"), "<update><access><sql>create table extra (extra_no varchar(10))</sql><excute>0</excute></access></update>");
			File.WriteAllText(Path.Combine(update, "02afill.udb"), "<update><access><sql>insert into extra (extra_no) values ('x')</sql><excute>0</excute></access></update>");
			// A script still being copied in cannot be read yet: it stays, to run next time.
			string late = Path.Combine(update, "03late.udb");
			File.WriteAllText(late, "");

			new jsupdate.MainClass().StartUpdate(start, conn, 0);

			Assert.Equal(1, Data.GetRowsCount(conn, 0, "select * from extra"));
			Assert.True(File.Exists(late));
		}
	}
}
