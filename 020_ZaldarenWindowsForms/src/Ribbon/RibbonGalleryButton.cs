namespace Zaldaren.Windows.Forms.Ribbon;

using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Zaldaren;
using Zaldaren.Ribbon;
using Zaldaren.Ribbon.Items;
using Zaldaren.Ribbon.Items.Containers;
using Zaldaren.Ribbon.Rendering;
using Zaldaren.Ribbon.ToolTips;

/// <summary>
/// A <see cref="GalleryButton"/> implemented for <see cref="SandRibbon"/>. This class is compatible with <see cref="ICommand"/> objects.
/// </summary>
public class RibbonGalleryButton : GalleryButton, ICommandControl
{
    /// <summary>
    /// Gets or sets the command.
    /// </summary>
    /// <value>The command.</value>
    [Browsable(false)]
    public ICommand? Command
    {
        // Changing the command moves the Updated subscription across and copies the new command's
        // state at once; setting the same command does nothing.
        get
        {
            return this._command;
        }
        set
        {
            if (this._command != value)
            {
                if (this._command != null)
                {
                    this._command.Updated -= this.command_Updated;
                }

                this._command = value;

                if (this._command != null)
                {
                    this._command.Updated += this.command_Updated;

                    this.command_Updated(this._command, new CommandEventArgs(this._command));
                }
            }
        }
    }

    /// <summary>
    /// Gets or sets the tool tip.
    /// </summary>
    /// <value>The tool tip.</value>
    public override SuperToolTip? ToolTip
    {
        get
        {
            var returnValue = base.ToolTip;

            // Same tooltip rule as RibbonButton: text before the first '|' is the feature name,
            // the rest the description, and the tooltip is rebuilt on every read.
            if (returnValue == null && this._command != null && !string.IsNullOrEmpty(this._command.GetTooltip(this)))
            {
                returnValue = new SuperToolTip(string.Empty);
                base.ToolTip = returnValue;
            }

            if (returnValue != null && this._command != null && !string.IsNullOrEmpty(this._command.GetTooltip(this)))
            {
                var commandTooltip = this._command.GetTooltip(this);

                var split = commandTooltip.Split(new[] { '|' }, 2);

                if (split.Length > 1)
                {
                    returnValue.FeatureName = SuperToolTipHelper.IndentFeatureName(split[0]);
                    returnValue.Description = split[1];
                }
                else
                {
                    returnValue.FeatureName = SuperToolTipHelper.IndentFeatureName(commandTooltip);
                    returnValue.Description = string.Empty;
                }

                returnValue.ShowHelp = this._command.ShowF1;
            }

            return returnValue;
        }

        set
        {
            base.ToolTip = value;
        }
    }

    /// <summary>
    /// Updates this button based on the specified command.
    /// </summary>
    /// <param name="command">The command.</param>
    /// <exception cref="System.ArgumentNullException"></exception>
    protected virtual void Update(ICommand command)
    {
        // Unlike RibbonButton, this does not copy the accessible name or the quick access key.
        if (command == null)
        {
            throw new ArgumentNullException("command");
        }

        var image = command.Image;

        // Clears the image before assigning the new one so the base sees a change even if it
        // compares against a cached value.
        if (this.Image != image)
        {
            this.Image = null;
            this.Image = image;
        }

        this.Enabled = command.Enabled;
        this.Visible = command.Visible;
        this.Text = command.Text;
        this.Checked = command.Checked;
    }

    /// <summary>
    /// Nulls the image.
    /// </summary>
    protected virtual void NullImage()
    {
        this.Image = null;
    }

    private void command_Updated(object? sender, CommandEventArgs e)
    {
        this.Update(e.Command);
    }

    /// <inheritdoc />
    protected override void Dispose(bool disposing)
    {
        // Dropping the command unsubscribes from Updated, so a command that outlives this button
        // no longer holds it or calls it back.
        if (disposing)
        {
            //Set this to null because of Command extends IDisposable pattern
            this.Command = null;

            this.NullImage();
        }

        base.Dispose(disposing);
    }

    /// <summary>
    /// Returns an accessible object
    /// </summary>
    /// <returns>An accessible object</returns>
    protected override AccessibleObject CreateAccessibilityInstance()
    {
        return new RibbonGalleryButtonAccessibility(this);
    }

    private bool current;

    /// <summary>
    /// Gets or sets a value indicating whether is current.
    /// </summary>
    /// <value><c>true</c> if is current; otherwise, <c>false</c>.</value>
    public bool Current
    {
        get { return this.current; }
        set
        {
            // Only setting true scrolls; clearing leaves the scroll position as it is.
            this.current = value;
            if (this.current)
            {
                this.ScrollIntoView();
            }
        }
    }

    /// <summary>
    /// Scrolls into view.
    /// </summary>
    public void ScrollIntoView()
    {
        // With a live handle the scroll is posted to the message queue, so it runs after the
        // current popup layout; without one it runs at once.
        if (this.HostControl != null && this.HostControl.IsHandleCreated)
        {
            //We have to begininvoke this so that the popup isn't screwed up.
            this.HostControl.BeginInvoke(new EventHandler(this.EnsureVisible), this, EventArgs.Empty);
        }
        else
        {
            this.EnsureVisible(this, EventArgs.Empty);
        }
    }

    private void EnsureVisible(object sender, EventArgs e)
    {
        var helper = this.ParentItem;
        helper?.EnsureChildVisible(this);
    }

    /// <summary>
    /// Sets the hot.
    /// </summary>
    /// <param name="hot">if set to <c>true</c> [hot].</param>
    public void SetHot(bool hot)
    {
        if (this.Hot != hot)
        {
            // Writes the field and raises the change only when the state differs, so live preview
            // is not restarted on repeated calls.
            this.hot = hot;
            this.OnHotChanged(HotStateChangeType.Hot);
        }
    }

    /// <summary>
    /// Gets a value indicating whether live preview is supported.
    /// </summary>
    protected virtual bool SupportsLivePreview => false;

    /// <inheritdoc />
    protected override void OnHotChanged(HotStateChangeType changeType)
    {
        // Any failure in hot tracking or live preview is swallowed and only triggers a redraw.
        try
        {
            base.OnHotChanged(changeType);

            if (this.ParentItem is RibbonGallery parent)
            {
                parent.SetHotItem(this);
            }

            var service = LivePreviewContext.LivePreviewService;

            if (service != null)
            {
                if (this.Hot)
                {
                    if (LivePreviewContext.LivePreviewService != null && this.SupportsLivePreview)
                    {
                        // Previews only when this is not the current item, or when a preview is
                        // already running.
                        if (!this.Current || service.LivePreviewing)
                        {
                            changeType = HotStateChangeType.None;

                            // If the mouse is outside the bounds (for example, hot set from the
                            // keyboard), changeType stays Hot and ShowLivePreview gets false,
                            // otherwise true.
                            if (!this.Bounds.Contains(this.HostControl.PointToClient(Control.MousePosition)))
                            {
                                changeType = HotStateChangeType.Hot;
                            }


                            service.ShowLivePreview(this, changeType == HotStateChangeType.None);
                        }
                    }
                }
                else
                {
                    // Losing hot state hides the preview whenever a service exists, even if
                    // SupportsLivePreview is false.
                    service.HideLivePreview(this);
                }
            }
        }
        catch
        {
            this.InvalidateDrawing();
        }
    }

    /// <summary>
    /// Draws the current highlight.
    /// </summary>
    /// <param name="context">The context.</param>
    protected virtual void DrawCurrentHighlight(RenderingContext context)
    {
        // The current item gets a fixed 0.6 highlight and push opacity on top of the normal
        // background.
        this.DrawHighlight(context, this.Bounds, 0.6, 0.6);
    }

    /// <inheritdoc />
    protected override void DrawBackground(RenderingContext context)
    {
        // Drawing errors are ignored so that an unplaced item does not break painting of the
        // gallery.
        try
        {
            base.DrawBackground(context);

            if (this.Current)
            {
                this.DrawCurrentHighlight(context);
            }
        }
        catch
        {
            //Nothing, just has no positions
        }
    }

    /// <inheritdoc />
    protected override void DrawForeground(RenderingContext context)
    {
        try
        {
            base.DrawForeground(context);
        }
        catch
        {
            //Nothing, just has no positions
        }
    }

    /// <summary>
    /// Draws the content of the widget.
    /// </summary>
    /// <param name="context">The context.</param>
    /// <param name="state">The draw state of the widget.</param>
    /// <param name="bounds">The image bounds.</param>
    public virtual void DrawContent(RenderingContext context, DrawState state, Rectangle bounds)
    {
        this.DrawContent(context, state);
    }

    private void InitializeComponent()
    {
        this.TextContentRelation = TextContentRelation.Overlay;
    }

    /// <inheritdoc />
    protected override Size MeasureContent()
    {
        // Every gallery button reports a fixed 100x76 content size.
        return new Size(100, 76);
    }

    /// <inheritdoc />
    protected override bool OnActivate(ActivateEventArgs e)
    {
        // Any live preview is cancelled before the command runs, so the command acts on the
        // unpreviewed state.
        if (LivePreviewContext.LivePreviewService != null)
        {
            LivePreviewContext.LivePreviewService.CancelLivePreview();
        }

        if (this.Command != null)
        {
            this.Command.Execute(this);
        }

        // OnSelected runs only if the base activation returns true.
        return base.OnActivate(e) && this.OnSelected(e);
    }

    /// <summary>
    /// Called when [activate].
    /// </summary>
    protected virtual bool OnSelected(ActivateEventArgs e) => true;

    /// <inheritdoc />
    protected internal override void OnAnimationTick(AnimationContext context, double progress)
    {
        // Only the first and last animation frames are passed on, so state changes snap with no
        // intermediate frames.
        if (progress == 0 || progress == 1)
        {
            base.OnAnimationTick(context, progress);
        }
    }

    /// <inheritdoc />
    protected internal override void OnMouseDown(MouseEventArgs e)
    {
        // NotImplementedException still propagates; every other failure in mouse-down is
        // swallowed.
        try
        {
            base.OnMouseDown(e);
        }
        catch (NotImplementedException)
        {
            throw;
        }
        catch
        {
            //Nothing - you have caused all sorts of weirdness
        }
    }

    /// <inheritdoc />
    protected internal override void OnMouseUp(MouseEventArgs e)
    {
        if (this.Pushed && e.Button == MouseButtons.Left)
        {
            // Pushed is cleared on any left release, but activation happens only when the release
            // is inside the bounds.
            this.pushed = false;
            if (this.Bounds.Contains(e.X, e.Y))
            {
                this.PerformActivate();
            }
        }

        if (e.Button == MouseButtons.Right)
        {
            // Context menus show only inside a provider parent and never while hosted directly on
            // a RibbonTab.
            if (this.ParentItem is IRibbonContextPopupProvider provider && !(this.HostControl is RibbonTab))
            {
                var popup = provider.ContextPopup;

                if (popup != null)
                {
                    var offset = System.Drawing.Point.Empty;

                    if (this.ParentItem is Gallery gallery)
                    {
                        offset = gallery.ViewportOffset;
                    }

                    // The point is shifted back by the gallery viewport offset; at offset (0, 40),
                    // a click at (10, 50) opens the menu at (10, 10).
                    var point = new System.Drawing.Point(e.X - offset.X, e.Y - offset.Y);

                    popup.ShowParentedToWidget(this, point, false);
                }
            }
        }
    }

    private ICommand? _command;

    /// <summary>
    /// Initializes a new instance of the <see cref="RibbonGalleryButton"/> class.
    /// </summary>
    /// <param name="command">The command.</param>
    public RibbonGalleryButton(ICommand command)
        : this(string.Empty)
    {
        this.Command = command;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="RibbonGalleryButton"/> class.
    /// </summary>
    /// <param name="text">The text.</param>
    public RibbonGalleryButton(string text)
        : base(text)
    {
        this.InitializeComponent();
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="RibbonGalleryButton"/> class.
    /// </summary>
    public RibbonGalleryButton()
        : this(string.Empty)
    {
        this.Font = Metro.MetroTheme.DefaultFont;
    }
}
