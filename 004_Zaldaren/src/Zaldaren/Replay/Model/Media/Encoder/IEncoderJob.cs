namespace Zaldaren.Replay.Model.Media.Encoder
{
    /// <summary>
    /// One running encode of a project.
    /// </summary>
    public interface IEncoderJob
    {
    }
}
