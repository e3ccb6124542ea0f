using Zaldaren.Wpf.Icons;

namespace ElbeLia.AI.Audio.AudioV2.ViewModel;

/// <summary>
/// Combo box item used to render a section header inside a voice category combo box.
/// </summary>
/// <param name="display">The text to display in the header.</param>
/// <param name="useGradientBackground">Whether to apply a gradient background to the header.</param>
/// <param name="iconType">Optional icon to display alongside the header text.</param>
internal class HeaderComboBoxItem(string display, bool useGradientBackground = false, IconType? iconType = null)
    : ComboBoxItemBase
{
    /// <inheritdoc />
    public override bool IsSelectable => false;

    /// <inheritdoc />
    public override string AutomationName => Display;

    /// <summary>
    /// Gets the text to display in the header.
    /// </summary>
    public string Display { get; } = display;

    /// <summary>
    /// Gets the optional icon to display alongside the header text.
    /// </summary>
    public IconType? IconType { get; } = iconType;

    /// <summary>
    /// Gets a value indicating whether to apply a gradient background to the header.
    /// </summary>
    public bool UseGradientBackground { get; } = useGradientBackground;
}
