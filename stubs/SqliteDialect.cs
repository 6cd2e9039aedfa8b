// Shared by the stand-ins over SQLite (stubs/OleDb, stubs/sqlserver): turns what SQLite lacks of the SQL that
// they are sent into SQLite's: "Select Top N ...", @@IDENTITY and the schema's counter key.
using System.Text.RegularExpressions;

internal static class SqliteDialect
{
	private static readonly Regex Identity = new Regex(@"@@IDENTITY\b", RegexOptions.IgnoreCase);
	private static readonly Regex TopN = new Regex(@"^\s*select\s+top\s+(\d+)\s+(.*?)\s*;?\s*$", RegexOptions.IgnoreCase | RegexOptions.Singleline);

	/// <summary>
	/// The SQL in SQLite's words; counterKey matches the dialect's auto-numbered primary key.
	/// </summary>
	internal static string ToSqlite(string sql, Regex counterKey)
	{
		sql = counterKey.Replace(sql ?? "", "INTEGER PRIMARY KEY AUTOINCREMENT");
		sql = Identity.Replace(sql, "last_insert_rowid()");
		Match top = TopN.Match(sql);
		return top.Success ? "select " + top.Groups[2].Value + " limit " + top.Groups[1].Value : sql;
	}
}
