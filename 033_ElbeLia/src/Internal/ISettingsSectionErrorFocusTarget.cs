using Zaldaren.UserSettings;

namespace ElbeLia.Internal;

/// <summary>
/// Provides a section-specific way to focus the first invalid setting in a Settings dialog.
/// </summary>
internal interface ISettingsSectionErrorFocusTarget
{
    /// <summary>
    /// Gets the section this focus target represents.
    /// </summary>
    ISettingsSectionViewModel Section { get; }

    /// <summary>
    /// Focuses the first invalid setting in the section.
    /// </summary>
    /// <returns><see langword="true"/> when focus was applied; otherwise, <see langword="false"/>.</returns>
    bool FocusFirstError();
}
