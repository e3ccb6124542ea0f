/*
 * Builds a ribbon popup menu with one custom-drawn item per placeholder type and relays the chosen
 * type through an event. Each PlaceholderMenuItem keeps a reference to the popup that created it.
 * When the item is activated, it calls NotifyPlaceholderSelected on that popup, which raises
 * PlaceholderSelected with the item's type. The popup owns the menu and disposes it with itself.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using Zaldaren.Design.Shapes;
using Zaldaren.Drawing;
using Zaldaren.Enums;
using Zaldaren.Resources;
using Zaldaren.Ribbon;
using Zaldaren.Ribbon.Items.Menuing;
using Zaldaren.Ribbon.Rendering;
using Zaldaren.Windows.Forms.Metro;
using Zaldaren.Windows.Forms.Ribbon;

namespace Zaldaren.Design.UI.Ribbon.Popups;

public delegate void PlaceholderEventHandler(object sender, PlaceholderEventArgs e);

public sealed class PlaceholderEventArgs : EventArgs
{
    public PlaceholderEventArgs(PlaceholderType type)
    {
        this.Type = type;
    }

    public PlaceholderType Type { get; }
}

/// <summary>
/// Its text and image both come from PlaceholderTypeInfo lookups on the type passed to the
/// constructor.
/// </summary>
public sealed class PlaceholderMenuItem : RibbonMenuItem
{
    private readonly PlaceholderRibbonPopup popup;
    /// <summary>
    /// The Title initializer is always overwritten by the constructor argument.
    /// </summary>
    private readonly PlaceholderType placeholdertype = PlaceholderType.Title;

    public PlaceholderMenuItem(PlaceholderRibbonPopup popup, PlaceholderType placeholderType)
    {
        this.popup = popup;
        placeholdertype = placeholderType;
        InitializeComponent();
    }

    private void InitializeComponent()
    {
        this.Text = PlaceholderTypeInfo.GetDescription(placeholdertype);
        this.Image = StockResources.GetSharedImage(PlaceholderTypeInfo.GetImage(placeholdertype));
    }

    protected override Size MeasureCore(RenderingContext context)
    {
        // The size is a fixed box minus padding. For example, a horizontal padding of 4 and a
        // vertical padding of 4 give a size of 175 - 16 - 4 = 155 by 40.
        return new Size(175 - 16 - Padding.Horizontal, 44 - Padding.Vertical);
    }

    protected override void DrawText(RenderingContext context, Rectangle bounds, string text, Font font, TextFormattingInformation textFormat, DrawState state, Color color)
    {
        // The text always starts at x = 47, whatever X the base passed in, so every item's text
        // lines up at the same column.
        bounds.X = 47;

        // The bold font is created for each draw call and disposed as soon as the text is drawn.
        using (DeviceIndependentFont f = new(MetroTheme.Fontname, 11.0f, FontStyle.Bold))
        {
            // Shows the hotkey prefix, so an ampersand in the description is drawn as an underline
            // under the next character.
            textFormat.StringFormat.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.Show;
            context.Graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
            context.Renderer.DrawText(context, bounds, text, f, textFormat, state, color);
        }
    }

    protected override bool OnActivate(ActivateEventArgs e)
    {
        // The event is raised before base activation runs, so handlers see the selection first.
        popup.NotifyPlaceholderSelected(placeholdertype);
        return base.OnActivate(e);
    }

    public PlaceholderType PlaceholderType => placeholdertype;

    public PlaceholderRibbonPopup Popup => popup;
}

public sealed class PlaceholderRibbonPopup : RibbonPopup
{
    private RibbonMenu menu;

    public PlaceholderRibbonPopup()
    {
        InitializeComponent();
    }

    public RibbonMenu Menu => menu;

    public event PlaceholderEventHandler PlaceholderSelected;

    [EditorBrowsable(EditorBrowsableState.Advanced)]
    private void OnPlaceholderSelected(PlaceholderEventArgs e)
    {
        var handler = PlaceholderSelected;
        // The event passes null as the sender, so handlers must read the type from the event args.
        handler?.Invoke(null, e);
    }

    internal void NotifyPlaceholderSelected(PlaceholderType type)
    {
        OnPlaceholderSelected(new PlaceholderEventArgs(type));
    }

    protected internal override void OnBeforePopup(Zaldaren.Ribbon.BeforePopupEventArgs e)
    {
        base.OnBeforePopup(e);
        PopulateMenu();
    }

    private void InitializeComponent()
    {
        menu = new RibbonMenu();
        menu.Items.Add(new PlaceholderMenuItem(this, PlaceholderType.Title));
        menu.Items.Add(new PlaceholderMenuItem(this, PlaceholderType.Date));
        menu.Items.Add(new PlaceholderMenuItem(this, PlaceholderType.Footer));
        menu.Items.Add(new PlaceholderMenuItem(this, PlaceholderType.SubTitle));
        menu.Items.Add(new PlaceholderMenuItem(this, PlaceholderType.Author));
        menu.Items.Add(new PlaceholderMenuItem(this, PlaceholderType.PresenterSubTitle));
        menu.DrawMargin = false;
        Items.Add(menu);
    }

    public void PopulateMenu()
    {
    }

    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);

        if (disposing)
        {
            if (menu != null)
            {
                menu.Dispose();
                menu = null;
            }
        }
    }
}
