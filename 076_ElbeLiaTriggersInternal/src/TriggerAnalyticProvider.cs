/*
 * Builds a dictionary of analytics properties describing a trigger and the user action performed
 * on it. Enum values are turned into their names through lazily built lookup tables. Seek-timeline
 * and change-state triggers also add entries specific to their action.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Design.Triggers;
using ElbeLia.Triggers.Internal.ViewModel;
using ElbeLia.Triggers.Internal.ViewModel.Blocks;
using Action = Zaldaren.Design.Triggers.Action;
using ITrigger = ElbeLia.Triggers.Internal.ViewModel.ITrigger;

namespace ElbeLia.Triggers.Internal;

internal static class TriggerAnalyticProvider
{
    private static class EventKeys
    {
        public static readonly string SeekTriggerType = "seekTimelineType";
        public static readonly string SeekTriggerUseVariable = "seekTimelineUseVariable";
        public static readonly string TriggerActionType = "action";
        public static readonly string TriggerEventType = "event";
        public static readonly string UserAction = "userAction";
        public static readonly string ConditionCount = "conditionCount";
        public static readonly string ChangeStateOperator = "stateOperator";
    }

    /// <summary>
    /// Each table is filled on first use from all defined values of its enum and then reused.
    /// </summary>
    private static readonly Lazy<Dictionary<Action, string>> ActionNames =
        new(GetEnumNameDictionary<Action>);
    private static readonly Lazy<Dictionary<TriggerAnalyticUserAction, string>> TriggerAnalyticUserActionNames =
        new(GetEnumNameDictionary<TriggerAnalyticUserAction>);

    private static readonly Lazy<Dictionary<SeekTimeType, string>> SeekTimeTypeNames =
        new(GetEnumNameDictionary<SeekTimeType>);

    public static Dictionary<string, object> Get(ITrigger trigger, TriggerAnalyticUserAction userAction)
    {
        // Every result carries the action name, event id, user action name and condition count. An
        // enum value missing from its table makes the indexer throw KeyNotFoundException.
        var dict = new Dictionary<string, object>
        {
            { EventKeys.TriggerActionType, ActionNames.Value[trigger.Action] },
            { EventKeys.TriggerEventType, trigger.TriggerEvent.Id },
            { EventKeys.UserAction, TriggerAnalyticUserActionNames.Value[userAction] },
            { EventKeys.ConditionCount, trigger.ConditionsList.Count() }
        };

        // Actions other than the two below add no further keys.
        switch (trigger.Action)
        {
            case Action.SeekTimeline:
            {
                //Seek Timeline.
                dict.Add(EventKeys.SeekTriggerType, SeekTimeTypeNames.Value[SeekTimelineHelper.GetTimeType(trigger)]);
                // Together with the time type above, this records whether the seek target comes
                // from a variable reference.
                dict.Add(EventKeys.SeekTriggerUseVariable, trigger.SeekTimelineData.UseVariableReference);

                break;
            }
            case Action.changeShapeState:
            {
                // The operator is stored with ToString rather than through a lookup table.
                dict.Add(EventKeys.ChangeStateOperator, trigger.Data.SetStateOperator.ToString());

                break;
            }
        }

        return dict;
    }

    private static Dictionary<T, string> GetEnumNameDictionary<T>()
    {
        var enumType = typeof(T);

        // Each value is mapped to its declared name.
        return Enum.GetValues(enumType).Cast<T>().ToDictionary(value => value, value => Enum.GetName(enumType, value));
    }
}
