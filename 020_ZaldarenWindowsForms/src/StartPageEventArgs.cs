namespace Zaldaren.Windows.Forms
{
	/// <summary>
	/// Handler signatures for start page and summary events.
	/// </summary>
	public delegate void StartPageEventHandler(object sender, StartPageEventArgs e);
	public delegate void StartPageSummaryEventHandler(object sender, StartPageSummaryEventArgs e);
}
