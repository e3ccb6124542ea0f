/*
 * History-tracked collection of gradient stops tied to one IGradient, able to add stops, insert
 * after an anchor stop and ensure a minimum stop count.
 */
using Zaldaren.Collections;
using Zaldaren.History;
using Zaldaren.Undo;

namespace Zaldaren.Design;

/// <summary>
/// A gradient stop collection
/// </summary>
public interface IGradientStops : IHistoryCollectionBase<IGradientStop>
{
    #region properties
    IGradient Gradient { get; }
    #endregion

    #region methods
    void Add(int position, ThemeColor color);

    IGradientStop InsertAfter(IGradientStop anchor, int position, ThemeColor color);

    /// <summary>
    /// The restore flag defaults to false, as in IGradient.Change.
    /// </summary>
    void Change(bool restore = false);

    void EnsureMinimumStops();
    #endregion
}
