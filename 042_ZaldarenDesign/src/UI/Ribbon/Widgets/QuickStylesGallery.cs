using System;
using System.Drawing;
using Zaldaren.Design.UI.Ribbon.Popups;
using Zaldaren.Enums;
using Zaldaren.Ribbon;
using Zaldaren.Ribbon.Items;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Ribbon;

namespace Zaldaren.Design.UI.Ribbon.Widgets;

/// <summary>
/// The in-ribbon gallery of quick styles, the ribbon's form of <see cref="QuickStylesRibbonPopup"/>:
/// it holds a button of the given button type for each quick style that the type shows (every style
/// for the generic <see cref="QuickStyleGalleryButton"/>, which then shows only the current kind),
/// merges into its popup when expanded, and marks the style of the selection as current.
/// </summary>
public class QuickStylesGallery : Zaldaren.Windows.Forms.Ribbon.RibbonGallery, IQuickStylesGallery
{
    private const int DefaultGalleryRowCount = 6;

    private readonly Type buttonType;
    private readonly int? rowCount;
    private readonly QuickStyleType? quickStyleType;
    private int themecolorshash;
    private string themefontname = string.Empty;

    public QuickStylesGallery()
        : this(typeof(QuickStyleGalleryButton))
    {
    }

    public QuickStylesGallery(Type buttonType, int? rowCount = null, QuickStyleType? quickStyleType = null)
    {
        this.buttonType = buttonType;
        this.rowCount = rowCount;
        this.quickStyleType = quickStyleType;
        InitializeComponent();
    }

    /// <summary>
    /// The quick style of the selection, marked as current.
    /// </summary>
    protected virtual IQuickStyle QuickStyle => FormatterContext.QuickStyle;

    /// <summary>
    /// The gallery's width in the ribbon.
    /// </summary>
    public int Width => Bounds.Width;

    protected virtual void InitializeComponent()
    {
        Stretch = false;
        ViewportSize = new Size(176 - 5, 56);
        MergeIntoPopup = true;
        AllowResize = true;
        PopupWidget = new RibbonPopup();
        PopupWidget.BeforePopup += PopupWidget_BeforePopup;
        LoadItems();
    }

    private void LoadItems()
    {
        if (Items.Count > 0)
            return;

        using (new WaitCursor())
        {
            foreach (IQuickStyle quickstyle in QuickStylesRibbonPopup.QuickStyles.Styles)
            {
                Type qbuttontype = QuickStyleButtonTypeLookup.GetButtonTypeForQuickStyleType(quickstyle.StyleType, buttonType);
                if (buttonType == typeof(QuickStyleGalleryButton) || buttonType == qbuttontype)
                {
                    Items.Add((WidgetBase)Activator.CreateInstance(qbuttontype, this, quickstyle));
                }
            }
        }
    }

    private void PopupWidget_BeforePopup(object sender, BeforePopupEventArgs e)
    {
        UpdateSelection();
    }

    /// <summary>
    /// Refreshes the thumbnails after a change of theme colours or major font, shows the buttons
    /// of the current kind and marks the first one of the current quick style.
    /// </summary>
    public void UpdateSelection()
    {
        LoadItems();

        int hash = ProjectProvider.CurrentThemeColors?.GetHashCode() ?? 0;
        string fontname = ProjectProvider.CurrentThemeFonts?.MajorFontName ?? string.Empty;
        bool themechanged = themefontname != fontname || themecolorshash != hash;
        themecolorshash = hash;
        themefontname = fontname;

        QuickStyleType qtype = quickStyleType ?? FormatterContext.QuickStyleType;
        if (qtype == QuickStyleType.Default)
            qtype = QuickStyleType.Shape;
        PopupViewportSize = new Size(504, 56 * (rowCount ?? DefaultGalleryRowCount) + 2);

        IQuickStyle currentQuickStyle = QuickStyle;
        bool current = false;
        foreach (WidgetBase item in Items)
        {
            if (item is QuickStyleGalleryButton button)
            {
                if (themechanged)
                    button.ClearImage();
                button.Current = !current && button.QuickStyle == currentQuickStyle;
                current |= button.Current;
                button.Visible = button.QuickStyle.StyleType == qtype || buttonType != typeof(QuickStyleGalleryButton);
            }
        }
    }

    public event QuickStyleEventHandler QuickStyleSelected;

    void IQuickStylesGallery.NotifyQuickStyleSelected(IQuickStyle quickStyle)
    {
        QuickStyleSelected?.Invoke(this, new QuickStyleEventArgs(quickStyle));
    }
}
