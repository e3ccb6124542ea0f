/*
 * Supplies defaults shared by line callout shapes on top of CalloutBaseShape<TModel>: the
 * LineCallout1 name and icon and the LineCalloutBaseShapeLayer layer type. The line callout 2 and
 * 3 bases replace these defaults. ShapeRendererType is declared abstract again, so every concrete
 * line callout must name its own renderer type.
 */
using System;
using System.Runtime.Serialization;

using Zaldaren.DataModel.Design.Shapes.Simple.Callouts;
using Zaldaren.DataModel.SimpleTypes;
using Zaldaren.Design.Properties;
using Zaldaren.Drawing;
using Zaldaren.Resources;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design.DataModel.Shapes.Simple.Callouts
{
    [Serializable]
    public abstract class LineCalloutBaseShape<TModel> : CalloutBaseShape<TModel> where TModel : LineCalloutBaseShapeModel, new()
    {
        protected LineCalloutBaseShape(TModel model) : base(model)
        {
        }

        protected LineCalloutBaseShape(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        protected override void InitializeShape()
        {
            base.InitializeShape();
            // Reads the virtual DefaultTypeName, so a derived class's override, not LineCallout1,
            // is what gets stored when one exists.
            Model.Name = (StringValue)DefaultTypeName;
        }

        protected override string DefaultTypeName => Properties.Resources.LineCallout1;

        protected override StockImages TimeLayerIconType => StockImages.Line_Callout_1;

        protected override System.Type LayerType => typeof(Zaldaren.Design.Shapes.Simple.Callouts.LineCalloutBaseShapeLayer);

        public abstract override ShapeRendererType ShapeRendererType { get; }
    }
}
