namespace Zaldaren.Design.ThreeSixtyDegreeMedia.Model.Text;

/// <summary>
/// Specifies which theme font a span references.
/// </summary>
public enum FontThemeType
{
    /// <summary>The span uses an explicit font family name.</summary>
    None,

    /// <summary>Use the theme's heading font.</summary>
    Heading,

    /// <summary>Use the theme's body font.</summary>
    Body,
}
