/*
 * Closes the generic snip single-corner renderer over its own model type and adds no behavior.
 */
using System;
using System.Drawing.Drawing2D;
using System.Runtime.Serialization;
using Zaldaren.Design.Shapes.Simple.Rectangles;
using Zaldaren.DataModel.Design.Renderers.Shapes.Simple.Rectangles;
using Zaldaren.Design.Shapes;

namespace Zaldaren.Design.DataModel.Renderers.Shapes.Simple.Rectangles
{
    [Serializable]
    public class SnipSingleCornerShapeRenderer : SnipSingleCornerShapeRenderer<global::Zaldaren.DataModel.Design.Renderers.Shapes.Simple.Rectangles.SnipSingleCornerShapeRendererModel>
    {
        internal SnipSingleCornerShapeRenderer(IShape shape,global::Zaldaren.DataModel.Design.Renderers.Shapes.Simple.Rectangles.SnipSingleCornerShapeRendererModel model) : base(shape, model)
        {
        }

        #region Serialization

        /// <summary>
        /// Protected rather than private, so derived types can chain their serialization
        /// constructors to it.
        /// </summary>
        protected SnipSingleCornerShapeRenderer(SerializationInfo info,StreamingContext context)
            : base(info,context)
		{
        }

        #endregion
    }
}
