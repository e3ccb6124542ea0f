/*
 * Builds the chord drawing shape over a ChordShapeModel. Construction passes a model or serialized
 * data to DrawingShape, and InitializeShape names the model from the localized Chord resource
 * after base setup. The remaining members are fixed values for the icon, group, plural
 * description, layer type, renderer kind and feature flag, plus a factory for an XML-built
 * counterpart.
 */
using Zaldaren.Configuration;
using Zaldaren.DataModel.Design.Shapes.Simple.Basic;
using Zaldaren.Design.Shapes.Simple.Basic;
using Zaldaren.Resources;
using Zaldaren.Runtime.Serialization;
using System;
using System.Runtime.Serialization;
using System.Xml.Linq;

namespace Zaldaren.Design.DataModel.Shapes.Simple.Basic
{
    /// <summary>
    /// Chord shape
    /// </summary>
    [Serializable]
    public sealed class ChordShape : DrawingShape<ChordShapeModel>
    {
        public ChordShape(ChordShapeModel model)
            : base(model)
        {
        }

        /// <summary>
        /// Forwards serialized data to the base; private since the class is sealed.
        /// </summary>
        private ChordShape(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// Assigns the name only after base initialization has completed.
        /// </summary>
        protected override void InitializeShape()
        {
            base.InitializeShape();
            Model.Name = DefaultTypeName;
        }

        protected override StockImages TimeLayerIconType => StockImages.Graphics_chord;

        public override ShapeGroup ShapeGroup => ShapeGroup.Shape;

        public override string PluralTriggerDescription => Properties.Resources.TheChords;

        protected override string DefaultTypeName => Properties.Resources.Chord;

        protected override Type LayerType => typeof(ChordShapeLayer);

        public override ShapeRendererType ShapeRendererType => ShapeRendererType.Chord;

        protected override IFeature ScientistFeature => Features.ScientistBlockShapesBasic;

        /// <summary>
        /// Fully qualified because the Zaldaren.Design counterpart has the same class name as this
        /// one.
        /// </summary>
        protected override IShape CreateExperimentCandidate(XElement xelement, IXContext context)
            => new Zaldaren.Design.Shapes.Simple.Basic.ChordShape(xelement, context);
    }

}
