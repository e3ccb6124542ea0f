using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;

namespace Zaldaren.Windows.Forms;

/// <summary>
/// The "more colors" dialog with the user's custom colors. The custom colors travel as one string
/// (stored by the caller, e.g. in customcolors.xml): &lt;CustomColors&gt; with one &lt;Color&gt;
/// element per slot, holding the colour as #RRGGBB, or empty for an unused slot.
/// </summary>
public static class ColorPickerDialog
{
    private const int SlotCount = 16;

    /// <summary>
    /// Shows the dialog on <paramref name="color"/>. On OK, <paramref name="color"/> and
    /// <paramref name="customColors"/> take the user's choice; on cancel both stay unchanged.
    /// </summary>
    public static bool Show(ref Color color, ref string customColors)
    {
        using var dialog = new ColorDialog
        {
            Color = color,
            FullOpen = true,
            CustomColors = GetCustomColors(customColors)
                .Select(c => c.IsEmpty ? 0xFFFFFF : ColorTranslator.ToOle(c))
                .ToArray(),
        };
        if (dialog.ShowDialog() != DialogResult.OK)
        {
            return false;
        }
        color = dialog.Color;
        customColors = ToCustomColorsString(dialog.CustomColors.Select(ColorTranslator.FromOle));
        return true;
    }

    /// <summary>
    /// The 16 custom colour slots held in <paramref name="customColors"/>; a slot that is unused,
    /// missing or unreadable is <see cref="Color.Empty"/>.
    /// </summary>
    public static IList<Color> GetCustomColors(string customColors)
    {
        var colors = Enumerable.Repeat(Color.Empty, SlotCount).ToList();
        if (string.IsNullOrWhiteSpace(customColors))
        {
            return colors;
        }
        XElement root;
        try
        {
            root = XElement.Parse(customColors);
        }
        catch (System.Xml.XmlException)
        {
            return colors;
        }
        int slot = 0;
        foreach (var element in root.Elements("Color").Take(SlotCount))
        {
            var value = element.Value.Trim();
            if (value.Length == 7 && value[0] == '#'
                && int.TryParse(value.Substring(1), System.Globalization.NumberStyles.HexNumber, null, out int rgb))
            {
                colors[slot] = Color.FromArgb(255, Color.FromArgb(rgb));
            }
            slot++;
        }
        return colors;
    }

    private static string ToCustomColorsString(IEnumerable<Color> colors) =>
        new XElement("CustomColors",
            colors.Select(c => new XElement("Color",
                // White is the dialog's filler for an unused slot.
                c.IsEmpty || c.ToArgb() == Color.White.ToArgb() ? string.Empty : $"#{c.R:X2}{c.G:X2}{c.B:X2}")))
            .ToString(SaveOptions.DisableFormatting);
}
