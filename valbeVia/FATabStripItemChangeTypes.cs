namespace valbeVia
{
	/// <summary>
	/// What happened to a tab strip item.
	/// </summary>
	public enum FATabStripItemChangeTypes
	{
		Added,
		Removed,
		Changed,
		SelectionChanged
	}
}
