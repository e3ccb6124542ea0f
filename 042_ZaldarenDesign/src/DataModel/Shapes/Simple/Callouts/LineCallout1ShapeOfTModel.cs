/*
 * Generic base of the line callout 1 family. It sets the name, icon, layer and renderer type that
 * the border, accent-bar and no-border variants inherit or override.
 */
using System;
using System.Runtime.Serialization;
using Zaldaren.Design.Shapes.Simple.Callouts;
using Zaldaren.Drawing;
using Zaldaren.Resources;

namespace Zaldaren.Design.DataModel.Shapes.Simple.Callouts {

    /// <summary>
    /// TModel must derive from LineCallout1ShapeModel and have a parameterless constructor.
    /// </summary>
    [Serializable]
    public abstract class LineCallout1Shape<TModel> : LineCalloutBaseShape<TModel> where TModel : Zaldaren.DataModel.Design.Shapes.Simple.Callouts.LineCallout1ShapeModel, new() {

        protected LineCallout1Shape(TModel model) : base(model) { }

        protected LineCallout1Shape(SerializationInfo info, StreamingContext context) : base(info, context) { }

        protected override void InitializeShape() {
            base.InitializeShape();
            Model.Name = DefaultTypeName;
        }

        protected override string DefaultTypeName => Properties.Resources.LineCallout1;

        protected override StockImages TimeLayerIconType => StockImages.LineCallout1;

        /// <summary>
        /// The variants in these files all keep this layer; none of them overrides LayerType.
        /// </summary>
        protected override Type LayerType => typeof(LineCallout1ShapeLayer);

        public override ShapeRendererType ShapeRendererType => ShapeRendererType.LineCallout1;
    }
}
