/*
 * Renders a Metro-styled accept button driven by an IAcceptButton model, which supplies the text,
 * enabled state, fill colors for each state, padlock visibility and the click action. The
 * constructor subscribes to the model's Updated event and copies DisplayText and Enabled onto the
 * control, switching to the UI thread when needed. When the padlock is shown, GetTextDrawBounds
 * centres the text and the padlock as one group, and GetPadlockRect places the icon just left of
 * that area. Both paint overrides use the same bounds, so changing one measurement moves both the
 * text and the icon.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Windows.Forms;
using Zaldaren.ContentLibrary.ViewModel;
using Zaldaren.Drawing;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Metro;

namespace Zaldaren.ContentLibrary.View.Internal;

internal sealed class AcceptButton : MetroButton
{
    private readonly IAcceptButton acceptButton;
    private IContainer components;

    public AcceptButton(IAcceptButton acceptButton)
    {
        this.acceptButton = acceptButton;

        InitializeComponent();

        ForeColor = acceptButton.ForeColor;
        // Declared before it is assigned so the lambda can pass itself to Invoke, and so the
        // Disposed handler can unsubscribe this same delegate instance.
        EventHandler previewButtonUpdatedEventHandler = null;
        previewButtonUpdatedEventHandler = new EventHandler((sender, args) =>
        {
            // Updated may fire on a worker thread or after the control is gone. Invoke re-runs
            // this handler on the UI thread, and an ObjectDisposedException from a disposed
            // control is ignored.
            try
            {
                if (InvokeRequired)
                {
                    Invoke(previewButtonUpdatedEventHandler);
                    return;
                }
                UpdateProperties();
            }
            catch (ObjectDisposedException)
            {
            }
        });
        acceptButton.Updated += previewButtonUpdatedEventHandler;
        Disposed += delegate { acceptButton.Updated -= previewButtonUpdatedEventHandler; };

        UpdateProperties();
    }

    /// <summary>
    /// Priority is disabled first, then pressed, then not hovered (normal). The hover color appears
    /// only when the button is enabled, unpressed and under the mouse.
    /// </summary>
    protected override Color FillColor
    {
        get
        {
            if (!Enabled)
                return acceptButton.DisabledFillColor;
            if (Down || MouseIsPressed)
                return acceptButton.DownFillColor;
            if (!MouseIsOver)
                return acceptButton.NormalFillColor;
            return acceptButton.HoverFillColor;
        }
    }

    private Size PadlockSize => new Size(Font.Height + 1, Font.Height + 1);

    protected override void PaintImage(Graphics graphics, Rectangle bounds)
    {
        if (!acceptButton.IsPadlockVisible)
            return;
        Indicator.PaintPadlock(graphics,GetPadlockRect(bounds), ForeColor);
    }


    /// <summary>
    /// In padlock mode the text is drawn uppercase in the current UI culture, inside the shifted
    /// bounds rather than the base layout.
    /// </summary>
    protected override void PaintText(Graphics graphics, Rectangle bounds)
    {
        if (!acceptButton.IsPadlockVisible)
        {
            base.PaintText(graphics, bounds);
            return;
        }
        
        MetroRenderer.DrawText(graphics,
            Text.ToUpper(CultureInfo.CurrentUICulture),
            Font,
            Rectangle.Round(GetTextDrawBounds(bounds)),
            ForeColor,
            CreateTextFormatFlags());
    }

    protected override void OnTextChanged(EventArgs e)
    {
        base.OnTextChanged(e);

        // Repaints at once because the text width moves both the text and the padlock.
        Refresh();
    }
    
    protected override void OnClick(EventArgs e)
    {
        base.OnClick(e);

        acceptButton.Execute();
    }

    private RectangleF GetPadlockRect(Rectangle bounds)
    {
        var textBounds = Rectangle.Round(GetTextDrawBounds(bounds));
        return new RectangleF(
            textBounds.X - PadlockSize.Width,
            textBounds.Y + textBounds.Height / 2 - PadlockSize.Height / 2f,
            PadlockSize.Width, 
            PadlockSize.Height);
    }

    /// <summary>
    /// Shifts the centred text right by half the padlock width so the text and padlock are centred
    /// together, trims any overflow past the right edge, then widens the area by 15 (7.5 per side)
    /// at the full button height. Example: bounds 0,0,100,30, text 40 wide and Font.Height 12 give
    /// a padlock 13 wide and X = 30 + 6.5 = 36.5. The result has X 29 and width 55, so the padlock
    /// then spans X 16 to 29.
    /// </summary>
    private RectangleF GetTextDrawBounds(Rectangle bounds)
    {
        const int extraWidth = 15;
        var textSize = TextRenderer.MeasureText(Text, Font);
        var padlockWidth = PadlockSize.Width / 2f;
        var drawBounds = new RectangleF(
            bounds.X + (bounds.Width - textSize.Width) / 2 + padlockWidth,
            bounds.Y + (bounds.Height - textSize.Height) / 2,
            textSize.Width,
            textSize.Height);
        
        if (drawBounds.Right > bounds.Right)
            drawBounds.Width -= drawBounds.Right - bounds.Right;

        return new RectangleF(drawBounds.X - extraWidth / 2f, bounds.Y, drawBounds.Width + extraWidth, bounds.Height);
    }
    
    private void UpdateProperties()
    {
        Text = acceptButton.DisplayText;
        Enabled = acceptButton.Enabled;
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null)) components.Dispose();
        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        components = new Container();
    }
}
