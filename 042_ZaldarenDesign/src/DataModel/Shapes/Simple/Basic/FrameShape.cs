/*
 * Provides a concrete frame shape that binds the generic FrameShape to FrameShapeModel and
 * inherits all appearance, margin and naming behaviour from it, adding only the feature flag and
 * the XML counterpart factory.
 */
using Zaldaren.Configuration;
using System;
using System.Runtime.Serialization;
using System.Xml.Linq;

namespace Zaldaren.Design.DataModel.Shapes.Simple.Basic
{
    /// <summary>
    /// Frame/rectangle
    /// </summary>
    [Serializable]
    public sealed class FrameShape : FrameShape<Zaldaren.DataModel.Design.Shapes.Simple.Basic.FrameShapeModel>
    {
        public FrameShape(Zaldaren.DataModel.Design.Shapes.Simple.Basic.FrameShapeModel model)
            : base(model)
        {
        }

        /// <summary>
        /// Serialization constructor that only forwards to the generic base.
        /// </summary>
        private FrameShape(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        protected override IFeature ScientistFeature => Features.ScientistBlockShapesBasic;

        /// <summary>
        /// Builds the Zaldaren.Design FrameShape from XML; both namespaces are written out because
        /// the class names match.
        /// </summary>
        protected override IShape CreateExperimentCandidate(XElement xelement, Zaldaren.Runtime.Serialization.IXContext context)
            => new Zaldaren.Design.Shapes.Simple.Basic.FrameShape(xelement, context);
    }
}
