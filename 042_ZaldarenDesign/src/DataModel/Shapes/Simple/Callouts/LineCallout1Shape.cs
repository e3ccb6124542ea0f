/*
 * Binds the generic LineCallout1Shape to its model and adds only the feature and the experiment
 * candidate. Everything else comes from the generic base.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Configuration;
using Zaldaren.Design.Drawing;
using Zaldaren.Drawing;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design.DataModel.Shapes.Simple.Callouts {

    /// <summary>
    /// This has the same name as the generic base, which C# tells apart by its type parameter.
    /// </summary>
    [Serializable]
    public sealed class LineCallout1Shape : LineCallout1Shape<Zaldaren.DataModel.Design.Shapes.Simple.Callouts.LineCallout1ShapeModel> {

        public LineCallout1Shape(Zaldaren.DataModel.Design.Shapes.Simple.Callouts.LineCallout1ShapeModel model) : base(model) { }

        LineCallout1Shape(SerializationInfo info, StreamingContext context) : base(info, context) { }

        protected override IFeature ScientistFeature => Features.ScientistBlockShapesCallout;

        protected override IShape CreateExperimentCandidate(XElement xelement, IXContext context) => new Zaldaren.Design.Shapes.Simple.Callouts.LineCallout1Shape(xelement, context);

    }
}
