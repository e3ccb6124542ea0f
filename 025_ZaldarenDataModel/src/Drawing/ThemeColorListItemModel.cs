/*
 * Abstract base for one named theme color slot. Each subclass holds a single sRGB child, reached
 * through SrgbColor, and sets it from Defaults in its constructor. Defaults gathers the starting
 * color for every slot. ThemeColorListModel compares its Correct and Incorrect slots against these
 * values to decide whether custom feedback colors are in use.
 */
using System.Drawing;
using Zaldaren.DataModel.SchemaManagement;

namespace Zaldaren.DataModel.Drawing;

[ChildElementInfo(typeof(SrgbColorModel))]
public abstract class ThemeColorListItemModel : ModelCompositeElement
{
    public SrgbColorModel SrgbColor
    {
        get => GetElement<SrgbColorModel>();
        set => SetElement(value);
    }

    protected ThemeColorListItemModel() { }

    public static class Defaults
    {
        /// <summary>
        /// Dark1 and Light1 take the system window text and window colors, and are read once when
        /// this static class is initialized.
        /// </summary>
        public static readonly Color Dark1Color = SystemColors.WindowText;
        public static readonly Color Light1Color = SystemColors.Window;
        public static readonly Color Dark2Color = Color.FromArgb(255, 105, 103, 109);
        public static readonly Color Light2Color = Color.FromArgb(255, 201, 194, 209);
        public static readonly Color Accent1Color = Color.FromArgb(255, 206, 185, 102);
        public static readonly Color Accent2Color = Color.FromArgb(255, 156, 176, 132);
        public static readonly Color Accent3Color = Color.FromArgb(255, 107, 177, 201);
        public static readonly Color Accent4Color = Color.FromArgb(255, 101, 133, 207);
        public static readonly Color Accent5Color = Color.FromArgb(255, 126, 107, 201);
        public static readonly Color Accent6Color = Color.FromArgb(255, 163, 121, 187);
        public static readonly Color HyperlinkColor = Color.FromArgb(255, 179, 51, 255);
        public static readonly Color FollowedHyperlinkColor = Color.FromArgb(255, 83, 0, 166);
        public static readonly Color Control1Color = Color.FromArgb(255, 13, 218, 239);
        /// <summary>
        /// Custom1 and Custom2 use the three-argument FromArgb overload, which sets alpha to 255,
        /// so they are as opaque as the four-argument entries.
        /// </summary>
        public static readonly Color Custom1Color = Color.FromArgb(24, 136, 231);
        public static readonly Color Custom2Color = Color.FromArgb(0, 222, 241);
        public static readonly Color CorrectColor = Color.FromArgb(255, 39, 81, 20);
        public static readonly Color IncorrectColor = Color.FromArgb(255, 143, 0, 0);
    }
}
