/*
 * Builds the block-arc drawing shape on top of DrawingShape over a BlockArcShapeModel. The
 * constructors hand either a model or serialized data to the base, and InitializeShape then names
 * the model after the localized type name. The appearance override sets the default foreground to
 * theme Color1 and a Fixed colour scheme. The rest are constant lookups that tie the shape to its
 * timeline icon, layer type, renderer kind and feature flag, plus a factory for a counterpart
 * shape built from XML.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Configuration;
using Zaldaren.DataModel.Design.Shapes.Simple.Basic;
using Zaldaren.Design.Shapes.Simple.Basic;
using Zaldaren.Resources;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design.DataModel.Shapes.Simple.Basic
{
    /// <summary>
    /// Block arc shape
    /// </summary>
    [Serializable]
    public sealed class BlockArcShape : DrawingShape<BlockArcShapeModel>
    {
        public BlockArcShape(BlockArcShapeModel model)
            : base(model)
        {
        }

        /// <summary>
        /// Restores the shape from serialized data by passing it unchanged to the base; it is
        /// private because the class is sealed and only serialization needs it.
        /// </summary>
        private BlockArcShape(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// Base setup runs first, so the name assigned here is written after anything the base
        /// initializes.
        /// </summary>
        protected override void InitializeShape()
        {
            base.InitializeShape();
            Model.Name = DefaultTypeName;
        }

        /// <summary>
        /// The base fills in its defaults first and this method then overwrites the foreground and
        /// scheme. Swapping the two steps could let base values replace these.
        /// </summary>
        protected override void UpdateDefaultShapeAppearance(object key, IAppearance a)
        {
            base.UpdateDefaultShapeAppearance(key, a);

            a.ForeColor = ThemeColor.FromTheme(Zaldaren.DataModel.Enums.ThemeColorType.Color1);
            a.ColorSchemeOverride = Zaldaren.DataModel.Enums.ThemeColorScheme.Fixed;
        }

        protected override StockImages TimeLayerIconType => StockImages.Graphics_block_arc;

        public override ShapeGroup ShapeGroup => ShapeGroup.Shape;

        public override string PluralTriggerDescription => Properties.Resources.TheBlockArcs;

        protected override string DefaultTypeName => Properties.Resources.BlockArc;

        protected override Type LayerType => typeof(BlockArcShapeLayer);

        public override ShapeRendererType ShapeRendererType => ShapeRendererType.BlockArc;

        protected override IFeature ScientistFeature => Features.ScientistBlockShapesBasic;

        /// <summary>
        /// The fully qualified name is required because the counterpart class in the
        /// Zaldaren.Design namespace shares this class's name.
        /// </summary>
        protected override IShape CreateExperimentCandidate(XElement xelement, IXContext context)
            => new Zaldaren.Design.Shapes.Simple.Basic.BlockArcShape(xelement, context);
    }
}
