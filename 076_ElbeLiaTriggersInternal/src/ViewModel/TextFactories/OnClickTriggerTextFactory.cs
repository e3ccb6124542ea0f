/*
 * Builds the click trigger text, where Next, Previous and Submit buttons get their own wording,
 * and the Next and Previous cases also account for swipe gestures. Create combines three separate
 * choices: the source line from GetObjectText, the event verb from GetVerbText and the panel
 * sentence from GetFullText. Each checks the trigger flags in the same order: Next, then Previous,
 * then Submit.
 */
using Zaldaren.Design;
using ElbeLia.Triggers.Properties;

namespace ElbeLia.Triggers.Internal.ViewModel.TextFactories;

internal sealed class OnClickTriggerTextFactory : ITriggerTextFactory
{
    public ITriggerText Create(ITrigger trigger)
    {
        // Hyperlink triggers label the source as text with a hyperlink example; all others as an
        // object with a shape example.
        var sourceTextLine = new TriggerWizardLineText(
            GetObjectText(trigger),
            trigger.IsHyperlinkTrigger ? Properties.Resources.Text : Zaldaren.Design.Properties.Resources.Object,
            trigger.IsHyperlinkTrigger
                ? ExampleText.Hyperlink
                : ExampleText.Shape);

        var fullText = GetFullText(trigger);

        return new TriggerText(
            fullText,
            new EventTriggerWizardLineText(GetVerbText(trigger)),
            [sourceTextLine]);
    }

    private static string GetFullText(ITrigger trigger)
    {
        if (trigger.IsNextTrigger)
        {
            // A gesture without a Next button means swipe only; a gesture with the button means
            // click or swipe; no gesture means click only.
            if (trigger.Slide.NavigationConfiguration.HasNextGesture)
            {
                if (!trigger.Slide.NavigationConfiguration.HasNextButton)
                {
                    return PanelResources.UserSwipeNext;
                }

                return PanelResources.UserClickOrSwipeNext;
            }

            return PanelResources.UserClickNext;
        }

        if (trigger.IsPreviousTrigger)
        {
            if (trigger.Slide.NavigationConfiguration.HasPreviousGesture)
            {
                if (!trigger.Slide.NavigationConfiguration.HasPreviousButton)
                {
                    return PanelResources.UserSwipePrevious;
                }

                return PanelResources.UserClickOrSwipePrevious;
            }

            return PanelResources.UserClickPrevious;
        }

        if (trigger.IsSubmitTrigger)
        {
            return PanelResources.UserClickSubmit;
        }

        return PanelResources.UserClick;
    }

    private static string GetVerbText(ITrigger trigger)
    {
        // Submit has no verb of its own here; it falls through to the plain clicks event, like an
        // ordinary click.
        if (trigger.IsNextTrigger && trigger.Slide.NavigationConfiguration.HasNextGesture)
        {
            if (!trigger.Slide.NavigationConfiguration.HasNextButton)
            {
                return WizardResources.UserSwipesEvent;
            }

            return WizardResources.UserClicksOrSwipesEvent;
        }

        if (trigger.IsPreviousTrigger && trigger.Slide.NavigationConfiguration.HasPreviousGesture)
        {
            if (!trigger.Slide.NavigationConfiguration.HasPreviousButton)
            {
                return WizardResources.UserSwipesEvent;
            }

            return WizardResources.UserClicksOrSwipesEvent;
        }

        return WizardResources.UserClicksEvent;
    }

    private static string GetObjectText(ITrigger trigger)
    {
        // If several flags are set, Next wins over Previous and Submit, matching the order in
        // GetFullText.
        if (trigger.IsNextTrigger)
        {
            return WizardResources.SourceNext;
        }

        if (trigger.IsPreviousTrigger)
        {
            return WizardResources.SourcePrevious;
        }

        if (trigger.IsSubmitTrigger)
        {
            return WizardResources.SourceSubmit;
        }

        return WizardResources.Source;
    }
}
