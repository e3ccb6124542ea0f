/*
 * Describes click triggers as a full sentence, an event line and an object line. Next and previous
 * triggers take their wording from the slide's navigation configuration. A gesture alone reads as
 * a swipe, a gesture plus a button as click or swipe, and no gesture as a plain click. Submit and
 * hyperlink triggers get their own texts, and hyperlink triggers label the object line as a link.
 */
using Zaldaren.Triggers.Properties;

namespace Zaldaren.Triggers.Internal.ViewModel
{
    internal sealed class OnClickTriggerTextFactory : ITriggerTextFactory
    {
        public ITriggerText Create(ITrigger trigger, Grouping grouping)
        {
            return new TriggerText(GetFullText(trigger),
                new EventTriggerWizardLineText(GetVerbText(trigger)),
                new TriggerWizardLineText(GetObjectText(trigger), 
                    trigger.IsHyperlinkTrigger ?  Design.Properties.Resources.Link : Design.Properties.Resources.Object,
                    Properties.Resources.PlusObject));
        }

        /// <summary>
        /// Checks run in a fixed order: next, previous, submit, hyperlink. A trigger with several
        /// flags takes the first matching wording. For example, next with HasNextGesture true and
        /// HasNextButton false gives UserSwipeNext.
        /// </summary>
        private static string GetFullText(ITrigger trigger)
        {
            if (trigger.IsNextTrigger)
            {
                if (trigger.Slide.NavigationConfiguration.HasNextGesture)
                {
                    return trigger.Slide.NavigationConfiguration.HasNextButton ? Design.Properties.Resources.UserClickOrSwipeNext : Design.Properties.Resources.UserSwipeNext;
                }
                return Design.Properties.Resources.UserClickNext;
            }
            if (trigger.IsPreviousTrigger)
            {
                if (trigger.Slide.NavigationConfiguration.HasPreviousGesture)
                {
                    return trigger.Slide.NavigationConfiguration.HasPreviousButton ? Design.Properties.Resources.UserClickOrSwipePrevious : Design.Properties.Resources.UserSwipePrevious;
                }
                return Design.Properties.Resources.UserClickPrevious;
            }

            if (trigger.IsSubmitTrigger)
            {
                return Design.Properties.Resources.UserClickSubmit;
            }

            if (trigger.IsHyperlinkTrigger)
            {
                return Design.Properties.Resources.UserClickHyperlink;
            }

            return Design.Properties.Resources.UserClick;
        }

        /// <summary>
        /// Unlike GetFullText, only a gesture changes the verb, so a next or previous trigger
        /// without a gesture falls through to the plain clicks verb.
        /// </summary>
        private static string GetVerbText(ITrigger trigger)
        {
            if (trigger.IsNextTrigger && trigger.Slide.NavigationConfiguration.HasNextGesture)
            {
                return trigger.Slide.NavigationConfiguration.HasNextButton ? WizardResources.UserClicksOrSwipesEvent : WizardResources.UserSwipesEvent;
            }
            if (trigger.IsPreviousTrigger && trigger.Slide.NavigationConfiguration.HasPreviousGesture)
            {
                return trigger.Slide.NavigationConfiguration.HasPreviousButton ? WizardResources.UserClicksOrSwipesEvent : WizardResources.UserSwipesEvent;
            }
            return WizardResources.UserClicksEvent;
        }

        /// <summary>
        /// Uses the same precedence as GetFullText, so each flag maps to its own source text.
        /// </summary>
        private static string GetObjectText(ITrigger trigger)
        {
            if(trigger.IsNextTrigger)
            {
                return WizardResources.SourceNext;
            }
            if(trigger.IsPreviousTrigger)
            {
                return WizardResources.SourcePrevious;
            }

            if (trigger.IsSubmitTrigger)
            {
                return WizardResources.SourceSubmit;
            }

            if (trigger.IsHyperlinkTrigger)
            {
                return WizardResources.TheTextSourceInQuotes;
            }

            return WizardResources.Source;
        }
    }
}
