/*
 * Produces trigger text for six fixed quiz and feedback triggers, identified by their custom
 * action name rather than by a target object. The action line comes from a static name-to-text
 * map. The full sentence comes from a switch that also depends on the grouping. Every action
 * except FinishQuizSL also gets a single Results target line.
 */
using System.Collections.Generic;
using System.Linq;

namespace Zaldaren.Triggers.Internal.ViewModel
{
    internal sealed class NoActionTriggerTextFactory : ITriggerTextFactory
    {
        /// <summary>
        /// Keys must match the case labels in GetFullText exactly, since lookup uses the default
        /// case-sensitive string comparer.
        /// </summary>
        private static readonly IDictionary<string, string> ActionTextMap = new Dictionary<string, string>
        {
            { "ReviewQuizSL", Properties.WizardResources.ReviewResultsAction },
            { "SubmitQuizSL", Properties.WizardResources.SubmitResultsAction },
            { "ResetQuizSL", Properties.WizardResources.ResetResultsAction },
            { "PrintQuizResultsSL", Properties.WizardResources.PrintResultsAction },
            { "FinishQuizSL", Properties.WizardResources.FinishQuiz },
            { "BlankSlideFeedbackQM", Properties.WizardResources.ShowFeedbackAction }
        };

        public ITriggerText Create(ITrigger trigger, Grouping grouping)
        {
            // GetFullText runs first, so an unknown action name throws NotImplementedException
            // there before the map lookup below could fail.
            string fullText = GetFullText(trigger, grouping);
            var triggerWizardLineText = new ActionTriggerWizardLineText(ActionTextMap[trigger.CustomActionName]);
            IEnumerable<ITriggerWizardLineText> targetText;
            // FinishQuizSL is the one action shown without a target line, so its wizard shows only
            // the action line. The other five get a single Results line.
            if (!trigger.CustomActionName.Equals("FinishQuizSL"))
            {
                IEnumerable<ITriggerWizardLineText> results = new TriggerWizardLineText[]
                {
                    new TriggerWizardLineText(
                        Properties.WizardResources.Target,
                        Design.Properties.Resources.Results,
                        Triggers.Properties.Resources.PlusResults)
                };
                targetText = results;
            }
            else
            {
                targetText = Enumerable.Empty<ITriggerWizardLineText>();
            }

            return new TriggerText(
                fullText,
                triggerWizardLineText,
                targetText);
        }

        /// <summary>
        /// For the four result actions, the grouping picks between a by-event and a by-action
        /// sentence. For example, SubmitQuizSL with Grouping.Event gives SubmitResultsByEvent, and
        /// any other grouping gives SubmitResultsByAction.
        /// </summary>
        private static string GetFullText(ITrigger trigger, Grouping grouping)
        {
            string result;
            switch (trigger.CustomActionName)
            {
                case "ReviewQuizSL":
                    result = grouping == Grouping.Event
                        ? Design.Properties.Resources.ReviewResultsByEvent
                        : Design.Properties.Resources.ReviewResultsByAction;
                    break;
                case "SubmitQuizSL":
                    result = grouping == Grouping.Event
                        ? Design.Properties.Resources.SubmitResultsByEvent
                        : Design.Properties.Resources.SubmitResultsByAction;
                    break;
                case "ResetQuizSL":
                    result = grouping == Grouping.Event
                        ? Design.Properties.Resources.ResetResultsByEvent
                        : Design.Properties.Resources.ResetResultsByAction;
                    break;
                case "PrintQuizResultsSL":
                    result = grouping == Grouping.Event
                        ? Design.Properties.Resources.PrintResultsByEvent
                        : Design.Properties.Resources.PrintResultsByAction;
                    break;
                // These two cases ignore the grouping and use the same resource as the action
                // line, so the full text equals the action text.
                case "FinishQuizSL":
                    result = Properties.WizardResources.FinishQuiz;
                    break;
                case "BlankSlideFeedbackQM":
                    result = Properties.WizardResources.ShowFeedbackAction;
                    break;
                default:
                    // Any name outside the six cases throws, and Create lets this propagate.
                    throw new System.NotImplementedException();
            }

            return result;
        }
    }
}
