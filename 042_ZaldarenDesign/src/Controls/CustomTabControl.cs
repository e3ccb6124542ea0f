using System;
using System.Linq;
using System.Windows.Forms;
using TabControl = Zaldaren.Windows.Forms.Controls.TabControl;
using TabPage = Zaldaren.Windows.Forms.Controls.TabPage;

namespace Zaldaren.Design.Controls;

/// <summary>
/// The main window's tab control: the story view's tab and one tab per open slide.
/// </summary>
public class CustomTabControl : TabControl
{
    /// <summary>True while a tab page is being added (its control joins the tab control).</summary>
    public bool IsAddingTab { get; private set; }

    /// <summary>Raised with the selected page's slide whenever another page is selected.</summary>
    public event SlidePageEventHandler SelectedSlideChanged;

    protected override void OnSelectedPageChanged(EventArgs e)
    {
        base.OnSelectedPageChanged(e);
        if (SlideView is not null && SelectedPage is CustomTabPage { IsEmpty: false } slidePage && SlideView.Parent != slidePage)
        {
            SlideView.Dock = DockStyle.Fill;
            slidePage.Controls.Add(SlideView);
        }

        SelectedSlideChanged?.Invoke(this, new SlidePageEventArgs((SelectedPage as CustomTabPage)?.Slide));
    }

    protected override void OnControlAdded(ControlEventArgs e)
    {
        IsAddingTab = true;
        try
        {
            base.OnControlAdded(e);
        }
        finally
        {
            IsAddingTab = false;
        }
    }

    /// <summary>
    /// The slide view that the selected slide page shows: it moves into the page when the page is
    /// selected.
    /// </summary>
    public SlideView SlideView { get; set; }

    /// <summary>The page showing <paramref name="slide"/>; null when no page shows it.</summary>
    public CustomTabPage GetSlidePage(ISlidePage slide)
    {
        return slide is null ? null : TabPages.GetTabPages().OfType<CustomTabPage>().FirstOrDefault(page => ReferenceEquals(page.Slide, slide));
    }

    /// <summary>Adds a page for <paramref name="slide"/> (or finds the one that shows it) and returns it.</summary>
    public CustomTabPage NewSlidePage(ISlidePage slide)
    {
        var page = GetSlidePage(slide);
        if (page is null)
        {
            page = new CustomTabPage { Slide = slide };
            TabPages.Add(page);
        }

        return page;
    }

    /// <summary>Selects the page showing <paramref name="slide"/>, adding it when there is none.</summary>
    public void ShowSlidePage(ISlidePage slide)
    {
        SelectedPage = NewSlidePage(slide);
    }

    /// <summary>Selects the page showing <paramref name="slide"/>; false when no page shows it.</summary>
    public bool SelectSlidePage(ISlidePage slide)
    {
        var page = GetSlidePage(slide);
        if (page is null)
        {
            return false;
        }

        SelectedPage = page;
        return true;
    }

    /// <summary>Closes <paramref name="page"/> when it can be closed.</summary>
    public void ClosePage(TabPage page)
    {
        if (page is null || !page.CanClose || !TabPages.Contains(page))
        {
            return;
        }

        if (SlideView is not null && SlideView.Parent == page)
        {
            page.Controls.Remove(SlideView);
        }

        TabPages.Remove(page);
        page.Dispose();
    }

    /// <summary>Closes the selected page, or else the page the tab context menu was opened on.</summary>
    public void ClosePage(bool selected) => ClosePage(selected ? SelectedPage : ContextTabPage);

    /// <summary>Closes every page but the selected one (or the context menu's page); pinned pages stay.</summary>
    public void CloseOtherPages(bool selected) => ClosePages(selected ? SelectedPage : ContextTabPage, TabCloseAction.Other);

    /// <summary>Closes every slide page.</summary>
    public void ClosePages() => ClosePages(null, TabCloseAction.All);

    /// <summary>
    /// Closes the slide pages that <paramref name="action"/> names relative to <paramref name="page"/>:
    /// all of them, that page, the others, the empty ones, or those before it. Only closing all
    /// closes the pinned pages too.
    /// </summary>
    public void ClosePages(TabPage page, TabCloseAction action)
    {
        var pages = TabPages.GetTabPages();
        var index = page is null ? -1 : pages.IndexOf(page);
        var toClose = pages.OfType<CustomTabPage>().Where(p => action switch
        {
            TabCloseAction.All => true,
            TabCloseAction.Selected => ReferenceEquals(p, page),
            TabCloseAction.Other => !ReferenceEquals(p, page) && !p.IsPinned,
            TabCloseAction.Empty => p.IsEmpty && !p.IsPinned,
            TabCloseAction.Previous => index >= 0 && pages.IndexOf(p) < index && !p.IsPinned,
            _ => false
        }).ToList();

        foreach (var closing in toClose)
        {
            ClosePage(closing);
        }
    }
}
