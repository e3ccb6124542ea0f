namespace Zaldaren.Windows.Forms
{
    /// <summary>
    /// The layer data a <see cref="LayerMouseEventArgs"/> carries beside the mouse event.
    /// </summary>
    public class LayerMouseData
    {
    }
}
