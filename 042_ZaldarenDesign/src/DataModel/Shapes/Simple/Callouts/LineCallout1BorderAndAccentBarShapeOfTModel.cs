/*
 * Generic base for the border-and-accent-bar line callouts. It replaces the name, icon and
 * renderer type of LineCallout1Shape while keeping its LineCallout1ShapeLayer.
 */
using System;
using System.Runtime.Serialization;
using Zaldaren.Drawing;
using Zaldaren.Resources;

namespace Zaldaren.Design.DataModel.Shapes.Simple.Callouts {

    /// <summary>
    /// Subclasses such as LineCallout1AccentBarShape may override these settings again. TModel must
    /// derive from LineCallout1BorderAndAccentBarShapeModel.
    /// </summary>
    [Serializable]
    public abstract class LineCallout1BorderAndAccentBarShape<TModel> : LineCallout1Shape<TModel> where TModel : Zaldaren.DataModel.Design.Shapes.Simple.Callouts.LineCallout1BorderAndAccentBarShapeModel, new() {

        protected LineCallout1BorderAndAccentBarShape(TModel model) : base(model) { }

        protected LineCallout1BorderAndAccentBarShape(SerializationInfo info, StreamingContext context) : base(info, context) { }

        protected override void InitializeShape() {
            base.InitializeShape();
            Model.Name = DefaultTypeName;
        }

        protected override string DefaultTypeName => Properties.Resources.LineCallout1BorderAndAccentBarShape;

        protected override StockImages TimeLayerIconType => StockImages.LineCallout1BorderAndAccentBar;

        /// <summary>
        /// This replaces the LineCallout1 renderer type set by LineCallout1Shape.
        /// </summary>
        public override ShapeRendererType ShapeRendererType => ShapeRendererType.LineCallout1BorderAndAccentBar;
    }
}
