/*
 * Answers navigation questions about whatever trigger data the supplied delegate returns at the
 * moment of each read, passing every test to NavigationTriggerRules. Nothing is cached, so each
 * property calls the delegate again and reflects the latest data.
 */
namespace Zaldaren.Design.Triggers;

using System;
using Zaldaren.Globalization;

internal sealed class NavigationTriggerQuery : INavigationTriggerQuery
{
    private readonly Func<ITriggerData> getCurrentTriggerData;

    public NavigationTriggerQuery(Func<ITriggerData> getCurrentTriggerData)
    {
        this.getCurrentTriggerData = getCurrentTriggerData;
    }

    public bool IsCombinationSwipeAndClickTrigger
    {
        get
        {
            var triggerData = this.getCurrentTriggerData();
            // True when the trigger is both a button trigger and a gesture trigger in the same
            // direction, such as a next click whose state is Button|Gesture.
            return (NavigationTriggerRules.IsNextButtonTrigger(triggerData) && NavigationTriggerRules.IsNextGestureTrigger(triggerData)) ||
                   (NavigationTriggerRules.IsPreviousButtonTrigger(triggerData) && NavigationTriggerRules.IsPreviousGestureTrigger(triggerData));
        }
    }

    public bool IsSubmitButtonTrigger => NavigationTriggerRules.IsSubmitButtonTrigger(this.getCurrentTriggerData());

    public bool IsNextNavigation => NavigationTriggerRules.IsNextNavigation(this.getCurrentTriggerData());

    public bool IsPreviousNavigation => NavigationTriggerRules.IsPreviousNavigation(this.getCurrentTriggerData());
}
