/*
 * Split tool button: the control is divided into an icon area and, when the drop arrow is shown, a
 * 16-pixel arrow strip on the right, each with its own hover and press flags that drive how the
 * two areas are filled. Pressing the arrow opens a lazily created Popup below the button, or above
 * it when it would run past the screen's working area, with BeforePopup and AfterPopup raised
 * around it. A click in the icon area toggles Down when AllowDown is set and then raises Click.
 * The button also paints a drop shadow on its parent by hooking the parent's Paint event, and
 * invalidates that area when its size, location or visibility changes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Zaldaren.Configuration;
using Zaldaren.Ribbon.Items.Menuing;

namespace Zaldaren.Windows.Forms.Metro;

using Popup = Zaldaren.Ribbon.Items.Menuing.Popup;

/// <summary>
/// Tool button control with icon and arrow hit areas.
/// </summary>
public class MetroDropDownButton
    : MetroToolButton
{
    private bool mouseIsOverIcon;
    private bool mouseIsOverArrow;

    private bool mouseIsDownIcon;
    private bool mouseIsDownArrow;

    /// <summary>
    /// Created on the first read of Popup; subclasses supply it through CreatePopup.
    /// </summary>
    private Popup popup;

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public virtual Popup Popup
    {
        get
        {
            // A null result is not cached, so CreatePopup runs again on each access until it
            // returns a popup.
            if (this.popup == null)
            {
                this.popup = this.CreatePopup();
            }

            return this.popup;
        }
        protected set
        {
            this.popup = value;
        }
    }


    /// <summary>
    /// Returns null here, which leaves ShowPopup and HidePopup doing nothing.
    /// </summary>
    protected virtual Popup CreatePopup()
    {
        return null;
    }

    public event EventHandler BeforePopup;

    protected virtual void OnBeforePopup(EventArgs e)
    {
        BeforePopup?.Invoke(this, e);
    }

    public event EventHandler AfterPopup;

    protected virtual void OnAfterPopup(EventArgs e)
    {
        AfterPopup?.Invoke(this, e);

        // After the popup call returns, the pressed look is kept only if the pointer is still over
        // the button; MouseIsOverArrow reads true for either area.
        this.MouseIsDownArrow = this.MouseIsOverArrow;
    }

    /// <summary>
    /// Gets or sets a value indicating whether the mouse pointer is pressed on the icon area.
    /// </summary>
    /// <value><c>true</c> if mouse is pressed on the icon area; otherwise, <c>false</c>.</value>
    protected bool MouseIsDownIcon
    {
        // The getter reports true when either area is pressed, while the setter changes only the
        // icon flag; MouseIsDownArrow mirrors this.
        get { return this.mouseIsDownIcon || this.mouseIsDownArrow; }
        set
        {
            if (this.mouseIsDownIcon != value)
            {
                this.mouseIsDownIcon = value;
                this.Invalidate();
            }
        }
    }

    /// <summary>
    /// Gets or sets a value indicating whether the mouse pointer is pressed on the arrow area.
    /// </summary>
    /// <value><c>true</c> if mouse is pressed on the arrow area; otherwise, <c>false</c>.</value>
    protected bool MouseIsDownArrow
    {
        get { return this.mouseIsDownArrow || this.mouseIsDownIcon; }
        set
        {
            if (this.mouseIsDownArrow != value)
            {
                this.mouseIsDownArrow = value;
                this.Invalidate();
            }
        }
    }

    /// <summary>
    /// Gets or sets a value indicating whether the mouse pointer is over the icon area.
    /// If set, removes mouse hover from arrow area.
    /// </summary>
    /// <value><c>true</c> if mouse is over the icon area; otherwise, <c>false</c>.</value>
    protected bool MouseIsOverIcon
    {
        get { return this.mouseIsOverIcon || this.mouseIsOverArrow; }
        set
        {
            if (this.mouseIsOverIcon != value)
            {
                // Setting one hover flag to true clears the other, so at most one raw hover flag
                // is set; reading either property still returns true for both areas.
                if (value && this.mouseIsOverArrow)
                {
                    this.mouseIsOverArrow = false;
                }

                this.mouseIsOverIcon = value;
                this.Invalidate();
            }
        }
    }

    /// <summary>
    /// Gets or sets a value indicating whether the mouse pointer is over the arrow area.
    /// If set, removes mouse hover from icon area.
    /// </summary>
    /// <value><c>true</c> if mouse is over the arrow area; otherwise, <c>false</c>.</value>
    protected bool MouseIsOverArrow
    {
        get { return this.mouseIsOverArrow || this.mouseIsOverIcon; }
        set
        {
            if (this.mouseIsOverArrow != value)
            {
                if (value && this.mouseIsOverIcon)
                {
                    this.mouseIsOverIcon = false;
                }

                this.mouseIsOverArrow = value;
                this.Invalidate();
            }
        }
    }

    /// <summary>
    /// Gets a value indicating whether the icon is pressed.
    /// </summary>
    /// <value>
    /// 	<c>true</c> if the icon is pressed; otherwise, <c>false</c>.
    /// </value>
    protected virtual bool MouseIsPressedIcon
    {
        // Built from the combined getters, so this is true when the pointer is over either area
        // while either area is pressed.
        get { return this.MouseIsOverIcon && this.MouseIsDownIcon; }
    }

    /// <summary>
    /// Gets a value indicating whether the arrow is pressed.
    /// </summary>
    /// <value>
    /// 	<c>true</c> if the arrow is pressed; otherwise, <c>false</c>.
    /// </value>
    protected virtual bool MouseIsPressedArrow
    {
        get { return this.MouseIsOverArrow && this.MouseIsDownArrow; }
    }

    /// <summary>
    /// Gets the icon clickable area.
    /// </summary>
    /// <value>The icon area.</value>
    protected virtual Rectangle IconBounds
    {
        get
        {
            // Reserves 16 px for the arrow only when ShowDropArrow is on; for example, a
            // 100-px-wide button gets an icon area 84 px wide.
            int w = this.Width - (this.ShowDropArrow ? 16 : 0);

            var ret = new Rectangle(0, 0,
                w,
                this.Height);

            return ret;
        }
    }

    /// <summary>
    /// Gets the arrow clickable area.
    /// </summary>
    /// <value>The arrow area.</value>
    protected virtual Rectangle ArrowBounds
    {
        get
        {
            var icon = this.IconBounds;

            // Starts where the icon area ends and takes the rest of the width: at width 100 it
            // runs from x 84 for 16 px. Without the arrow it has zero width and contains no point.
            var ret = new Rectangle(icon.Right, 0,
                this.Width - icon.Width,
                this.Height);

            return ret;
        }
    }

    protected override void OnMouseDown(MouseEventArgs mevent)
    {
        base.OnMouseDown(mevent);

        bool isLeft = (mevent.Button == MouseButtons.Left);
        var downPoint = new Point(mevent.X, mevent.Y);

        // The icon area is tested first. A press outside both areas leaves the flags untouched,
        // and a non-left press clears the flag of the area it hit.
        if (this.IconBounds.Contains(downPoint))
        {
            this.MouseIsDownIcon = isLeft;
        }
        else if (this.ArrowBounds.Contains(downPoint))
        {
            this.MouseIsDownArrow = isLeft;
        }

        // Popups are not opened while the designer is active.
        if (!IDE.DesignMode)
        {
            if (this.MouseIsDownArrow)
            {
                this.ShowPopup();
            }
        }
    }

    public virtual void ShowPopup()
    {
        if (this.Popup != null)
        {
            int height = this.Popup.Bounds.Height;

            var pos = new Point(0, this.Height);
            var screen = this.PointToScreen(pos);

            // pos is in control coordinates, just below the bottom-left corner. If the popup's
            // bottom would pass the working area, it is moved up by the popup height plus the
            // button height: with Height 30 and a popup 200 tall, (0,30) becomes (0,-200), so the
            // popup's bottom meets the button's top.
            if (screen.Y + height > Screen.GetWorkingArea(this).Bottom)
            {
                // puts it above
                pos.Offset(0, -(height + this.Height));
            }

            // The two events bracket the show call in this order; OnAfterPopup also resyncs the
            // arrow's pressed state.
            this.OnBeforePopup(EventArgs.Empty);
            this.Popup.ShowStandalone(this, pos, false);
            this.OnAfterPopup(EventArgs.Empty);
        }
    }

    public virtual void HidePopup()
    {
        // Only hides a popup that exists and is currently visible.
        if (this.Popup != null && this.Popup.PopupVisible)
        {
            this.Popup.HidePopup();
        }
    }

    protected override void OnMouseUp(MouseEventArgs mevent)
    {
        base.OnMouseUp(mevent);

        // The chained assignment sets both raw down flags to false on any button release.
        this.MouseIsDownIcon = this.MouseIsDownArrow = false;
    }

    protected override void OnClick(EventArgs e)
    {
        // Click is passed on only while a press is recorded; otherwise it is dropped. With
        // AllowDown, the sticky Down state flips before Click is raised.
        if (this.MouseIsDownIcon)
        {
            if (this.AllowDown)
            {
                this.Down = !this.Down;
            }

            base.OnClick(e);
        }
    }

    protected override void OnMouseLeave(EventArgs e)
    {
        base.OnMouseLeave(e);

        this.MouseIsOverIcon = this.MouseIsOverArrow = false;
        // Hover is cleared on leave, but the icon keeps its pressed look while the button is
        // toggled Down.
        this.MouseIsDownIcon = this.Down;
    }

    protected override void OnMouseMove(MouseEventArgs mevent)
    {
        base.OnMouseMove(mevent);

        var point = new Point(mevent.X, mevent.Y);
        // The opposite area is cleared before the new one is set; a point outside both areas
        // clears both flags.
        if (this.IconBounds.Contains(point))
        {
            this.MouseIsOverArrow = false;
            this.MouseIsOverIcon = true;
            return;
        }

        if (this.ArrowBounds.Contains(point))
        {
            this.MouseIsOverIcon = false;
            this.MouseIsOverArrow = true;
            return;
        }

        this.MouseIsOverIcon = false;
        this.MouseIsOverArrow = false;
    }

    protected virtual Color GetRectangleFillColor(bool isOver, bool isDown)
    {
        // Priority is disabled, then pressed, then hovered, then the normal color.
        var ret = ColorTable.ToolButtonNormalColor;

        if (!this.Enabled)
        {
            ret = ColorTable.ToolButtonDisabledColor;
        }
        else if (isDown)
        {
            ret = ColorTable.ToolButtonDownColor;
        }
        else if (isOver)
        {
            ret = ColorTable.ToolButtonHoverColor;
        }

        return ret;
    }

    protected override void PaintBackground(Graphics graphics, Rectangle bounds)
    {
        bounds.Inflate(-1, -1);

        // The icon area also shows the pressed color while the button is toggled Down; the arrow
        // uses only its own press state.
        using (var iconBrush = new SolidBrush(this.GetRectangleFillColor(this.MouseIsOverIcon, this.MouseIsDownIcon || this.Down)))
        {
            graphics.FillRectangle(iconBrush, this.IconBounds);
        }

        using (var arrowBrush = new SolidBrush(this.GetRectangleFillColor(this.MouseIsOverArrow, this.MouseIsDownArrow)))
        {
            graphics.FillRectangle(arrowBrush, this.ArrowBounds);
        }

        graphics.SmoothingMode = SmoothingMode.AntiAlias;

        // Inflating by -1 and then +1 restores the original rectangle. The width and height are
        // then reduced by one, so the outline's right and bottom edges fall inside the control.
        bounds.Inflate(1, 1);
        bounds.Width--;
        bounds.Height--;

        // The border is drawn only when the flat border size is positive.
        if (this.FlatAppearance.BorderSize > 0)
        {
            using (var path = new GraphicsPath())
            {
                path.AddRectangle(bounds);
                this.PaintBorder(graphics, path);
            }
        }
    }

    protected override void PaintBorder(Graphics graphics, GraphicsPath path)
    {
        var bounds = path.GetBounds();
        // The border highlight follows hover over either area and keyboard focus.
        MetroRenderer.DrawControlBorder(graphics, bounds, this.MouseIsOverArrow || this.MouseIsOverIcon, this.Focused);
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            // Uses the field rather than the Popup property, so disposal never creates a popup
            // just to dispose it.
            if (this.popup != null)
            {
                this.popup.Dispose();
                this.popup = null;
            }
        }

        base.Dispose(disposing);
    }

    public MetroDropDownButton()
        : base()
    {
        // Turns on the arrow strip, so IconBounds leaves 16 px for ArrowBounds.
        this.ShowDropArrow = true;
    }

    #region MetroFrame-ish

    /// <summary>
    /// Cached shadow rectangle used to invalidate the parent; Rectangle.Empty means it has not been
    /// computed yet.
    /// </summary>
    private Rectangle currentShadowBounds = Rectangle.Empty;
    /// <summary>
    /// Remembers the parent whose Paint event is hooked, so that handler can be removed when the
    /// parent changes.
    /// </summary>
    private Control prevParent;

    //Shadow Methods

    private Rectangle CurrentShadowBounds
    {
        get
        {
            // Computed lazily on the first read when nothing is cached.
            if (this.currentShadowBounds != Rectangle.Empty)
            {
                return this.currentShadowBounds;
            }

            return this.currentShadowBounds = MetroRenderer.GetDropShadowBounds(this);
        }
        set
        {
            if (this.currentShadowBounds != value)
            {
                // Invalidates the old area before the update and the new one after, so the parent
                // repaints both where the shadow was and where it now goes.
                this.InvalidateShadowRegion();
                this.currentShadowBounds = value;
                this.InvalidateShadowRegion();
            }
        }
    }

    private void InvalidateShadowRegion()
    {
        if (this.Parent != null)
        {
            this.Parent.Invalidate(this.CurrentShadowBounds);
        }
    }

    protected override void OnParentChanged(EventArgs e)
    {
        base.OnParentChanged(e);

        if (this.prevParent != this.Parent)
        {
            if (this.prevParent != null)
            {
                // Unsubscribes from the old parent first, so the old parent stops drawing this
                // shadow and no parent holds two handlers.
                this.prevParent.Paint -= this.OnParentPaint;
            }

            this.prevParent = this.Parent;

            if (this.Parent != null)
            {
                this.Parent.Paint += this.OnParentPaint;
            }
        }
    }

    private void OnParentPaint(object sender, PaintEventArgs paintEventArgs)
    {
        // Runs inside the parent's paint, so the shadow is drawn on the parent's surface rather
        // than the button's.
        MetroRenderer.DrawDropShadow(paintEventArgs.Graphics, this);
    }

    protected override void OnSizeChanged(EventArgs e)
    {
        base.OnSizeChanged(e);

        // Going through the setter means the old and new shadow areas are invalidated only when
        // the bounds actually change.
        this.CurrentShadowBounds = MetroRenderer.GetDropShadowBounds(this);
    }

    protected override void OnLocationChanged(EventArgs e)
    {
        base.OnLocationChanged(e);

        this.CurrentShadowBounds = MetroRenderer.GetDropShadowBounds(this);
    }

    protected override void OnVisibleChanged(EventArgs e)
    {
        base.OnVisibleChanged(e);

        // Asks the parent to repaint the shadow area when the button is shown or hidden.
        this.InvalidateShadowRegion();
    }
    #endregion

    protected override bool CustomBorderDrawing { get; } = true;
}
