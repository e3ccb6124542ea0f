/*
 * Closes the generic rectangular legacy callout renderer over its own model type without adding
 * behaviour; both constructors just pass their arguments to the generic base.
 */
using Zaldaren.DataModel.Design.Renderers.Shapes.Simple.Callouts;
using Zaldaren.Design.Shapes;
using System;
using System.Runtime.Serialization;

namespace Zaldaren.Design.DataModel.Renderers.Shapes.Simple.Callouts
{
    [Serializable()]
    public sealed class LegacyRectangularCalloutShapeRenderer : LegacyRectangularCalloutShapeRenderer<LegacyRectangularCalloutShapeRendererModel>
    {
        internal LegacyRectangularCalloutShapeRenderer(IShape shape, LegacyRectangularCalloutShapeRendererModel model) : base(shape, model)
        {
        }

        private LegacyRectangularCalloutShapeRenderer(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
