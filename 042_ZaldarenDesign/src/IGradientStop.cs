using Zaldaren.Model;
using Zaldaren.Runtime.Serialization;
using System.Runtime.Serialization;

namespace Zaldaren.Design;

/// <summary>
/// Defines a gradient stop which is a point in a gradient definition that specifies a color and position.
/// </summary>
public interface IGradientStop : IXElementCreator, IHistoryData, ISerializable
{
    #region properties
    /// <summary>
    /// Position is an int, so stops are placed in whole steps.
    /// </summary>
    int Position { get; set; }

    ThemeColor Color { get; set; }
    #endregion

    #region methods
    /// <summary>
    /// Takes a drawing theme, so theme-dependent color is resolved against that theme.
    /// </summary>
    void FlattenHierarchy(Zaldaren.Drawing.Theme.DrawingTheme drawingTheme);
    #endregion
}
