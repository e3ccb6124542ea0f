namespace Zaldaren.Design.UI.Ribbon
{
    /// <summary>
    /// Something other than a ribbon widget whose hovering the live preview shows, such as a colour of
    /// the colour picker; the live preview hands it to its Preview subscribers.
    /// </summary>
    public interface ILivePreviewItem
    {
    }
}
