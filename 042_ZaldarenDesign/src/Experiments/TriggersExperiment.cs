/*
 * Compares two trigger collections by their XML, cleaning each trigger element in both trees
 * before the comparison. The cleanup follows TriggerExperiment's single-trigger rules but uses
 * relative XPath, so every matching data node is handled rather than only the first. Whether
 * experiments run follows ProjectFile.CanRunExperiments.
 */
using System.Xml.Linq;
using System.Xml.XPath;
using Zaldaren.Design.Triggers;

using Zaldaren.DataModel.Design;
using Zaldaren.DataModel.Triggers;

namespace Zaldaren.Design.Experiments
{
    internal sealed class TriggersExperiment : Experiment<ITriggerCollection>
    {
        public TriggersExperiment(ITriggerCollection oldTriggers, ITriggerCollection newTriggers) : base(oldTriggers, newTriggers)
        {

        }

        public override bool CanRunExperiments => ProjectFile.CanRunExperiments;

        private void RemoveKnownTriggerDifferences(XElement triggerElement)
        {
            // Paths are relative to the trigger, so only its own direct data child is searched,
            // not nested triggers.
            foreach (var browserOptionsElement in triggerElement.XPathSelectElements("./data/other/browserOptions"))
            {
                var model = new BrowserOptionsModel { InnerElement = browserOptionsElement };

                if (model.IsEmpty) { browserOptionsElement.Remove(); }
            }

            foreach (var customData in triggerElement.XPathSelectElements("./data/customData"))
            {
                var model = new CustomActionDataModel { InnerElement = customData };

                if (model.IsEmpty) { customData.Remove(); }
            }

            // remove Data elements
            foreach (var xapiData in triggerElement.XPathSelectElements("./data/xApiStatementData"))
            {
                // Every xApiStatementData under a direct data child is removed, whatever its
                // content.
                xapiData.Remove();
            }

            // remove cloned guids
            triggerElement.Attribute("copiedG")?.Remove();
        }
        public override void RemoveKnownDifferences(XElement element1, XElement element2)
        {
            base.RemoveKnownDifferences(element1, element2);

            // Only direct children of each collection element are treated as triggers; deeper
            // nodes are reached through the helper's XPath.
            foreach (var triggerElement in element1.Elements())
            {
                RemoveKnownTriggerDifferences(triggerElement);
            }

            foreach (var triggerElement in element2.Elements())
            {
                RemoveKnownTriggerDifferences(triggerElement);
            }
        }

        public static XElement Run(ITriggerCollection control, ITriggerCollection candidate, XElement xelement)
        {
            var experimenter = new TriggersExperiment(control, candidate);

            return experimenter.Run(xelement);
        }
    }
}
