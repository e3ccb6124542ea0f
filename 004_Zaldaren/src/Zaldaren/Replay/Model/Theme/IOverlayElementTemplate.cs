namespace Zaldaren.Replay.Model.Theme
{
    /// <summary>
    /// The layout of one element of an overlay.
    /// </summary>
    public interface IOverlayElementTemplate
    {
    }
}
