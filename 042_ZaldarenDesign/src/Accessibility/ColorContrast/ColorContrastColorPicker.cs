/*
 * Shows a color dialog seeded with an initial color and the stored custom colors. The custom
 * colors are saved back only when the dialog is accepted.
 */
using Zaldaren.Windows.Forms;
using System;
using System.Drawing;

namespace Zaldaren.Design.Accessibility.ColorContrast;

internal sealed class ColorContrastColorPicker : IColorContrastColorPicker
{
    private readonly ShowDialog showDialog;
    private readonly Func<string> getCustomColors;
    private readonly Action<string> setCustomColors;

    /// <summary>
    /// Binds to the real dialog and to the workspace's custom color string.
    /// </summary>
    public ColorContrastColorPicker()
        : this(ColorPickerDialog.Show,
            () => Workspace.CustomColors,
            customColors => Workspace.CustomColors = customColors)
    {
    }

    /// <summary>
    /// Lets the dialog and the custom-color storage be swapped for other delegates. Null delegates
    /// throw ArgumentNullException.
    /// </summary>
    internal ColorContrastColorPicker(
        ShowDialog showDialog,
        Func<string> getCustomColors,
        Action<string> setCustomColors)
    {
        this.showDialog = showDialog ?? throw new ArgumentNullException(nameof(showDialog));
        this.getCustomColors = getCustomColors ?? throw new ArgumentNullException(nameof(getCustomColors));
        this.setCustomColors = setCustomColors ?? throw new ArgumentNullException(nameof(setCustomColors));
    }

    /// <summary>
    /// The dialog edits local copies through ref. On cancel, selectedColor is the initial color and
    /// the custom colors are not written. On accept, both the edited color and the edited custom
    /// colors are kept.
    /// </summary>
    public bool TryPickColor(Color initialColor, out Color selectedColor)
    {
        var color = initialColor;
        var customColors = getCustomColors();
        if (!showDialog(ref color, ref customColors))
        {
            selectedColor = initialColor;
            return false;
        }

        setCustomColors(customColors);
        selectedColor = color;
        return true;
    }

    /// <summary>
    /// Returns true when the user accepts the dialog. The ref arguments carry the edited values
    /// back.
    /// </summary>
    internal delegate bool ShowDialog(ref Color color, ref string customColors);
}
