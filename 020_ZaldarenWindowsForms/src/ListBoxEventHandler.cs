namespace Zaldaren.Windows.Forms
{
    /// <summary>
    /// Represents a method that will handle a ListBoxEx event.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The ListBoxExEventArgs that contains the event data.</param>
    public delegate void ListBoxExEventHandler(object sender, ListBoxExEventArgs e);
}
