namespace Zaldaren.Replay.Model.Theme
{
    /// <summary>
    /// A theme's overlay look.
    /// </summary>
    public interface IOverlayStyle
    {
    }
}
