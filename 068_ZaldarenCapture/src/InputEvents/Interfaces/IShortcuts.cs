using Zaldaren.History;

namespace Zaldaren.Capture.InputEvents.Interfaces;

/// <summary>
/// The shortcuts of one typing step, in the order they were typed.
/// </summary>
public interface IShortcuts : IHistoryCollectionBase<IShortcut>
{
}
