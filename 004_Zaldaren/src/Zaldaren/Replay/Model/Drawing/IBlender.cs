namespace Zaldaren.Replay.Model.Drawing
{
    /// <summary>
    /// Lays out the components of a blend.
    /// </summary>
    public interface IBlender
    {
    }
}
