namespace Zaldaren.Windows.Forms
{
    /// <summary>
    /// Represents the method that will handle a popup cancel event.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">A PopupCancelEventArgs that contains the event data.</param>
    public delegate void PopupCancelEventHandler(object sender, PopupCancelEventArgs e);
}
