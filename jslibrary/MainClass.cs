/*
 * Converts database values to C# values, turning null and DBNull.Value into "", 0 or 0L, and
 * quotes text as an SQL literal; FormatStr goes through NullToStr, so null, DBNull and empty text
 * all become the bare keyword Null.
 */
using System;

namespace jslibrary
{
	/// <summary>
	/// 公用的值转换方法
	/// </summary>
	public class MainClass
	{
		/// <summary>
		/// null或DBNull返回空字符串，否则返回其字符串
		/// </summary>
		public static string NullToStr(object obj)
		{
			if (obj == null || obj == DBNull.Value)
			{
				return "";
			}
			return obj.ToString();
		}

		/// <summary>
		/// null或DBNull返回0，否则返回其整数值
		/// </summary>
		public static int NullToInt(object obj)
		{
			if (obj == null || obj == DBNull.Value)
			{
				return 0;
			}
			return Convert.ToInt32(obj);
		}

		/// <summary>
		/// null或DBNull返回0，否则返回其长整数值
		/// </summary>
		public static long NullToLong(object obj)
		{
			if (obj == null || obj == DBNull.Value)
			{
				return 0;
			}
			return Convert.ToInt64(obj);
		}

		/// <summary>
		/// 将字符串转换为可写入数据库的格式：单引号加倍并加上外引号，空值为Null
		/// </summary>
		public static string FormatStr(object obj)
		{
			string strValue = NullToStr(obj);
			if (strValue.Length > 0)
			{
				// Doubling the quotes keeps the literal whole: it's becomes 'it''s'.
				return "'" + strValue.Replace("'", "''") + "'";
			}
			return "Null";
		}
	}
}
