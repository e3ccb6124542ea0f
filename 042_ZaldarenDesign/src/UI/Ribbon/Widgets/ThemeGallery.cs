/*
 * Ribbon gallery of theme and master-slide thumbnails that turns button clicks, popup picks and
 * context-menu commands into ThemeSelected events carrying a ThemeSelectionReason. LoadThemes
 * builds the items. It runs when an empty gallery is first drawn, when custom themes change, and
 * when a theme is selected during live preview. Buttons call back through
 * IThemeGallery.NotifyThemeSelected, and context-menu commands act on the button held by
 * ContextPopup.Widget. The current project's Disposing event removes the buttons tied to that
 * project.
 */
using System.Linq;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Zaldaren.ContentLibrary.ViewModel.Internal;
using Zaldaren.Ribbon;
using Zaldaren.Ribbon.Controls;
using Zaldaren.Ribbon.Items;
using Zaldaren.Ribbon.Items.Menuing;
using Zaldaren.Ribbon.Rendering;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Ribbon;
namespace Zaldaren.Design.UI.Ribbon.Widgets;

public sealed class ThemeGallery : RibbonGallery, IThemeGallery
{
    private RibbonMenu? contextmenu;
    private RibbonMenuItem? deletemenuitem;
    private RibbonMenuItem? setasdefaultmenuitem;

    // ReSharper disable once UnusedMemberInSuper.Global
    public event ThemeSelectedEventHandler? ThemeSelected;

    private Guid projguid = Guid.Empty;
    private IProject? _project;

    /// <summary>
    /// Runs once, from the constructor. The viewport fits one button plus margins: 64 + 50 = 114
    /// wide and 48 + 8 = 56 high.
    /// </summary>
    private void InitializeComponent() {
        Stretch = true;
        ViewportSize = new Size(ThemeGalleryButton.Width + 50, ThemeGalleryButton.Height + 8 * 1);

        contextmenu = new(){ Stretch = false };

        RibbonMenuItem applytomatching = new(Zaldaren.Resources.Properties.Resources.ApplyToMatchingSlides) {
            GroupName = Zaldaren.Resources.Properties.Resources.GroupNameApply
        };
        applytomatching.Activate += applytomatching_Activate;
        contextmenu.Items.Add(applytomatching);

        RibbonMenuItem applytoall = new(Zaldaren.Resources.Properties.Resources.ApplyToAllSlides) {
            GroupName = Zaldaren.Resources.Properties.Resources.GroupNameApply
        };
        applytoall.Activate += applytoall_Activate;
        contextmenu.Items.Add(applytoall);

        RibbonMenuItem applytoselected = new(Zaldaren.Resources.Properties.Resources.ApplyToSelectedSlides) {
            GroupName = Zaldaren.Resources.Properties.Resources.GroupNameApply
        };
        applytoselected.Activate += applytoselected_Activate;
        contextmenu.Items.Add(applytoselected);

        deletemenuitem = new(Zaldaren.Design.Properties.Resources.AndDeleteDotDotDot) {
            GroupName = Zaldaren.Resources.Properties.Resources.Edit
        };
        deletemenuitem.Activate += deletemenuitem_Activate;
        contextmenu.Items.Add(deletemenuitem);

        setasdefaultmenuitem = new(Zaldaren.Resources.Properties.Resources.SetAsDefaultTheme) {
            GroupName = Zaldaren.Resources.Properties.Resources.GroupNameDefault
        };
        setasdefaultmenuitem.Activate += setasdefaultmenuitem_Activate;
        contextmenu.Items.Add(setasdefaultmenuitem);

        RibbonContextPopup contextpopup = new();
        contextpopup.Items.Add(contextmenu);
        ContextPopup = contextpopup;
        contextpopup.BeforePopup += contextpopup_BeforePopup;
        ContextPopup = contextpopup;

        ThemeRibbonPopup popup = new();
        popup.ThemeSelected += popup_ThemeSelected;
        PopupWidget = popup;

        ThemesProvider.Current.CustomThemesChanged += Themes_CustomThemesChanged;
    }

    private void popup_ThemeSelected(object sender, ThemeSelectedEventArgs e) {
        OnThemeSelected(e);
    }

    /// <summary>
    /// These use the null-forgiving operator because InitializeComponent assigns the fields during
    /// construction. Only Dispose sets the context menu back to null.
    /// </summary>
    public RibbonMenu ContextMenu => contextmenu!;

    internal RibbonMenuItem DeleteMenuItem => deletemenuitem!;

    internal RibbonMenuItem SetAsDefaultMenuItem => setasdefaultmenuitem!;

    public Guid ProjectGuid => projguid;

    /// <summary>
    /// An empty gallery loads when drawn. This also repopulates it after RefreshGallery has cleared
    /// Items outside the Themes view.
    /// </summary>
    private void CheckLoad() {
        if (Items.Count == 0) {
            LoadThemes();
        }
    }

    /// <summary>
    /// Moves the Disposing subscription from the old project to the new one. Reassigning the same
    /// project does nothing, so the handler is never attached twice.
    /// </summary>
    private IProject? Project {
        get => _project;
        set {
            if (_project != value) {
                if (_project != null) {
                    _project.Disposing -= project_Disposing;
                }
                _project = value;
                if (_project != null) {
                    _project.Disposing += project_Disposing;
                }
            }
        }
    }

    /// <summary>
    /// Drops master-slide buttons and buttons whose theme belongs to a project, and keeps the
    /// others. Matches are gathered first and removed afterwards so Items isn't changed while it is
    /// being enumerated.
    /// </summary>
    private void project_Disposing(object? sender, EventArgs e) {
        if (_project != null) {
            _project.Disposing -= project_Disposing;
            _project = null;
        }
        List<ThemeGalleryButton> buttons = new();
        foreach (WidgetBase widgetBase in Items) {
            if (widgetBase is ThemeGalleryButton tgb) {
                if (tgb.Theme is IMasterSlide) {
                    buttons.Add(tgb);
                } else if (tgb.Theme is ITheme theme && theme.Project != null) {
                    buttons.Add(tgb);
                }
            }
        }

        buttons.ForEach(button => {
            Items.Remove(button);
            button.Dispose();
        });
    }

    private void ClearItems() {
        if (Items.Count > 0) {
            WidgetBase[] items = new WidgetBase[Items.Count];
            Items.CopyTo(items, 0);
            foreach (WidgetBase widgetBase in items) {
                widgetBase?.Dispose();
            }
            Items.Clear();
        }
    }

    /// <summary>
    /// Must run on the host control's thread: before the control's handle exists it returns, and
    /// from another thread it re-posts itself with BeginInvoke. Items are added in this order: the
    /// project's Content-role masters, the workspace default theme, the custom themes, then the
    /// built-in themes minus the accessible feedback master.
    /// </summary>
    internal void LoadThemes() {
        if (HostControl != null) {
            if (!HostControl.IsHandleCreated) return;
            if (HostControl.InvokeRequired) {
                HostControl.BeginInvoke(LoadThemes);
                return;
            }
        }

        ClearItems();

        projguid = Guid.Empty;
        using (new WaitCursor()) {
            if (ProjectFile.HasProject) {
                projguid = ProjectFile.Current.Guid;

                IEnumerable<IMasterSlide> masters = ProjectProvider.Current.DefaultTheme.GetMastersForRole("Content");

                foreach (IMasterSlide master in masters) {
                    Items.Add(new ThemeGalleryButton(this, master, false));
                }

                Project = ProjectProvider.Current;
            }
            // The default entry is created with custom set, so its context menu offers delete and
            // a checked set-as-default. If the default is also a custom theme, it appears again in
            // the next loop.
            ITheme? defaulttheme = Workspace.DefaultThemeGuid == Guid.Empty
                                     ? null
                                     : ThemesProvider.Current.GetTheme(Workspace.DefaultThemeGuid);
            if (defaulttheme != null) {
                Items.Add(new ThemeGalleryButton(this, defaulttheme, true, true));
            }

            if (ThemesProvider.Current.CustomThemes.Count > 0) {
                foreach (ITheme _ in ThemesProvider.Current.CustomThemes.Cast<ITheme>()) {
                    Items.Add(new ThemeGalleryButton(this, _, true));
                }
            }

            foreach (ITheme _ in ThemesProvider.Current.List.Where(theme => theme.Guid !=
                AccessibleFeedbackMasterProvider.AccessibleFeedbackMaster.Guid)) {
                Items.Add(new ThemeGalleryButton(this, _, false));
            }

            UpdateSelection();

            OnEnabledChanged(EventArgs.Empty);
        }
    }

    /// <summary>
    /// Marks the first button holding the current slide's top-level master and clears all the
    /// others. With no current slide, or when it is an IBaseLayout, masterslide stays null and no
    /// button holding a theme is marked.
    /// </summary>
    public void UpdateSelection() {
        IMasterSlide? masterslide = null;
        if (ProjectProvider.CurrentSlide != null && ProjectProvider.CurrentSlide is not IBaseLayout) {
            masterslide = ProjectProvider.CurrentSlide.MasterSlide.TopLevel;
        }
        bool found = false;
        foreach (WidgetBase widgetBase in Items) {
            if (widgetBase is ThemeGalleryButton tgb) {
                if (!found && tgb.Theme == masterslide) {
                    tgb.Current = true;
                    found = true;
                } else {
                    tgb.Current = false;
                }
            }
        }
    }

    private void Themes_CustomThemesChanged(object? sender, EventArgs e) {
        RefreshGallery();
    }

    /// <summary>
    /// Marshals to the host thread like LoadThemes, and ignores changes made during undo/redo or
    /// live preview. Outside the Themes view it only clears Items, and CheckLoad rebuilds them on
    /// the next draw.
    /// </summary>
    private void RefreshGallery() {
        SandRibbonControlBase? HOSTCONTROL = HostControl;
        if (HOSTCONTROL != null && HOSTCONTROL.InvokeRequired) {
            HOSTCONTROL.BeginInvoke(RefreshGallery);
            return;
        }
        if (ProjectFile.Current is not null && ProjectFile.Current.UndoManager is not null && ProjectFile.Current.UndoManager.IsUndoingOrRedoing) return;
        if (LivePreview.LivePreviewing) return;
        if (Zaldaren.Design.Commands.BaseCommand.View == ViewType.Themes) {
            LoadThemes();
        } else {
            Items.Clear();
        }
    }

    [EditorBrowsable(EditorBrowsableState.Advanced)]
    private void OnThemeSelected(ThemeSelectedEventArgs e) {
        ThemeSelected?.Invoke(null, e);
    }

    /// <summary>
    /// Raises ThemeSelected, then rebuilds the whole gallery if live preview is active.
    /// </summary>
    void IThemeGallery.NotifyThemeSelected(IThemeThumbnail theme, ThemeSelectionReason reason) {
        OnThemeSelected(new ThemeSelectedEventArgs(theme, reason));

        if (LivePreview.LivePreviewing) {
            LoadThemes();
        }
    }

    public ThemeGallery() {
        InitializeComponent();
    }

    protected override void Dispose(bool disposing) {
        base.Dispose(disposing);
        chk();
        void chk() {
            if (disposing && contextmenu != null) {
                contextmenu.Dispose();
                contextmenu = null;
            }
        }
    }

    /// <summary>
    /// Live preview is cancelled before applying, even when no button is targeted. The three apply
    /// handlers differ only in the reason they pass.
    /// </summary>
    private void applytomatching_Activate(object? sender, EventArgs e) {
        ThemeGalleryButton? tgb = ContextPopup.Widget as ThemeGalleryButton;
        LivePreview.CancelLivePreview();
        if (tgb != null) {
            ((IThemeGallery)this).NotifyThemeSelected(tgb.Theme, ThemeSelectionReason.ApplyToMatching);
        }
    }

    private void applytoall_Activate(object? sender, EventArgs e) {
        ThemeGalleryButton? tgb = ContextPopup.Widget as ThemeGalleryButton;
        LivePreview.CancelLivePreview();
        if (tgb != null) {
            ((IThemeGallery)this).NotifyThemeSelected(tgb.Theme, ThemeSelectionReason.ApplyToAll);
        }
    }

    private void applytoselected_Activate(object? sender, EventArgs e) {
        ThemeGalleryButton? tgb = ContextPopup.Widget as ThemeGalleryButton;
        LivePreview.CancelLivePreview();
        if (tgb != null) {
            ((IThemeGallery)this).NotifyThemeSelected(tgb.Theme, ThemeSelectionReason.ApplyToSelected);
        }
    }

    /// <summary>
    /// Acts only on ITheme buttons and only after the user answers Yes. If the theme is the
    /// workspace default, delete just clears the default and calls NotifyCustomThemesChanged. Any
    /// other theme is removed from the custom set.
    /// </summary>
    private void deletemenuitem_Activate(object? sender, EventArgs e) {
        ThemeGalleryButton? button = ContextPopup.Widget as ThemeGalleryButton;
        ITheme? theme = button?.Theme as ITheme;
        if (theme != null) {
            if (MessageBoxEx.Show(Zaldaren.Resources.Properties.Resources.DeleteThisTheme,
                MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                if (theme.Guid == Workspace.DefaultThemeGuid) {
                    Workspace.DefaultThemeGuid = Guid.Empty;
                    ThemesProvider.Current.NotifyCustomThemesChanged();
                } else {
                    ThemesProvider.Current.RemoveCustomTheme(button.Theme as ITheme);
                }
            }
        }
    }

    /// <summary>
    /// Toggles the default: picking the current default resets it to Guid.Empty.
    /// NotifyCustomThemesChanged follows either way, since LoadThemes builds the default entry from
    /// Workspace.DefaultThemeGuid.
    /// </summary>
    private void setasdefaultmenuitem_Activate(object? sender, EventArgs e) {
        ThemeGalleryButton? button = ContextPopup.Widget as ThemeGalleryButton;
        ITheme? theme = button?.Theme as ITheme;
        if (theme != null) {
            if (Workspace.DefaultThemeGuid == theme.Guid) {
                Workspace.DefaultThemeGuid = Guid.Empty;
            } else {
                Workspace.DefaultThemeGuid = theme.Guid;
            }
            ThemesProvider.Current.NotifyCustomThemesChanged();
        }
    }

    /// <summary>
    /// Cancels the popup when the gallery is disabled. Delete shows only for custom buttons, and
    /// set-as-default only for ITheme buttons, so master slides hide it. Its check mark needs both
    /// a matching default Guid and a custom button. With no targeted button, the items keep their
    /// last state.
    /// </summary>
    private void contextpopup_BeforePopup(object? sender, BeforePopupEventArgs e) {
        if (!Enabled) {
            e.Cancel = true;
            return;
        }
        ThemeGalleryButton? button = ContextPopup.Widget as ThemeGalleryButton;
        if (button != null) {
            deletemenuitem!.Visible = button.Custom;
            if (button.Theme is ITheme theme) {
                this.setasdefaultmenuitem!.Checked = theme.Guid == Workspace.DefaultThemeGuid && button.Custom;
            }
            this.setasdefaultmenuitem!.Visible = button.Theme is ITheme;
        }
    }

    protected override void DrawBackground(RenderingContext context) {
        CheckLoad();
        base.DrawBackground(context);
    }
}
