namespace valbeVia
{
	/// <summary>
	/// An item of jsImageComboBox: its text and the index of its image in the ImageList, -1 for none.
	/// </summary>
	public class jsImageComboBoxItem
	{
		private string mText = "";
		private int mImageIndex = -1;

		public jsImageComboBoxItem(string text, int imageIndex)
		{
			mText = text;
			mImageIndex = imageIndex;
		}

		public string Text
		{
			get { return mText; }
			set { mText = value; }
		}

		public int ImageIndex
		{
			get { return mImageIndex; }
			set { mImageIndex = value; }
		}

		public override string ToString()
		{
			return mText;
		}
	}
}
