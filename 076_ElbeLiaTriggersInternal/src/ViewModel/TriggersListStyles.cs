/*
 * Central table of the sizes, fonts and colors used to lay out and paint the triggers list. The
 * integer constants are shared margins and offsets. Each font is built on first read and then
 * reused from a static field. Each color is recomputed on every read, so the theme-based ones
 * follow the current MetroTheme color table. FontForBlock is the one method: it picks among the
 * cached fonts from a block's type, its style, whether it is hovered and whether its trigger is
 * enabled.
 */
using System;
using System.Drawing;
using ElbeLia.Triggers.Internal.ViewModel.Blocks;
using Zaldaren.Windows.Forms.Metro;

namespace ElbeLia.Triggers.Internal.ViewModel
{
    internal static class TriggersListStyles
    {
        public const int BoxedBlockMargin = 4;
        public const int ComboBoxHorizontalTextOffset = 5;
        public const int EnabledIconLeftMargin = 14;
        public const int GripperLeftMargin = 4;
        public const int IndentIncrement = 15;
        public const int LeftMargin = 35;
        public const int RightMargin = 8;
        public const int SeparatorThickness = 1;
        public const int HeaderTopMargin = 7;
        public const int HeaderBottomMargin = 6;
        public const int HeaderLeftMargin = 8;
        public const int TriggerGroupTopMargin = 5;
        public const int TriggerGroupBottomMargin = 4;
        public const int TriggerClassicViewTopMargin = 5;

        public const int TriggerGroupHeaderBottomMargin = 1;
        public const int TriggerItemTopMargin = 1;
        public const int TriggerItemBottomMargin = 2;
        public const int TriggerItemLineTopMargin = 2;
        public const int TriggerItemLineBottomMargin = 1;

        private const int SectionHeaderFontSize = 14;

        /// <summary>
        /// Backing caches for the font properties below. Each stays null until its property is
        /// first read, after which the same Font instance is handed out on every read.
        /// </summary>
        private static Font sectionFont;
        private static Font headerFont;
        private static Font hoveredNormalLinkFont;
        private static Font normalLinkFont;
        private static Font normalFont;
        private static Font normalStrikethroughFont;
        private static Font hoveredNormalFont;
        private static Font italicFont;
        private static Font italicStrikethroughFont;
        private static Font hoveredItalicLinkFont;
        private static Font boldFont;
        private static Font boldStrikethroughFont;
        private static Font hoveredBoldLinkFont;
        private static Font jumpFont;

        /// <summary>
        /// SemiBold face at size 14, larger than the size 12 that every other font here uses.
        /// </summary>
        public static Font SectionFont =>
            sectionFont ??= new Zaldaren.Drawing.DeviceIndependentFont(MetroTheme.SemiBoldFontname, 14);

        public static Font HeaderFont =>
            headerFont ??= new Zaldaren.Drawing.DeviceIndependentFont(MetroTheme.SymbolsFontname, 12, System.Drawing.FontStyle.Bold);

        /// <summary>
        /// Same name, size and style as HoveredNormalFont, but cached in its own field, so the two
        /// properties return different Font objects.
        /// </summary>
        public static Font HoveredNormalLinkFont =>
            hoveredNormalLinkFont ??= new Zaldaren.Drawing.DeviceIndependentFont(MetroTheme.SymbolsFontname, 12, System.Drawing.FontStyle.Underline);

        /// <summary>
        /// Matches NormalFont in name, size and style; the two are still separate cached instances.
        /// </summary>
        public static Font NormalLinkFont =>
            normalLinkFont ??= new Zaldaren.Drawing.DeviceIndependentFont(MetroTheme.SymbolsFontname, 12, System.Drawing.FontStyle.Regular);

        public static Font NormalFont =>
            normalFont ??= new Zaldaren.Drawing.DeviceIndependentFont(MetroTheme.SymbolsFontname, 12, System.Drawing.FontStyle.Regular);

        /// <summary>
        /// FontForBlock returns the Strikeout variants when the trigger is disabled and the block
        /// is not both hovered and enabled.
        /// </summary>
        public static Font NormalStrikethroughFont =>
            normalStrikethroughFont ??= new Zaldaren.Drawing.DeviceIndependentFont(MetroTheme.SymbolsFontname, 12, System.Drawing.FontStyle.Regular | System.Drawing.FontStyle.Strikeout);

        public static Font HoveredNormalFont =>
            hoveredNormalFont ??= new Zaldaren.Drawing.DeviceIndependentFont(MetroTheme.SymbolsFontname, 12, System.Drawing.FontStyle.Underline);

        public static Font ItalicFont =>
            italicFont ??= new Zaldaren.Drawing.DeviceIndependentFont(MetroTheme.SymbolsFontname, 12, System.Drawing.FontStyle.Italic);

        public static Font HoveredItalicLinkFont =>
            hoveredItalicLinkFont ??= new Zaldaren.Drawing.DeviceIndependentFont(MetroTheme.SymbolsFontname, 12, System.Drawing.FontStyle.Italic | System.Drawing.FontStyle.Underline);

        public static Font ItalicStrikethroughFont =>
            italicStrikethroughFont ??= new Zaldaren.Drawing.DeviceIndependentFont(MetroTheme.SymbolsFontname, 12, System.Drawing.FontStyle.Italic | System.Drawing.FontStyle.Strikeout);

        public static Font BoldFont =>
            boldFont ??= new Zaldaren.Drawing.DeviceIndependentFont(MetroTheme.SymbolsFontname, 12, System.Drawing.FontStyle.Bold);

        public static Font HoveredBoldLinkFont =>
            hoveredBoldLinkFont ??= new Zaldaren.Drawing.DeviceIndependentFont(MetroTheme.SymbolsFontname, 12, System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Underline);

        public static Font BoldStrikethroughFont =>
            boldStrikethroughFont ??= new Zaldaren.Drawing.DeviceIndependentFont(MetroTheme.SymbolsFontname, 12, System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Strikeout);

        /// <summary>
        /// Uses the Wingdings symbol face rather than the theme font; FontForBlock returns it for
        /// every NavigateToSlideBlock.
        /// </summary>
        public static Font JumpFont =>
            jumpFont ??= new Zaldaren.Drawing.DeviceIndependentFont("Wingdings", 12, System.Drawing.FontStyle.Regular);

        /// <summary>
        /// Converted from the WPF header color on each read rather than cached.
        /// </summary>
        public static Color HeaderBackgroundColor => Zaldaren.Wpf.DrawingColorExtensions.ToColor(Zaldaren.Wpf.Colors.HeaderBackgroundColor);

        public static Color SelectedHeaderBackgroundColor => Color.FromArgb(233, 246, 252);

        public static Color GripperColor => Color.FromArgb(137, 194, 234);

        /// <summary>
        /// Theme-based colors like this one are read from MetroTheme.ColorTable on every access, so
        /// they reflect whatever table is current at that moment.
        /// </summary>
        public static Color ArrowColor => MetroTheme.ColorTable.FloatingWindowArrowNormalColor;

        public static Color ArrowHoverColor => MetroTheme.ColorTable.CaptionGlyphHoverColor;

        public static Color LineColor => Color.FromArgb(233, 233, 233);

        public static Color HeaderLineColor => Color.FromArgb(220, 225, 229);

        public static Color UnassignedColor => Color.FromArgb(142, 0, 0);

        public static Color SelectedUnassignedColor => Color.FromArgb(242, 192, 192);

        public static Color UnassignedBackColor => Color.FromArgb(241, 193, 193);

        public static Color SelectedUnassignedBackColor => Color.FromArgb(143, 49, 49);

        public static Color UnassignedBorderColor => Color.FromArgb(171, 122, 122);

        public static Color SelectedUnassignedBorderColor => Color.FromArgb(168, 111, 111);

        public static Color WizardCreateColor => Color.FromArgb(151, 151, 151);

        public static Color ItemFontColor => MetroTheme.ColorTable.LabelTextColor;

        public static Color SelectedItemFontColor => MetroTheme.ColorTable.WindowColor;

        public static Color EventFontColor => MetroTheme.ColorTable.SyntaxEventColor;

        public static Color SelectedEventFontColor => Color.FromArgb(221, 255, 207);

        public static Color ObjectFontColor => Color.FromArgb(30, 115, 146);

        public static Color SelectedObjectFontColor => Color.FromArgb(218, 245, 255);

        public static Color VariableFontColor => MetroTheme.ColorTable.SyntaxVariableColor;

        public static Color SelectedVariableFontColor => Color.FromArgb(255, 227, 198);

        public static Color ValueFontColor => MetroTheme.ColorTable.SyntaxValueColor;

        public static Color SelectedValueFontColor => Color.FromArgb(236, 219, 252);

        public static Color BackColor => Color.White;

        public static Color SelectedBackColor => MetroTheme.ColorTable.TriggerSelectedColor;

        public static Color WarningForegroundColor => Color.FromArgb(160, 118, 14);

        public static Color WarningBackgroundColor => Color.FromArgb(255, 247, 223);

        /// <summary>
        /// The missing-state colors alias the warning pair, so changing the warning colors changes
        /// both.
        /// </summary>
        public static Color StateMissingForegroundColor => WarningForegroundColor;

        public static Color StateMissingBackGroundColor => WarningBackgroundColor;

        public static Color DropLineColor => MetroTheme.ColorTable.BaseColor;

        public static Color DropItemCoverColor => Color.FromArgb(241, 245, 247);

        /// <summary>
        /// Returns one of the shared cached fonts, so callers must not dispose the result or later
        /// reads would hand out a disposed font.
        /// </summary>
        public static Font FontForBlock(IBlock block, bool hovered, bool triggerEnabled)
        {
            // Checked before the style test, so a navigate block always gets JumpFont whatever its
            // hover or trigger state.
            if (block is NavigateToSlideBlock)
            {
                return JumpFont;
            }
            // Blocks without a style fall back to NormalFont, ignoring hover and trigger state.
            if (!(block is IStyledBlock styledBlock))
            {
                return NormalFont;
            }
            // A block that is not editable counts as disabled, so it never gets a hover font and
            // only its trigger's state matters.
            bool blockEnabled = (block as IEditableBlock)?.Enabled ?? false;
            // In every branch hover wins: a hovered, enabled block gets the underlined font even
            // inside a disabled trigger. Example: an editable, enabled Italic block with hovered
            // false and triggerEnabled false falls to ItalicStrikethroughFont; with hovered true
            // it becomes HoveredItalicLinkFont.
            switch (styledBlock.FontStyle)
            {
                case FontStyle.Normal:
                    return hovered && blockEnabled
                        ? HoveredNormalFont
                        : triggerEnabled
                            ? NormalFont
                            : NormalStrikethroughFont;
                case FontStyle.Italic:
                    return hovered && blockEnabled
                        ? HoveredItalicLinkFont
                        : triggerEnabled
                            ? ItalicFont
                            : ItalicStrikethroughFont;
                case FontStyle.Bold:
                    return hovered && blockEnabled
                        ? HoveredBoldLinkFont
                        : triggerEnabled
                            ? BoldFont
                            : BoldStrikethroughFont;
                // Links share NormalStrikethroughFont for a disabled trigger, as there is no
                // separate link strikeout font.
                case FontStyle.Link:
                    return hovered && blockEnabled
                        ? HoveredNormalLinkFont
                        : triggerEnabled
                            ? NormalLinkFont
                            : NormalStrikethroughFont;
                // Any style value outside the four handled here throws instead of getting a
                // default font.
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
    }
}
