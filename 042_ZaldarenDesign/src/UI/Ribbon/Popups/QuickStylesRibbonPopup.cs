/*
 * A ribbon popup holding a gallery of quick-style buttons. On the first popup, the gallery is
 * filled from the shared QuickStyles set, with each button's class chosen per style type. Every
 * popup refreshes the gallery: cached previews are cleared when the theme colours hash or the
 * major font name changes. It also passes the marker pictogram on, sizes the viewport by row
 * count, marks the current style and hides buttons of other types. A context menu on a button
 * offers apply and set-as-default. Selections leave through the QuickStyleSelected event.
 */
using System;
using System.Collections.Generic;
using Zaldaren.Design.UI.Ribbon.Widgets;
using Zaldaren.Enums;
using Zaldaren.Ribbon;
using Zaldaren.Ribbon.Controls;
using Zaldaren.Ribbon.Items;
using Zaldaren.Ribbon.Items.Containers;
using Zaldaren.Ribbon.Items.Menuing;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Ribbon;
using QuickStyles = Zaldaren.Design.QuickStyles;

namespace Zaldaren.Design.UI.Ribbon.Popups;
public sealed class QuickStylesRibbonPopup : RibbonPopup, IQuickStylesGallery
{
    /// <summary>
    /// With the base button type, every style gets a button and visibility is filtered by style
    /// type on each popup.
    /// </summary>
    public QuickStylesRibbonPopup()
        : this(typeof(QuickStyleGalleryButton), null, null)
    {

    }



    private string themefontname = string.Empty;
    /// <summary>
    /// The row count used when no explicit row count was given and the type has no entry in
    /// GalleryRowCountMap.
    /// </summary>
    private const int DefaultGalleryRowCount = 6;

    public QuickStylesRibbonPopup(Type buttonType, int? rowCount = null, QuickStyleType? quickStyleType = null)
    {
        this.ButtonType = buttonType;
        this.rowCount = rowCount;
        this.quickStyleType = quickStyleType;
        InitializeComponent();
    }

    private RibbonPopupGallery gallery;
    private RibbonMenu menu;
    private RibbonMenu contextmenu;
    private readonly RibbonContextPopup contextpopup = new RibbonContextPopup();
    private Pictogram markerpictogram;
    private int themecolorshash;

    /// <summary>
    /// Rows shown per style type. For example, Button gives a viewport height of 56 * 8 + 2 = 450.
    /// </summary>
    private static readonly Dictionary<QuickStyleType, int> GalleryRowCountMap = new(){
                     {QuickStyleType.Line, 3},
                     {QuickStyleType.Radio, 4},
                     {QuickStyleType.Check, 4},
                     {QuickStyleType.Button, 8},
                     {QuickStyleType.SliderThumb, 7},                     
                     {QuickStyleType.SliderTrack, 3}};

    private readonly int? rowCount;
    private readonly QuickStyleType? quickStyleType;

    private void InitializeComponent() {
        this.gallery = new RibbonPopupGallery();
        this.Items.Add(gallery);
        gallery.ViewportSize = new System.Drawing.Size(504, 338);
            this.contextmenu = new RibbonMenu();
        this.contextmenu.Stretch = false;
        RibbonMenuItem applymenuitem = new RibbonMenuItem(Zaldaren.Design.Properties.Resources.AndApply); applymenuitem.Activate += applymenuitem_Activate;
        this.contextmenu.Items.Add(applymenuitem);
        RibbonMenuItem setasdefaultmenuitem = new RibbonMenuItem(Zaldaren.Design.Properties.Resources.SetAsAndDefaultShape); setasdefaultmenuitem.Activate += setasdefaultmenuitem_Activate;
        this.contextmenu.Items.Add(setasdefaultmenuitem);

        this.contextpopup.Items.Add(contextmenu);
        contextpopup.BeforePopup += contextpopup_BeforePopup;
        this.gallery.ContextPopup = contextpopup;

        this.ResizableGallery = gallery;
        this.ResizeType = PopupResizeType.None;
    }

    public RibbonPopupGallery Gallery
    {
        get { return this.gallery; }
    }

    public RibbonMenu Menu
    {
        get { return this.menu; }
    }

    public RibbonMenu ContextMenu
    {
        get { return this.contextmenu; }
    }

    public RibbonContextPopup ContextPopup
    {
        get { return this.contextpopup; }
    }


    public event QuickStyleEventHandler QuickStyleSelected;

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
    private void OnQuickStyleSelected(QuickStyleEventArgs e) {
        if (QuickStyleSelected != null)
            QuickStyleSelected.Invoke(this, e);
    }     

    /// <summary>
    /// Buttons call this after applying a style, and the context menu's apply item calls it too;
    /// both end in QuickStyleSelected.
    /// </summary>
    void IQuickStylesGallery.NotifyQuickStyleSelected(IQuickStyle quickStyle) {
        this.OnQuickStyleSelected(new QuickStyleEventArgs(quickStyle));
    }
     
    protected internal override void OnBeforePopup(BeforePopupEventArgs e)
    {
        // The gallery is rebuilt or updated before every popup, so it reflects the current theme
        // and selection.
        this.PopulateGallery(); 
        base.OnBeforePopup(e);
    }

    IQuickStyle QuickStyle { get { return FormatterContext.QuickStyle; } }


    /// <summary>
    /// Loaded at most once on first access and shared by every popup instance.
    /// </summary>
    private static QuickStyles quickstyles = null;
    public static QuickStyles QuickStyles
    {
        get
        {
            if (quickstyles == null)
                quickstyles = QuickStyles.Load();
            return quickstyles;
        }
    }

    private Type ButtonType { get; set; }
    private Type GetButtonType(IQuickStyle qstyle)
    {
        if (qstyle == null)
            throw new ArgumentNullException("qstyle");

        // The lookup picks the button class for the style's type, using ButtonType as the
        // fallback.
        return QuickStyleButtonTypeLookup.GetButtonTypeForQuickStyleType(qstyle.StyleType, ButtonType);
    }

    public void PopulateGallery() {
        // The colours hash and font name are compared with the values stored on the last popup. A
        // change in either clears every preview so it redraws with the new theme.
        int hash = ProjectProvider.CurrentThemeColors.GetHashCode();
        string fontname = ProjectProvider.CurrentThemeFonts.MajorFontName;

        if (this.themefontname != fontname || this.themecolorshash != hash) {
            foreach (QuickStyleGalleryButton item in this.gallery.Items) {
                item.ClearImage();
            }
        }



        // Buttons are created only while the gallery is empty; after that they are reused and only
        // updated.
        if (this.gallery.Items.Count == 0) {
            using (new WaitCursor()) {
                foreach (IQuickStyle quickstyle in QuickStyles.Styles) {
                    Type qbuttontype = GetButtonType(quickstyle);
                    // A popup built with the base button type adds every style. One built with a
                    // specialised type adds only styles whose looked-up class equals it.
                    if (ButtonType == typeof(QuickStyleGalleryButton) || ButtonType == qbuttontype) {
                        // The button class must have a constructor taking this popup and the
                        // style.
                        QuickStyleGalleryButton button = (QuickStyleGalleryButton)Activator.CreateInstance(qbuttontype, this, quickstyle);
                        this.gallery.Items.Add(button);
                    }
                }
            }
        }



        Pictogram p = FormatterContext.MarkerPictogram;
        // The pictogram is pushed to marker buttons only when it changed and is not Default;
        // Default leaves their last pictogram in place.
        if (p != this.markerpictogram && p != Pictogram.Default) {
            foreach (QuickStyleGalleryButton button in this.gallery.Items) {
                if (button is MarkerStyleGalleryButton mbutton) {
                    mbutton.Pictogram = p;
                }
            }
            this.markerpictogram = p;
      }

        // Stored after the comparison above, so the next popup detects only later theme changes.
        this.themecolorshash = hash;
        this.themefontname = fontname;

        IQuickStyle currentQuickStyle = QuickStyle;
        // A style type given to the constructor wins over the formatter context's type; Default is
        // shown as Shape.
        QuickStyleType qtype = quickStyleType ?? FormatterContext.QuickStyleType; if (qtype == QuickStyleType.Default) qtype = QuickStyleType.Shape; 
        int gallryRowCount = GetGalleryRowCount(qtype);  
        // 56 pixels per row matches the button size, plus 2.
        gallery.ViewportSize = new System.Drawing.Size(504, 56 * gallryRowCount + 2);
        bool current = false;
        foreach (WidgetBase item in this.gallery.Items) {
            if (item is QuickStyleGalleryButton button) {
                // Only the first button holding the current style is marked, so a style appearing
                // twice marks just one.
                if (!current && button.QuickStyle == currentQuickStyle) {
                    button.Current = true;
                    current = true;
                }
                else {
                    button.Current = false;
                }
                // Base-type popups show only buttons of the active type; specialised popups always
                // show all of their buttons.
                button.Visible = button.QuickStyle.StyleType == qtype ||!(ButtonType==typeof(QuickStyleGalleryButton));
            }
          }  
    }

    /// <summary>
    /// Order of precedence: the constructor's row count, then the map entry, then 6. Radio with no
    /// explicit count gives 4, and Shape gives 6.
    /// </summary>
    private int GetGalleryRowCount(QuickStyleType qtype) {
        int rowCount = DefaultGalleryRowCount;
        if (this.rowCount.HasValue)
            rowCount = this.rowCount.Value;
        else if (QuickStylesRibbonPopup.GalleryRowCountMap.ContainsKey(qtype))
            rowCount = QuickStylesRibbonPopup.GalleryRowCountMap[qtype];
        return rowCount;
    }

    protected override void Dispose(bool disposing) {
        base.Dispose(disposing);
        if (disposing) {
            if (this.gallery != null) {
                this.gallery.Dispose();
                this.gallery = null;
            }


            if (this.menu != null) {
                this.menu.Dispose();
                this.menu = null;
            }
            if (this.contextmenu != null) {
                this.contextmenu.Dispose();
                this.contextmenu = null;
            }
        }
    }


    private void applymenuitem_Activate(object sender, EventArgs e) {
        // Only raises the selection event for the right-clicked button; unlike the button's own
        // selection, it does not set FormatterContext.QuickStyle here.
        QuickStyleGalleryButton button = this.gallery.ContextPopup.Widget as QuickStyleGalleryButton;
        if (button != null)
        {
            ((IQuickStylesGallery)this).NotifyQuickStyleSelected(button.QuickStyle);
        }
    }


    private void setasdefaultmenuitem_Activate(object sender, EventArgs e) {
        QuickStyleGalleryButton button = this.gallery.ContextPopup.Widget as QuickStyleGalleryButton;
        if (button != null)
        {
            // The button stores its style as the default appearance under its key name.
            button.SetDefaultShapeAppearance();
        }
    }

    private void contextpopup_BeforePopup(object sender, BeforePopupEventArgs e) {
        // Cancel any LivePreview connections. 
        LivePreview.CancelLivePreview();
    }
}
