/*
 * An owner-drawn radio button for one team folder that paints an icon chosen by folder type, the
 * name, a three-dot menu indicator on hover and a focus rectangle. Rename commits, drag-over and
 * drop are passed to the ITeamFolderRadioButton given to Initialize, so Initialize must run before
 * any of them. A Renameable helper edits the name through the IRenameHost members. Every folder
 * type except AllProjects gets a context menu, opened by a right click or by a click on the
 * right-hand indicator strip.
 */
using Zaldaren.ContentLibrary.ViewModel.TeamSlides;
using Zaldaren.Drawing.Drawing2D;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Metro;
using Zaldaren.Windows.Forms.Ribbon;
using Zaldaren.Windows.Forms.View;
using Zaldaren.Windows.Forms.ViewModel;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using ISuspendable = Zaldaren.ContentLibrary.ViewModel.ISuspendable;
using RadioButton = Zaldaren.Windows.Forms.View.RadioButton;

namespace Zaldaren.ContentLibrary.View.Internal
{
    internal sealed class TeamFolderRadioButton : RadioButton, IRenameHost
    {
        public event EventHandler NameChanged;

        /// <summary>
        /// GetPreferredSize uses these two sizes, capping the width at the proposed width.
        /// </summary>
        private const int PreferredWidth = 198;
        private const int PreferredHeight = 31;
        private const int MarginLeft = 12;
        private const int IconRectangleWidth = 32;
        /// <summary>
        /// Width of the right-hand strip used to hit-test the menu indicator. The text area loses
        /// this width while the indicator is drawn.
        /// </summary>
        private const int MenuIndicatorWidth = 32;

        /// <summary>
        /// True only while the popup is up, so OnPaint keeps the indicator visible even after the
        /// mouse leaves.
        /// </summary>
        private bool isContextMenuShowing;
        private ITeamFolderRadioButton teamFolderRadioButton;

        private readonly Renameable renameable;
        private readonly IMetroColorTable metroColorTable;
        private readonly ITabFocusManager tabFocusManager;
        private readonly TeamFolderType folderType;
        private readonly IEnumerable<IContextMenuItem> contextMenuItems;
        private readonly ISuspendable suspendable;

        private IContainer components;

        protected override Rectangle RadioRectangle => new Rectangle(ClientRectangle.Left, ClientRectangle.Top, IconRectangleWidth, ClientRectangle.Height);

        private CheckBoxState CheckBoxState
        {
            // Turns checked, enabled and mouse state into the key for the color table. Pressed
            // takes priority over hover.
            get
            {
                if (Checked)
                {
                    if (Enabled)
                    {
                        return MouseIsPressed ? CheckBoxState.CheckedPressed : MouseIsOver ? CheckBoxState.CheckedHot : CheckBoxState.CheckedNormal;
                    }

                    return CheckBoxState.CheckedDisabled;
                }

                if (Enabled)
                {
                    return MouseIsPressed ? CheckBoxState.UncheckedPressed : MouseIsOver ? CheckBoxState.UncheckedHot : CheckBoxState.UncheckedNormal;
                }

                return CheckBoxState.UncheckedDisabled;
            }
        }

        private TextFormatFlags TextFormatFlags => MetroRenderer.CreateTextFormatFlags(this, TextAlign, TextOptions);
        private bool HasMenu => folderType != TeamFolderType.AllProjects;
        /// <summary>
        /// Names are drawn on one line, cut with an ellipsis, with mnemonics and keyboard cues off.
        /// </summary>
        private static MetroRendererTextOptions TextOptions => new MetroRendererTextOptions { ShowEllipsis = true, UseMnemonic = false, ShowKeyboardCues = false, WordWrap = false };

        /// <summary>
        /// The rename editor is always left-aligned, whatever the button's own TextAlign is.
        /// </summary>
        HorizontalAlignment IRenameHost.TextAlign => HorizontalAlignment.Left;

        public TeamFolderRadioButton(IMetroColorTable metroColorTable, ITabFocusManager tabFocusManager, TeamFolderType folderType, IEnumerable<IContextMenuItem> contextMenuItems, ISuspendable suspendable)
        {
            this.metroColorTable = metroColorTable;
            this.tabFocusManager = tabFocusManager;
            this.folderType = folderType;
            this.contextMenuItems = contextMenuItems;
            this.suspendable = suspendable;

            // Created before InitializeComponent. OnLayout checks it for null because layout can
            // run before this line assigns it.
            renameable = new Renameable(this);
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                components?.Dispose();
                renameable.Dispose();
            }

            base.Dispose(disposing);
        }

        public override void Initialize(IRadioButton initialRadioButton)
        {
            base.Initialize(initialRadioButton);
            // The cast throws if the given radio button is not an ITeamFolderRadioButton.
            teamFolderRadioButton = (ITeamFolderRadioButton)initialRadioButton;
            renameable.Initialize(teamFolderRadioButton);
        }

        public void ShowTextBox(Control textBox)
        {
            // The editor is made a child control before Renameable selects its text and focuses
            // it.
            Controls.Add(textBox);
            renameable.SelectTextAndFocus();
            Invalidate();
        }

        public void HideTextBox(Control textBox)
        {
            Controls.Remove(textBox);
            Invalidate();
        }

        public async Task RenameAsync(string newName)
        {
            // An unchanged name, compared with the current culture, is treated as a cancel, so
            // nothing is committed and NameChanged is not raised.
            if (Text.Equals(newName, StringComparison.CurrentCulture))
            {
                // If the new name is the same as the old name, just cancel to restore the raw text.
                teamFolderRadioButton.CancelRename();
                return;
            }

            var previousText = Text;
            // The new name is shown right away while the commit runs. If the commit fails, the old
            // text comes back and the exception goes on to the caller.
            Text = newName;
            try
            {
                // ConfigureAwait(true) resumes on the captured context, so the Text updates below
                // run back on it.
                await teamFolderRadioButton.CommitRenameAsync(newName).ConfigureAwait(true);
            }
            catch
            {
                Text = previousText;
                Invalidate();
                throw;
            }
            // Force the Text property, since there is a lot of background swapping going on, and the team piece gets a generic name on creation
            if (!Text.Equals(teamFolderRadioButton.Text, StringComparison.CurrentCulture))
            {
                Text = teamFolderRadioButton.Text;
            }

            // Raised only after a commit that succeeds.
            OnNameChanged();
            Invalidate();
        }

        /// <summary>
        /// A proposed width of 150 gives 150 x 31, and 300 gives 198 x 31.
        /// </summary>
        public override Size GetPreferredSize(Size proposedSize) => new Size(Math.Min(PreferredWidth, proposedSize.Width), PreferredHeight);

        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            renameable?.SetBounds(TextRectangle);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (!Application.UseWaitCursor)
            {
                // A wait cursor is left alone. Otherwise the hand cursor shows only over the
                // indicator strip of a folder that has a menu.
                Cursor = HasMenu && IsMouseOverMenuIndicator(e.Location) ? Cursors.Hand : Cursors.Default;
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            // Checked is set between Suspend and Resume, and the finally block makes sure Resume
            // runs even if setting Checked throws.
            suspendable.Suspend();
            try
            {
                Checked = true;
            }
            finally
            {
                suspendable.Resume();
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            // Opens for a right click anywhere, or for any button released over the indicator
            // strip.
            if (HasMenu && ((e.Button == MouseButtons.Right) || IsMouseOverMenuIndicator(e.Location)))
            {
                using (var popup = new RibbonMenuContextPopup())
                {
                    foreach (var contextMenuItem in contextMenuItems)
                    {
                        // Each lambda captures its own contextMenuItem, because a foreach variable
                        // is new on each pass.
                        popup.AddItem(contextMenuItem.Text, contextMenuItem.Enabled, contextMenuItem.Image, (sender, args) => contextMenuItem.ExecuteAsync().ForceExceptionsToForeground());
                    }

                    // The flag is set only while ShowStandalone runs. Invalidate afterwards
                    // repaints so the indicator can go away.
                    isContextMenuShowing = true;
                    popup.ShowStandalone(this, new Point(e.X - 1, e.Y - 1)); // Subtract 1 pixel for the drawing border
                    isContextMenuShowing = false;
                    Invalidate();
                }
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // The background is painted first. The graphics state is then saved and restored in
            // finally, so the smoothing and text settings don't carry over to later painting.
            OnPaintBackground(e);
            var graphicsState = e.Graphics.Save();
            try
            {
                e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
                e.Graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;

                var checkBoxColors = metroColorTable.CheckBoxColors[CheckBoxState];
                // An empty color in either entry of the color table falls back to the control's
                // own BackColor or ForeColor.
                var checkBoxBackColor = checkBoxColors.Item1.Equals(Color.Empty) ? BackColor : checkBoxColors.Item1;
                var checkBoxForeColor = checkBoxColors.Item2.Equals(Color.Empty) ? ForeColor : checkBoxColors.Item2;

                using (var brush = new SolidBrush(checkBoxBackColor))
                {
                    e.Graphics.FillRectangle(brush, ClientRectangle);
                }

                switch (folderType)
                {
                    case TeamFolderType.AllProjects:
                        PaintAllProjectsIcon(e, checkBoxForeColor);
                        break;
                    case TeamFolderType.UserCreated:
                        PaintFolderIcon(e, checkBoxForeColor);
                        break;
                    case TeamFolderType.DeletedProjects:
                        PaintTrashCanIcon(e, checkBoxForeColor);
                        break;
                    default:
                        // Any folder type other than these three throws while painting.
                        throw new ArgumentOutOfRangeException();
                }

                var textRectangle = TextRectangle;
                if (HasMenu && (MouseIsOver || isContextMenuShowing))
                {
                    PaintMenuIndicator(e, checkBoxForeColor);
                    // textRectangle is a copy of the struct, so narrowing it leaves TextRectangle
                    // as it was and makes the text end before the dots.
                    textRectangle.Width -= MenuIndicatorWidth;
                }

                MetroRenderer.DrawText(e.Graphics, Text, Font, textRectangle, checkBoxForeColor, TextFormatFlags);

                if (Focused && tabFocusManager.DrawFocusRectangle)
                {
                    // Drawn only when the control has focus and the focus manager allows focus
                    // rectangles.
                    ControlPaint.DrawFocusRectangle(e.Graphics, ClientRectangle);
                }
            }
            finally
            {
                e.Graphics.Restore(graphicsState);
            }
        }

        protected override void OnDragOver(DragEventArgs dragEventArgs)
        {
            base.OnDragOver(dragEventArgs);
            // The drag effect is asked from the initialized team folder object on every drag-over.
            dragEventArgs.Effect = teamFolderRadioButton.GetDragDropEffects(dragEventArgs);
        }

        protected override void OnDragDrop(DragEventArgs dragEventArgs)
        {
            base.OnDragDrop(dragEventArgs);
            teamFolderRadioButton.OnDragDrop(dragEventArgs);
        }

        private void PaintAllProjectsIcon(PaintEventArgs e, Color color)
        {
            const float boxSize = 8;
            // Vertical middle of the client area. Top 0 and bottom 31 give Math.Round(15.5) = 16.
            int midY = (int)Math.Round((ClientRectangle.Top + ClientRectangle.Bottom) / 2.0f);
            using (var pen = new Pen(color, 2))
            {
                // Two rows of two 8-pixel squares at x 12 and x 22, 2 pixels apart. With midY 16
                // the top row starts at y 7 and the bottom row at y 17.
                float topY = midY - boxSize - 1;
                using (var path = RoundedRectanglePath.GetRoundedRectanglePath(new RectangleF(new PointF(12, topY), new SizeF(boxSize, boxSize)), 1, RoundedCorner.All))
                {
                    e.Graphics.DrawPath(pen, path);
                }

                using (var path = RoundedRectanglePath.GetRoundedRectanglePath(new RectangleF(new PointF(12 + boxSize + 2, topY), new SizeF(boxSize, boxSize)), 1, RoundedCorner.All))
                {
                    e.Graphics.DrawPath(pen, path);
                }

                float bottomY = midY + 1;
                using (var path = RoundedRectanglePath.GetRoundedRectanglePath(new RectangleF(new PointF(12, bottomY), new SizeF(boxSize, boxSize)), 1, RoundedCorner.All))
                {
                    e.Graphics.DrawPath(pen, path);
                }

                using (var path = RoundedRectanglePath.GetRoundedRectanglePath(new RectangleF(new PointF(12 + boxSize + 2, bottomY), new SizeF(boxSize, boxSize)), 1, RoundedCorner.All))
                {
                    e.Graphics.DrawPath(pen, path);
                }
            }
        }

        private void PaintFolderIcon(PaintEventArgs e, Color color)
        {
            using (var path = new GraphicsPath())
            {
                int midY = (int)Math.Round((ClientRectangle.Top + ClientRectangle.Bottom) / 2.0f);
                // An 18 x 14 body centred on midY, e.g. y 9 to 23 when midY is 16.
                var body = new Rectangle(MarginLeft, midY - (int)Math.Round(7.0), 18, 14);
                // The path runs from the bottom-left corner up the left side, along a 7-pixel tab,
                // down 3 pixels to the lower top edge, down the right side and back along the
                // bottom. Each corner is a 2-pixel arc.
                path.AddArc(body.Left, body.Bottom - 2, 2, 2, 90, 90);
                path.AddLine(body.Left, body.Bottom - 2, body.Left, body.Top + 2);
                path.AddArc(body.Left, body.Top, 2, 2, 180, 90);
                path.AddLine(body.Left + 2, body.Top, body.Left + 7, body.Top);
                path.AddArc(body.Left + 7 - 2, body.Top, 2, 2, 270, 90);
                path.AddLine(body.Left + 7, body.Top, body.Left + 7 + 2, body.Top + 3);
                path.AddLine(body.Left + 7 + 2, body.Top + 3, body.Right - 2, body.Top + 3);
                path.AddArc(body.Right - 2, body.Top + 3, 2, 2, 270, 90);
                path.AddLine(body.Right, body.Top + 3 + 2, body.Right, body.Bottom - 2);
                path.AddArc(body.Right - 2, body.Bottom - 2, 2, 2, 360, 90);
                path.AddLine(body.Right - 2, body.Bottom, body.Left + 2, body.Bottom);
                path.CloseAllFigures();

                using (var pen = new Pen(color))
                {
                    e.Graphics.DrawPath(pen, path);
                }
            }
        }

        private void PaintTrashCanIcon(PaintEventArgs e, Color color)
        {
            // An 18 x 19 box centred vertically, e.g. a height of 31 puts its top at (31 - 19) / 2
            // = 6.
            var body = new Rectangle(MarginLeft, (ClientRectangle.Height - 19) / 2, 18, 19);
            // 9 is half the 18-pixel body, so with MarginLeft 12 the center is at x 21.
            int centerX = 9 + body.Left;
            int trashTop = body.Top + 2;
            int trashWidth = body.Width;
            int topBottom = trashTop + 2;

            using (var pen = new Pen(color))
            {
                // top bar
                e.Graphics.DrawRectangle(pen, centerX - 2, body.Top, 4, 2);
                // A 4-pixel handle sits on a lid as wide as the body, both centred on centerX.
                e.Graphics.DrawRectangle(pen, centerX - trashWidth / 2, trashTop, trashWidth, 2);
                // trash can
                e.Graphics.DrawPolygon(pen, new[]
                {
                    new Point(centerX - 6, topBottom), new Point(centerX - 5, body.Bottom),
                    new Point(centerX + 5, body.Bottom), new Point(centerX + 6, topBottom)
                });
                e.Graphics.DrawLine(pen, centerX - 1.5f, topBottom, centerX - 1.5f, body.Bottom - 6);
                e.Graphics.DrawLine(pen, centerX + 1.5f, topBottom, centerX + 1.5f, body.Bottom - 6);
            }
        }

        private void PaintMenuIndicator(PaintEventArgs e, Color color)
        {
            // Height minus MarginLeft is split into thirds, with one dot in the middle of each.
            // Height 31 gives a step of (31 - 12) / 3 = 6 and dots at y 9, 15 and 21, at x Width -
            // 16 inside the indicator strip.
            int yDeltaLocation = (Height - MarginLeft) / 3;
            using (var pen = new Pen(color, 2))
            {
                for (int i = 0; i < 3; i++)
                {
                    int yLocation = MarginLeft / 2 + yDeltaLocation * i + yDeltaLocation / 2;
                    var location = new PointF(Width - 16, yLocation);
                    e.Graphics.DrawEllipse(pen, location.X - 1, location.Y - 1, 2, 2);
                }
            }
        }

        /// <summary>
        /// With Width 198, only X above 166 counts as the indicator.
        /// </summary>
        private bool IsMouseOverMenuIndicator(Point location) => location.X > Width - MenuIndicatorWidth;

        private void OnNameChanged() => NameChanged?.Invoke(this, EventArgs.Empty);

        private void InitializeComponent()
        {
            components = new Container();
            AllowDrop = true;
        }
    }
}
