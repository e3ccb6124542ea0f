/*
 * Draws one target entry in the publish window's list of targets and handles its clicks. The entry
 * is a flat, hand-cursor button docked to the top. It paints its own border, its icon, and the
 * target name, which is semi-bold when the tab is selected. Targets that carry a learn-more id get
 * 20 extra pixels of height and an italic link. OnPaint measures that link and stores its
 * rectangle, and mouse move and click then hit-test against it. The link only works while this tab
 * is the one Publish has selected. Any other click makes this tab the selected one.
 */
using Zaldaren.Drawing;
using static Zaldaren.Instances;
using Zaldaren.Resources.Properties;
using Zaldaren.Windows.Forms.Metro;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Text;
using System.Windows.Forms;

namespace Zaldaren.Windows.Forms.Publishing
{
    internal sealed class TargetTab : Button, ITargetTab
    {
        /// <summary>
        /// This is set to match the appearance of Word's Backstage view
        /// </summary>
        const int InitialContentOffset = 17;

        /// <summary>
        /// An extra offset to include "Learn More" content underneath name and icon. This is
        /// required here because we paint our own interactive text and need the rectangle
        /// positioned and defined (for user interaction) in a slightly different way than
        /// when given to Windows.Forms explicitly 
        /// </summary>
        const int LearnMoreContentOffset = 20;

        private readonly IPublishTarget target;
        private readonly Publish publish;

        public IPublishTarget Target => target;

        /// <summary>
        /// This flag decides the extra height, the drawing of the link, and the hit-testing in the
        /// mouse handlers.
        /// </summary>
        private bool HasLearnMoreContentId => target.LearnMoreContentIdForDisabledUi.HasValue;

        public TargetTab(IPublishTarget target, Publish publish)
        {
            Name = target.UI.Name;
            AccessibleName = target.Name;
            this.target = target;
            Dock = DockStyle.Top;
            Cursor = Cursors.Hand;
            this.publish = publish;
            Height = publish.TabHeight;
            FlatStyle = FlatStyle.Flat;
            Text = target.Name;

            // For example, a TabHeight of 40 gives a height of 60, and the lower 20 pixels hold
            // the link.
            if (HasLearnMoreContentId)
            {
                Height += LearnMoreContentOffset;
            }
        }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);

            // A keyboard-triggered click arrives without MouseEventArgs and always selects the
            // tab. Before the first paint the link rectangle is null, so clicks also select the
            // tab.
            if (e is MouseEventArgs && HasLearnMoreContentId && learnMoreLinkRectangle.HasValue)
            {
                var mouseRect = new Rectangle(((MouseEventArgs)e).X, ((MouseEventArgs)e).Y, 1, 1);
                // On a tab that is not selected, clicking the link area falls through and selects
                // the tab instead of opening help.
                if (mouseRect.IntersectsWith(learnMoreLinkRectangle.Value) && Selected)
                {
                    isLearnMoreHovered = false;
                    Invalidate();

                    InProductContent.OpenHelpLink(target.LearnMoreContentIdForDisabledUi, (Dictionary<string, string>)null);
                    // Returning here leaves Publish's selected tab unchanged.
                    return;
                }
            }

            publish.SelectedTab = this;
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);

            // The underline is dropped when the pointer leaves, because no further move event will
            // clear it.
            if (isLearnMoreHovered)
            {
                isLearnMoreHovered = false;
                Invalidate();
            }
        }

        protected override void OnMouseMove(MouseEventArgs mouseEvent)
        {
            base.OnMouseMove(mouseEvent);

            if (HasLearnMoreContentId && learnMoreLinkRectangle.HasValue)
            {
                var mouseRect = new Rectangle(mouseEvent.X, mouseEvent.Y, 1, 1);
                var wasHovered = isLearnMoreHovered;
                isLearnMoreHovered = mouseRect.IntersectsWith(learnMoreLinkRectangle.Value) && Selected;

                // The tab repaints only when the hover state flips, not on every mouse move.
                if (wasHovered != isLearnMoreHovered)
                {
                    Invalidate();
                }
            }
        }

        public bool NotifyValidating()
        {
            // Returns false when there is no target or UI. Otherwise the UI must implement
            // IBaseTarget, or the cast throws.
            if (Target == null || Target.UI == null) return false;

            return ((IBaseTarget)Target.UI).NotifyValidating();
        }

        private bool Selected => ReferenceEquals(publish.SelectedTab, this);

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            g.Clear(MetroTheme.ColorTable.WindowColor);

            using (var pen = new Pen(MetroTheme.ColorTable.WindowBorderColor))
            {
                Rectangle r = ClientRectangle;
                r.Width -= 1;
                r.Height -= 1;
                g.DrawLine(pen, r.BottomLeft(), r.BottomRight());

                // Only draw this divider for non-Selected tabs as the
                // Selected one uses the full size Right + Tab View (UI) so
                // uses this line separator to match window styling
                if (Selected == false)
                    g.DrawLine(pen, r.BottomRight(), r.TopRight());
            }

            bool isSelected = publish != null && publish.SelectedTab == this;

            int contentOffset = InitialContentOffset;
            int rectHeight = ClientSize.Height;

            // Name and icon are centred in the height above the link. For example, a client height
            // of 60 gives rectHeight 40.
            if (HasLearnMoreContentId)
            {
                rectHeight -= LearnMoreContentOffset;
            }

            var icon = Target.Icon as Bitmap;
            if (icon != null)
            {
                // The icon is centred on x = 28, so a 16-pixel icon starts at 20. The text offset
                // then moves from 17 to 41.
                g.DrawImage(icon, (int)(24 + 4) - icon.Width / 2, (rectHeight - icon.Height) / 2, icon.Width, icon.Height);
                contentOffset += 24;
            }

            g.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;

            using (var fnt = new DeviceIndependentFont(isSelected ? MetroTheme.SemiBoldFontname : MetroTheme.Fontname, 14, FontStyle.Regular, GraphicsUnit.Pixel))
            {
                // The text box starts after the icon and is 40 pixels narrower than the client
                // area.
                var rect = new Rectangle(contentOffset, 0, ClientSize.Width - 40, rectHeight);
                DrawText(g, rect, target.Name, fnt, MetroTheme.ColorTable.WindowTextColor);
            }

            if (HasLearnMoreContentId)
            {
                using (var fnt = new DeviceIndependentFont(MetroTheme.Fontname, 13, (isLearnMoreHovered ? FontStyle.Underline : FontStyle.Regular) | FontStyle.Italic, GraphicsUnit.Pixel))
                {
                    var textColor = isLearnMoreHovered ? MetroTheme.ColorTable.ButtonNormalHoverColor : MetroTheme.ColorTable.WindowTextColor;

                    var size = g.MeasureString(Zaldaren.Resources.Properties.Resources.LearnMoreDotDotDot, fnt);
                    // The link box starts 16 pixels above rectHeight and is 20 high. With
                    // rectHeight 40 it covers y 24 to 44, inside a client height of 60.
                    learnMoreLinkRectangle = new Rectangle(contentOffset, rectHeight - 16, (int)Math.Ceiling(size.Width), LearnMoreContentOffset);

                    DrawText(g, learnMoreLinkRectangle.Value, Zaldaren.Resources.Properties.Resources.LearnMoreDotDotDot, fnt, textColor);
                }
            }
            else
            {
                // Clearing the rectangle stops the mouse handlers from hit-testing a stale link.
                learnMoreLinkRectangle = null;
            }

            if (Focused && ShowFocusCues)
            {
                // The focus rectangle is inset 2 pixels on the left and 3 on top, and shrunk by 6
                // in width and 7 in height, so it stays inside the bottom and right borders.
                ControlPaint.DrawFocusRectangle(g, new Rectangle(2, 3, Width - 6, Height - 7));
            }
        }

        /// <summary>
        /// Only OnPaint assigns this, so it stays null until the tab has been painted once.
        /// </summary>
        private Rectangle? learnMoreLinkRectangle;
        private bool isLearnMoreHovered;

        private void DrawText(Graphics graphics, Rectangle rectangle, string text, DeviceIndependentFont font, Color textColor)
        {
            using (var format = new StringFormat())
            {
                // An ampersand mnemonic is underlined only when keyboard cues are active. The text
                // is vertically centred and left-aligned within the given box.
                format.HotkeyPrefix = ShowKeyboardCues ? HotkeyPrefix.Show : HotkeyPrefix.Hide;
                format.LineAlignment = StringAlignment.Center;
                format.Alignment = StringAlignment.Near;

                using (var brush = new SolidBrush(textColor))
                {
                    graphics.DrawString(text, font, brush, rectangle, format);
                }
            }
        }

        void ITargetTab.Invalidate() => Invalidate();
    }
}
