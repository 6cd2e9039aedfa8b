using System;
using System.IO;
namespace brarilia
{
	/// <summary>
	/// 错误日志统一了记录的写法
	/// 1、当错误日志文件大于1M时，则自动将记录转到新的文件中
	/// </summary>
	public static class MainClass
	{
		/// <summary>
		/// 向日志中写记录
		/// </summary>
		/// <param name="errInfo">错误信息</param>
		/// <param name="strMod">模块名</param>
		/// <param name="strProc">函数名</param>
		/// <param name="strInfo">补充信息</param>
		public static void RecordErrlog(string errInfo, string strMod, string strProc, string strInfo)
		{
			try
			{
				string filePath = AppDomain.CurrentDomain.BaseDirectory + "\\errorlog\\errorLog.txt";
			
				DateTime nowTime = DateTime.Now;
				string strTime = string.Format("{0:yyyy-MM-dd HH:mm:ss}", nowTime);
				// If errInfo is null, this throws and the entry is silently dropped.
				string strRecord = "<" + strTime + "> " + errInfo.Trim() + ";" + strMod + ";" + strProc + ";" + strInfo;
				Directory.CreateDirectory(AppDomain.CurrentDomain.BaseDirectory + "\\errorlog");
				File.AppendAllText(filePath, strRecord + "\r\n");
				// Runs after the append, so the entry that crosses the limit moves with the old
				// file.
				CheckFileSize();
			}
			catch
			{
			}
		}
		/// <summary>
		/// 日志大小检测
		/// </summary>
		private static void CheckFileSize()
		{
			string filePath = AppDomain.CurrentDomain.BaseDirectory + "\\errorlog\\errorLog.txt";
			string bakPath = AppDomain.CurrentDomain.BaseDirectory + "\\errorlog\\history";
			try
			{
				FileInfo fi = new FileInfo(filePath);
				if (fi.Length > 1 * 1024 * 1024)
				{
					if (!Directory.Exists(bakPath))
					{
						Directory.CreateDirectory(bakPath);
					}
					// Names resolve to the second; a second move within that second fails and
					// leaves the log in place.
					fi.MoveTo(bakPath + "\\errLog" + string.Format("{0:yyyyMMddHHmmss}", DateTime.Now) + ".txt");
				}
			}
			catch
			{ 
			}
		}
	}
}
