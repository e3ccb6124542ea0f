using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ElbeLia.Shared;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Metro;

namespace ElbeLia.Controls;

/// <summary>
/// The strip of tabs above the main window's right panel: one tab per side panel (slide, comments,
/// AI assistant). The selected tab's panel shows, the others hide; a tab shows its short title and
/// image where the strip is too narrow for the full title.
/// </summary>
public sealed class RightPanelTabControl : Control, ICollapsibleControlTabsControl
{
    private const int TabHeight = 28;
    private const int TabPadding = 8;

    private readonly List<Tab> tabs = new List<Tab>();
    private Tab? selected;

    public RightPanelTabControl()
    {
        SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
        Dock = DockStyle.Top;
        Height = TabHeight;
    }

    /// <summary>Raised when another tab is selected.</summary>
    public event EventHandler? TabChanged;

    public CollapsibleControl? SelectedPanel => selected?.Panel;

    /// <summary>
    /// Adds a tab for the panel; the first tab added is selected.
    /// </summary>
    public void AddTab(CollapsibleControl panel, string title, string shortTitle, SharedImages image)
    {
        var tab = new Tab(panel, title, shortTitle, SR.GetSharedImage(image));
        tabs.Add(tab);
        if (selected == null)
        {
            Select(tab);
        }
        else
        {
            panel.Visible = false;
        }

        Invalidate();
    }

    /// <summary>
    /// Selects the tab whose panel hosts the side panel of the command and focuses that side panel;
    /// false where no tab hosts it.
    /// </summary>
    public bool FocusSidePanel(Zaldaren.Windows.Forms.ICommand sidePanelCommand)
    {
        foreach (var tab in tabs)
        {
            var host = tab.Panel.Controls.OfType<CollapsibleControl.SidePanelHost>().FirstOrDefault(h => h.Command == sidePanelCommand);
            if (host != null)
            {
                Select(tab);
                host.Focus();
                return true;
            }
        }

        return false;
    }

    public void PaintOnSplitter(Graphics g, Rectangle r)
    {
        using (var brush = new SolidBrush(MetroTheme.ColorTable.WindowColor))
        {
            g.FillRectangle(brush, r);
        }
    }

    public void NotifyCollapsedChanged()
    {
        Invalidate();
    }

    protected override void OnMouseClick(MouseEventArgs e)
    {
        base.OnMouseClick(e);
        var tab = TabBounds().FirstOrDefault(pair => pair.Bounds.Contains(e.Location)).Tab;
        if (tab != null)
        {
            Select(tab);
        }
    }

    protected override void OnPaint(PaintEventArgs e)
    {
        base.OnPaint(e);
        e.Graphics.Clear(MetroTheme.ColorTable.WindowColor);
        foreach (var (tab, bounds, shortForm) in TabBounds())
        {
            var text = shortForm ? tab.ShortTitle : tab.Title;
            var textBounds = bounds;
            if (shortForm && tab.Image != null)
            {
                e.Graphics.DrawImage(tab.Image, bounds.Left + TabPadding, bounds.Top + (bounds.Height - tab.Image.Height) / 2);
                textBounds = Rectangle.FromLTRB(bounds.Left + TabPadding + tab.Image.Width, bounds.Top, bounds.Right, bounds.Bottom);
            }

            TextRenderer.DrawText(e.Graphics, text, Font, textBounds, ForeColor, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
            if (tab == selected)
            {
                using (var pen = new Pen(MetroTheme.ColorTable.TimelineSplitterColor, 2))
                {
                    e.Graphics.DrawLine(pen, bounds.Left, bounds.Bottom - 1, bounds.Right, bounds.Bottom - 1);
                }
            }
        }
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            tabs.Clear();
            selected = null;
        }

        base.Dispose(disposing);
    }

    private void Select(Tab tab)
    {
        if (tab == selected)
        {
            return;
        }

        selected = tab;
        foreach (var each in tabs)
        {
            each.Panel.Visible = each == tab;
        }

        Invalidate();
        TabChanged?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>
    /// The tabs share the width evenly; a tab whose full title doesn't fit shows its short form.
    /// </summary>
    private IEnumerable<(Tab Tab, Rectangle Bounds, bool ShortForm)> TabBounds()
    {
        if (tabs.Count == 0)
        {
            yield break;
        }

        int width = ClientSize.Width / tabs.Count;
        for (int i = 0; i < tabs.Count; i++)
        {
            var bounds = new Rectangle(i * width, 0, width, ClientSize.Height);
            bool shortForm = TextRenderer.MeasureText(tabs[i].Title, Font).Width + 2 * TabPadding > width;
            yield return (tabs[i], bounds, shortForm);
        }
    }

    private sealed class Tab
    {
        public Tab(CollapsibleControl panel, string title, string shortTitle, Image image)
        {
            Panel = panel;
            Title = title;
            ShortTitle = shortTitle;
            Image = image;
        }

        public CollapsibleControl Panel { get; }

        public string Title { get; }

        public string ShortTitle { get; }

        public Image Image { get; }
    }
}
