namespace Zaldaren.Replay.Model.Theme
{
    /// <summary>
    /// A theme's layout of an overlay's elements.
    /// </summary>
    public interface IOverlayTemplate
    {
    }
}
