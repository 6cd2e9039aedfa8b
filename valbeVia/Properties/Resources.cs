using System.Drawing;

namespace valbeVia.Properties
{
	/// <summary>
	/// The combo boxes' button images, embedded in the assembly (blank placeholders: the art is missing).
	/// </summary>
	internal class Resources
	{
		private static Bitmap GetImage(string name)
		{
			return new Bitmap(typeof(Resources).Assembly.GetManifestResourceStream("valbeVia.Resources." + name + ".png"));
		}

		internal static Bitmap cmbmousein
		{
			get { return GetImage("cmbmousein"); }
		}

		internal static Bitmap cmbnormal
		{
			get { return GetImage("cmbnormal"); }
		}

		internal static Bitmap cmbdisenabled
		{
			get { return GetImage("cmbdisenabled"); }
		}
	}
}
