namespace Zaldaren.Design.Toolbox;

/// <summary>
/// Identifies the type of formatting tool.
/// </summary>
public enum ToolType
{
    /// <summary>Fill.</summary>
    Fill,

    /// <summary>Line Color.</summary>
    LineColor,

    /// <summary>Line Style.</summary>
    LineStyle,

    /// <summary>Rounded Corners.</summary>
    RoundedCorners,

    /// <summary>Shadow.</summary>
    Shadow,

    /// <summary>Picture properties.</summary>
    Picture,

    /// <summary>Text Box properties.</summary>
    TextBox
}
