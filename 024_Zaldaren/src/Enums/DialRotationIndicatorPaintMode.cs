using Zaldaren.Design;

namespace Zaldaren.Enums;

/// <summary>
/// Mode to use when painting the <see cref="DialRotationIndicator"/>
/// </summary>
public enum DialRotationIndicatorPaintMode
{
    /// <summary>
    /// Paint the indicator only when configured through the GUI options
    /// </summary>
    WhenSelected,
        
    /// <summary>
    /// Always paint the indicator regardless of any configured GUI options
    /// </summary>
    Always
}
