using System.ComponentModel;

namespace Zaldaren.Design;

/// <summary>
/// Represents the methods used for translation of media and slides
/// </summary>
public enum TranslationMethod
{
    /// <summary>
    /// Each Description string equals its member name, so renaming a member and its string must be
    /// done together.
    /// </summary>
    [Description("AITranslateCourse")]
    AITranslateCourse,

    /// <summary>
    /// Indicates that script or subtitles have been manually imported into the project
    /// </summary>
    [Description("ManualImport")]
    ManualImport,

    /// <summary>
    /// Either represents as prior version of the app in which this information did not persist,
    /// or we don't know the method used for some reason (e.g., an import from an SME).
    /// </summary>
    [Description("Unknown")]
    Unknown
}
