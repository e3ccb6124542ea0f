using System.Linq;
using Zaldaren.Windows.Forms.Ribbon;

namespace Zaldaren.Design.UI.Ribbon.Widgets;

/// <summary>
/// The drop-down of the theme gallery and of the Themes button: every theme to choose from (the
/// current project's content masters, then the custom themes, then the built-in ones), rebuilt
/// each time it opens. A click applies the theme to the matching slides. Written from its callers.
/// </summary>
public sealed class ThemeRibbonPopup : RibbonPopup, IThemeGallery
{
    private RibbonPopupGallery? gallery;

    public event ThemeSelectedEventHandler? ThemeSelected;

    public ThemeRibbonPopup()
    {
        gallery = new RibbonPopupGallery();
        Items.Add(gallery);
        ResizableGallery = gallery;
        ResizeType = Zaldaren.Ribbon.PopupResizeType.BothDirections;
    }

    protected internal override void OnBeforePopup(Zaldaren.Ribbon.BeforePopupEventArgs e)
    {
        base.OnBeforePopup(e);
        PopulateGallery();
    }

    private void PopulateGallery()
    {
        if (gallery is null)
        {
            return;
        }

        foreach (var item in gallery.Items.Cast<Zaldaren.Ribbon.Items.WidgetBase>().ToArray())
        {
            item.Dispose();
        }
        gallery.Items.Clear();

        if (ProjectFile.HasProject)
        {
            foreach (IMasterSlide master in ProjectProvider.Current.DefaultTheme.GetMastersForRole("Content"))
            {
                gallery.Items.Add(new ThemeGalleryButton(this, master, false));
            }
        }

        foreach (ITheme theme in ThemesProvider.Current.CustomThemes.Cast<ITheme>())
        {
            gallery.Items.Add(new ThemeGalleryButton(this, theme, true));
        }

        foreach (ITheme theme in ThemesProvider.Current.List.Where(theme => theme.Guid !=
            AccessibleFeedbackMasterProvider.AccessibleFeedbackMaster.Guid))
        {
            gallery.Items.Add(new ThemeGalleryButton(this, theme, false));
        }
    }

    void IThemeGallery.NotifyThemeSelected(IThemeThumbnail theme, ThemeSelectionReason reason)
    {
        ThemeSelected?.Invoke(this, new ThemeSelectedEventArgs(theme, reason));
    }

    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);
        if (disposing && gallery is not null)
        {
            gallery.Dispose();
            gallery = null;
        }
    }
}
