// Stand-in for NEROLib, the COM library of the Nero burning engine, which these machines lack. It is no
// burning engine: it reports as CD drives the device names listed in the NERO_DRIVES environment variable,
// separated by ';' (none listed, none reported). Only the members that welrerio calls are here.
using System;
using System.Collections.Generic;

namespace NEROLib
{
	/// <summary>
	/// The media types that GetDrives is asked for (welrerio passes a number; the stand-in ignores it).
	/// </summary>
	public enum NERO_MEDIA_TYPE
	{
	}

	public class NeroDrive
	{
		private string mDeviceName;

		public NeroDrive(string deviceName)
		{
			mDeviceName = deviceName;
		}

		public string DeviceName
		{
			get { return mDeviceName; }
		}
	}

	public interface INeroDrives
	{
		int Count { get; }
		object Item(int index);
	}

	internal class NeroDrives : INeroDrives
	{
		private List<NeroDrive> mDrives = new List<NeroDrive>();

		internal NeroDrives(string names)
		{
			foreach (string name in (names ?? "").Split(';'))
			{
				if (name.Trim() != "")
				{
					mDrives.Add(new NeroDrive(name.Trim()));
				}
			}
		}

		public int Count
		{
			get { return mDrives.Count; }
		}

		public object Item(int index)
		{
			return mDrives[index];
		}
	}

	public class NeroClass
	{
		/// <summary>
		/// The drives named in NERO_DRIVES, whatever the media type asked for.
		/// </summary>
		public object GetDrives(NERO_MEDIA_TYPE mediaType)
		{
			return new NeroDrives(Environment.GetEnvironmentVariable("NERO_DRIVES"));
		}
	}
}
