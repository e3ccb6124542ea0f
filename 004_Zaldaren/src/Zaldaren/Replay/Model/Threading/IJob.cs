namespace Zaldaren.Replay.Model.Threading
{
    /// <summary>
    /// Work that runs in the background.
    /// </summary>
    public interface IJob
    {
    }
}
