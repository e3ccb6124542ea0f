/*
 * Shows a gallery of theme font sets and reports which one the user picks. Before each opening the
 * gallery is rebuilt from ThemesProvider under headings for the project's template fonts, the
 * custom fonts and the built-in fonts, and the entry equal to the project's current fonts is
 * marked. A left click on a button goes through ThemeFontsGalleryButton.OnSelected, and a
 * context-menu choice goes through the handlers at the end; both reach NotifyThemeFontsSelected,
 * which raises ThemeFontsSelected with the font set and an apply-to scope. The constructor
 * subscribes to the provider's CustomFontsChanged event and Dispose removes that handler.
 */
#region Imports

using System;
using System.Drawing;
using System.Windows.Forms;
using System.Linq;

using Zaldaren.Design.Commands;
using Zaldaren.Design.Commands.Ribbon;
using Zaldaren.Drawing.Theme;
using Zaldaren.Ribbon.Items.Containers;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Ribbon;

#endregion

namespace Zaldaren.Design.UI.Ribbon.Popups;

/// <summary>
/// Provides the <see cref="ThemeFontsRibbonPopup"/> class.
/// </summary>
public sealed class ThemeFontsRibbonPopup : RibbonPopup
{
    #region Methods

    /// <summary>
    /// Initializes the component.
    /// </summary>
    private void InitializeComponent()
    {
        this.gallery = new RibbonPopupGallery();
        Items.Add(this.gallery);

        // make this bigger
        this.gallery.ViewportSize = new Size(220, 580);

        this.contextmenu = new RibbonMenu
        {
            Stretch = false
        };

        // apply to matching
        this.applytomatchingmenuitem = new RibbonMenuItem(Zaldaren.Resources.Properties.Resources.ApplyToMatchingSlides);
        this.applytomatchingmenuitem.Activate += this.applytomatching_Activate;
        this.contextmenu.Items.Add(this.applytomatchingmenuitem);

        // apply to all
        this.applytoallmenuitem = new RibbonMenuItem(Zaldaren.Resources.Properties.Resources.ApplyToAllSlides);
        this.applytoallmenuitem.Activate += this.applytoall_Activate;
        this.contextmenu.Items.Add(this.applytoallmenuitem);

        // apply to master
        this.applytoslidemastermenuitem = new RibbonMenuItem(Zaldaren.Resources.Properties.Resources.ApplyToSlideMaster);
        this.applytoslidemastermenuitem.Activate += this.applytoslidemaster_Activate;
        this.contextmenu.Items.Add(this.applytoslidemastermenuitem);

        // apply to all masters
        this.applytoallslidemastersmenuitem = new RibbonMenuItem(Zaldaren.Resources.Properties.Resources.ApplyToAllSlideMasters);
        this.applytoallslidemastersmenuitem.Activate += this.applytoallslidemasters_Activate;
        this.contextmenu.Items.Add(this.applytoallslidemastersmenuitem);

        this.editmenuitem = new RibbonMenuItem(Zaldaren.Design.Properties.Resources.AndEditDotDotDot)
        {
            GroupName = Zaldaren.Resources.Properties.Resources.Edit
        };
        this.editmenuitem.Activate += this.editmenuitem_Activate;
        this.contextmenu.Items.Add(this.editmenuitem);

        this.deletemenuitem = new RibbonMenuItem(Zaldaren.Design.Properties.Resources.AndDeleteDotDotDot)
        {
            GroupName = Zaldaren.Resources.Properties.Resources.Edit
        };
        this.deletemenuitem.Activate += this.deletemenuitem_Activate;
        this.contextmenu.Items.Add(this.deletemenuitem);

        this.contextpopup = new RibbonContextPopup();
        this.contextpopup.Items.Add(this.contextmenu);
        this.gallery.ContextPopup = this.contextpopup;
        this.contextpopup.BeforePopup += this.contextpopup_BeforePopup;

        this.menu = new RibbonMenu();
        this.menu.Items.Add(new RibbonMenuItem(Command.GetCommand<RibbonNewThemeFontsCommand>()));
        this.menu.Items.Add(new RibbonMenuItem(Command.GetCommand<RibbonDirectWriteCommand>()));
        this.menu.Items.Add(new RibbonMenuItem(Command.GetCommand<RibbonUpgradeAutofitCommand>()));
        this.menu.Items.Add(new RibbonMenuItem(Command.GetCommand<RibbonToggleAccessibleTextCommand>()));
        this.menu.Items.Add(new RibbonMenuItem(Command.GetCommand<RibbonUpgradeFontScalingCommand>()));
        Items.Add(this.menu);

        base.ResizableGallery = this.gallery;
        base.ResizeType = Zaldaren.Ribbon.PopupResizeType.Default;
    }

    /// <summary>
    /// Raised with a null sender, so listeners must take both the font set and the scope from the
    /// event args.
    /// </summary>
    public event ThemeFontsEventHandler ThemeFontsSelected;

    /// <summary>
    /// Raises the <see cref="ThemeFontsSelected"/> event.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
    private void OnThemeFontsSelected(ThemeFontsEventArgs e)
    {
        // Copying the delegate to a local first means a handler removed between the null check and
        // the call cannot cause a null reference.
        var ev = ThemeFontsSelected;
        ev?.Invoke(null, e);
    }

    /// <summary>
    /// Notifies listeners that theme fonts were selected.
    /// </summary>
    internal void NotifyThemeFontsSelected(IThemeFonts colors, ThemeApplyTo applyTo)
    {
        // The colors parameter carries the font set that is passed on as
        // ThemeFontsEventArgs.Fonts.
        this.OnThemeFontsSelected(new ThemeFontsEventArgs(colors, applyTo));
    }

    /// <summary>
    /// Occurs before this popup is poped up.
    /// </summary>
    protected internal override void OnBeforePopup(Zaldaren.Ribbon.BeforePopupEventArgs e)
    {
        // The base runs first, then the gallery is refilled so that each opening shows the
        // provider's lists as they are now.
        base.OnBeforePopup(e);

        this.PopulateGallery();
    }

    /// <summary>
    /// Only empties the gallery; the buttons come back on the next OnBeforePopup, which calls
    /// PopulateGallery.
    /// </summary>
    private void Themes_CustomFontsChanged(object sender, EventArgs e)
    {
        // remove all existing items
        this.gallery.Items.Clear();
    }

    /// <summary>
    /// Populate the gallery.
    /// </summary>
    public void PopulateGallery()
    {
        // clear the gallery
        this.gallery.Items.Clear();

        if (this.gallery.Items.Count == 0)
        {
            // The wait cursor stays up while the buttons are built and is restored when the using
            // block ends. Template and custom buttons are created with custom set to true and
            // built-in ones with false; that flag decides whether Edit and Delete are shown.
            using (new WaitCursor())
            {
                // add this project
                if (ThemesProvider.Current.TemplateFonts.Count > 0)
                {
                    // add this project as heading
                    this.gallery.Items.Add(new RibbonPopupHeading(Properties.Resources.ThisProject));

                    // get the template fonts
                    foreach (IThemeFonts fonts in ThemesProvider.Current.TemplateFonts)
                    {
                        // create button
                        this.gallery.Items.Add(new ThemeFontsGalleryButton(this, fonts, true));
                    }
                }

                // add custom
                if (ThemesProvider.Current.CustomFonts.Count > 0)
                {
                    // add custom heading
                    this.gallery.Items.Add(new RibbonPopupHeading(Properties.Resources.Custom));

                    // get the custom fonts
                    foreach (IThemeFonts fonts in ThemesProvider.Current.CustomFonts)
                    {
                        // create button
                        this.gallery.Items.Add(new ThemeFontsGalleryButton(this, fonts, true));
                    }
                }

                // add builtin
                if (ThemesProvider.Current.BuiltInFonts.Count > 0)
                {
                    // add builtin heading
                    this.gallery.Items.Add(new RibbonPopupHeading(Properties.Resources.BuiltIn));

                    // get the builtin fonts
                    foreach (IThemeFonts fonts in ThemesProvider.Current.BuiltInFonts)
                    {
                        // create button
                        this.gallery.Items.Add(new ThemeFontsGalleryButton(this, fonts, false));
                    }
                }
            }
        }

        // Each button's Fonts is compared with these current fonts through EqualFonts.
        var current = ProjectProvider.CurrentThemeFonts;
        bool defaultfound = false;

        // Headings fail the as-cast and are skipped. If a template set and a built-in set both
        // equal the current fonts, only the template one is marked, because it was added earlier.
        foreach (var item in this.gallery.Items)
        {
            var btn = item as ThemeFontsGalleryButton;
            if (btn == null)
                continue;

            // only the first matching button is marked as current; all others are cleared.
            if (!defaultfound &&
                btn.Fonts.EqualFonts(current))
            {
                btn.Current = true;
                defaultfound = true;
            }
            else
            {
                btn.Current = false;
            }
        }
    }

    #endregion

    #region Constructors and Destructor

    /// <summary>
    /// Initializes a new instance of a <see cref="ThemeFontsRibbonPopup"/>
    /// class.
    /// </summary>
    public ThemeFontsRibbonPopup()
    {
        this.InitializeComponent();
        // The provider lives longer than this popup, so this subscription must be paired with the
        // removal in Dispose.
        ThemesProvider.Current.CustomFontsChanged += this.Themes_CustomFontsChanged;
    }

    /// <summary>
    /// Releases resources used by this
    /// <see cref="ThemeFontsRibbonPopup"/> class.
    /// </summary>
    /// <param name="disposing">
    /// <c>True</c> if explicitly disposing; <c>false</c> if being finalized.
    /// </param>
    protected override void Dispose(bool disposing)
    {
        // The handler is removed before the disposing check, so it is also dropped when the object
        // is finalized.
        ThemesProvider.Current.CustomFontsChanged -= this.Themes_CustomFontsChanged;
        base.Dispose(disposing);
        if (!disposing)
            return;

        // Each child is disposed and then set to null, so a second Dispose call skips it.
        if (this.gallery != null)
        {
            this.gallery.Dispose();
            this.gallery = null;
        }

        if (this.menu != null)
        {
            this.menu.Dispose();
            this.menu = null;
        }

        if (this.contextmenu != null)
        {
            this.contextmenu.Dispose();
            this.contextmenu = null;
        }

        if (this.contextpopup != null)
        {
            this.contextpopup.Dispose();
            this.contextpopup = null;
        }
    }

    #endregion

    #region Private Fields

    private RibbonMenuItem applytomatchingmenuitem;
    private RibbonMenuItem applytoallmenuitem;
    private RibbonMenuItem applytoslidemastermenuitem;
    private RibbonMenuItem applytoallslidemastersmenuitem;
    private RibbonMenuItem editmenuitem;
    private RibbonMenuItem deletemenuitem;
    private RibbonPopupGallery gallery;
    private RibbonMenu menu;
    private RibbonContextPopup contextpopup;
    private RibbonMenu contextmenu;

    #endregion

    #region Properties

    /// <summary>
    /// Gets the gallery.
    /// </summary>
    public RibbonPopupGallery Gallery => this.gallery;

    /// <summary>
    /// Gets the menus
    /// </summary>
    public RibbonMenu Menu => this.menu;
    /// <summary>
    /// Widget is the item that was right-clicked; every context-menu handler below reads its font
    /// set from it.
    /// </summary>
    public RibbonContextPopup ContextPopup => this.contextpopup;
    public RibbonMenu ContextMenu => this.contextmenu;

    #endregion

    /// <summary>
    /// Live preview is cancelled before the notification, so preview state is dropped before the
    /// real apply. The as-cast is only reached when the item is visible, and visibility requires
    /// the widget to be a ThemeFontsGalleryButton.
    /// </summary>
    private void applytomatching_Activate(object sender, EventArgs e)
    {
        LivePreview.CancelLivePreview();

        var fonts = (this.ContextPopup.Widget as ThemeFontsGalleryButton).Fonts;
        this.NotifyThemeFontsSelected(fonts, ThemeApplyTo.Matching);
    }

    private void applytoall_Activate(object sender, EventArgs e)
    {
        LivePreview.CancelLivePreview();

        var fonts = (this.ContextPopup.Widget as ThemeFontsGalleryButton).Fonts;
        this.NotifyThemeFontsSelected(fonts, ThemeApplyTo.All);
    }

    private void applytoslidemaster_Activate(object sender, EventArgs e)
    {
        LivePreview.CancelLivePreview();

        var fonts = (this.ContextPopup.Widget as ThemeFontsGalleryButton).Fonts;
        // Sends ThemeApplyTo.Matching, the same scope as the apply-to-matching item.
        this.NotifyThemeFontsSelected(fonts, ThemeApplyTo.Matching);
    }

    private void applytoallslidemasters_Activate(object sender, EventArgs e)
    {
        LivePreview.CancelLivePreview();

        var fonts = (this.ContextPopup.Widget as ThemeFontsGalleryButton).Fonts;
        this.NotifyThemeFontsSelected(fonts, ThemeApplyTo.All);
    }

    private void editmenuitem_Activate(object sender, EventArgs e)
    {
        var fonts = (this.ContextPopup.Widget as ThemeFontsGalleryButton).Fonts;
        // The fonts are edited in NewThemeFont.EditThemeFonts; only a true result leads to the
        // same font set being sent with matching scope.
        bool success = NewThemeFont.EditThemeFonts(fonts);

        if (success)
        {
            // we kinda assume a matching?
            this.NotifyThemeFontsSelected(fonts, ThemeApplyTo.Matching);
        }
    }

    private void deletemenuitem_Activate(object sender, EventArgs e)
    {
        var fonts = (this.ContextPopup.Widget as ThemeFontsGalleryButton).Fonts;
        // The font set is removed from the provider's custom fonts only after the user answers
        // Yes.
        if (MessageBoxEx.Show(Zaldaren.Design.Properties.Resources.DeleteTheseThemeFonts, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
        {
            ThemesProvider.Current.RemoveCustomFonts(fonts);
        }
    }

    private void contextpopup_BeforePopup(object sender, Zaldaren.Ribbon.BeforePopupEventArgs e)
    {
        // Edit and Delete appear only for buttons created with custom true, meaning template or
        // custom sets and never built-in ones.
        this.editmenuitem.Visible = this.ContextPopup.Widget is ThemeFontsGalleryButton gallery && gallery.Custom;
        this.deletemenuitem.Visible = this.editmenuitem.Visible;

        // When the current slide is a layout, only the two master items can show; otherwise only
        // the slide items can. For example, on a normal slide whose theme has 3 master slides,
        // both apply-to-matching and apply-to-all show; with 1 master slide only apply-to-all
        // shows. If the widget is not a button, none of the four items shows.
        bool islayout = ProjectProvider.CurrentSlide is IBaseLayout;
        bool isbutton = this.ContextPopup.Widget is ThemeFontsGalleryButton;
        int count = ProjectProvider.Current.DefaultTheme.MasterSlides.Count;
        this.applytomatchingmenuitem.Visible = isbutton && islayout == false && count > 1;
        this.applytoallmenuitem.Visible = isbutton && islayout == false;
        this.applytoslidemastermenuitem.Visible = isbutton && islayout == true;
        this.applytoallslidemastersmenuitem.Visible = isbutton && islayout == true;
    }

}
