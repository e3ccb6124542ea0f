namespace Zaldaren.Windows.Forms.Ribbon;

using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Zaldaren;
using Zaldaren.Drawing;
using Zaldaren.Model;
using Zaldaren.Ribbon;
using Zaldaren.Ribbon.Controls;
using Zaldaren.Ribbon.Items;
using Zaldaren.Ribbon.Rendering;
using Zaldaren.Ribbon.ToolTips;

/// <summary>
/// A template <see cref="Button"/> implementation for <see cref="CustomRibbon"/>. This class is compatible with <see cref="ICommand"/>s.
/// </summary>
public class RibbonButton : RibbonButtonBase, ICommandControl
{
    private ICommand? command;
    private ICallout? subscribedCallout;


    /// <summary>
    /// Sets or gets the command attached to this button.
    /// </summary>
    [Browsable(false)]
    public ICommand? Command
    {
        get
        {
            return this.command;
        }
        set
        {
            // Assigning a new command moves the Updated handler and immediately applies the
            // command's state; assigning the same one does nothing.
            if (this.command != value)
            {
                if (this.command != null)
                {
                    this.command.Updated -= this.command_Updated;
                }

                this.command = value;

                if (this.command != null)
                {
                    this.command.Updated += this.command_Updated;
                    this.command_Updated(this.command, new CommandEventArgs(this.command));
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

            // Reading the tooltip creates an empty one whenever the command has tooltip text, so
            // ToolTip can return non-null even when none was set.
            if (returnValue == null && this.command != null && !string.IsNullOrEmpty(this.command.GetTooltip(this)))
            {
                returnValue = new SuperToolTip(string.Empty);
                base.ToolTip = returnValue;
            }

            if (returnValue != null && this.command != null && !string.IsNullOrEmpty(this.command.GetTooltip(this)))
            {
                var commandTooltip = this.command.GetTooltip(this);

                // At most two parts: "Open|Opens a file|x" gives feature name "Open" and
                // description "Opens a file|x"; without '|' the description is empty.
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

                returnValue.ShowHelp = this.command.ShowF1;
            }

            return returnValue;
        }

        set
        {
            base.ToolTip = value;
        }
    }

    /// <summary>
    /// Updated.
    /// </summary>
    /// <param name="value">The value.</param>
    /// <exception cref="System.ArgumentNullException"></exception>
    protected virtual void Update(ICommand value)
    {
        if (value == null)
        {
            throw new ArgumentNullException("value");
        }

        var image = value.Image;

        // The image is cleared before the new one is assigned, and only when the reference
        // differs.
        if (this.Image != image)
        {
            this.Image = null;
            this.Image = image;
        }

        this.Enabled = value.Enabled;
        this.Visible = value.Visible;
        this.Text = value.Text;
        this.AccessibleName = value.AccessibleName;
        this.Checked = value.Checked;

        // An empty quick access key from the command never clears one already set.
        string? quickAccessKey = value.QuickAccessKey;
        if (!string.IsNullOrEmpty(quickAccessKey))
        {
            this.QuickAccessKey = quickAccessKey;
        }
    }

    /// <summary>
    /// Raised after the widget has been added to a <see cref="SandRibbonControlBase"/> control and
    /// the control has been set.
    /// </summary>
    /// <param name="hostControl">The host control the widget has been added to; null if the widget has been removed.</param>
    protected override void OnAddedToHost(SandRibbonControlBase hostControl)
    {
        base.OnAddedToHost(hostControl);
        // A command callout is shown once the button is hosted; if the callout has no anchor, this
        // button becomes it.
        var callout = this.Command?.Callout;
        if (callout != null && this.HostControl != null)
        {
            this.subscribedCallout = callout;
            if (callout.BaseLocationComponent == null)
            {
                callout.BaseLocationComponent = new CalloutBaseLocationWidget(this);
            }

            // Activating the button or its dropdown closes the callout.
            this.BeforeButtonActivated += callout.DismissCalloutWindow;
            this.DropdownActivated += callout.DismissCalloutWindow;

            callout.ShowCalloutWindow();
        }
    }

    /// <inheritdoc />
    protected override void OnRemovedFromHost(SandRibbonControlBase hostControl)
    {
        base.OnRemovedFromHost(hostControl);
        var callout = this.subscribedCallout;
        if (callout == null)
        {
            return;
        }

        this.BeforeButtonActivated -= callout.DismissCalloutWindow;
        this.DropdownActivated -= callout.DismissCalloutWindow;

        // Clears the anchor only if it is a CalloutBaseLocationWidget, leaving any other anchor in
        // place.
        if (callout.BaseLocationComponent is CalloutBaseLocationWidget)
        {
            callout.BaseLocationComponent = null;
        }

        this.subscribedCallout = null;
    }

    private void command_Updated(object? sender, CommandEventArgs e)
    {
        this.Update(e.Command);
    }

    private const int BadgeFontSize = 8;
    private const int BadgeInset = 1;

    private void PaintBadge(Graphics graphics, Rectangle imageBounds, FeatureBadgeType badgeType)
    {
        var size = FeatureBadge.SizeForFontSize(graphics, BadgeFontSize, badgeType);
        // Centers the badge on the image's top-right corner, clamped 1 pixel inside the button; a
        // 20x10 badge on an image ending at x=40, top y=5 ends at x=50 and starts at y=0, before
        // the clamp.
        var right = Math.Min(imageBounds.Right + size.Width / 2, this.Bounds.Right - BadgeInset);
        var top = Math.Max(imageBounds.Top - size.Height / 2, this.Bounds.Top + BadgeInset);
        var x = right - size.Width;

        FeatureBadge.PaintAtFontSize(graphics, new Point(x, top), BadgeFontSize, badgeType);
    }

    /// <inheritdoc />
    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);
        if (disposing)
        {
            var callout = this.subscribedCallout;
            if (callout != null)
            {
                this.BeforeButtonActivated -= callout.DismissCalloutWindow;
                this.DropdownActivated -= callout.DismissCalloutWindow;
                this.subscribedCallout = null;
            }
        }

        // Runs even when finalizing, detaching the command's Updated handler.
        this.Command = null;
    }

    /// <summary>
    /// Called to get the current draw image.
    /// </summary>
    /// <param name="drawState">The draw state.</param>
    /// <returns>The image to draw.</returns>
    protected virtual Image? GetImage(DrawState drawState)
    {
        return this.Image;
    }

    /// <inheritdoc />
    protected override Size MeasureContent()
    {
        var returnValue = base.MeasureContent();

        //If no measurement was created, default to the image width
        if (returnValue.IsEmpty)
        {
            var image = this.Image;

            if (image != null)
            {
                returnValue.Width = image.Width;
            }
        }

        // Height is fixed at 32 when text overlays the content and 16 otherwise, whatever the
        // image size.
        returnValue.Height = this.TextContentRelation == TextContentRelation.Overlay ? 32 : 16;

        return returnValue;
    }

    /// <inheritdoc />
    protected override Size MeasureCore(RenderingContext context)
    {
        var result = base.MeasureCore(context);

        if (this.BadgeTypeToDraw is { } badgeType && this.Image is { } image)
        {
            var badgeWidth = FeatureBadge.SizeForFontSize(context.Graphics, BadgeFontSize, badgeType).Width;
            // Makes room for an image plus a full badge and insets; a 32-wide image with a 14-wide
            // badge needs at least 48.
            result.Width = Math.Max(result.Width, image.Width + badgeWidth + 2 * BadgeInset);
        }

        return result;
    }

    /// <inheritdoc />
    protected override int ContentTextPadding => 3;

    /// <summary>
    /// A badge is drawn only in Overlay layout and only for a command badge type other than None.
    /// </summary>
    private FeatureBadgeType? BadgeTypeToDraw =>
        this.TextContentRelation == TextContentRelation.Overlay
        && this.command?.BadgeType is { } badgeType
        && badgeType != FeatureBadgeType.None
            ? badgeType
            : (FeatureBadgeType?)null;

    /// <inheritdoc />
    protected override void DrawContent(RenderingContext context, DrawState state)
    {
        var image = this.GetImage(state);

        if (image != null)
        {
            // The image rectangle is fitted to the content bounds' width, and the badge is placed
            // from that same rectangle.
            var contentSizedImageBounds = DrawingHelper.GrowRectangleToFitWidth((RectangleF)this.ContentBounds, new RectangleF(0f, 0f, image.Width, image.Height));

            context.Renderer.DrawImage(context, Rectangle.Round(contentSizedImageBounds), image, state);

            if (this.BadgeTypeToDraw is { } badgeType)
            {
                this.PaintBadge(context.Graphics, Rectangle.Round(contentSizedImageBounds), badgeType);
            }
        }
        else
        {
            base.DrawContent(context, state);
        }
    }

    /// <summary>
    /// Draws the text.
    /// </summary>
    /// <param name="context">Drawing context.</param>
    /// <param name="bounds">The bounds in which to draw the text.</param>
    /// <param name="text">The text to draw.</param>
    /// <param name="font">The font to draw the text with.</param>
    /// <param name="textFormat">The formatting information that should be used to draw the text.</param>
    /// <param name="state">The state to draw the text in.</param>
    /// <param name="color">The color of the text.</param>
    protected override void DrawText(RenderingContext context, Rectangle bounds,
                                     string text, Font font,
                                     TextFormattingInformation textFormat, DrawState state,
                                     Color color)
    {
        // In Overlay layout the text is top-aligned inside a 40-pixel-high box widened by 4 pixels
        // on each side, with its format flags cleared.
        if (this.TextContentRelation == TextContentRelation.Overlay)
        {
            // Move the text to the bottom of the button
            textFormat.StringFormat.LineAlignment = StringAlignment.Near;
            textFormat.StringFormat.FormatFlags = 0;

            // Enlarge the bounds slightly so that the text doesn't get cut off
            bounds.Height = 40;
            bounds.Inflate(4, 0);
        }

        base.DrawText(context, bounds, text, font, textFormat, state, color);
    }

    #region IRibbonButton Members

    /// <summary>
    /// Occurs when the double click event occurs.
    /// </summary>
    public event EventHandler? DoubleClick;

    /// <inheritdoc/>
    protected internal override void OnMouseDoubleClick(MouseEventArgs e)
    {
        base.OnMouseDoubleClick(e);

        if (this.DoubleClick != null)
        {
            this.DoubleClick(this, EventArgs.Empty);
        }
    }

    /// <summary>
    /// Occurs when the MouseUp event occurs.
    /// </summary>
    public event MouseEventHandler? MouseUp;

    /// <inheritdoc />
    protected internal override void OnMouseUp(MouseEventArgs e)
    {
        base.OnMouseUp(e);

        if (this.MouseUp != null)
        {
            this.MouseUp(this, e);
        }
    }

    /// <summary>
    /// Occurs when the MouseDown event occurs.
    /// </summary>
    public event MouseEventHandler? MouseDown;

    /// <inheritdoc />
    protected internal override void OnMouseDown(MouseEventArgs e)
    {
        try
        {
            // Errors from mouse-down and its handlers are reported in the background instead of
            // thrown, except NotImplementedException.
            base.OnMouseDown(e);
            if (this.MouseDown != null)
            {
                this.MouseDown(this, e);
            }
        }
        catch (NotImplementedException)
        {
            throw;
        }
        catch (Exception ex)
        {
            Instances.ErrorReporter.HandleForegroundExceptionAsync(ex).Forget();
        }
    }

    /// <summary>
    /// Executes the command.
    /// </summary>
    protected virtual void ExecuteCommand()
    {
        if (this.Command != null)
        {
            this.Command.Execute(this);
        }
    }

    /// <summary>
    /// Occurs when the button is activated.
    /// </summary>
    public event EventHandler? BeforeButtonActivated;

    /// <inheritdoc/>
    protected override bool OnActivate(ActivateEventArgs e)
    {
        // Listeners, such as callout dismissal, run before the command executes.
        this.BeforeButtonActivated?.Invoke(this, EventArgs.Empty);

        this.ExecuteCommand();

        return base.OnActivate(e);
    }

    private CustomRibbon? Ribbon
    {
        get
        {
            return (this.HostControl as RibbonTab)?.Ribbon as CustomRibbon;
        }
    }

    /// <summary>
    /// Occurs when the dropdown is activated.
    /// </summary>
    public event EventHandler? DropdownActivated;

    /// <inheritdoc />
    protected override WidgetBase OnActivateDropdown(bool keyboard)
    {
        // A keyboard-opened dropdown tells its popup first, so the popup can handle keyboard
        // activation.
        if (keyboard && this.PopupWidget is RibbonPopup popup)
        {
            popup.OnActivatePopup(true);
        }

        this.DropdownActivated?.Invoke(this, EventArgs.Empty);

        try
        {
            return base.OnActivateDropdown(keyboard);
        }
        catch (NotImplementedException)
        {
            throw;
        }
        catch
        {
            //We just always want to fail gracefully, otherwise people using this control want to put try/catch all over their button drop down calls
            var ribbon = this.Ribbon;

            if (ribbon != null)
            {
                ribbon.HideAllPopups();
            }
            else
            {
                this.PopupWidget?.HidePopup();
            }

            return null;
        }
    }

    /// <summary>
    /// Gets or Sets the current IRibbonPopup attached to this button.
    /// </summary>
    public IRibbonPopup? Popup
    {
        get
        {
            return this.PopupWidget as IRibbonPopup;
        }

        set
        {
            // A popup that is not a Menuing.Popup is stored as null.
            this.PopupWidget = value as Zaldaren.Ribbon.Items.Menuing.Popup;
        }
    }

    #endregion

    /// <summary>
    /// Initializes a new instance of the <see cref="RibbonButton"/> class.
    /// </summary>
    /// <param name="text">The text.</param>
    public RibbonButton(string text)
        : base(text)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="RibbonButton"/> class.
    /// </summary>
    public RibbonButton()
    {
    }
}
