/*
 * Backs an editor that renames a text style and changes its level, and exposes preview values read
 * from the style's base span. The constructor copies the name, builds the decoration and level
 * lists, and wires Commit. Commit validates the name through TryCheckName and then writes the name
 * and level inside one undo group. The edited style is not touched until Commit succeeds, and only
 * StyleName and StyleLevelItem raise change notifications.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Zaldaren.Design.Commands.Ribbon.TextStyles;
using Zaldaren.Design.Properties;
using Zaldaren.Drawing;
using Zaldaren.Enums;
using Zaldaren.Model.Text;
using Zaldaren.Model.Text.TextStyles;
using Zaldaren.Wpf;

namespace Zaldaren.Design.TextStyles.UI
{
    public sealed class TextStyleViewModel : NotifyPropertyChangedSource
    {
        private readonly ITextStyle textStyle;
        private ITextStyles currentTextStyles;
        private string styleName;

        private LevelComboItem styleLevelComboItem;

        public string StyleName
        {
            get => styleName;
            set
            {
                if (styleName != value)
                {
                    styleName = value;
                    NotifyPropertyChanged(nameof(StyleName));
                }
            }
        }

        public bool CanSetStyleType => !textStyle.IsDefaultStyle;

        public LevelComboItem StyleLevelItem
        {
            get => styleLevelComboItem;
            set
            {
                if (styleLevelComboItem != value)
                {
                    styleLevelComboItem = value;
                    NotifyPropertyChanged(nameof(StyleLevelItem));
                }
            }
        }

        public ICommand Commit { get; }

        public string StyleFontFamily
        {
            // Turns a placeholder family such as "+major" into a real font name through the
            // current theme fonts.
            get { return ProjectProvider.CurrentThemeFonts.MapPlaceholderToFontName(BaseSpanStyle.FontFamily); }
        }

        public Color StyleForeColor
        {
            get
            {
                TextColor? foregroundColor = BaseSpanStyle.ForegroundColor;
                // A missing foreground colour previews as black; otherwise the theme colour is
                // resolved against the current theme colours and scheme.
                return foregroundColor.HasValue ? ((ThemeColor)foregroundColor.Value).ToColor(ProjectProvider.CurrentThemeColors, ProjectProvider.CurrentThemeColorScheme) : Color.Black;
            }
        }

        public Color PreviewBackgroundColor
        {
            get
            {
                Color darkBackColor = TextStyleRibbonMenuItem.GetDarkBackColor(StyleForeColor);
                // When no dark backdrop is returned for the text colour, the preview sits on
                // white.
                return darkBackColor.IsEmpty ? Color.White : darkBackColor;
            }
        }
        public float StyleFontSize
        {
            // A missing size defaults to 12 points, and the result is converted from points to
            // pixels and capped at 70.
            get { return (float)Math.Min(DeviceIndependentUnit.Convert(BaseSpanStyle.FontSize.GetValueOrDefault(12f)).FromPoints().ToPixels(), 70); }
        }
        public System.Windows.FontStyle StyleFontStyle
        {
            get { return BaseSpanStyle.FontIsItalic == true ? FontStyles.Italic : FontStyles.Normal; }
        }
        public FontWeight StyleFontWeight
        {
            get { return BaseSpanStyle.FontIsBold == true ? FontWeights.Bold : FontWeights.Normal; }
        }

        /// <summary>
        /// Filled once in the constructor from underline and strikeout; later changes to the style
        /// do not refresh it.
        /// </summary>
        public TextDecorationCollection StyleTextDecorations { get; }

        public List<LevelComboItem> LevelItems { get; }

        private ITextStyleSpanStyle BaseSpanStyle
        {
            get { return textStyle.BlockStyle.BaseSpanStyle; }
        }

        public TextStyleViewModel(ITextStyle textStyle, ITextStyles currentTextStyles, Action<string> onFail, Action onOk)
        {
            this.textStyle = textStyle;
            this.currentTextStyles = currentTextStyles;

            styleName = textStyle.DisplayName;

            StyleTextDecorations = new TextDecorationCollection();
            if (BaseSpanStyle.FontIsUnderline == true)
            {
                StyleTextDecorations.Add(TextDecorations.Underline);
            }
            if (BaseSpanStyle.FontIsStrikeout == true)
            {
                StyleTextDecorations.Add(TextDecorations.Strikethrough);
            }

            // The list offers P, H1 to H4 and Blockquote but has no A entry, so a hyperlink style
            // starts with a null selection.
            LevelItems = new List<LevelComboItem>
            {
                new LevelComboItem(TextStyleLevel.P),
                new LevelComboItem(TextStyleLevel.H1),
                new LevelComboItem(TextStyleLevel.H2),
                new LevelComboItem(TextStyleLevel.H3),
                new LevelComboItem(TextStyleLevel.H4),
                new LevelComboItem(TextStyleLevel.Blockquote),
            };

            // This is null when the style's level is not in the list, and Commit then keeps the
            // existing level.
            styleLevelComboItem = LevelItems.FirstOrDefault(item => item.Level == textStyle.Level);

            Commit = new Command(() =>
            {
                // A failed check reports its message through onFail and leaves the style
                // unchanged.
                if (!TryCheckName(out string message))
                {
                    onFail(message);
                    return;
                }
                // The style is added to the group before it is changed, and onOk runs while the
                // group is still open.
                using (var group = ProjectProvider.Current.UndoManager.BeginUndoGrouping(Properties.Resources.UpdateTextStyleCommandTransactionName))
                {
                    group.Add(textStyle);
                    textStyle.DisplayName = StyleName;
                    if (StyleLevelItem != null)
                    {
                        textStyle.Level = StyleLevelItem.Level;
                    }
                    onOk();
                }
            });
        }

        public bool TryCheckName(out string message)
        {
            message = string.Empty;

            // Null or empty names fail, but whitespace-only names pass this check.
            if (string.IsNullOrEmpty(StyleName))
            {
                message = Properties.Resources.PleaseTypeNameForStyle;
                return false;
            }
            // Names compare case-insensitively. Matching the edited style itself is allowed, so
            // keeping the current name or changing only its case passes.
            var existing = currentTextStyles.FirstOrDefault(style => style.DisplayName.Equals(StyleName, StringComparison.OrdinalIgnoreCase));
            if (existing != null && existing != textStyle)
            {
                message = string.Format(Properties.Resources.AlreadyAStyleWithName, existing.DisplayName);
                return false;
            }

            // A name equal to the level name of any existing style is reserved: "h1" fails when
            // some style has level H1, even if that is the edited style.
            if (currentTextStyles.Any(style => StyleName.Equals(style.Level.ToString(), StringComparison.OrdinalIgnoreCase)))
            {
                message = string.Format(Properties.Resources.ReservedStyleName, StyleName);
                return false;
            }
            return true;
        }
    }
}
