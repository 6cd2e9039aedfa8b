using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using Data = jsdataoperate.MainClass;

namespace BackEnd.Tests
{
	/// <summary>
	/// talrevan.MainClass.ShowProductManager and the dialog that it opens.
	/// </summary>
	public class ProductManagerTests
	{
		/// <summary>
		/// Opens the product manager on the database and gives the grid's rows as "no/name/price", read while the
		/// dialog is open; then closes it.
		/// </summary>
		private static string[] ShowAndRead(string conn, int dbType)
		{
			string[] rows = null;
			Timer timer = new Timer();
			timer.Interval = 200;
			timer.Tick += delegate
			{
				// Waits until the dialog has loaded its grid: the load itself lets this timer tick.
				Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f is talrevan.frmProduct);
				DataGridView grid = dialog == null ? null : dialog.Controls.OfType<DataGridView>().Single();
				if (grid == null || grid.DataSource == null)
				{
					return;
				}
				timer.Stop();
				rows = grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells["ProductNO"].Value + "/" + r.Cells["ProdunctName"].Value + "/" + r.Cells["ProductPrice"].Value).ToArray();
				dialog.Close();
			};
			timer.Start();
			jslibrary.QueryRecordPara qrp = new jslibrary.QueryRecordPara();
			qrp.ConnectionString = conn;
			qrp.DBType = dbType;
			talrevan.MainClass.ShowProductManager(qrp);
			timer.Dispose();
			return rows;
		}

		[Theory]
		[InlineData(0)]
		[InlineData(1)]
		[InlineData(2)]
		public void ShowProductManagerListsTheProductsOrOpensEmptyAndLogs(int dbType)
		{
			string conn = Databases.Fresh(dbType);
			Data.ExcuteSQL(conn, dbType, "insert into product (product_no,product_name,product_price) values ('P-1','Recorder',99.5)");
			Data.ExcuteSQL(conn, dbType, "insert into product (product_no,product_name,product_cost) values ('P-2','Headset',3)");
			Assert.Equal(new[] { "P-1/Recorder/99.5", "P-2/Headset/0" }, ShowAndRead(conn, dbType));

			string log = Path.Combine(Databases.NewFolder("errorlog"), "errorLog.txt");
			Data.ExcuteSQL(conn, dbType, "drop table product");
			Assert.Empty(ShowAndRead(conn, dbType));
			Assert.Contains("select * from product", File.ReadAllText(log));
		}
	}
}
