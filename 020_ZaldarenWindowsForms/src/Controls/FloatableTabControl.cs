/*
 * Hosts FloatableTabPage instances as docked tabs. It moves each page between its TabPages
 * collection and the floatingPages list as the page raises Floated, Redocked or Closed. AddTab
 * hooks those three events and gives the page a sequence Index, which later decides where a
 * returning page is reinserted. A tab floats on double-click, when it is dragged out of a small
 * rectangle around the press point, or when the dock glyph at the strip's right edge is clicked.
 * PageDockedOrFloated or PageClosed reports each move.
 */
namespace Zaldaren.Windows.Forms.Controls;

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Zaldaren.Drawing;
using Zaldaren.Resources;
using Zaldaren.Runtime.InteropServices;
using Zaldaren.Windows.Forms.Metro;
using Model;
using Properties;

public class FloatableTabControl : TabControl
{
    /// <summary>
    /// Pages currently shown in their own floating windows; FloatTabPage moves a page from TabPages
    /// into this list and DockTabPage or CloseTabPage moves it back.
    /// </summary>
    protected readonly List<FloatableTabPage> floatingPages = new List<FloatableTabPage>();
    private const int DefaultCloseButtonLeft = 38;
    private const int ButtonWidth = 12;
    private const int ButtonHeight = 13;
    private const int ButtonTopMargin = 9;
    private const int TabHeight = 36;

    /// <summary>
    /// Drag state set by OnMouseDown for a floatable tab and cleared on mouse-up or once the
    /// pointer leaves the rectangle; an empty rectangle means no drag is pending.
    /// </summary>
    private Rectangle dragRectangle;
    private FloatableTabPage draggedTabPage;
    private bool mouseIsOverClose;

    public event EventHandler<FloatableTabPageEventArgs>? PageDockedOrFloated;
    public event EventHandler<FloatableTabPageEventArgs>? PageClosed;

    public FloatableTabControl()
    {
        Dock = DockStyle.Fill;
        BackColor = Color.Transparent;
        BorderStyle = TabBorderStyle.None;
    }

    /// <summary>
    /// Comma-separated texts of docked pages in tab order, for example "Notes, Tasks"; every page
    /// must be a FloatableTabPage, since Cast throws on any other type.
    /// </summary>
    public string CollapsedTitle => string.Join(
        ", ",
        TabPages.Cast<FloatableTabPage>()
            .Except(floatingPages)
            .Select(tp => tp.Text)
            .ToArray()
    );

    protected virtual int CloseButtonLeft => DefaultCloseButtonLeft;

    protected override bool ShowHoverToolTip => TabPages.Count > 1;
    protected override bool SinkFirstTab => false;
    protected override bool ShowBadge => BadgeIpcId != null;

    protected override InProductContentId? BadgeIpcId
    {
        get
        {
            // Takes the first page whose command has an IpcId but reports it only if that page has
            // text; when this yields null, ShowBadge is false.
            var tab = FloatableTabPages.FirstOrDefault(tab => tab.IpcId != null);
            return !string.IsNullOrEmpty(tab?.Text) ? tab.IpcId : null;
        }
    }

    /// <summary>
    /// Badge type and tooltip come from the first page that supplies one, falling back to the base
    /// type or an empty tooltip.
    /// </summary>
    protected override FeatureBadgeType BadgeType =>
        FloatableTabPages.FirstOrDefault(tab => tab.BadgeType != null)?.BadgeType ?? base.BadgeType;

    protected override string BadgeToolTip =>
        FloatableTabPages.FirstOrDefault(
                tab => !string.IsNullOrEmpty(tab.BadgeToolTip)
            )
            ?.BadgeToolTip ??
        string.Empty;

    protected override bool SupportEditTitle => false;
    protected override bool QuickTabVisible => false;
    protected override bool TabListVisible => false;
    public override int TabControlTabHeight => TabHeight;

    /// <summary>
    /// The strip collapses to zero height while tabs are hidden; otherwise it is TabHeight (36)
    /// pixels.
    /// </summary>
    public override int TabControlTabStripHeight => ShowTabs ? TabControlTabHeight : 0;
    public override int TabIndent => 11;

    protected override int EdgePadding
    {
        get => 0;
        set => base.EdgePadding = value;
    }

    public override Size TabControlPadding => new Size(0, 0);

    protected override StockImages TabImageType => StockImages.PrintItem32x32;

    public FloatableTabPage AddTab(
        string name,
        Control? control,
        ICommand? command,
        string floatingStateSetting)
    {
        var tabPage = new FloatableTabPage(name, control, command, floatingStateSetting);
        return AddTab(tabPage);
    }

    public FloatableTabPage AddTab(FloatableTabPage tabPage)
    {
        tabPage.Redocked += DockTabPage;
        tabPage.Floated += FloatTabPage;
        tabPage.Closed += CloseTabPage;
        // Numbers pages in the order they were added across docked and floating pages, so with two
        // docked and one floating page the new page gets Index 3; FindTabPageInsertPosition uses
        // this to restore the order on redock.
        tabPage.Index = TabPages.Count + this.floatingPages.Count;
        TabPages.Add(tabPage);

        return tabPage;
    }

    public bool FocusTab(ICommand command)
    {
        var matchingTabPage = FloatableTabPages.FirstOrDefault(tp => tp.Command == command);

        // A floating page cannot be selected here, so a command whose page is floating returns
        // false just like an unknown command.
        if (matchingTabPage is null || matchingTabPage.IsFloating)
        {
            return false;
        }

        SelectedPage = matchingTabPage;
        return true;
    }

    public ICommand? GetFocusedCommand()
    {
        return (SelectedPage as FloatableTabPage)?.Command;
    }


    public FloatableTabPage? GetFloatingTabPage(ICommand command) =>
        floatingPages.FirstOrDefault(page => page.Command == command);

    public void RedockAllWindows()
    {
        // Works on a copy because each DockFloatingWindow raises Redocked, whose handler
        // DockTabPage removes the page from floatingPages, and changing the list while enumerating
        // it would throw; passing true also clears each stored window position.
        var floatableTabPages = floatingPages.ToList();
        foreach (var tabPage in floatableTabPages)
        {
            tabPage.DockFloatingWindow(true);
        }
    }

    public bool SelectDockedTab(int index) => SelectDockedTab(p => p.Index == index);
    public bool SelectDockedTab(string text) => SelectDockedTab(p => p.Text == text);
    public bool ActivateFloatingTab(int index) => ActivateFloatingTab(p => p.Index == index);
    public bool ActivateFloatingTab(string text) => ActivateFloatingTab(p => p.Text == text);
    protected IEnumerable<FloatableTabPage> FloatableTabPages => TabPages.GetTabPages().OfType<FloatableTabPage>();

    private bool SelectDockedTab(Func<FloatableTabPage, bool> predicate)
    {
        // Searches only docked pages, while ActivateFloatingTab searches only floating ones; a
        // page matching neither returns false.
        var tab = TabPages.Cast<FloatableTabPage>().FirstOrDefault(predicate);

        if (tab == null)
        {
            return false;
        }

        SelectedPage = tab;
        return true;
    }

    private bool ActivateFloatingTab(Func<FloatableTabPage, bool> predicate)
    {
        var tab = floatingPages.FirstOrDefault(predicate);

        // A matching page that has no window yet yields null here and is treated as not found.
        var floatingWindow = tab?.FloatingWindow;
        if (floatingWindow == null)
        {
            return false;
        }

        floatingWindow.Activate();
        return true;
    }

    private bool MouseIsOverClose
    {
        get => this.mouseIsOverClose;
        set
        {
            // Acts only on a change, so moves that stay inside or outside the glyph neither reset
            // the tooltip nor repaint; the repaint switches the glyph to its hover color.
            if (this.mouseIsOverClose == value)
            {
                return;
            }
            ToolTip.SetToolTip(this, value ? Resources.Undock : string.Empty);
            this.mouseIsOverClose = value;
            Invalidate();
        }
    }

    /// <summary>
    /// Anchored to the right edge: with a client width of 500 and the default CloseButtonLeft of
    /// 38, the glyph spans x 462 to 474 and y 9 to 22.
    /// </summary>
    private Rectangle CloseButtonRectangle => new Rectangle(
        ClientRectangle.Right - CloseButtonLeft,
        ClientRectangle.Top + ButtonTopMargin,
        ButtonWidth,
        ButtonHeight
    );

    public override int TabControlTabExtra => 0;

    protected override Size MeasureTabControlTab(string text)
    {
        // Uses the size 16 that DrawTab also passes to DrawMetroTextTab, and adds 15 pixels of
        // width to the measured text.
        using var font = MetroRenderer.CreateDrawMetroTextTabFont(16);

        var size = TextRenderer.MeasureText(text, font);
        return new Size(size.Width + 15, size.Height);
    }

    protected override void OnDoubleClick(EventArgs e)
    {
        base.OnDoubleClick(e);

        // Converts the current cursor position to client coordinates to find the double-clicked
        // tab; pages without a command cannot float.
        var cursorLocation = PointToClient(Cursor.Position);
        var tabPage = GetTabPageAt(cursorLocation) as FloatableTabPage;

        if (tabPage != null && tabPage.CanFloat)
        {
            tabPage.Float(default);
        }
    }

    protected override void OnMouseDown(MouseEventArgs mouseEventArgs)
    {
        base.OnMouseDown(mouseEventArgs);

        // MousePosition is in screen coordinates, so it is converted to find the tab but kept
        // unchanged for the drag rectangle that OnMouseMove compares against.
        var tabPageUnderMouse = GetTabPageAt(PointToClient(MousePosition)) as FloatableTabPage;

        if (tabPageUnderMouse != null && tabPageUnderMouse.CanFloat)
        {
            this.dragRectangle = FloatingWindow.DragRectangle(MousePosition);
            this.draggedTabPage = tabPageUnderMouse;
        }

        // A press on the dock glyph floats the selected page rather than the page under the mouse.
        if (!ShowTabs || !MouseIsOverClose)
        {
            return;
        }

        (SelectedPage as FloatableTabPage)?.Float(default);
    }

    protected override void OnMouseUp(MouseEventArgs e)
    {
        base.OnMouseUp(e);

        // Clearing the drag state here stops a later mouse move from floating the page after a
        // plain click.
        this.dragRectangle = Rectangle.Empty;
        this.draggedTabPage = null!;
    }

    protected override void OnMouseMove(MouseEventArgs e)
    {
        base.OnMouseMove(e);

        // Once the pointer leaves the drag rectangle while a drag is pending, the page floats at
        // the pointer. Releasing capture and sending WM_NCLBUTTONDOWN with HT_CAPTION hands the
        // still-held button to the new window, so the user keeps dragging it by its caption. The
        // screen point is packed with Y in the high word and X in the low word.
        if (!this.dragRectangle.IsEmpty && !this.dragRectangle.Contains(MousePosition))
        {
            this.dragRectangle = Rectangle.Empty;
            this.draggedTabPage.Float(MousePosition);

            Capture = false;

            user32.SendMessage(
                this.draggedTabPage.FloatingHandle,
                Messages.WM_NCLBUTTONDOWN,
                (IntPtr)user32.HT_CAPTION,
                (IntPtr)((MousePosition.Y << 16) | (MousePosition.X & 0xFFFF))
            );

            this.draggedTabPage = null!;
        }

        // Recomputed on every move so the hover state follows the pointer; it is always false
        // while tabs are hidden.
        MouseIsOverClose = ShowTabs && CloseButtonRectangle.Contains(PointToClient(MousePosition));
    }

    protected override void OnMouseLeave(EventArgs e)
    {
        base.OnMouseLeave(e);
        MouseIsOverClose = false;
    }

    /// <summary>
    /// Handler for a page's Floated event: moves the page out of the docked tabs and reports the
    /// move.
    /// </summary>
    private void FloatTabPage(FloatableTabPage tabPage)
    {
        this.floatingPages.Add(tabPage);
        TabPages.Remove(tabPage);

        if (TabPages.Count == 0 && Parent != null)
        {
            // hide the parent container when there are no more docked tab pages
            Parent.Visible = false;
        }

        OnPageDockedOrFloated(new FloatableTabPageEventArgs(tabPage));
    }

    /// <summary>
    /// Handler for Redocked. The insert position is found before the page is added, so a page with
    /// Index 1 returning to docked pages with Index 0, 2 and 3 finds the Index 2 page at position 1
    /// and lands there. The returned page is then selected.
    /// </summary>
    private void DockTabPage(FloatableTabPage tabPage)
    {
        int insertPosition = FindTabPageInsertPosition(tabPage);

        TabPages.Add(tabPage);
        TabPages.SetChildIndex(tabPage, insertPosition);
        this.floatingPages.Remove(tabPage);

        if (Parent != null)
        {
            // show the parent container when the first tab page docks to it
            Parent.Visible = true;
        }

        SelectedPage = tabPage;
        OnPageDockedOrFloated(new FloatableTabPageEventArgs(tabPage));
    }

    /// <summary>
    /// Handler for Closed: puts the page back among the docked tabs exactly as DockTabPage does,
    /// but leaves the parent's visibility alone and raises PageClosed instead.
    /// </summary>
    private void CloseTabPage(FloatableTabPage tabPage)
    {
        int insertPosition = FindTabPageInsertPosition(tabPage);

        TabPages.Add(tabPage);
        TabPages.SetChildIndex(tabPage, insertPosition);
        this.floatingPages.Remove(tabPage);

        SelectedPage = tabPage;
        OnPageClosed(new FloatableTabPageEventArgs(tabPage));
    }

    private int FindTabPageInsertPosition(FloatableTabPage tabPage)
    {
        // Finds the first docked page in tab order with a larger Index; when IndexOf yields -1 the
        // page goes at the end.
        var position = TabPages.IndexOf(
            TabPages.Cast<FloatableTabPage>()
                .FirstOrDefault(tp => tp.Index > tabPage.Index)
        );

        if (position == -1)
        {
            position = TabPages.Count;
        }

        return position;
    }

    private void OnPageDockedOrFloated(FloatableTabPageEventArgs e)
    {
        PageDockedOrFloated?.Invoke(this, e);
    }

    private void OnPageClosed(FloatableTabPageEventArgs e)
    {
        PageClosed?.Invoke(this, e);
    }

    protected virtual Color TabStripBackgroundColor => MetroTheme.ColorTable.TimelineTabStripBackColor;

    protected override void DrawTabStripBackground(Graphics graphics, Rectangle tabStripBounds)
    {
        // Paints the form's background first, then the strip color over the strip bounds, a
        // one-pixel border on the strip's bottom row, and finally the left border.
        Painter.PaintAppBackground(graphics, FindForm(), this, default);

        using (var backgroundBrush = new SolidBrush(TabStripBackgroundColor))
        {
            graphics.FillRectangle(backgroundBrush, tabStripBounds);
        }

        using var pen = new Pen(MetroTheme.ColorTable.TimelineTabStripBorderColor);
        graphics.DrawLine(pen, tabStripBounds.X, tabStripBounds.Bottom - 1, tabStripBounds.Right, tabStripBounds.Bottom - 1);
        FloatablePanelBorderRenderer.DrawLeftBorder(graphics, this);
    }

    protected override void DrawTab(
        Graphics graphics, TabPage? tabpage,
        Rectangle bounds,
        Image image,
        string text,
        Font font,
        Color backColor,
        Color foreColor,
        DrawItemState state,
        bool drawSeparator
    )
    {
        // Selected or hot-lit tabs draw highlighted. The text rectangle is inset 10 pixels on the
        // left and 4 on the right, and raised 6 pixels above the given bounds. A tab with no page
        // or empty text draws nothing.
        var tabSelected = (state & (DrawItemState.Selected | DrawItemState.HotLight)) > 0;
        var tabRectangle = Rectangle.FromLTRB(bounds.Left + 10, bounds.Top - 6, bounds.Right - 4, bounds.Bottom);

        if (tabpage is not null && !string.IsNullOrEmpty(tabpage.Text))
        {
            MetroRenderer.DrawMetroTextTab(
                graphics,
                tabpage.Text,
                ref tabRectangle,
                0,
                false,
                tabSelected,
                16,
                true
            );
        }
    }

    protected override void OnPaint(PaintEventArgs e)
    {
        // The dock glyph is drawn after the base painting so it sits on top of the tab strip.
        base.OnPaint(e);

        if (ShowTabs)
        {
            PaintCloseButton(e.Graphics);
        }
    }

    private void PaintCloseButton(Graphics g)
    {
        MetroRenderer.DrawDockIcon(g, CloseButtonRectangle, CloseButtonColor);
    }

    private Color CloseButtonColor => MouseIsOverClose
        ? MetroTheme.ColorTable.CaptionGlyphHoverColor
        : MetroTheme.ColorTable.FloatingWindowArrowNormalColor;
}
