/*
 * Tests the parts that run without a database: the error log's format and its move into a history
 * folder, the drive list read from an environment variable, the color combo box's exclusions and
 * selection, and the image combo box's drawing.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace BackEnd.Tests
{
	/// <summary>
	/// The parts that need no database: error log, CD drives, combo boxes.
	/// </summary>
	public class HostFreeTests
	{
		[Fact]
		public void RecordErrlogAppendsAndMovesTheLogToHistoryPastOneMegabyte()
		{
			string dir = Databases.NewFolder("errorlog");
			string log = Path.Combine(dir, "errorLog.txt");
			// Entries go to errorlog/errorLog.txt under the base directory; the first field is
			// trimmed, and the fields follow a bracketed timestamp, joined by semicolons.
			brarilia.MainClass.RecordErrlog(" first ", "mod", "proc", "info");
			brarilia.MainClass.RecordErrlog("second", "mod", "proc", "");
			string[] lines = File.ReadAllLines(log);
			Assert.Equal(2, lines.Length);
			Assert.Matches(@"^<\d{4}-\d\d-\d\d \d\d:\d\d:\d\d> first;mod;proc;info$", lines[0]);

			// Padding by one megabyte pushes the log past its limit, so the next entry is written
			// and then the whole file moves into history under a 14-digit timestamp name, with
			// that entry at its end.
			File.AppendAllText(log, new string('x', 1024 * 1024));
			brarilia.MainClass.RecordErrlog("last", "mod", "proc", "");
			Assert.False(File.Exists(log));
			string moved = Assert.Single(Directory.GetFiles(Path.Combine(dir, "history")));
			Assert.Matches(@"errLog\d{14}\.txt$", moved);
			Assert.EndsWith("last;mod;proc;\r\n", File.ReadAllText(moved));
		}

		[Fact]
		public void GetCDDrivesGivesTheDrivesThatNeroReports()
		{
			try
			{
				// The variable holds drive names separated by semicolons; once it is unset, the
				// list is empty.
				Environment.SetEnvironmentVariable("NERO_DRIVES", "HL-DT-ST DVDRAM;TSSTcorp CDDVDW");
				Assert.Equal(new[] { "HL-DT-ST DVDRAM", "TSSTcorp CDDVDW" }, welrerio.MainClass.GetCDDrives());
				Environment.SetEnvironmentVariable("NERO_DRIVES", null);
				Assert.Empty(welrerio.MainClass.GetCDDrives());
			}
			finally
			{
				// Cleared again in finally so a failed assert cannot leave it set for later tests.
				Environment.SetEnvironmentVariable("NERO_DRIVES", null);
			}
		}

		[Fact]
		public void ColorComboBoxListsColorsButTheExcludedAndSelectsTheCurrentItem()
		{
			using (valbeVia.jsColorComboBox box = new valbeVia.jsColorComboBox())
			{
				box.ExcludeColorNames = "Red;Transparent";
				box.FillColorList();
				string[] names = box.Items.Cast<valbeVia.ColorComboBoxItem>().Select(i => i.ColorName).ToArray();
				Assert.DoesNotContain("Red", names);
				Assert.DoesNotContain("Transparent", names);
				Assert.Contains("DarkRed", names);
				// After filling, the first listed color is the current item.
				Assert.Equal(names[0], box.CurrentColorItem.ColorName);

				// Setting a new item selects the list's own item with that name, which then is the
				// current item.
				box.CurrentColorItem = new valbeVia.ColorComboBoxItem("Blue");
				Assert.Equal("Blue", ((valbeVia.ColorComboBoxItem)box.SelectedItem).ColorName);
				Assert.Same(box.SelectedItem, box.CurrentColorItem);
				// Red is excluded, so no item matches and the current item stays Blue.
				box.CurrentColorItem = new valbeVia.ColorComboBoxItem("Red");
				Assert.Equal("Blue", box.CurrentColorItem.ColorName);
			}
		}

		/// <summary>
		/// Exposes the protected OnDrawItem so a test can draw an item onto a bitmap.
		/// </summary>
		private class DrawingImageComboBox : valbeVia.jsImageComboBox
		{
			public void Draw(DrawItemEventArgs e)
			{
				OnDrawItem(e);
			}
		}

		[Fact]
		public void ImageComboBoxDrawsAnItemWithItsImage()
		{
			using (Bitmap red = new Bitmap(16, 16))
			using (Bitmap canvas = new Bitmap(100, 16))
			using (Graphics g = Graphics.FromImage(canvas))
			using (DrawingImageComboBox box = new DrawingImageComboBox())
			{
				using (Graphics r = Graphics.FromImage(red))
				{
					r.Clear(Color.Red);
				}
				box.ImageList = new ImageList();
				box.ImageList.ImageSize = new Size(16, 16);
				box.ImageList.Images.Add(red);
				box.Items.Add(new valbeVia.jsImageComboBoxItem("with image", 0));
				box.Items.Add(new valbeVia.jsImageComboBoxItem("no image", -1));

				box.Draw(new DrawItemEventArgs(g, box.Font, new Rectangle(0, 0, 100, 16), 0, DrawItemState.None, Color.Black, Color.White));
				// Item 0 draws its 16 by 16 red image at the left edge, so pixel (8, 8) is red.
				Assert.Equal(Color.Red.ToArgb(), canvas.GetPixel(8, 8).ToArgb());

				box.Draw(new DrawItemEventArgs(g, box.Font, new Rectangle(0, 0, 100, 16), 1, DrawItemState.None, Color.Black, Color.White));
				// Item -1 has no image: drawing it over the same area leaves that pixel not red.
				Assert.NotEqual(Color.Red.ToArgb(), canvas.GetPixel(8, 8).ToArgb());
				Assert.Equal("no image", box.Items[1].ToString());
			}
		}
	}
}
