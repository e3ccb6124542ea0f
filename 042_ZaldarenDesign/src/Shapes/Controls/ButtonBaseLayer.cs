/*
 * Interaction layer for button shapes: a mouse press that lands inside the check area flips the
 * button's checked state through SetChecked before base handling runs. The check area comes from
 * the virtual CheckContains, which returns false here, so a subclass must override it for clicks
 * to toggle anything.
 */
using System.Drawing;
using System.Windows.Forms;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Windows.Forms;

namespace Zaldaren.Design.Shapes.Controls;

public class ButtonBaseLayer : ControlLayer
{
    /// <summary>
    /// Position of the last mouse press, in the coordinates of the mouse event.
    /// </summary>
    private Point mousepos = Point.Empty;

    public ButtonBaseLayer(Layers layers, IShape shape)
        : base(layers, shape)
    {
    }

    public IButtonBaseShape? Button => this.Shape as IButtonBaseShape;

    protected override void OnMouseDown(MouseEventArgs e)
    {
        this.mousepos = new Point(e.X, e.Y);

        if (this.CheckContains(this.mousepos))
        {
            // Shows a wait cursor until the toggle returns.
            using var wait = new WaitCursor();
            // Assumes the shape implements IButtonBaseShape whenever the hit test succeeds.
            this.Button!.SetChecked(!this.Button.Checked);
        }

        base.OnMouseDown(e);
    }

    protected bool CheckContains(PointF pt)
    {
        return this.CheckContains(pt.X, pt.Y);
    }

    /// <summary>
    /// Hit test for the check area. Returns false unless overridden.
    /// </summary>
    protected virtual bool CheckContains(float x, float y)
    {
        return false;
    }
}
