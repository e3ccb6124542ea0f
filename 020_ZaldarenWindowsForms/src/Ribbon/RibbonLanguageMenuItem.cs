/*
 * A localization menu item for one language. It shows the language's display name, a rounded icon
 * with the upper-cased language name on the left, and the base class's pending-changes badge on
 * the right. When built with a translatingFrame function, the item is disabled, gets no submenu
 * and no badge, and paints the image returned on each paint in place of the icon. Otherwise the
 * language's commands become a submenu of RibbonMenuItem entries, grouped by each tuple's second
 * element.
 */
using Zaldaren.Ribbon.Items.Menuing;
using Zaldaren.Ribbon.Rendering;
using Zaldaren.Runtime.InteropServices;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Text;
using System.Linq;
using System.Windows.Forms;

namespace Zaldaren.Windows.Forms.Ribbon
{
    public sealed class RibbonLanguageMenuItem : RibbonLocalizationMenuItem
    {
        public RibbonLanguageMenuItem(IMenuLanguage language, Func<Image> translatingFrame = null)
        {
            this.language = language ?? throw new ArgumentNullException(nameof(language));
            this.translatingFrame = translatingFrame;

            if (IsTranslating)
            {
                Enabled = false; // you can't switch languages while translating one
                return;
            }
            else
            {
                // Each command tuple supplies the command in Item1 and the menu group name in
                // Item2.
                menu.Items.AddRange(language.Commands.Select(command => new RibbonMenuItem(command.Item1, "", false)
                {
                    GroupName = command.Item2,
                }).ToArray());
                // The submenu is attached only when at least one command exists, so a language
                // without commands shows no submenu.
                if (menu.Items.Count > 0)
                {
                    Items.Add(menu);
                }
            }

            // With no pending changes the badge text is empty, which makes the base DrawText skip
            // the badge.
            BadgeText = language.HasPendingChanges ? MenuLanguageExtensions.FormatBadgeText(language.PendingChangesCount) : string.Empty;
        }

        public override string Text => language.DisplayName;

        public bool IsTranslating => !(translatingFrame is null);

        #region painting

        private static readonly Color IconBackground = Color.FromArgb(243, 245, 247);
        private static readonly Color IconBackgroundHot = Color.White;
        private static readonly Color IconTextColorHot = Color.FromArgb(0, 132, 217);
        private static readonly Color IconTextColor = Color.FromArgb(84, 103, 110);

        private static readonly Color Green800 = ColorTranslator.FromHtml("#2C6D00");
        private static readonly Color Green100 = ColorTranslator.FromHtml("#E7FDD9");

        protected override Color BadgeBackgroundColor
        {
            get
            {
                // Both colour overrides need a completed review on a language that is not the
                // source; in any other case the base badge colours apply.
                if (language.ReviewStatus == "complete" && !language.IsSource)
                {
                    return Green100;
                }

                return base.BadgeBackgroundColor;
            }
        }

        protected override Color BadgeTextColor
        {
            get
            {
                if (language.ReviewStatus == "complete" && !language.IsSource)
                {
                    return Green800;
                }

                return base.BadgeTextColor;
            }
        }

        protected override void DrawText(RenderingContext context, Rectangle bounds, string text, Font font, TextFormattingInformation textFormat, DrawState state, Color color)
        {
            // The base draws the label text and the badge first; the icon is painted afterwards.
            base.DrawText(context, bounds, text, font, textFormat, state, color);

            context.Graphics.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;

            // The icon slot starts IconSize.Width to the left of bounds.X + LeftMargin. With
            // LeftMargin 10 and a 37x32 icon, X is bounds.X - 27, and Y centres the icon, 1 pixel
            // down in bounds 34 pixels high.
            Point point = new(bounds.X + LeftMargin - IconSize.Width, bounds.Y + (bounds.Height - IconSize.Height) / 2);
            if (IsTranslating)
            {
                // The function is called on every paint, so each repaint can show a different
                // frame; a null frame draws nothing.
                var frame = translatingFrame();
                if (frame != null)
                {
                    // Centres the frame in the 37x32 slot; for example, a 16x16 frame sits 10
                    // pixels right of and 8 pixels below the slot origin.
                    var r = new Rectangle(point.X + (IconSize.Width - frame.Width) / 2, point.Y + (IconSize.Height - frame.Height) / 2, frame.Width, frame.Height);
                    context.Graphics.DrawImage(frame, r);
                }
            }
            else
            {
                PaintAbbreviationIcon(context.Graphics, point, font, language.Name.ToUpper(), Hot);
            }
        }

        protected override Size MeasureText(Graphics graphics, string text, Font font, TextFormattingInformation textFormat)
        {
            if (text.Length > 0)
            {
                var size = gdi32.CalcTextSize(graphics, text, font);
                // Width grows by 37 + 10 + 2 = 49 pixels for the icon and margins, and the height
                // is fixed at 34 whatever the font.
                size.Width += IconSize.Width + LeftMargin + 2; // label right margin
                size.Height = IconSize.Height + 2; // top and bottom paddings
                return size;
            }

            return base.MeasureText(graphics, text, font, textFormat);
        }

        private static void PaintAbbreviationIcon(Graphics graphics, Point point, Font font, string cultureCode, bool isHot)
        {
            var rect = new Rectangle(point, IconSize);
            var backColor = isHot ? IconBackgroundHot : IconBackground;

            using var brush = new SolidBrush(backColor);
            using var pen = new Pen(backColor);

            BorderPanel.PaintBorderedBackground(graphics, rect, IconCornerRadius, brush, pen);

            var size = gdi32.CalcTextSize(graphics, cultureCode, font);

            // Centres the text with integer division; for example, text measuring 20x13 in the
            // 37x32 rectangle starts 8 pixels right and 9 pixels down.
            point.Offset((rect.Width - size.Width) / 2, (rect.Height - size.Height) / 2);
            var foreColor = isHot ? IconTextColorHot : IconTextColor;
            gdi32.DrawText(graphics, cultureCode, font, point, foreColor, TextFormatFlags.Default);
        }

        private readonly IMenuLanguage language;
        private readonly Func<Image> translatingFrame;
        private readonly Zaldaren.Ribbon.Items.Menuing.Menu menu = new();

        #endregion
    }
}
