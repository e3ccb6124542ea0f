/*
 * Hosts an AI side panel and paints extra controls into its header: a learn-more link just left of
 * the close button and, when the experimental-features feature is also available, a switch with a
 * label. Both need the AI subscription feature and are hidden in the main form's Preview view.
 * Geometry is recomputed from text measurements on every read, and the
 * ExperimentalFeaturesRectangle getter also refreshes trimExperimentalFeaturesText, which the
 * label layout and the tooltip logic then read. Mouse handlers hit-test the same rectangles that
 * painting uses: the link opens help, and the switch flips a container-resolved enabled state
 * whose change event triggers a repaint.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Autofac;
using Zaldaren.Configuration;
using Zaldaren.Drawing;
using ElbeLia.AI.Chat.UI.Data;
using ElbeLia.Properties;
using Resources = ElbeLia.Properties.Resources;
using ElbeLia.Shared;
using Zaldaren.Windows.Forms;
using static Zaldaren.Windows.Forms.CollapsibleControl;
using Zaldaren.Windows.Forms.Forms;
using Zaldaren.Windows.Forms.Metro;

namespace ElbeLia.Ai.SidePanel;

/// <summary>
/// Side panel host for AI views with an experimental features toggle and a learn more link.
/// </summary>
internal class AiSidePanelHost : CollapsibleControl.SidePanelHost
{
    /// <summary>
    /// These are applied to the floating window in InitializeFloatingWindow as a height floor and a
    /// width cap, in pixels.
    /// </summary>
    private const int MinFloatingHeight = 300;
    private const int MaxFloatingWidth = 860;
    private const int InfoTextMarginRight = 8;
    private const int InfoIconSize = 16;
    private const int ToggleWidth = 34;
    private const int ToggleHeight = 16;
    /// <summary>
    /// At 18 px the knob is larger than the 16 px track and overhangs it by one pixel above and
    /// below.
    /// </summary>
    private const int ToggleKnobSize = 18;
    private const int ToggleItemSpacing = 4;
    private const int ToggleMargin = 8;
    private const int ToggleTextMarginY = 2;

    private string InfoButtonText => Resources.AiNewBadgeCalloutTooltipViewModelLearnMoreLabel;

    private string ExperimentalFeaturesText => Resources.AiChatExperimentalFeaturesText;

    /// <summary>
    /// Reads the main form's current view globally. True hides the switch and link and empties
    /// their hit areas, independently of PreviewMode.
    /// </summary>
    private bool IsPreview => Zaldaren.Windows.Forms.Forms.MainFormBase.CurrentView == Zaldaren.Design.Views.Preview;

    private IAiChatExperimentalFeaturesEnabledState enabledState;
    /// <summary>
    /// Set as a side effect of each ExperimentalFeaturesRectangle read; true when the header is too
    /// narrow for the full label, link and close button.
    /// </summary>
    private bool trimExperimentalFeaturesText;
    private readonly ToolTip experimentalFeaturesToolTip;
    private readonly IDisposable viewChanged;

    /// <summary>
    /// Set by the owner. It adds the AI icon, always shows the header text, shifts the title and
    /// repositions the callout badge.
    /// </summary>
    public bool PreviewMode { get; set; }

    protected override Rectangle CalloutBadgeRectangle
    {
        get
        {
            // Places the badge 8 px after the title text, clamped to end 12 px before the close
            // button. Title X 22 and text 100 give 130. With text 250, the close button at 300 and
            // a badge 40 wide, X is clamped to 248.
            if (PreviewMode)
            {
                var badgeSize = base.GetFeatureBadgeSize();
                var titleBounds = GetTitleBounds();
                using var font = MetroRenderer.CreateHeaderFont();
                var titleTextSize = TextRenderer.MeasureText(Text, font);
                var closeBtnRect = this.CloseButtonRectangle;
                var maxLeft = closeBtnRect.Left - badgeSize.Width - 12;
                return new Rectangle(new Point(Math.Min(titleBounds.X + titleTextSize.Width + 8, maxLeft), (int)(titleBounds.Center().Y - badgeSize.Height / 2f) + ToggleTextMarginY), badgeSize);
            }
            return base.CalloutBadgeRectangle;
        }
    }

    /// <summary>
    /// An empty rectangle in Preview view makes every Contains test on the link fail.
    /// </summary>
    private Rectangle InfoButtonRectangle => IsPreview ? default : GetInfoButtonRectangle();

    /// <summary>
    /// Each read creates a new 14 px font, so every caller disposes it with using.
    /// </summary>
    private Font InfoLabelFont => (Font)new DeviceIndependentFont(MetroTheme.Fontname, 14, FontStyle.Regular, GraphicsUnit.Pixel);

    private bool AreExperimentalFeaturesEnabled => EnabledState.IsEnabled;

    /// <summary>
    /// Resolved from the container on first access, which the constructor triggers when it
    /// subscribes.
    /// </summary>
    private IAiChatExperimentalFeaturesEnabledState EnabledState => enabledState ??= ContainerFactoryBase.Container.Resolve<IAiChatExperimentalFeaturesEnabledState>();

    public AiSidePanelHost(SidePanelBase control, bool canFloat, int dockHeight)
        : base(control, canFloat, dockHeight)
    {
        experimentalFeaturesToolTip = new ToolTip
        {
            AutoPopDelay = 5000,
            InitialDelay = 500,
            ReshowDelay = 100,
        };
        // Repaints when the state changes, including changes made outside this control; Dispose
        // removes the handler.
        EnabledState.EnabledStateChanged += ExperimentalFeaturesEnabledState_Changed;
        // Each view change re-dispatches LocationChanged so listeners get the current IsPreview
        // value.
        viewChanged = Zaldaren.ApplicationDispatcher.Messages.ObserveOnCurrent<MainFormBase.Messages.ViewChanged>()
                         .Subscribe(_ =>
                         {
                             DispatchLocationChangedMessage();
                         });
        Invalidate();
    }

    protected override void InitializeFloatingWindow(FloatingWindow window)
    {
        window.CustomIcon = SR.GetSharedImage(SharedImages.Icon16CoreAi);
        window.MaximumSize = new Size(MaxFloatingWidth, int.MaxValue);
        // Keeps the existing minimum width and raises only the minimum height.
        window.MinimumSize = window.MinimumSize with { Height = MinFloatingHeight };
    }

    protected override void OnPaint(PaintEventArgs e)
    {
        base.OnPaint(e);

        if (PreviewMode)
        {
            var icon = SR.GetSharedImage(SharedImages.Icon16CoreAi);
            // Draws the icon scaled into a 14x14 box at x=10, vertically centred on the title.
            e.Graphics.DrawImage(icon,
                                    new RectangleF(10, GetTitleBounds().Center().Y - (14 / 2f), 14, 14),
                                    new RectangleF(PointF.Empty, icon.Size),
                                    GraphicsUnit.Pixel);
        }

        // The link needs the subscription feature, and the switch also needs the
        // experimental-features feature; neither is drawn in Preview view.
        if (Features.AiAssistantSubscription.IsAvailable())
        {
            if (Features.AiChatExperimentalFeatures.IsAvailable() && !IsPreview)
            {
                PaintExperimentalFeaturesToggle(e);
            }
            if (!IsPreview)
            {
                PaintInfoButton(e.Graphics, InfoButtonRectangle);
            }
        }
    }

    protected override void DrawHeaderText(PaintEventArgs e)
    {
        // Docked panels outside PreviewMode draw no header text.
        if (isFloating || PreviewMode)
            base.DrawHeaderText(e);
    }

    protected override Rectangle GetTitleBounds()
    {
        var bounds = base.GetTitleBounds();
        // Moves the title right, which also moves the badge, since CalloutBadgeRectangle starts
        // from these bounds.
        if (PreviewMode)
            bounds.X += 12;
        return bounds;
    }

    protected override void OnMouseMove(MouseEventArgs e)
    {
        base.OnMouseMove(e);
        // Without the subscription feature none of the header controls exist, so only base
        // handling runs.
        if (!Features.AiAssistantSubscription.IsAvailable())
        {
            return;
        }
        // Reading ToggleBackgroundRectangle recomputes trimExperimentalFeaturesText before the
        // checks below use it. The empty rectangles returned for hidden controls match no point.
        var toggleBackground = ToggleBackgroundRectangle;
        var toggleText = ToggleTextRectangle;
        bool onInfo = InfoButtonRectangle.Contains(e.Location);
        bool onToggle = !toggleBackground.IsEmpty && toggleBackground.Contains(e.Location);
        bool onToggleText = !toggleText.IsEmpty && toggleText.Contains(e.Location);

        // Over a clickable area the hand cursor shows and the label tooltip is cleared.
        if (onInfo || onToggle)
        {
            Cursor = Cursors.Hand;
            experimentalFeaturesToolTip.SetToolTip(this, string.Empty);
        }
        else if (onToggleText && trimExperimentalFeaturesText)
        {
            Cursor = Cursors.Default;
            SetToolTipIfNeeded(ExperimentalFeaturesText);
        }
        else
        {
            if (Cursor == Cursors.Hand)
                Cursor = Cursors.Default;
            ClearToolTip();
        }
    }

    protected override void OnMouseDown(MouseEventArgs e)
    {
        // Clicks on the link or switch release capture and return before base.OnMouseDown, so base
        // handling never sees them.
        if (Features.AiAssistantSubscription.IsAvailable() && e.Button == MouseButtons.Left)
        {
            var infoRect = InfoButtonRectangle;
            if (!infoRect.IsEmpty && infoRect.Contains(e.Location))
            {
                HandleInfoButtonClick();
                Capture = false;
                return;
            }
            var toggleRect = ToggleBackgroundRectangle;
            if (!toggleRect.IsEmpty && toggleRect.Contains(e.Location))
            {
                // Flips the state and repaints at once so the knob moves.
                EnabledState.ToggleState();
                Invalidate();
                Capture = false;
                return;
            }
        }
        base.OnMouseDown(e);
    }

    protected override void OnDoubleClick(EventArgs e)
    {
        // Double-clicks on the switch are swallowed and don't reach base.OnDoubleClick; the
        // rectangle is empty whenever the switch is hidden.
        var toggleRect = ToggleBackgroundRectangle;
        if (!toggleRect.IsEmpty && toggleRect.Contains(PointToClient(MousePosition)))
        {
            Capture = false;
            return;
        }

        base.OnDoubleClick(e);
    }

    protected override void DispatchLocationChangedMessage()
    {
        Zaldaren.ApplicationDispatcher.Messages.Dispatch(new Zaldaren.Windows.Forms.SidePanelHostMessages.LocationChanged()
        {
            IsDocked = !isFloating,
            IsPreview = IsPreview
        });
    }

    #region Experimental features toggle

    /// <summary>
    /// Builds the switch-plus-label box at x=8, 4 px above the close button's top, and updates
    /// trimExperimentalFeaturesText.
    /// </summary>
    private Rectangle ExperimentalFeaturesRectangle
    {
        get
        {
            if (!Features.AiChatExperimentalFeatures.IsAvailable())
            {
                return default;
            }
            using var labelFont = InfoLabelFont;
            var textSize = TextRenderer.MeasureText(ExperimentalFeaturesText, labelFont);
            // Example: a label 150 wide gives toggleWidth 34+4+150+4+16=208 and center 224. The
            // link at 80 plus 8 and the close button at 24 plus 20 give requiredWidth 356, so a
            // 340 px client trims the label.
            var toggleWidth = ToggleWidth + ToggleItemSpacing + textSize.Width + ToggleItemSpacing + InfoIconSize;
            var center = toggleWidth + InfoIconSize;
            var buttonWidth = TextRenderer.MeasureText(InfoButtonText, labelFont).Width + InfoTextMarginRight;
            var closeBtnRect = this.CloseButtonRectangle;
            var closeBtnWidth = closeBtnRect.Size.Width + 20;
            var requiredWidth = center + buttonWidth + closeBtnWidth;

            trimExperimentalFeaturesText = requiredWidth > ClientRectangle.Width;

            return new Rectangle(ToggleMargin, closeBtnRect.Top - ToggleItemSpacing, toggleWidth, InfoIconSize);
        }
    }

    private Rectangle ToggleBackgroundRectangle
    {
        get
        {
            if (!Features.AiChatExperimentalFeatures.IsAvailable() || IsPreview)
                return default;
            // Same origin as the label box, cut down to the 34x16 track.
            var rect = ExperimentalFeaturesRectangle;
            rect.Width = ToggleWidth;
            rect.Height = ToggleHeight;
            return rect;
        }
    }

    private Rectangle ToggleKnobRectangle
    {
        get
        {
            var toggleRect = ToggleBackgroundRectangle;
            // On puts the knob against the track's right end; off puts it against the left end.
            var knobX = AreExperimentalFeaturesEnabled ? toggleRect.Right - ToggleKnobSize : toggleRect.X;
            var knobY = toggleRect.Y - 1; // Slightly taller than toggle
            return new Rectangle(knobX, knobY, ToggleKnobSize, ToggleKnobSize);
        }
    }

    private Rectangle ToggleTextRectangle
    {
        get
        {
            if (!Features.AiChatExperimentalFeatures.IsAvailable() || IsPreview)
                return default;

            var labelRect = ExperimentalFeaturesRectangle;
            var toggleRect = ToggleBackgroundRectangle;
            // The untrimmed width works out to the measured label width, because subtracting 34, 8
            // and 16 from toggleWidth removes exactly its fixed parts.
            var height = labelRect.Height + ToggleTextMarginY;
            var spacing = 4;
            var x = toggleRect.Right + spacing;
            var width = labelRect.Width - ToggleWidth - ToggleMargin - InfoIconSize;

            // When trimmed, the label stops 8 px before the link. Track right 42 gives x 46, and
            // link left 200 gives width 146; EndEllipsis then shortens the drawn text.
            if (trimExperimentalFeaturesText)
            {
                var btnRect = InfoButtonRectangle;
                width = btnRect.Left - ToggleMargin - x;
            }

            var r = labelRect;
            r.X = x;
            r.Width = width;
            r.Height = height;
            return r;
        }
    }

    private void PaintExperimentalFeaturesToggle(PaintEventArgs e)
    {
        var graphics = e.Graphics;
        var previousSmoothingMode = graphics.SmoothingMode;
        // Anti-aliasing smooths the rounded track and knob. The previous mode is restored so later
        // painting on the shared Graphics is unaffected.
        graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

        // The knob must be painted after the track so it sits on top.
        PaintToggleBackground(graphics);
        PaintToggleKnob(graphics);
        PaintToggleLabelText(graphics);

        graphics.SmoothingMode = previousSmoothingMode;
    }

    private void PaintToggleBackground(Graphics graphics)
    {
        var toggleRect = ToggleBackgroundRectangle;

        using var brush = new SolidBrush(AreExperimentalFeaturesEnabled
            ? MetroTheme.ColorTable.BaseColor
            : MetroTheme.ColorTable.BackgroundLight);
        // Using the track height as the corner diameter makes both ends full semicircles.
        using var path = CreateRoundedRectanglePath(toggleRect, ToggleHeight);
        graphics.FillPath(brush, path);

        // Add a subtle border when disabled to give it shape
        if (!AreExperimentalFeaturesEnabled)
        {
            using var pen = new Pen(MetroTheme.ColorTable.ButtonTextDisabledColor, 1f);
            graphics.DrawPath(pen, path);
        }
    }

    private void PaintToggleKnob(Graphics graphics)
    {
        // Filled white, with an outline in the accent colour when on and in the disabled colour
        // when off.
        var knobRect = ToggleKnobRectangle;

        using var knobBrush = new SolidBrush(Color.White);
        graphics.FillEllipse(knobBrush, knobRect);

        // Add a subtle border to make the knob stand out
        if (AreExperimentalFeaturesEnabled)
        {
            using var pen = new Pen(MetroTheme.ColorTable.BaseColor, 1f);
            graphics.DrawEllipse(pen, knobRect);
        }
        else
        {
            using var pen = new Pen(MetroTheme.ColorTable.ButtonTextDisabledColor, 1f);
            graphics.DrawEllipse(pen, knobRect);
        }
    }

    private void PaintToggleLabelText(Graphics graphics)
    {
        var text = ExperimentalFeaturesText;

        using var labelFont = InfoLabelFont;
        var textRect = ToggleTextRectangle;

        TextRenderer.DrawText(graphics, text, labelFont, textRect, MetroTheme.ColorTable.ForegroundMain, TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
    }

    /// <summary>
    /// Traces four corner arcs clockwise from the top-left and closes the figure; the caller owns
    /// and disposes the returned path.
    /// </summary>
    private static System.Drawing.Drawing2D.GraphicsPath CreateRoundedRectanglePath(Rectangle rect, int diameter)
    {
        var path = new System.Drawing.Drawing2D.GraphicsPath();
        var arc = new Rectangle(rect.Location, new Size(diameter, diameter));

        path.AddArc(arc, 180, 90);
        arc.X = rect.Right - diameter;
        path.AddArc(arc, 270, 90);
        arc.Y = rect.Bottom - diameter;
        path.AddArc(arc, 0, 90);
        arc.X = rect.Left;
        path.AddArc(arc, 90, 90);
        path.CloseFigure();

        return path;
    }

    private void SetToolTipIfNeeded(string text)
    {
        // Only sets text when none is shown, so repeated mouse moves don't reassign the tooltip.
        if (string.IsNullOrEmpty(experimentalFeaturesToolTip.GetToolTip(this)))
        {
            experimentalFeaturesToolTip.SetToolTip(this, text);
        }
    }

    private void ClearToolTip() => experimentalFeaturesToolTip.SetToolTip(this, string.Empty);

    #endregion

    private void HandleInfoButtonClick()
    {
        // Opens the in-product help for AIContentQualityImprovements through a container-resolved
        // service.
        var inProductContent = ContainerFactoryBase.Container.Resolve<Zaldaren.IInProductContent>();
        inProductContent.OpenHelpLink(Zaldaren.InProductContentId.AIContentQualityImprovements, null);
    }

    #region Info link

    private void PaintInfoButton(Graphics graphics, Rectangle rect)
    {
        using var labelFont = InfoLabelFont;
        var previousSmoothingMode = graphics.SmoothingMode;

        // Measure text
        var textWidth = TextRenderer.MeasureText(InfoButtonText, labelFont).Width;
        var fixedLeft = rect.Left;
        var availableWidth = rect.Right - fixedLeft;

        //Only paint out text
        if (availableWidth >= textWidth)
        {
            var textRect = rect with
            {
                X = fixedLeft,
                Width = Math.Min(availableWidth, textWidth),
            };

            TextRenderer.DrawText(graphics, InfoButtonText, labelFont, textRect, MetroTheme.ColorTable.BaseColor, TextFormatFlags.VerticalCenter | TextFormatFlags.NoPrefix | TextFormatFlags.EndEllipsis);
        }

        graphics.SmoothingMode = previousSmoothingMode;
    }

    /// <summary>
    /// Places the link so its right edge sits 8 px left of the close button and its top 4 px above
    /// it: close X 300 and text 80 wide give left 212.
    /// </summary>
    private Rectangle GetInfoButtonRectangle()
    {
        using var labelFont = InfoLabelFont;
        var size = TextRenderer.MeasureText(InfoButtonText, labelFont);
        var width = size.Width;

        var height = size.Height;

        var closeBtnRect = CloseButtonRectangle;
        var inButtonGap = 8;

        var top = closeBtnRect.Top - 4;
        var left = closeBtnRect.X - width - inButtonGap;

        return new Rectangle(left, top, width, height);
    }

    #endregion

    /// <summary>
    /// Repaints so the switch follows state changes raised elsewhere.
    /// </summary>
    private void ExperimentalFeaturesEnabledState_Changed(object sender, EventArgs e) => Invalidate();

    protected override void Dispose(bool disposing)
    {
        // Removing the handler stops the state's event from referencing this disposed control.
        if (disposing)
        {
            viewChanged?.Dispose();
            experimentalFeaturesToolTip?.Dispose();
            if (enabledState is not null)
            {
                enabledState.EnabledStateChanged -= ExperimentalFeaturesEnabledState_Changed;
            }
        }
        base.Dispose(disposing);
    }
}
