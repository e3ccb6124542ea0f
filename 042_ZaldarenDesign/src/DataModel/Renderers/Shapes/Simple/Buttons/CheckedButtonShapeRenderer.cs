using System;
using System.Linq;
using System.Xml.Serialization;
using System.Windows.Forms;
using Zaldaren.Design;
using Zaldaren.Design.Shapes;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.DataModel.Design.Renderers.Shapes.Simple.Button;
using Zaldaren.Bridgewater.Player.Objects.StageObjects;
using Layer = Zaldaren.DataModel.Design.Drawing.Layer;

namespace Zaldaren.Design.DataModel.Renderers.Shapes.Simple.Buttons
{
    /// <summary>
    /// Marked serializable, and the constructor taking SerializationInfo passes restored data to
    /// the base class.
    /// </summary>
    [Serializable]
    public abstract class CheckedButtonShapeRenderer<TModel> : DrawingShapeRenderer<TModel> where TModel : CheckedButtonShapeRendererModel, new()
    {
        protected CheckedButtonShapeRenderer(IShape shape, TModel model) : base(shape, model)
        {
        }

        protected CheckedButtonShapeRenderer(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
        }

        /// <summary>
        /// Adds the fill under hover. This will look at the current hover state and add the hover from to the state it needs to be rendering
        /// This allows us to have all the indiviudal states (Selected / normal) as a collection of bwVectorShapes then work out how to add them on the fly
        /// </summary>
        /// <param name="e">The <see cref="Zaldaren.Design.Shapes.VectorDataArgs" /> instance containing the event data.</param>
        /// <param name="drawItemState">State of the draw item.</param>
        /// <param name="buttonShape">The button shape.</param>
        /// <param name="vectorShape">The vector shape.</param>
        protected void AddFillUnderHover(VectorDataArgs e, DrawItemState drawItemState, IShape buttonShape, bwVectorShape vectorShape)
        {
            // Without the HotLight flag nothing is applied or drawn, so callers render the plain
            // state themselves when the pointer is not over the button.
            if (!drawItemState.HasFlag(DrawItemState.HotLight))
                return;

            IAppearance appearance;
            // Disabled is tested before Checked, so a disabled button that is also checked takes
            // the "Disabled" fill, not the "Selected" one.
            if (drawItemState.HasFlag(DrawItemState.Disabled))
                appearance = buttonShape.States.GetState("Disabled").Appearance;
            else if (drawItemState.HasFlag(DrawItemState.Checked))
            {
                appearance = buttonShape.States.GetState("Selected").Appearance;
            }
            else
            {
                // Any hovered state that is neither disabled nor checked falls back to the
                // "Normal" fill.
                appearance = buttonShape.States.GetState("Normal").Appearance;
            }

            // Only the fill part of the chosen appearance is applied, using the normalized bounds,
            // so the hover look drawn afterwards stays on top of it.
            appearance.SetAppearance(e.Service, vectorShape, e.VectorData, e.Bounds.NormalizeRectangle(),
                    AppearanceDrawState.Fill, e.Bounds, Layer.ActualRotation, Shape.ShouldApplyTransparentFill(e));

            // Drawing happens here, after the state fill has been set on the vector shape; drawing
            // earlier would show the shape without that fill.
            DrawVectorData(e);
        }
    }
}
