namespace Zaldaren.Replay.Model.Project
{
    /// <summary>
    /// One item of a media sequence in a project.
    /// </summary>
    public interface IMediaItem
    {
    }
}
