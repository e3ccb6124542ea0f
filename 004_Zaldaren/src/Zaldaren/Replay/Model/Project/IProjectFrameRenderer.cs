namespace Zaldaren.Replay.Model.Project
{
    /// <summary>
    /// Renders single frames of a project.
    /// </summary>
    public interface IProjectFrameRenderer
    {
    }
}
