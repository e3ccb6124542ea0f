namespace Zaldaren.Windows.Forms
{
    /// <summary>
    /// Represents the method that will handle the PopupClosedHander event of a PopupBase.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">A PopupClosedEventArgs that contains the event data.</param>
    public delegate void PopupClosedEventHandler(object sender, PopupClosedEventArgs e);
}
