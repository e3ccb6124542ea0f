using System;

namespace Zaldaren.Design.UI;

/// <summary>
/// isolates the underlying selection mechanism
/// https://en.wikipedia.org/wiki/Dependency_inversion_principle
/// </summary>
public interface ISelection<T>
{
    /// <summary>
    /// SelectionChanged is raised when Select changes Selected.
    /// </summary>
    T Selected { get; }
    event EventHandler SelectionChanged;

    void Select(T selected);
}
