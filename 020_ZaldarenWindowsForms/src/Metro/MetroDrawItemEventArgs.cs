/*
 * Wraps an existing item-draw event, copying all of its values, and adds a flag for whether the
 * item can be selected. Its back color is chosen in order: disabled, then not selectable, then
 * selected, then the original color. DrawBackground fills the item bounds with that color.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Zaldaren.Windows.Forms.Metro;

public class MetroDrawItemEventArgs
    : DrawItemEventArgs
{
    private readonly bool canSelect;

    public MetroDrawItemEventArgs(DrawItemEventArgs e, bool canSelect)
        : base(e.Graphics, e.Font, e.Bounds, e.Index, e.State, e.ForeColor, e.BackColor)
    {
        this.canSelect = canSelect;
    }

    /// <summary>
    /// Hides the base non-virtual BackColor and ForeColor, so code holding the object as a plain
    /// DrawItemEventArgs still reads the original colors.
    /// </summary>
    public virtual Color BackColor
    {
        get
        {
            if ((this.State & DrawItemState.Disabled) == DrawItemState.Disabled)
            {
                return MetroTheme.ColorTable.ControlDisabledBackColor;
            }
            else if (!this.canSelect)
            {
                return MetroTheme.ColorTable.TextBoxBackgroundColor;
            }
            else if ((this.State & DrawItemState.Selected) == DrawItemState.Selected)
            {
                return MetroTheme.ColorTable.ControlSelectedColor;
            }
            else
            {
                return base.BackColor;
            }
        }
    }

    public virtual Color ForeColor
    {
        get
        {
            // Disabled state is not checked here; non-selectable and selected items both get the
            // window text color.
            if (!this.canSelect)
            {
                return MetroTheme.ColorTable.WindowTextColor;
            }
            else if ((this.State & DrawItemState.Selected) == DrawItemState.Selected)
            {
                return MetroTheme.ColorTable.WindowTextColor;
            }
            else
            {
                return base.ForeColor;
            }
        }
    }

    public override void DrawBackground()
    {
        // Uses this class's BackColor, so the themed color applies even when DrawBackground is
        // called through a base reference.
        using (var brush = new SolidBrush(this.BackColor))
        {
            this.Graphics.FillRectangle(brush, this.Bounds);
        }
    }
}
