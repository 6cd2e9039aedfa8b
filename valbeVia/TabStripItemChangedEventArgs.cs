/*
 * Carries a tab strip item and the kind of change made to it as read-only event data. Both values
 * are fixed when the constructor runs.
 */
using System;

namespace valbeVia
{
	public class TabStripItemChangedEventArgs : EventArgs
	{
		private valbeVia.Control.FATabStripItem itm;
		private FATabStripItemChangeTypes changeType;
		public TabStripItemChangedEventArgs(valbeVia.Control.FATabStripItem item, FATabStripItemChangeTypes type)
		{
			changeType = type;
			itm = item;
		}

		public FATabStripItemChangeTypes ChangeType
		{
			get
			{
				return changeType;
			}
		}

		public valbeVia.Control.FATabStripItem Item
		{
			get
			{
				return itm;
			}
		}
	}
}
