namespace Zaldaren.Windows.Forms
{
    /// <summary>
    /// Represents the method that will handle a side panel display change event.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">A SidePanelDisplayChangeEventArgs that contains the event data.</param>
    public delegate void SidePanelDisplayChangeEventHandler(object sender, SidePanelDisplayChangeEventArgs e);
}
