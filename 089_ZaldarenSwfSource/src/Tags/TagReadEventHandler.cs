namespace Zaldaren.SwfSource.Tags
{
	public delegate void TagReadEventHandler(object sender, TagReadEventArgs e);
}
