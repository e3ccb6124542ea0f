namespace Zaldaren.Ribbon.Items
{
	/// <summary>
	/// The look of a gallery scroll bar: a normal one with a track, or the simple stacked buttons
	/// of an in-ribbon gallery.
	/// </summary>
	public enum ScrollBarType
	{
		Normal,
		Simple,
	}
}
