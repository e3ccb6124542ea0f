namespace Zaldaren.Windows.Forms
{
    /// <summary>
    /// Represents the method that will handle a run event.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">A RunEventArgs that contains the event data.</param>
    public delegate void RunEventHandler(object sender, RunEventArgs e);
}
