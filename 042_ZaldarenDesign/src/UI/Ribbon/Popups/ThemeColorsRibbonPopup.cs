/*
 * A resizable ribbon popup that lists theme color sets in a gallery, under up to three headings:
 * this project, custom and built-in. It also offers a menu item for creating a new set and a
 * right-click menu for applying, editing or deleting a set. Every gallery button and every apply
 * item ends in NotifyThemeColorsSelected, which raises ThemeColorsSelected and then sends an
 * analytics action. The gallery is rebuilt each time the popup opens. Custom and built-in buttons
 * are cached, and the custom cache is cleared whenever the shared themes provider reports changed
 * custom colors. The constructor subscribes to that provider, and Dispose unsubscribes.
 */
using Zaldaren.Design.Commands;
using Zaldaren.Drawing.Theme;
using Zaldaren.Runtime.InteropServices;
using Zaldaren.Ribbon;
using Zaldaren.Ribbon.Items;
using Zaldaren.Ribbon.Items.Menuing;
using Zaldaren.Ribbon.ToolTips;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Ribbon;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace Zaldaren.Design.UI.Ribbon.Popups;

public sealed class ThemeColorsRibbonPopup : RibbonPopup
{
    private RibbonMenuItem applytomatchingmenuitem;
    private RibbonMenuItem applytoallmenuitem;
    private RibbonMenuItem applytoselectedmenuitem;
    private RibbonMenuItem applytoslidemastermenuitem;
    private RibbonMenuItem applytoallslidemastersmenuitem;
    private RibbonMenuItem editmenuitem;
    private RibbonMenuItem deletemenuitem;
    private RibbonPopupGallery gallery;
    private RibbonMenu menu;
    private RibbonContextPopup contextpopup;
    private RibbonMenu contextmenu;
    /// <summary>
    /// These caches are reused across openings; buttons for project template colors are not cached.
    /// </summary>
    private List<ThemeColorsGalleryButton> builtInThemeButtons = new List<ThemeColorsGalleryButton>();
    private List<ThemeColorsGalleryButton> customThemeButtons = new List<ThemeColorsGalleryButton>();
    #region Construction
    public ThemeColorsRibbonPopup()
    {
        InitializeComponent();
        // The shared provider keeps a reference to this popup through the handler until Dispose
        // removes the handler.
        ThemesProvider.Current.CustomColorsChanged += Themes_CustomColorsChanged;
    }
    #endregion

    #region IDisposable Members
    protected override void Dispose(bool disposing)
    {
        // The handler is removed before base disposal, whether or not disposing is true.
        ThemesProvider.Current.CustomColorsChanged -= Themes_CustomColorsChanged;
        base.Dispose(disposing);
        if (disposing)
        {
            if (gallery is not null)
            {
                gallery.Dispose();
                gallery = null;
            }
            if (menu is not null)
            {
                menu.Dispose();
                menu = null;
            }
            if (contextmenu is not null)
            {
                contextmenu.Dispose();
                contextmenu = null;
            }
            if (contextpopup is not null)
            {
                contextpopup.Dispose();
                contextpopup = null;
            }
        }
    }
    #endregion
    /// <summary>
    /// The context popup is attached to the gallery, and each handler below casts
    /// ContextPopup.Widget to the gallery button the menu was opened on. Edit and delete share the
    /// Edit group name.
    /// </summary>
    private void InitializeComponent()
    {
        gallery = new RibbonPopupGallery();
        Items.Add(gallery);
        gallery.ViewportSize = new System.Drawing.Size(182, 440);
        contextmenu = new RibbonMenu()
        {
            Stretch = false
        };
        applytomatchingmenuitem = new RibbonMenuItem(Zaldaren.Resources.Properties.Resources.ApplyToMatchingSlides);
        applytomatchingmenuitem.Activate += applytomatching_Activate;
        contextmenu.Items.Add(applytomatchingmenuitem);
        applytoallmenuitem = new RibbonMenuItem(Zaldaren.Resources.Properties.Resources.ApplyToAllSlides);
        applytoallmenuitem.Activate += applytoall_Activate;
        contextmenu.Items.Add(applytoallmenuitem);
        applytoselectedmenuitem = new RibbonMenuItem(Zaldaren.Resources.StockResources.GetString("ApplyToSelectedSlides"));
        applytoselectedmenuitem.Activate += applytoselected_Activate;
        contextmenu.Items.Add(applytoselectedmenuitem);
        applytoslidemastermenuitem = new RibbonMenuItem(Zaldaren.Resources.Properties.Resources.ApplyToSlideMaster);
        applytoslidemastermenuitem.Activate += applytoslidemaster_Activate;
        contextmenu.Items.Add(applytoslidemastermenuitem);
        applytoallslidemastersmenuitem = new RibbonMenuItem(Zaldaren.Resources.Properties.Resources.ApplyToAllSlideMasters);
        applytoallslidemastersmenuitem.Activate += applytoallslidemasters_Activate;
        contextmenu.Items.Add(applytoallslidemastersmenuitem);

        editmenuitem = new RibbonMenuItem(Properties.Resources.AndEditDotDotDot)
        {
            GroupName = Zaldaren.Resources.Properties.Resources.Edit
        };
        editmenuitem.Activate += editmenuitem_Activate;
        contextmenu.Items.Add(editmenuitem);

        deletemenuitem = new RibbonMenuItem(Properties.Resources.AndDeleteDotDotDot)
        {
            GroupName = Zaldaren.Resources.Properties.Resources.Edit
        };
        deletemenuitem.Activate += deletemenuitem_Activate;
        contextmenu.Items.Add(deletemenuitem);

        contextpopup = new RibbonContextPopup();
        contextpopup.Items.Add(contextmenu);
        gallery.ContextPopup = contextpopup;
        contextpopup.BeforePopup += contextpopup_BeforePopup;
        menu = new RibbonMenu();
        menu.Items.Add(new RibbonMenuItem(Command.GetCommand("RibbonNewThemeColors"), "", false));
        Items.Add(menu);
        ResizableGallery = gallery;
        ResizeType = PopupResizeType.BothDirections;
    }
    public RibbonPopupGallery Gallery => gallery;
    public RibbonMenu Menu => menu;
    public RibbonContextPopup ContextPopup => contextpopup;
    public RibbonMenu ContextMenu => contextmenu;

    #region Events
    public event ThemeColorsSelectedEventHandler ThemeColorsSelected;
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    private void OnThemeColorsSelected(ThemeColorsSelectedEventArgs e)
    {
        // The event is raised with a null sender, so handlers must take everything they need from
        // the event data.
        if (ThemeColorsSelected is not null) ThemeColorsSelected(null, e);
    }

    /// <summary>
    /// Raises the event first and then logs an analytics action based on applyTo: Matching and All
    /// map to their own actions, and any other value, such as Selected, maps to the
    /// applied-to-selected action.
    /// </summary>
    internal void NotifyThemeColorsSelected(IThemeColors colors, ThemeApplyTo applyTo)
    {
        ThemeColorsSelectedEventArgs e = new ThemeColorsSelectedEventArgs(colors, applyTo);
        OnThemeColorsSelected(e);
        colors.SendAnalyticsEvent(applyTo switch
        {
            ThemeApplyTo.Matching => IThemeColors.Actions.AppliedToMatching,
            ThemeApplyTo.All => IThemeColors.Actions.AppliedToAll,
            _ => IThemeColors.Actions.AppliedToSelected,
        });
    }
    #endregion
    /// <summary>
    /// Rebuilding the gallery on each opening keeps the list and the current mark in step with the
    /// project's theme and the provider's sets.
    /// </summary>
    protected internal override void OnBeforePopup(BeforePopupEventArgs e)
    {
        base.OnBeforePopup(e);
        PopulateGallery();
    }
    /// <summary>
    /// Only the custom cache is dropped, so the next PopulateGallery call creates custom buttons
    /// again from the provider; the built-in buttons are kept.
    /// </summary>
    private void Themes_CustomColorsChanged(object sender, System.EventArgs e)
    {
        customThemeButtons.Clear();
    }
    /// <summary>
    /// Clears the gallery and resets the viewport to 182 by 440, fills any empty cache, and adds
    /// the three sections. It then widens the viewport to fit the longest label and finally marks
    /// the current set.
    /// </summary>
    public void PopulateGallery()
    {
        gallery.Items.Clear();
        gallery.ViewportSize = new System.Drawing.Size(182, 440);
        using (WaitCursor wc = new WaitCursor())
        {
            // A cache is filled only while it is empty, so a filled custom cache is reused as it
            // is until CustomColorsChanged clears it.
            if (!customThemeButtons.Any() && ThemesProvider.Current.CustomColors.Count > 0)
            {
                foreach (IThemeColors newColors in ThemesProvider.Current.CustomColors)
                {
                    customThemeButtons.Add(new ThemeColorsGalleryButton(this, newColors, true));
                }
            }

            if (!builtInThemeButtons.Any() && ThemesProvider.Current.BuiltInColors.Count > 0)
            {
                foreach (IThemeColors builtInColors in ThemesProvider.Current.BuiltInColors)
                {
                    builtInThemeButtons.Add(new ThemeColorsGalleryButton(this, builtInColors, false));
                }
            }

            // Template color sets get new buttons on every call.
            if (ThemesProvider.Current.TemplateColors.Count > 0)
            {
                gallery.Items.Add(new RibbonPopupHeading(Properties.Resources.ThisProject));
                foreach (IThemeColors c in ThemesProvider.Current.TemplateColors)
                {
                    gallery.Items.Add(new ThemeColorsGalleryButton(this, c, false));
                }
            }
            if (customThemeButtons.Any())
            {
                gallery.Items.Add(new RibbonPopupHeading(Properties.Resources.Custom));
                foreach (ThemeColorsGalleryButton custom in customThemeButtons)
                {
                    gallery.Items.Add(custom);
                }
            }
            if (builtInThemeButtons.Any())
            {
                gallery.Items.Add(new RibbonPopupHeading(Properties.Resources.BuiltIn));
                foreach (ThemeColorsGalleryButton custom in builtInThemeButtons)
                {
                    gallery.Items.Add(custom);
                }
            }
            // The longest label, measured on the desktop window's graphics, is clamped between 60
            // and 97 and added to 128 for the swatch area, with the total capped at 222. For
            // example, an 80 pixel label gives 208, and any label of 97 or more gives 225, which
            // the cap cuts to 222.
            int max = 60;
            using (System.Drawing.Graphics g = System.Drawing.Graphics.FromHwnd(user32.GetDesktopWindow()))
            {
                foreach (ThemeColorsGalleryButton b in gallery.Items.OfType<ThemeColorsGalleryButton>())
                {
                    var q = gdi32.GetTextExtent(g, b.Text, gallery.Font, 222);
                    max = Math.Max(max, q.Width);
                }
            }
            max = Math.Min(97, max);
            gallery.ViewportSize = new System.Drawing.Size(Math.Min(222, 128 + max), gallery.ViewportSize.Height);
        }
        // Marks the current set in two passes. The first looks for a set that Equals the project's
        // theme colors; only if none matches does the second accept a set whose colors match
        // through EqualColors. In each pass the first match wins and all other buttons are
        // cleared, so at most one button is Current.
        IThemeColors tc = ProjectProvider.CurrentThemeColors;
        bool current = false;
        foreach (var x in gallery.Items)
        {
            if (x is ThemeColorsGalleryButton button)
            {
                if (!current && button.Colors.Equals(tc))
                {
                    button.Current = true;
                    current = true;
                }
                else button.Current = false;
            }
        }
        if (current) return;
        foreach (var y in gallery.Items)
        {
            if (y is ThemeColorsGalleryButton b)
            {
                if (!current && b.Colors.EqualColors(tc))
                {
                    b.Current = true;
                    current = true;
                }
                else b.Current = false;
            }
        }
    }

    /// <summary>
    /// Each apply handler first cancels any live preview and then applies the right-clicked
    /// button's set. Nothing happens if the menu was not opened on a theme colors button.
    /// </summary>
    private void applytomatching_Activate(object sender, EventArgs e)
    {
        LivePreview.CancelLivePreview();
        ThemeColorsGalleryButton gb = ContextPopup.Widget as ThemeColorsGalleryButton;
        if (gb is not null)
        {
            IThemeColors c = gb.Colors;
            NotifyThemeColorsSelected(c, ThemeApplyTo.Matching);
        }
    }
    private void applytoall_Activate(object sender, EventArgs e)
    {
        LivePreview.CancelLivePreview();
        ThemeColorsGalleryButton gb = ContextPopup.Widget as ThemeColorsGalleryButton;
        if (gb is not null)
        {
            IThemeColors c = gb.Colors;
            NotifyThemeColorsSelected(c, ThemeApplyTo.All);
        }
    }
    private void applytoselected_Activate(object sender, EventArgs e)
    {
        LivePreview.CancelLivePreview();
        ThemeColorsGalleryButton gb = ContextPopup.Widget as ThemeColorsGalleryButton;
        if (gb is not null)
        {
            IThemeColors c = gb.Colors;
            NotifyThemeColorsSelected(c, ThemeApplyTo.Selected);
        }
    }
    /// <summary>
    /// The slide-master item applies with Matching and the all-masters item with All, the same
    /// values the slide items use.
    /// </summary>
    private void applytoslidemaster_Activate(object sender, EventArgs e)
    {
        LivePreview.CancelLivePreview();
        ThemeColorsGalleryButton gb = ContextPopup.Widget as ThemeColorsGalleryButton;
        if (gb is not null)
        {
            IThemeColors c = gb.Colors;
            NotifyThemeColorsSelected(c, ThemeApplyTo.Matching);
        }
    }
    private void applytoallslidemasters_Activate(object sender, EventArgs e)
    {
        LivePreview.CancelLivePreview();
        ThemeColorsGalleryButton gb = ContextPopup.Widget as ThemeColorsGalleryButton;
        if (gb is not null)
        {
            IThemeColors c = gb.Colors;
            NotifyThemeColorsSelected(c, ThemeApplyTo.All);
        }
    }

    /// <summary>
    /// Opens the editor for the right-clicked set over the main form and applies the set to
    /// matching slides only when EditTheme returns true.
    /// </summary>
    private void editmenuitem_Activate(object sender, EventArgs e)
    {
        ThemeColorsGalleryButton gb = ContextPopup.Widget as ThemeColorsGalleryButton;
        if (gb is null) return;
        IThemeColors c = gb.Colors;
        if (Zaldaren.Design.UI.NewThemeColorsWindow.NewThemeColors.EditTheme(ZaldarenApplication.MainForm.Handle, c))
        {
            NotifyThemeColorsSelected(c, ThemeApplyTo.Matching);
        }
    }
    /// <summary>
    /// After the user confirms with Yes, the set is recorded in an undo group before it is removed
    /// from the provider and listeners are notified. Both steps run inside the grouping, which ends
    /// when the using block closes.
    /// </summary>
    private void deletemenuitem_Activate(object sender, EventArgs e)
    {
        ThemeColorsGalleryButton gb = ContextPopup.Widget as ThemeColorsGalleryButton;
        if (gb is not null)
        {
            IThemeColors c = gb.Colors;
            var r = MessageBoxEx.Show(Properties.Resources.DeleteTheseThemeColors, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            if (r == DialogResult.Yes)
            {
                using (var mg = ProjectProvider.Current.UndoManager.BeginUndoGrouping(Properties.Resources.ModifyThemeColors))
                {
                    mg.Add(new ThemeColorsFileOperationHistoryData(c));
                    ThemesProvider.Current.RemoveCustomColors(c);
                    ThemesProvider.Current.NotifyCustomThemesChanged();
                }
            }
        }
    }

    /// <summary>
    /// Edit and delete are shown only for custom sets. When the current slide is an IBaseLayout,
    /// only the two master items are shown. Otherwise the three slide items are shown, and
    /// apply-to-matching also requires more than one master slide in the default theme. For
    /// example, a normal slide with a single master shows only the apply-to-all and
    /// apply-to-selected items.
    /// </summary>
    private void contextpopup_BeforePopup(object sender, BeforePopupEventArgs e)
    {
        ThemeColorsGalleryButton gb = ContextPopup.Widget as ThemeColorsGalleryButton;
        editmenuitem.Visible = (gb is not null && gb.Custom);
        deletemenuitem.Visible = editmenuitem.Visible;
        var ims = ProjectProvider.CurrentSlide as IBaseLayout;
        var tc = ProjectProvider.Current.DefaultTheme.MasterSlides.Count;
        applytomatchingmenuitem.Visible = !(ims is not null) && tc > 1;
        applytoselectedmenuitem.Visible = !(ims is not null);
        applytoallmenuitem.Visible = !(ims is not null);
        applytoslidemastermenuitem.Visible = ims is not null;
        applytoallslidemastersmenuitem.Visible = ims is not null;
    }
}
