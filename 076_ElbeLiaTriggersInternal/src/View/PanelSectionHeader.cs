/*
 * Draws one collapsible section header in a custom-painted trigger list and handles its mouse
 * input. The header is a fixed 29-pixel band with the section's text and a double-arrow glyph,
 * repainted by invalidating the parent list. A left click toggles the section through
 * IPanelSections, and the same object's CanCollapse decides which way the arrows point. Hover is a
 * single flag, set by mouse movement and cleared by ClearMouseState. Dragging, double clicks and
 * bounds lookups do nothing for headers.
 */
using System.Drawing;
using System.Windows.Forms;
using ElbeLia.Triggers.Internal.ViewModel;
using Zaldaren.Windows.Forms.Metro;
using static System.Windows.Forms.TextFormatFlags;

namespace ElbeLia.Triggers.Internal.View;

internal class PanelSectionHeader : ITriggerListItem
{
    private const TextFormatFlags HeaderFormatFlags = NoPadding | PreserveGraphicsTranslateTransform | EndEllipsis | VerticalCenter;
    private const int HeaderHeight = 29;
    private bool isMouseOverCollapsedRect;
    private readonly TriggersList parent;
    private readonly IPanelSections panelSections;

    /// <summary>
    /// Bounds comes from Location, but Paint draws from (0,0) and its text flags keep the graphics
    /// translate transform, so painting relies on the caller having translated to Location.
    /// </summary>
    public Rectangle Bounds => new(Location, new(Width, Height));

    public int Width { get; set; }
        
    public PanelSection PanelSection { get; }
        
    public Point Location { get; set; }
        
    public int Height => HeaderHeight;

    public PanelSectionHeader(PanelSection panelSection, TriggersList parent, int width, IPanelSections panelSections)
    {
        this.parent = parent;
        this.panelSections = panelSections;
        this.PanelSection = panelSection;
        this.Width = width;
    }

    public void Paint(Graphics graphics, Rectangle visibleBounds)
    {
        using (Pen pen = new(TriggersListStyles.HeaderLineColor))
            graphics.DrawLine(pen, 0, -1, Width, -1);
        using (SolidBrush solidBrush = new(MetroTheme.ColorTable.SidePanelBackColor))
            graphics.FillRectangle(solidBrush, new Rectangle(new(0, 0), new(Width, Height)));
        // Text starts 8 pixels in and is centred vertically; a long name is cut with an ellipsis.
        TextRenderer.DrawText(graphics, this.PanelSection.DisplayText, TriggersListStyles.SectionFont, new Rectangle(new(8, 0), new(Width, Height)), TriggersListStyles.ItemFontColor, Color.Transparent, HeaderFormatFlags);
        using (Pen pen = new(TriggersListStyles.HeaderLineColor))
            graphics.DrawLine(pen, 0, Height - 1, Width, Height - 1);
        var canCollapse = panelSections.CanCollapse(this.PanelSection);
        // With Height 29, arrowBaseY is 29 / 2 - 2 = 12. An offset of 4 puts the arrows at y 8 and
        // 16, and an offset of 5 at 7 and 17, around the bar at y 14.
        int arrowBaseY = Height / 2 - 2;
        int arrowOffset = canCollapse ? 4 : 5;
        Color color = isMouseOverCollapsedRect ? TriggersListStyles.ArrowHoverColor : TriggersListStyles.ArrowColor;
        // When the section can collapse, the top arrow points down and the bottom one up, toward
        // the bar; otherwise they point away from it.
        MetroRenderer.DrawDropDownArrow(graphics, new(Width - 21, arrowBaseY - arrowOffset), color, canCollapse ? ArrowDirection.Down : ArrowDirection.Up);
        using (Pen pen = new(color))
        {
            int x = Width - 22;
            int y = Height / 2;
            graphics.DrawLine(pen, new(x, y), new(x + 9, y));
        }
        MetroRenderer.DrawDropDownArrow(graphics, new(Width - 21, arrowBaseY + arrowOffset), color, canCollapse ? ArrowDirection.Up : ArrowDirection.Down);
    }

    public void OnMouseMove(MouseButtons eButton, Point point, out bool dragStarted)
    {
        dragStarted = false;
        // The point is not checked, so any move over the header sets hover. Returning early avoids
        // repainting the whole list on every move once hover is set.
        if (isMouseOverCollapsedRect)
            return;
        isMouseOverCollapsedRect = true;
        this.parent.Invalidate();
    }

    public void OnMouseDown(Point point, MouseButtons button)
    {
    }

    public void ClearMouseState()
    {
        isMouseOverCollapsedRect = false;
        parent.Invalidate();
    }

    public void OnMouseDoubleClick(Point point)
    {
    }

    public void OnMouseClick(MouseButtons eButton, Point point)
    {
        if (eButton != MouseButtons.Left)
            return;
        // A left click anywhere on the header toggles the section, not only a click on the arrows.
        panelSections.Toggle(this.PanelSection);
    }

    public void ClassicViewChanged()
    {
    }

    public void ClearChildBounds()
    {
    }

    public void EndDrag(Point getPointWithinItemBounds)
    {
    }

    public bool TryGetBounds(ITrigger[] triggers, out Rectangle bounds)
    {
        // Headers never report bounds for triggers.
        bounds = Rectangle.Empty;
        return false;
    }

    public int CompareTo(ITriggerListItem other)
    {
        // Items sort by section first. Within one section the header comes before any other item,
        // and two headers compare equal.
        var comparison = this.PanelSection.CompareTo(other.PanelSection);
        if (comparison != 0)
            return comparison;
        return other is PanelSectionHeader ? 0 : -1;
    }
}
