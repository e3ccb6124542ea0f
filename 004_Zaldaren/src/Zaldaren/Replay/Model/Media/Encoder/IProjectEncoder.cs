namespace Zaldaren.Replay.Model.Media.Encoder
{
    /// <summary>
    /// Encodes a project into a media file.
    /// </summary>
    public interface IProjectEncoder
    {
    }
}
