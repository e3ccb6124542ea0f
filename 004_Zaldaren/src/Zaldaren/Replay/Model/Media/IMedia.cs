namespace Zaldaren.Replay.Model.Media
{
    /// <summary>
    /// One piece of media placed in a project.
    /// </summary>
    public interface IMedia
    {
    }
}
