namespace Zaldaren.Replay.Model.Theme
{
    /// <summary>
    /// An item a theme's overlay is laid over.
    /// </summary>
    public interface IOverlayItem
    {
    }
}
