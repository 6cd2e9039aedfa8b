/*
 * Collects the device names of the drives that a NEROLib NeroClass reports and returns them as a
 * string array.
 */
using System;

namespace welrerio
{
	public class MainClass
	{
		public static string[] GetCDDrives() 
		{
			// When no drives are reported, this stays as an empty array rather than null.
			string[] drives = new string[0];

			NEROLib.NeroClass neroClass = new NEROLib.NeroClass();
			try
			{
				// request drives 
				NEROLib.INeroDrives nDrives = (NEROLib.INeroDrives)neroClass.GetDrives((NEROLib.NERO_MEDIA_TYPE)257);

				if (nDrives.Count > 0)
				{
					drives = new string[nDrives.Count];
					for (int i = 0; i < nDrives.Count; i++) 
					{
						// The names keep the collection's index order.
						drives[i] = ((NEROLib.NeroDrive)nDrives.Item(i)).DeviceName;
					}
				}
                
				nDrives = null;
			}
			catch (Exception ex)
			{
				throw ex;
			}
			finally
			{
				// setting object instance to null
				neroClass = null;
			}

			return drives;
		}
	}
}
