namespace valbeVia.Control
{
	/// <summary>
	/// Tab strip item that TabStripItemChangedEventArgs carries.
	/// </summary>
	public class FATabStripItem
	{
	}
}
