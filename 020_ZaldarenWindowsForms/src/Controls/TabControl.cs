using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Zaldaren.Model;
using Zaldaren.Resources;
using Zaldaren.Windows.Forms.Metro;

namespace Zaldaren.Windows.Forms.Controls;

/// <summary>
/// Tab control whose pages are its <see cref="TabPage"/> children: it draws their tabs in a strip
/// along the top and shows the selected page in the rest. Subclasses change the strip's measures
/// and drawing through the virtual members.
/// </summary>
public class TabControl : Control
{
    private const int CloseGlyphSize = 8;
    private const int ButtonSize = 16;

    private readonly TabPageCollection tabPages;
    private readonly TabButton quickTabButton = new TabButton();
    private readonly TabButton tabListButton = new TabButton();
    private TabPage selectedPage;
    private TabPage hotPage;
    private TabBorderStyle borderStyle;
    private bool showTabs = true;
    private int edgePadding = 2;
    private QuickTabPanel quickTabPanel;
    private TextBox titleEditor;
    private TabPage editedPage;

    public event EventHandler SelectedPageChanged;

    /// <summary>Raised before another page is selected, while the old page is still the selected one.</summary>
    public event EventHandler SelectedPageChanging;

    public TabControl()
    {
        SetStyle(
            ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer |
            ControlStyles.ResizeRedraw | ControlStyles.SupportsTransparentBackColor,
            true);
        this.tabPages = new TabPageCollection(this);
        ToolTip = new ToolTip();
    }

    public TabPageCollection TabPages => this.tabPages;

    public ToolTip ToolTip { get; }

    public TabBorderStyle BorderStyle
    {
        get => this.borderStyle;
        set
        {
            this.borderStyle = value;
            PerformLayout();
            Invalidate();
        }
    }

    /// <summary>
    /// With tabs hidden the strip takes no room and the selected page fills the control.
    /// </summary>
    public bool ShowTabs
    {
        get => this.showTabs;
        set
        {
            if (this.showTabs == value)
            {
                return;
            }

            this.showTabs = value;
            PerformLayout();
            Invalidate();
        }
    }

    /// <summary>
    /// Read by pages that close with their control's leave.
    /// </summary>
    public bool AllowTabClosing { get; set; }

    /// <summary>
    /// The page whose tab was last right-clicked.
    /// </summary>
    public TabPage ContextTabPage { get; private set; }

    public bool ShowingQuickTabs => this.quickTabPanel != null && this.quickTabPanel.Visible;

    public TabPage SelectedPage
    {
        get => this.selectedPage;
        set
        {
            if (this.selectedPage == value)
            {
                return;
            }

            EndTitleEdit(false);
            SelectedPageChanging?.Invoke(this, EventArgs.Empty);

            if (this.selectedPage != null && !this.selectedPage.IsDisposed)
            {
                // The page leaving keeps its picture for the quick tab view.
                this.selectedPage.TakeThumbnail();
                this.selectedPage.Visible = false;
            }

            this.selectedPage = value;

            if (value != null)
            {
                value.Bounds = DisplayRectangle;
                value.Visible = true;
                value.BringToFront();
            }

            Invalidate();
            OnSelectedPageChanged(EventArgs.Empty);
        }
    }

    public int SelectedIndex
    {
        get => this.selectedPage == null ? -1 : TabPages.IndexOf(this.selectedPage);
        set => SelectedPage = value >= 0 && value < TabPages.Count ? TabPages[value] : null;
    }

    public virtual int TabControlTabHeight => 24;

    public virtual int TabControlTabStripHeight => ShowTabs ? TabControlTabHeight + TabControlPadding.Height : 0;

    /// <summary>
    /// Room left of the first tab.
    /// </summary>
    public virtual int TabIndent => 4;

    /// <summary>
    /// Width added to each tab beyond its measured title: the close glyph's room.
    /// </summary>
    public virtual int TabControlTabExtra => CloseGlyphSize + 8;

    /// <summary>
    /// Width is the gap between tabs, Height the room above them.
    /// </summary>
    public virtual Size TabControlPadding => new Size(2, 2);

    /// <summary>
    /// Room between the page and the control's left, right and bottom edges.
    /// </summary>
    protected virtual int EdgePadding
    {
        get => this.edgePadding;
        set
        {
            this.edgePadding = value;
            PerformLayout();
        }
    }

    protected virtual bool ShowHoverToolTip => true;

    /// <summary>
    /// The first tab starts at the strip's left edge instead of after the indent.
    /// </summary>
    protected virtual bool SinkFirstTab => false;

    protected virtual bool SupportEditTitle => true;

    protected virtual bool QuickTabVisible => true;

    protected virtual bool TabListVisible => true;

    protected virtual bool ShowBadge => false;

    protected virtual InProductContentId? BadgeIpcId => null;

    protected virtual FeatureBadgeType BadgeType => FeatureBadgeType.New;

    protected virtual string BadgeToolTip => string.Empty;

    /// <summary>
    /// The image handed to DrawTab for each tab.
    /// </summary>
    protected virtual StockImages TabImageType => StockImages.None;

    public Rectangle TabStripBounds => new Rectangle(0, 0, ClientSize.Width, TabControlTabStripHeight);

    /// <summary>
    /// The area the selected page fills, in the control's coordinates.
    /// </summary>
    public Rectangle TabPageBounds => DisplayRectangle;

    public override Rectangle DisplayRectangle
    {
        get
        {
            var border = BorderStyle == TabBorderStyle.None ? 0 : BorderStyle == TabBorderStyle.Flat || BorderStyle == TabBorderStyle.RaisedThin || BorderStyle == TabBorderStyle.SunkenThin ? 1 : 2;
            var r = ClientRectangle;
            return Rectangle.FromLTRB(
                r.Left + EdgePadding + border,
                r.Top + TabControlTabStripHeight + border,
                Math.Max(r.Left + EdgePadding + border, r.Right - EdgePadding - border),
                Math.Max(r.Top + TabControlTabStripHeight + border, r.Bottom - EdgePadding - border));
        }
    }

    public TabPage GetTabPageAt(Point point)
    {
        if (!ShowTabs)
        {
            return null;
        }

        return TabPages.GetTabPages().FirstOrDefault(page => page.TabBounds.Contains(point));
    }

    /// <summary>
    /// Lays the tabs out left to right from the indent, each as wide as its measured title plus
    /// the extra room, and places the strip buttons at the right.
    /// </summary>
    public void AdjustTabs()
    {
        var pages = TabPages.GetTabPages();
        var padding = TabControlPadding;
        var x = SinkFirstTab ? 0 : TabIndent;
        var height = Math.Max(0, TabControlTabStripHeight - padding.Height);

        foreach (var page in pages)
        {
            var width = page.TabWidth > 0 ? page.TabWidth : MeasureTabControlTab(page.Text).Width + TabControlTabExtra;
            page.TabBounds = new Rectangle(x, padding.Height, width, height);
            x += width + padding.Width;
        }

        var right = ClientSize.Width - EdgePadding;
        var top = padding.Height + (height - ButtonSize) / 2;
        this.tabListButton.Visible = TabListVisible && pages.Count > 0;
        this.quickTabButton.Visible = QuickTabVisible && pages.Count > 0;

        foreach (var button in new[] { this.tabListButton, this.quickTabButton })
        {
            if (button.Visible)
            {
                right -= ButtonSize;
                button.Bounds = new Rectangle(right, top, ButtonSize, ButtonSize);
                right -= padding.Width;
            }
            else
            {
                button.Bounds = Rectangle.Empty;
            }
        }

        Invalidate();
    }

    /// <summary>
    /// Shows the quick tab view: a picture of every page over the page area.
    /// </summary>
    public void ShowQuickTabs()
    {
        if (Parent == null)
        {
            return;
        }

        this.quickTabPanel ??= new QuickTabPanel(this);
        this.quickTabPanel.ShowPage();
    }

    /// <summary>
    /// Called after a page left the control by a close; relays the tabs.
    /// </summary>
    protected internal virtual void OnTabRemoved(TabPage page)
    {
        if (ContextTabPage == page)
        {
            ContextTabPage = null;
        }

        AdjustTabs();
    }

    protected virtual void OnSelectedPageChanged(EventArgs e)
    {
        SelectedPageChanged?.Invoke(this, e);
    }

    protected virtual Size MeasureTabControlTab(string text)
    {
        var size = TextRenderer.MeasureText(text ?? string.Empty, Font);
        return new Size(size.Width + 12, size.Height);
    }

    protected virtual void DrawTabStripBackground(Graphics graphics, Rectangle tabStripBounds)
    {
        using (var brush = new SolidBrush(BackColor))
        {
            graphics.FillRectangle(brush, tabStripBounds);
        }

        using var pen = new Pen(MetroTheme.ColorTable.WindowBorderColor);
        graphics.DrawLine(pen, tabStripBounds.Left, tabStripBounds.Bottom - 1, tabStripBounds.Right, tabStripBounds.Bottom - 1);
    }

    protected virtual void DrawTab(
        Graphics graphics,
        TabPage tabpage,
        Rectangle bounds,
        Image image,
        string text,
        Font font,
        Color backColor,
        Color foreColor,
        DrawItemState state,
        bool drawSeparator)
    {
        if ((state & (DrawItemState.Selected | DrawItemState.HotLight)) != 0)
        {
            using var brush = new SolidBrush(backColor);
            graphics.FillRectangle(brush, bounds);
        }

        var textBounds = bounds;
        if (image != null)
        {
            var imageSize = Math.Min(16, bounds.Height);
            graphics.DrawImage(image, new Rectangle(bounds.Left + 4, bounds.Top + (bounds.Height - imageSize) / 2, imageSize, imageSize));
            textBounds = Rectangle.FromLTRB(bounds.Left + imageSize + 4, bounds.Top, bounds.Right, bounds.Bottom);
        }

        textBounds.Width -= TabControlTabExtra;
        TextRenderer.DrawText(graphics, text, font, textBounds, foreColor, TextFormatFlags.VerticalCenter | TextFormatFlags.HorizontalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.SingleLine);

        if (drawSeparator)
        {
            using var pen = new Pen(MetroTheme.ColorTable.WindowBorderColor);
            graphics.DrawLine(pen, bounds.Right, bounds.Top + 4, bounds.Right, bounds.Bottom - 4);
        }
    }

    protected override void OnPaint(PaintEventArgs e)
    {
        base.OnPaint(e);
        var graphics = e.Graphics;

        if (ShowTabs)
        {
            DrawTabStripBackground(graphics, TabStripBounds);

            var pages = TabPages.GetTabPages();
            var image = TabImageType == StockImages.None ? null : StockResources.GetSharedImage(TabImageType);
            for (int i = 0; i < pages.Count; i++)
            {
                var page = pages[i];
                var state = page == this.selectedPage ? DrawItemState.Selected : page == this.hotPage ? DrawItemState.HotLight : DrawItemState.Default;
                var backColor = page == this.selectedPage ? MetroTheme.ColorTable.WindowColor : MetroTheme.ColorTable.ButtonNormalColor;
                // No separator beside the selected tab or after the last one.
                var drawSeparator = i < pages.Count - 1 && page != this.selectedPage && pages[i + 1] != this.selectedPage;
                DrawTab(graphics, page, page.TabBounds, page.TabImage ?? image, page.Text, page.TabFont ?? Font, backColor, MetroTheme.ColorTable.WindowTextColor, state, drawSeparator);

                if (page.CanClose && TabControlTabExtra >= CloseGlyphSize)
                {
                    DrawCloseGlyph(graphics, CloseGlyphBounds(page));
                }
            }

            if (this.quickTabButton.Visible)
            {
                var b = this.quickTabButton.Bounds;
                using var brush = new SolidBrush(MetroTheme.ColorTable.ButtonTextColor);
                // Four small squares: pictures of the pages.
                graphics.FillRectangle(brush, b.Left + 3, b.Top + 3, 4, 4);
                graphics.FillRectangle(brush, b.Left + 9, b.Top + 3, 4, 4);
                graphics.FillRectangle(brush, b.Left + 3, b.Top + 9, 4, 4);
                graphics.FillRectangle(brush, b.Left + 9, b.Top + 9, 4, 4);
            }

            if (this.tabListButton.Visible)
            {
                var b = this.tabListButton.Bounds;
                MetroRenderer.DrawDropDownArrow(graphics, new Point(b.Left + 4, b.Top + 6), MetroTheme.ColorTable.ButtonTextColor, ArrowDirection.Down);
            }

            if (ShowBadge)
            {
                // The badge follows the last tab.
                var last = pages.LastOrDefault();
                var x = last == null ? TabIndent : last.TabBounds.Right + TabControlPadding.Width;
                FeatureBadge.PaintAtFontSize(graphics, new Point(x, TabControlPadding.Height + 4), 8, BadgeType);
            }

        }

        DrawBorder(graphics);
    }

    private void DrawBorder(Graphics graphics)
    {
        if (BorderStyle == TabBorderStyle.None)
        {
            return;
        }

        var r = Rectangle.FromLTRB(EdgePadding, TabControlTabStripHeight, ClientSize.Width - EdgePadding, ClientSize.Height - EdgePadding);
        if (BorderStyle == TabBorderStyle.Flat)
        {
            using var pen = new Pen(MetroTheme.ColorTable.WindowBorderColor);
            graphics.DrawRectangle(pen, r.Left, r.Top, r.Width - 1, r.Height - 1);
            return;
        }

        var style = BorderStyle switch
        {
            TabBorderStyle.RaisedThick => Border3DStyle.Raised,
            TabBorderStyle.RaisedThin => Border3DStyle.RaisedInner,
            TabBorderStyle.SunkenThick => Border3DStyle.Sunken,
            _ => Border3DStyle.SunkenOuter,
        };
        ControlPaint.DrawBorder3D(graphics, r, style);
    }

    private static Rectangle CloseGlyphBounds(TabPage page)
    {
        var b = page.TabBounds;
        return new Rectangle(b.Right - CloseGlyphSize - 6, b.Top + (b.Height - CloseGlyphSize) / 2, CloseGlyphSize, CloseGlyphSize);
    }

    private static void DrawCloseGlyph(Graphics graphics, Rectangle r)
    {
        using var pen = new Pen(MetroTheme.ColorTable.ButtonTextColor);
        graphics.DrawLine(pen, r.Left, r.Top, r.Right, r.Bottom);
        graphics.DrawLine(pen, r.Left, r.Bottom, r.Right, r.Top);
    }

    protected override void OnLayout(LayoutEventArgs levent)
    {
        base.OnLayout(levent);

        var bounds = DisplayRectangle;
        foreach (var page in TabPages.GetTabPages())
        {
            page.Bounds = bounds;
        }

        AdjustTabs();
    }

    protected override void OnControlAdded(ControlEventArgs e)
    {
        base.OnControlAdded(e);

        if (e.Control is TabPage page)
        {
            page.Bounds = DisplayRectangle;
            if (this.selectedPage == null)
            {
                SelectedPage = page;
            }
            else
            {
                page.Visible = false;
            }

            AdjustTabs();
        }
    }

    protected override void OnControlRemoved(ControlEventArgs e)
    {
        base.OnControlRemoved(e);

        if (e.Control is TabPage page)
        {
            if (page == this.hotPage)
            {
                this.hotPage = null;
            }

            if (page == this.selectedPage)
            {
                // The page now at the removed one's place, else the last, takes the selection.
                this.selectedPage = null;
                var pages = TabPages.GetTabPages();
                SelectedPage = pages.FirstOrDefault(p => p.TabBounds.Left > page.TabBounds.Left) ?? pages.LastOrDefault();
            }

            AdjustTabs();
        }
    }

    protected override void OnMouseDown(MouseEventArgs e)
    {
        base.OnMouseDown(e);

        if (!ShowTabs)
        {
            return;
        }

        var page = GetTabPageAt(e.Location);

        if (e.Button == MouseButtons.Right)
        {
            ContextTabPage = page;
            return;
        }

        if (e.Button != MouseButtons.Left)
        {
            return;
        }

        if (this.quickTabButton.Visible && this.quickTabButton.Bounds.Contains(e.Location))
        {
            ShowQuickTabs();
        }
        else if (this.tabListButton.Visible && this.tabListButton.Bounds.Contains(e.Location))
        {
            ShowTabList();
        }
        else if (page != null && page.CanClose && TabControlTabExtra >= CloseGlyphSize && CloseGlyphBounds(page).Contains(e.Location))
        {
            TabPages.Remove(page);
            OnTabRemoved(page);
            page.Dispose();
        }
        else if (page != null)
        {
            SelectedPage = page;
        }
    }

    protected override void OnMouseDoubleClick(MouseEventArgs e)
    {
        base.OnMouseDoubleClick(e);

        var page = GetTabPageAt(e.Location);
        if (SupportEditTitle && page != null && page == this.selectedPage && page.CanEditName)
        {
            BeginTitleEdit(page);
        }
    }

    protected override void OnMouseMove(MouseEventArgs e)
    {
        base.OnMouseMove(e);

        var page = GetTabPageAt(e.Location);
        if (page == this.hotPage)
        {
            return;
        }

        this.hotPage = page;
        if (ShowHoverToolTip)
        {
            ToolTip.SetToolTip(this, page?.Text ?? (ShowBadge ? BadgeToolTip : string.Empty));
        }

        Invalidate(TabStripBounds);
    }

    protected override void OnMouseLeave(EventArgs e)
    {
        base.OnMouseLeave(e);

        if (this.hotPage != null)
        {
            this.hotPage = null;
            Invalidate(TabStripBounds);
        }
    }

    private void ShowTabList()
    {
        var menu = new ContextMenuStrip();
        foreach (var page in TabPages.GetTabPages())
        {
            var item = new ToolStripMenuItem(page.Text) { Checked = page == this.selectedPage, Tag = page };
            item.Click += (_, _) => SelectedPage = (TabPage)item.Tag;
            menu.Items.Add(item);
        }

        menu.Closed += (_, _) => BeginInvoke((MethodInvoker)menu.Dispose);
        menu.Show(this, new Point(this.tabListButton.Bounds.Left, this.tabListButton.Bounds.Bottom));
    }

    /// <summary>
    /// Edits the page's title in a box over its tab; Enter or leaving the box keeps the text,
    /// Escape drops it.
    /// </summary>
    private void BeginTitleEdit(TabPage page)
    {
        EndTitleEdit(false);

        var b = page.TabBounds;
        this.editedPage = page;
        this.titleEditor = new TextBox
        {
            Text = page.EditText,
            BorderStyle = System.Windows.Forms.BorderStyle.None,
            Font = Font,
            Bounds = Rectangle.FromLTRB(b.Left + page.EditFieldLeftMargin, b.Top + page.EditFieldTopMargin, b.Right - page.EditFieldRightMargin, b.Bottom - page.EditFieldBottomMargin),
        };
        this.titleEditor.KeyDown += (_, args) =>
        {
            if (args.KeyCode == Keys.Enter || args.KeyCode == Keys.Escape)
            {
                args.SuppressKeyPress = true;
                EndTitleEdit(args.KeyCode == Keys.Enter);
            }
        };
        this.titleEditor.LostFocus += (_, _) => EndTitleEdit(true);
        Controls.Add(this.titleEditor);
        this.titleEditor.BringToFront();
        this.titleEditor.SelectAll();
        this.titleEditor.Focus();
    }

    private void EndTitleEdit(bool keep)
    {
        var editor = this.titleEditor;
        if (editor == null)
        {
            return;
        }

        this.titleEditor = null;
        if (keep && !string.IsNullOrEmpty(editor.Text))
        {
            this.editedPage.EditText = editor.Text;
        }

        this.editedPage = null;
        Controls.Remove(editor);
        editor.Dispose();
        AdjustTabs();
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            ToolTip.Dispose();
            this.quickTabPanel?.Dispose();
        }

        base.Dispose(disposing);
    }
}
