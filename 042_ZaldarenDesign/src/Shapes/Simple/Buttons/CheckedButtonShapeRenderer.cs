/*
 * Base renderer for checked-button shapes that, while the button is hovered, fills the button's
 * vector shape with the appearance of the matching state. AddFillUnderHover applies that
 * appearance as a fill over the normalized bounds and then draws the vector data. Without the
 * HotLight flag it returns without drawing anything.
 */
using System;
using System.Xml.Schema;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Runtime.Serialization;
using System.Windows.Forms;

namespace Zaldaren.Design.Shapes.Simple.Buttons;

[Serializable]
public abstract class CheckedButtonShapeRenderer : DrawingShapeRenderer
{
    protected CheckedButtonShapeRenderer() {}

    protected CheckedButtonShapeRenderer(IShape shape) : base(shape)
    {
    }

    protected CheckedButtonShapeRenderer(CheckedButtonShapeRenderer other, CopyOptions copyOptions) : base(other, copyOptions)
    {
    }

    protected CheckedButtonShapeRenderer(System.Xml.Linq.XElement xelement, IXContext context) : base(xelement, context)
    {
    }

    protected CheckedButtonShapeRenderer(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
    {
    }

    protected void AddFillUnderHover(VectorDataArgs e, DrawItemState drawItemState, IShape buttonShape,  
        global::Zaldaren.Bridgewater.Player.Objects.StageObjects.bwVectorShape vectorShape)
    {
        if (!drawItemState.HasFlag(DrawItemState.HotLight))
        {
            return;
        }

        // The state is chosen by precedence: Disabled wins over Checked, and Checked wins over
        // Normal. For example, HotLight | Checked | Disabled uses the Disabled appearance.
        IAppearance appearance;
        if (drawItemState.HasFlag(DrawItemState.Disabled))
        {
            appearance = buttonShape.States.GetState("Disabled").Appearance;
        }
        else if (drawItemState.HasFlag(DrawItemState.Checked))
        {
            appearance = buttonShape.States.GetState("Selected").Appearance;
        }
        else
        {
            appearance = buttonShape.States.GetState("Normal").Appearance;
        }

        // The appearance is applied in fill mode, taking the layer's actual rotation and the
        // shape's transparent-fill decision for these arguments.
        appearance.SetAppearance(e.Service, vectorShape, e.VectorData, ImagingHelper.NormalizeRectangle(e.Bounds), AppearanceDrawState.Fill, e.Bounds, Layer.ActualRotation, Shape.ShouldApplyTransparentFill(e));
        DrawVectorData(e);
    }

}
