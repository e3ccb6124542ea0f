namespace Zaldaren.Replay.Model.Project
{
    /// <summary>
    /// Something placed on a project's timeline over a time range.
    /// </summary>
    public interface ITimeEntry
    {
        TimeRange Range { get; }
    }
}
