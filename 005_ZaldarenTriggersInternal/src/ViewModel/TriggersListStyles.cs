/*
 * Central table of layout constants, fonts and colours for drawing the trigger list. Each font is
 * created on the first read of its property and cached in a static field for later reads. Colour
 * properties are computed on every read; most are fixed RGB values, and a few come from the
 * current MetroTheme colour table. FontForBlock picks a font from a block's style, hover state and
 * the trigger's enabled state. LegendFontFromTriggerComponent maps trigger components to the
 * header or normal font.
 */
using System.Drawing;
using Zaldaren.Drawing;
using Zaldaren.Windows.Forms.Metro;
using JetBrains.Annotations;

namespace Zaldaren.Triggers.Internal.ViewModel
{
    internal static class TriggersListStyles
    {
        public const int BlockTextEllipseMargin = 3;
        public const int BoxedBlockMargin = 4;
        public const int ComboBoxHorizontalTextOffset = 5;
        public const int EnabledIconLeftMargin = 14;
        public const int GripperLeftMargin = 4;
        public const int IndentIncrement = 15;
        public const int LeftMargin = 35;
        public const int RightMargin = 0;
        public const int SeparatorThickness = 1;
        public const int WizardLeftPaneWidth = 100;
        public const int HeaderMinHeight = 28;
        public const int HeaderTopMargin = 7;
        public const int HeaderBottomMargin = 6;
        public const int TriggerGroupTopMargin = 9;
        public const int TriggerGroupBottomMargin = 3;
        public const int TriggerGroupHeaderBottomMargin = 2;
        public const int TriggerItemTopMargin = 3;
        public const int TriggerItemBottomMargin = 3;
        public const int TriggerItemLineTopMargin = 1;
        public const int TriggerItemLineBottomMargin = 1;

        /// <summary>
        /// Each field stays null until its property is first read, then holds that one font
        /// instance.
        /// </summary>
        private static Font headerFont;
        private static Font hoveredBoldLinkFont;
        private static Font boldLinkFont;
        private static Font hoveredNormalLinkFont;
        private static Font normalLinkFont;
        private static Font normalFont;
        private static Font normalStrikethroughFont;
        private static Font hoveredNormalFont;
        /// <summary>
        /// optionFont backs ItalicFont, and optionStrikethroughFont backs ItalicStrikethroughFont.
        /// </summary>
        private static Font optionFont;
        private static Font hoveredItalicLinkFont;
        private static Font optionStrikethroughFont;

        /// <summary>
        /// HeaderFont and BoldLinkFont are built with identical arguments but are separate
        /// instances, so editing one leaves the other unchanged.
        /// </summary>
        [NotNull]
        public static Font HeaderFont => 
            headerFont ?? (headerFont = new DeviceIndependentFont(MetroTheme.Fontname, 12, System.Drawing.FontStyle.Bold, GraphicsUnit.Pixel, 1));

        [NotNull] 
        public static Font HoveredBoldLinkFont =>
            hoveredBoldLinkFont ?? (hoveredBoldLinkFont = new DeviceIndependentFont(MetroTheme.Fontname, 12, System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Underline, GraphicsUnit.Pixel, 1));

        [NotNull] 
        public static Font BoldLinkFont =>            
            boldLinkFont ?? (boldLinkFont = new DeviceIndependentFont(MetroTheme.Fontname, 12, System.Drawing.FontStyle.Bold, GraphicsUnit.Pixel, 1));

        [NotNull] 
        public static Font HoveredNormalLinkFont =>
            hoveredNormalLinkFont ?? (hoveredNormalLinkFont = new DeviceIndependentFont(MetroTheme.Fontname, 12, System.Drawing.FontStyle.Underline, GraphicsUnit.Pixel, 1));

        [NotNull] 
        public static Font NormalLinkFont =>
            normalLinkFont ?? (normalLinkFont = new DeviceIndependentFont(MetroTheme.Fontname, 12, System.Drawing.FontStyle.Regular, GraphicsUnit.Pixel, 1));

        [NotNull] 
        public static Font NormalFont =>
            normalFont ?? (normalFont = new DeviceIndependentFont(MetroTheme.Fontname, 12, System.Drawing.FontStyle.Regular, GraphicsUnit.Pixel, 1));

        [NotNull]
        public static Font NormalStrikethroughFont =>
            normalStrikethroughFont ?? (normalStrikethroughFont = new DeviceIndependentFont(MetroTheme.Fontname, 12, System.Drawing.FontStyle.Strikeout, GraphicsUnit.Pixel, 1));

        [NotNull] 
        public static Font HoveredNormalFont =>
            hoveredNormalFont ?? (hoveredNormalFont = new DeviceIndependentFont(MetroTheme.Fontname, 12, System.Drawing.FontStyle.Underline, GraphicsUnit.Pixel, 1));

        [NotNull]
        public static Font ItalicFont =>
            optionFont ?? (optionFont = new DeviceIndependentFont(MetroTheme.Fontname, 12, System.Drawing.FontStyle.Italic, GraphicsUnit.Pixel,
                1));

        [NotNull]
        public static Font HoveredItalicLinkFont =>
            hoveredItalicLinkFont ?? (hoveredItalicLinkFont = new DeviceIndependentFont(MetroTheme.Fontname, 12, System.Drawing.FontStyle.Italic | System.Drawing.FontStyle.Underline,
                GraphicsUnit.Pixel, 1));

        [NotNull]
        public static Font ItalicStrikethroughFont =>
            optionStrikethroughFont ?? (optionStrikethroughFont = new DeviceIndependentFont(MetroTheme.Fontname, 12, System.Drawing.FontStyle.Italic | System.Drawing.FontStyle.Strikeout,
                GraphicsUnit.Pixel,
                1));

        [NotNull] 
        public static Color HeaderFontColor => Color.FromArgb(52, 52, 52);

        [NotNull]
        public static Color HeaderBackgroundColor => Color.FromArgb(248, 250, 251);

        [NotNull]
        public static Color GripperColor => Color.FromArgb(137, 194, 234);

        /// <summary>
        /// Theme colours are read from MetroTheme.ColorTable on every access, so they follow
        /// whatever that table returns at the time.
        /// </summary>
        [NotNull]
        public static Color ArrowColor => MetroTheme.ColorTable.FloatingWindowArrowNormalColor;

        /// <summary>
        /// The cast throws InvalidCastException if the colour table does not implement
        /// ICaptionColors.
        /// </summary>
        [NotNull]
        public static Color ArrowHoverColor => ((ICaptionColors)MetroTheme.ColorTable).CaptionGlyphHoverColor;

        [NotNull]
        public static Color LineColor => Color.FromArgb(221, 227, 231);

        [NotNull]
        public static Color DisabledTriggerColor => Color.FromArgb(201, 204, 204);

        /// <summary>
        /// Unassigned colours come in pairs, with a Selected variant for the selected row.
        /// </summary>
        [NotNull]
        public static Color UnassignedColor => Color.FromArgb(142, 0, 0);

        [NotNull]
        public static Color SelectedUnassignedColor => Color.FromArgb(242, 192, 192);

        [NotNull] 
        public static Color UnassignedBackColor => Color.FromArgb(241, 193, 193);

        [NotNull]
        public static Color SelectedUnassignedBackColor => Color.FromArgb(143, 49, 49);

        [NotNull] 
        public static Color UnassignedBorderColor => Color.FromArgb(171, 122, 122);

        [NotNull]
        public static Color SelectedUnassignedBorderColor => Color.FromArgb(168, 111, 111);

        [NotNull]
        public static Color WizardCreateColor => Color.FromArgb(198, 198, 198);


        /// <summary>
        /// Each font colour has a Selected counterpart for rows drawn on SelectedBackColor.
        /// </summary>
        [NotNull]
        public static Color ItemFontColor => Color.FromArgb(102, 121, 127);

        [NotNull]
        public static Color SelectedItemFontColor => MetroTheme.ColorTable.WindowColor;

        [NotNull]
        public static Color EventFontColor => Color.FromArgb(55, 85, 19);

        [NotNull]
        public static Color SelectedEventFontColor => Color.FromArgb(221, 255, 207);

        [NotNull]
        public static Color ObjectFontColor => Color.FromArgb(30, 115, 146);

        [NotNull]
        public static Color SelectedObjectFontColor => Color.FromArgb(218, 245, 255);

        [NotNull]
        public static Color VariableFontColor => Color.FromArgb(125, 117, 14);

        [NotNull]
        public static Color SelectedVariableFontColor => Color.FromArgb(255, 227, 198);

        [NotNull]
        public static Color ValueFontColor => Color.FromArgb(75, 40, 81);

        [NotNull]
        public static Color SelectedValueFontColor => Color.FromArgb(236, 219, 252);

        [NotNull]
        public static Color BackColor => Color.White;

        [NotNull]
        public static Color SelectedBackColor => MetroTheme.ColorTable.TriggerSelectedColor;

        /// <summary>
        /// Blocks that are not IStyledBlock always get NormalFont. A block counts as enabled only
        /// when it is an IEditableBlock with Enabled true, and only enabled blocks show a hover
        /// font. Hover takes precedence over a disabled trigger. Example: a hovered, enabled Italic
        /// block in a disabled trigger gets HoveredItalicLinkFont, not the strikethrough font,
        /// while the same block unhovered gets ItalicStrikethroughFont.
        /// </summary>
        [NotNull]
        public static Font FontForBlock(IBlock block, bool hovered, bool triggerEnabled)
        {
            var styledBlock = block as IStyledBlock;
            if (styledBlock == null)
            {
                return NormalFont;
            }

            var enabled = (styledBlock as IEditableBlock)?.Enabled ?? false;

            // This FontStyle is the project's own enum; System.Drawing.FontStyle is always written
            // fully qualified in this class.
            switch (styledBlock.FontStyle)
            {
                case FontStyle.Normal:
                    return hovered && enabled ? HoveredNormalFont : triggerEnabled ? NormalFont : NormalStrikethroughFont;
                case FontStyle.Italic:
                    return hovered && enabled ? HoveredItalicLinkFont : triggerEnabled ? ItalicFont : ItalicStrikethroughFont;
                // A disabled trigger's Link block uses NormalStrikethroughFont, the same as a
                // Normal block.
                case FontStyle.Link:
                    return hovered && enabled ? HoveredNormalLinkFont : triggerEnabled ? NormalLinkFont : NormalStrikethroughFont;
                default:
                    // Any style value without a case throws rather than falling back to a default
                    // font.
                    throw new System.ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Event, Condition and Action legends use the bold header font, and the object and
        /// object-state components use the normal font. Any other value throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        [NotNull]
        public static Font LegendFontFromTriggerComponent(TriggerComponent triggerComponent)
        {
            switch (triggerComponent)
            {
                case TriggerComponent.Event:
                case TriggerComponent.Condition:
                case TriggerComponent.Action:
                    return HeaderFont;
                case TriggerComponent.SourceObject:
                case TriggerComponent.SourceObjectState:
                case TriggerComponent.TargetObject:
                case TriggerComponent.TargetObjectState:
                    return NormalFont;
                default:
                    throw new System.ArgumentOutOfRangeException(nameof(triggerComponent), triggerComponent, null);
            }
        }
    }
}
