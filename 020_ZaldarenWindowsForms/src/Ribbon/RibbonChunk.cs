/*
 * Extends the library ribbon chunk with command binding, a feature badge drawn beside its caption,
 * and the size bookkeeping that RibbonChunkStrip reads. A bound ICommand supplies the image,
 * visibility, caption and quick-access key, plus the enabled state and tooltip of the first extra
 * item. When the command has a BadgeType, DrawForeground and LayoutCore compute
 * featureBadgeBounds. OnSetCursor and OnMouseDown hit-test those bounds to show a hand cursor and
 * tooltip and to open help for IpcId. MeasureCore records the uncollapsed size as FullSize, and
 * BeginUpdate/EndUpdate turn LayoutCore off and on.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Zaldaren.Drawing;
using Zaldaren.Ribbon.Items.Containers.Strips;
using Zaldaren.Ribbon.Rendering;
using Zaldaren.Ribbon.ToolTips;
using Zaldaren.Ribbon;
using Zaldaren.Model;
using static Zaldaren.Instances;
using Zaldaren.Runtime.InteropServices;
using Zaldaren.Windows.Forms.Metro;
using Zaldaren.Windows.Forms.Properties;

namespace Zaldaren.Windows.Forms.Ribbon
{
    public class RibbonChunk : Zaldaren.Ribbon.Items.Containers.Strips.RibbonChunk, ICommandControl
    {
        /// <summary>
        /// The font size is passed to FeatureBadge for both measuring and painting; the margin
        /// separates the badge from the caption.
        /// </summary>
        private const int FeatureBadgeFontSize = 8;
        private const int FeatureBadgeLeftMargin = 5;

        private ICommand _command;
        private ToolTipEx featureBadgeToolTip;
        
        /// <summary>
        /// True only while DrawForeground runs; GetChevronText uses it to tell painting apart from
        /// measuring.
        /// </summary>
        private bool drawing;

        /// <summary>
        /// featureBadgeSize is measured once and cached. featureBadgeBounds is recomputed on each
        /// draw or layout and stays empty until then, so badge hit tests fail before the first
        /// computation.
        /// </summary>
        private Size featureBadgeSize;
        private Rectangle featureBadgeBounds;

        [Browsable(false)]
        public ICommand Command
        {
            get => _command;
            set
            {
                if (_command != value)
                {
                    if (_command != null)
                    {
                        _command.Updated -= command_Updated;
                    }
                    _command = value;
                    if (_command != null)
                    {
                        _command.Updated += command_Updated;
                        command_Updated(_command, new CommandEventArgs(_command));
                    }
                }
            }
        }
        protected internal override void OnSetCursor(Point position)
        {
            // Over the badge (only for commands with both BadgeType and IpcId) the cursor becomes
            // a hand. For a beta badge, a tooltip is also attached to the host, created on first
            // use. Elsewhere the tooltip text is cleared and the base cursor logic runs.
            if ((this.Command is { BadgeType: not null, IpcId: not null }) && featureBadgeBounds.Contains(position))
            {    
                Cursor.Current = Cursors.Hand;
                if (this.Command.BadgeType == FeatureBadgeType.Beta)
                {
                    if (featureBadgeToolTip == null)
                        featureBadgeToolTip = new ToolTipEx();

                    featureBadgeToolTip.SetToolTip(HostControl, Properties.Resources.RibbonChunkBetaBadgeToolTip);
                }
            }
            else
            {
                featureBadgeToolTip?.SetToolTip(HostControl, string.Empty);

                base.OnSetCursor( position );
            }
        }

        protected internal override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            // The base handles the press first; a press inside the badge then also opens
            // in-product help for the command's IpcId.
            if ((this.Command is { BadgeType: not null, IpcId: not null }) && featureBadgeBounds.Contains(e.Location))
            {
                InProductContent.OpenHelpLink(Command.IpcId);
            }
        }

        private void Update(ICommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException(nameof(command));
            }
            // An image already set on the chunk takes precedence over the command's image.
            if (Image == null)
            {
                Image = command.Image;
            }
            Visible = command.Visible;
            Text = command.Text;
            string quickAccessKey = command.QuickAccessKey;
            if (!string.IsNullOrEmpty(quickAccessKey))
            {
                FurtherOptionsQuickAccessKey = quickAccessKey;
            }
            var widgetBase = ExtraItems;
            // Only the first entry of ExtraItems receives the command's enabled state and tooltip.
            // With no extra items, only the image, visibility, caption and key are applied.
            if (widgetBase != null && widgetBase.Length != 0)
            {
                widgetBase[0].Enabled = command.Enabled;
                var tooltip = command.GetTooltip(this);
                if (!string.IsNullOrEmpty(tooltip))
                {
                    var toolTip = widgetBase[0].ToolTip;
                    if (toolTip == null)
                    {
                        toolTip = new SuperToolTip("");
                        widgetBase[0].ToolTip = toolTip;
                    }
                    
                    // Text before the first '|' becomes the feature name and the rest becomes the
                    // description; without a '|', the description is cleared.
                    var split = tooltip.Split(new [] {'|'}, 2);
                    if (split.Length > 1)
                    {
                        toolTip.FeatureName = SuperToolTipHelper.IndentFeatureName(split[0]);
                        toolTip.Description = split[1];
                    }
                    else
                    {
                        toolTip.FeatureName = SuperToolTipHelper.IndentFeatureName(tooltip);
                        toolTip.Description = string.Empty;
                    }
                    toolTip.ShowHelp = command.ShowF1;
                    toolTip.Image = command.TooltipImage;
                }
            }
        }

        private void command_Updated(object sender, CommandEventArgs e)
        {
            Update(e.Command);
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            // The chunk detaches from the command on every Dispose call. The badge tooltip is
            // disposed only when disposing is true.
            Command = null;
            if (disposing)
            {
                featureBadgeToolTip?.Dispose();
                featureBadgeToolTip = null;
            }
        }

        protected override void OnHotChanged(HotStateChangeType changeType)
        {
            try
            {
                base.OnHotChanged(changeType);
            }
            catch
            {
                InvalidateDrawing();
            }
        }

        private Size fullsize = Size.Empty;
        public Size FullSize
        {
            get
            {
                // Until a measure has run while not collapsed, DesiredSize stands in for the full
                // size.
                if (fullsize.IsEmpty)
                    return DesiredSize;
                return fullsize;
            }
            set
            {
                fullsize = value;
            }
        }

        public bool Collapsed { get; set; }

        protected override Size MeasureCore(RenderingContext context)
        {
            var sizeDesired = base.MeasureCore(context);
            // The expanded size plus padding is captured only when not collapsed, so after
            // collapsing, FullSize still reports the last expanded size. For example, a desired
            // size of 120x80 with 3 of padding on every side records 126x86.
            if (!Collapsed)
            {
                fullsize = sizeDesired;
                fullsize.Width += Padding.Left + Padding.Right;
                fullsize.Height += Padding.Top + Padding.Bottom;
            }

            // The chunk is never narrower than its caption as measured by TextRenderer.
            sizeDesired.Width = Math.Max(sizeDesired.Width, TextRenderer.MeasureText(Text, Font).Width);

            return sizeDesired;
        }

        public void InvalidateMeasure()
        {
            // Marks the measure invalid and asks the host to measure immediately, so DesiredSize
            // and FullSize are current right after the call. RibbonChunkStrip relies on this when
            // it subtracts sizes.
            InvalidateMeasure(true);
            HostControl?.MeasureImmediate();
        }

        protected override void OnShowFurtherOptions(EventArgs e)
        {
            // Opening further options also executes the bound command, passing this chunk.
            base.OnShowFurtherOptions(e);
            if (Command != null)
            {
                Command.Execute(this);
            }
        }

        protected override string GetChevronText()
        {
            // While painting, the base chevron text is used; otherwise the text measured is the
            // caption plus " *" and a newline.
            if (drawing)
                return base.GetChevronText();

            // Append an asterisk so the width calculated accounts for the menu arrow on drop down buttons.

            return Text + " *" + Environment.NewLine;
        }

        protected override void DrawForeground(RenderingContext context)
        {
            // drawing is reset in finally, so an exception during painting cannot leave
            // GetChevronText in painting mode.
            drawing = true;
            try
            {
                base.DrawForeground(context);

                if (this.Command is { BadgeType: not null })
                {
                    UpdateBadgeBounds(context.Graphics, Command.BadgeType.Value);

                    FeatureBadge.PaintAtFontSize(context.Graphics, featureBadgeBounds.Location, FeatureBadgeFontSize, Command.BadgeType.Value);
                }
            }
            finally
            {
                drawing = false;
            }
        }
        
        private void UpdateBadgeBounds(Graphics g, FeatureBadgeType badgeType)
        {
            Size GetBetaBadgeSize()
            {
                // A default (0x0) size means the badge has not been measured yet.
                if (featureBadgeSize != default)
                    return featureBadgeSize;

                featureBadgeSize = FeatureBadge.SizeForFontSize(g, FeatureBadgeFontSize, badgeType);

                return featureBadgeSize;
            }

            var betaBadgeSize = GetBetaBadgeSize();
            var center = this.Bounds.Left + this.Bounds.Width / 2;
            // Places the badge right of the centred caption, shifted left by half of badge width
            // plus margin. For bounds starting at 100 and 80 wide, the center is 140. A 60-wide
            // caption and a 30-wide badge then give left = 140 + 30 − 17 = 153, so the badge X is
            // 158. The badge sits 2 above the bottom edge.
            var left = center + gdi32.CalcTextSize(g, this.Text, this.Font).Width / 2 - (betaBadgeSize.Width + FeatureBadgeLeftMargin) / 2;
            var height = this.Bounds.Bottom - betaBadgeSize.Height - 2;

            // In chevron mode, or with no caption, the badge is centred horizontally instead.
            if (this.DisplayMode == RibbonChunkDisplayMode.Chevron || string.IsNullOrEmpty(this.Text))
                featureBadgeBounds = new Rectangle(center - betaBadgeSize.Width / 2, height, betaBadgeSize.Width, betaBadgeSize.Height);
            else
                featureBadgeBounds = new Rectangle(left + FeatureBadgeLeftMargin, height, betaBadgeSize.Width, betaBadgeSize.Height);
        }

        public Rectangle LayoutRectangle => this.GetLayoutRectangle();
        
        private bool updateInProgress = false;
        protected override void LayoutCore()
        {
            // While BeginUpdate is in effect, layout is skipped entirely. It is a single flag, so
            // one EndUpdate resumes layout no matter how many BeginUpdate calls preceded it.
            if (updateInProgress)
                return;

            try
            {
                base.LayoutCore();

                if (this.Command is { BadgeType: not null })
                {
                    if (featureBadgeSize.IsEmpty)
                    {
                        // Without a paint pass there is no Graphics yet, so a screen graphics
                        // (window handle zero) is used to measure the badge.
                        using (var g = Graphics.FromHwnd(IntPtr.Zero))
                        {
                            UpdateBadgeBounds(g, Command.BadgeType.Value);
                        }
                    }

                    // Move the text over to offset for rendering the badge on the right
                    this.textBounds = new Rectangle(textBounds.X - (featureBadgeSize.Width + FeatureBadgeLeftMargin) / 2, textBounds.Y, textBounds.Width, textBounds.Height);
                }
            }
            catch
            {
            }
        }
        
        static RibbonChunk()
        {
            SetTextAreaHeight();
        }

        public RibbonChunk()
        {
            Font = (Font)MetroTheme.DefaultFont;
        }

        private static void SetTextAreaHeight()
        {
            if (DisplayUnit.IsScaled)
            {
                // On scaled displays, the caption area height becomes 1.2 times the default
                // control font height, converted by DisplayUnit.ScaleFromDisplay and truncated to
                // int. For example, a font height of 15 gives 18 before conversion.
                textAreaSize = (int)DisplayUnit.ScaleFromDisplay(Control.DefaultFont.Height * 1.2f);
                calculatedMetrics = true;
            }
        }

        public void BeginUpdate()
        {
            updateInProgress = true;
        }

        public void EndUpdate()
        {
            updateInProgress = false;
        }
    }
}
