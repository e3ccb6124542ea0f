/*
 * Compares an old and a new trigger implementation by their XML output, first removing parts of
 * the trigger XML known to differ. The cleanup and both Run entry points are static, while the
 * instance override lets the experiment base apply the cleanup to both trees. Whether experiments
 * run at all follows ProjectFile.CanRunExperiments.
 */
using System.Xml.Linq;
using Zaldaren.DataModel.Triggers;
using Zaldaren.Design.Triggers;
using Zaldaren.Design.DataModel.Triggers;
using Zaldaren.DataModel.Design;

namespace Zaldaren.Design.Experiments
{
    internal sealed class TriggerExperiment : Experiment<ITriggerBase>
    {
        public TriggerExperiment(ITriggerBase oldTrigger, ITriggerBase newTrigger) : base(oldTrigger, newTrigger)
        {

        }

        public override bool CanRunExperiments => ProjectFile.CanRunExperiments;

        public static void RemoveKnownDifferencesFromXml(XElement element1, XElement element2)
        {
            RemoveKnownDifferencesFromXml(element1);

            RemoveKnownDifferencesFromXml(element2);
        }

        public static void RemoveKnownDifferencesFromXml(XElement element)
        {
            // Browser options are dropped only when the model wrapping them reports itself empty;
            // non-empty options stay in for the comparison.
            var browserOptionsElement = element.Element("data")?.Element("other")?.Element("browserOptions");

            if (browserOptionsElement != null)
            {
                var model = new BrowserOptionsModel { InnerElement = browserOptionsElement };

                if (model.IsEmpty) { browserOptionsElement.Remove(); }
            }

            // Custom data follows the same emptiness rule, after which xApiStatementData and the
            // copiedG attribute are removed whenever present, whatever they contain.
            var customData = element.Element("data")?.Element("customData");

            if (customData != null)
            {
                var model = new CustomActionDataModel { InnerElement = customData };

                if (model.IsEmpty) { customData.Remove(); }
            }

            // remove Data elements
            element.Element("data")?.Element("xApiStatementData")?.Remove();

            // remove cloned guids
            element.Attribute("copiedG")?.Remove();

        }

        public override void RemoveKnownDifferences(XElement element1, XElement element2)
        {
            base.RemoveKnownDifferences(element1, element2);

            RemoveKnownDifferencesFromXml(element1, element2);
        }

        public static XElement Run(ITriggerBase oldTrigger, XElement xelement)
        {
            // The candidate trigger is built from a model over the same xelement that is later
            // passed to Run, so both sides start from one source.
            var model = new TriggerModel { InnerElement = xelement };

            var newTrigger = new Trigger(model);

            var experimenter = new TriggerExperiment(oldTrigger, newTrigger);

            return experimenter.Run(xelement);
        }

        public static XElement Run(ITriggerBase control, ITriggerBase candidate, XElement xelement)
        {
            var experimenter = new TriggerExperiment(control, candidate);

            return experimenter.Run(xelement);
        }
    }
}
