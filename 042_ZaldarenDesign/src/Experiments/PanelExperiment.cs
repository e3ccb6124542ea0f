/*
 * Runs panel shape experiments, comparing serialized XML after removing the child list, which is
 * expected to differ between the two panel implementations.
 */
using System.Xml.Linq;
using Zaldaren.Design.Shapes.Controls;
using GitHub;

namespace Zaldaren.Design.Experiments
{
    public sealed class PanelExperiment : ShapeExperiment<IPanelShape>
    {
        public PanelExperiment()
        {
        }

        public PanelExperiment(IPanelShape oldPanelShape, IPanelShape newPanelShape) : base(
            oldPanelShape, newPanelShape)
        {
        }

        public override bool CanRunExperiments => ProjectFile.CanRunExperiments;

        public override void RemoveKnownDifferences(XElement element)
        {
            base.RemoveKnownDifferences(element);

            // Removes the childLst element, if present, after the base cleanup has run.
            element.Element("childLst")?.Remove();
        }

        public static XElement Run(IPanelShape control, IPanelShape candidate, XElement xelement) =>
            new PanelExperiment(control, candidate).Run(xelement);
    }
}
