/*
 * Binds the generic border-and-accent-bar line callout to its model and adds the feature and the
 * experiment candidate. The name, icon, layer and renderer type all come from the generic base.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Configuration;
using Zaldaren.Design.Drawing;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design.DataModel.Shapes.Simple.Callouts {

    /// <summary>
    /// This shares its name with the generic base, which C# tells apart by its type parameter.
    /// </summary>
    [Serializable]
    public sealed class LineCallout1BorderAndAccentBarShape : LineCallout1BorderAndAccentBarShape<Zaldaren.DataModel.Design.Shapes.Simple.Callouts.LineCallout1BorderAndAccentBarShapeModel> {

        public LineCallout1BorderAndAccentBarShape(Zaldaren.DataModel.Design.Shapes.Simple.Callouts.LineCallout1BorderAndAccentBarShapeModel model) : base(model) { }

        LineCallout1BorderAndAccentBarShape(SerializationInfo info, StreamingContext context) : base(info, context) { }

        protected override IFeature ScientistFeature => Features.ScientistBlockShapesCallout;

        protected override IShape CreateExperimentCandidate(XElement xelement, IXContext context) => new Zaldaren.Design.Shapes.Simple.Callouts.LineCallout1BorderAndAccentBarShape(xelement, context);

    }
}
