namespace Zaldaren.Replay.Model.Project
{
    /// <summary>
    /// The transition a sequence plays between its items.
    /// </summary>
    public interface IContentTransition
    {
    }
}
