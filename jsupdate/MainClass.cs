/*
 * Runs one-off database upgrade scripts stored as .udb files in an update folder under the start
 * path. StartUpdate lists them in a table, sorts them by path, and for each runs the SQL kept
 * under the section for the chosen database type unless that section's excute flag is already 1.
 * It then marks the script done and deletes the file, logging errors and moving on to the next
 * file.
 */
using System;
using System.Data;
using System.IO;

namespace jsupdate
{
	/// <summary>
	/// 升级系统数据库
	/// </summary>
	public class MainClass
	{
		/// <summary>
		/// 是否升级完成
		/// </summary>
		private bool bExcuteComplete=false;
		/// <summary>
		/// 是否升级完成
		/// </summary>
		public bool ExcuteComplete{get{return bExcuteComplete;}}
		/// <summary>
		/// 启动升级
		/// </summary>
		/// <param name="StartPath">启动路径</param>
		/// <param name="ConnectionString">连接字符串</param>
		/// <param name="intDBType">数据库类型：0Access 1SQLServer 2MySQL</param>
		public void StartUpdate(string StartPath,string ConnectionString,int intDBType)
		{
			string strPath=StartPath+"\\update";
			//如果文件夹不存在退出
			if (!Directory.Exists(strPath))
			{
				// This return comes before the try, so ExcuteComplete stays false when there is no
				// update folder.
				return;
			}
			string strSql="";
			DataTable udt=null;
			string filename="";
			string scriptname="";
			// Any intDBType other than 1 or 2 uses the access section of each script.
			string version="access";
			if (intDBType==1)
			{
				version="sqlserver";
			}
			if (intDBType==2)
			{
				version="mysql";
			}
			try
			{
				FileInfo[] files=new DirectoryInfo(strPath).GetFiles("*.udb");
				if (files.Length<1)
				{
					return;
				}
				udt=new DataTable();
				udt.Columns.Add(new DataColumn("name",typeof(string)));
				udt.Columns.Add(new DataColumn("path",typeof(string)));
				for (int i=0;i<files.Length;i++)
				{
					try
					{
						filename=files[i].FullName;
						scriptname=files[i].Name;
						// Drops the first two and last four characters, so 01addcol.udb gives
						// addcol; a name under six characters throws here, and that file is logged
						// and left out.
						scriptname=scriptname.Substring(2);
						scriptname=scriptname.Substring(0,scriptname.Length-4);
						DataRow ndr=udt.NewRow();
						ndr["name"]=scriptname;
						ndr["path"]=filename;
						udt.Rows.Add(ndr);
					}
					catch(Exception er)
					{
						brarilia.MainClass.RecordErrlog(er.Message,"jsupdate","StartUpdate",filename+":"+scriptname);
					}
				}
				if (udt.Rows.Count>0)
				{
					DataView dv=new DataView(udt);
					// Scripts run in order of the file name, numbered prefix first.
					dv.Sort="path asc";
					for (int i=0;i<dv.Count;i++)
					{
						try
						{
							filename=jslibrary.MainClass.NullToStr(dv[i]["path"]);
							jsxml.MainClass XmlObject=new jsxml.MainClass(filename);
							string excutevalue=XmlObject.GetElement(version,"excute");
							if(excutevalue!="1")
							{
								strSql=XmlObject.GetElement(version,"sql");
								jsdataoperate.MainClass.ExcuteSQL(ConnectionString,intDBType,strSql);
								// The flag is saved before the delete, so a file that cannot be
								// deleted is not run again next time.
								XmlObject.SaveElement(version,"excute","1");
							}
							XmlObject=null;
						}
						catch (Exception er)
						{
							brarilia.MainClass.RecordErrlog(er.Message,"jsupdate","StartUpdate",strSql);
							filename="";
						}
						finally
						{
							try
							{
								// Files that were already flagged also reach this point and are
								// deleted; delete failures are ignored.
								if(filename!="")
								{
									// A script that threw keeps its file, to be tried again.
									File.Delete(filename);
								}
							}
							catch
							{
							}
						}
					}
				}
			}
			catch(Exception er)
			{
				brarilia.MainClass.RecordErrlog(er.Message,"jsupdate","StartUpdate",strSql);
			}
			finally
			{
				// Set even when an outer error was logged.
				bExcuteComplete=true;
			}
		}
	}
}
