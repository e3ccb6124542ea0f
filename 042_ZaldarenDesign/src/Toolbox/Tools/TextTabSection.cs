using System;
namespace Zaldaren.Design.Toolbox.Tools;

/// <summary>
/// Specifies which sections of the Text tab are shown.
/// </summary>
[Flags]
public enum TextTabSection
{
    /// <summary>No section is shown.</summary>
    None = 0,

    /// <summary>Show the Aligment section.</summary>
    Aligment = 1,

    /// <summary>Show the Auto-fit section.</summary>
    Autofit = 2,

    /// <summary>Show the Internal Margin section.</summary>
    InternalMargin = 4,

    /// <summary>Show the Wrap text section.</summary>
    Wrap = 8,

    /// <summary>Show the Aligment, Auto-fit, Internal Margin, and Wrap sections.</summary>
    All = Aligment | Autofit | InternalMargin | Wrap,
}
