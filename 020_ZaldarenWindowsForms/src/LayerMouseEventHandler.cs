namespace Zaldaren.Windows.Forms
{
    /// <summary>
    /// Represents the method that will handle a mouse event from a RulerControl.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">A LayerMouseEventArgs that contains the event data.</param>
    public delegate void LayerMouseEventHandler(object sender, LayerMouseEventArgs e);
}
