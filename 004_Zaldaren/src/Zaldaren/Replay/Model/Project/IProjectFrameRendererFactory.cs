namespace Zaldaren.Replay.Model.Project
{
    /// <summary>
    /// Makes frame renderers.
    /// </summary>
    public interface IProjectFrameRendererFactory
    {
        IProjectFrameRenderer Create();
    }
}
