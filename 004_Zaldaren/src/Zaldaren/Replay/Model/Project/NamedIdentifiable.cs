namespace Zaldaren.Replay.Model.Project
{
    /// <summary>
    /// The base of a project's named, identified parts.
    /// </summary>
    public abstract class NamedIdentifiable
    {
    }
}
