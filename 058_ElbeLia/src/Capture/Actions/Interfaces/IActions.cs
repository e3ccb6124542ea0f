using Zaldaren.History;

namespace ElbeLia.Capture.Actions.Interfaces;

/// <summary>
/// The actions of a recording, in the order they were recorded.
/// </summary>
public interface IActions : IHistoryCollectionBase<IAction>
{
}
