/*
 * Keeps a shared catalogue of trigger events, each a TriggerEvent pairing a string id with a combo
 * name, a display name and a group. TriggerEvents builds its static list from localized resources
 * the first time Events is read, and every add, remove and lookup goes through Events, so the list
 * exists before use. Added events are appended after the built-in ones, and BaseCount is the
 * position threshold used by RemoveOnEvent and Reset. Ids are compared ignoring case, so adding an
 * id that differs from an existing one only in case is refused. TriggerEventsGroupsInfo turns a
 * group into its localized heading.
 */
using System;
using System.Collections.Generic;

namespace Zaldaren.Design.Triggers
{
    public sealed class TriggerEvent
    {
        /// <summary>
        /// Shorthand for events with one label: the display name doubles as the combo name, and the
        /// group is ObjectEvents.
        /// </summary>
        public TriggerEvent(string id, string displayname)
            : this(id, displayname, displayname, TriggerEventsGroups.ObjectEvents)
        {
        }

        /// <summary>
        /// Argument order differs from property order: the combo name comes before the display
        /// name, and the Events initializer relies on this by passing the ComboName resource
        /// second.
        /// </summary>
        public TriggerEvent
            (string id, string comboname, string displayname, TriggerEventsGroups eventgroup = TriggerEventsGroups.ObjectEvents)
        {
            DisplayName = displayname;
            ComboName = comboname;
            Id = id;
            Group = eventgroup;
        }

        public string DisplayName
        {
            get;
            set;
        }

        public string ComboName
        {
            get;
            set;
        }

        /// <summary>
        /// Id is the key for FindEventById and for the duplicate check in AddOnEvent; it stays
        /// settable, so changing it after the event is in the list changes what lookups match.
        /// </summary>
        public string Id
        {
            get;
            set;
        }

        public TriggerEventsGroups Group
        {
            get;
            set;
        }
    }

    public sealed class TriggerEvents
    {
        #region const

        /// <summary>
        /// Ids stored in TriggerEvent.Id; each value equals its constant's name except for the two
        /// content constants below.
        /// </summary>
        public const string OnLostFocus = "OnLostFocus";
        public const string OnNextButtonClick = "OnNextButtonClick";
        public const string OnPrevButtonClick = "OnPrevButtonClick";
        public const string OnClickFailure = "OnClickFailure";
        public const string OnClick = "OnClick";
        public const string OnDoubleClick = "OnDoubleClick";
        public const string OnRightClick = "OnRightClick";
        public const string OnHover = "OnHover";
        public const string OnMouseHover = "OnMouseHover";
        public const string OnKeyPress = "OnKeyPress";
        public const string OnStart = "OnStart";
        public const string OnEnd = "OnEnd";
        public const string OnStateChange = "OnStateChange";
        public const string OnDrop = "OnDrop";
        public const string OnVariableValueChange = "OnVariableValueChange";
        public const string OnMediaComplete = "OnMediaComplete";
        public const string OnClicksOutSide = "OnClicksOutSide";
        /// <summary>
        /// These two values lack the On prefix of their names, and neither they nor
        /// OnPrevButtonClick have a built-in entry in Events, so lookups for them find nothing
        /// unless they are added with AddOnEvent.
        /// </summary>
        public const string OnContentOpen = "ContentOpen";
        public const string OnContentClosing = "ContentClosing";
        public const string OnAnimationComplete = "OnAnimationComplete";
        public const string OnSliderMoves = "OnSliderMoves";
        public const string OnDialTurns = "OnDialTurns";
        public const string OnTimelineEvent = "OnTimelineEvent";
        public const string OnIntersect = "OnIntersect";

        public const string OnStopIntersect = "OnStopIntersect";
        public const string OnLeavesSlide = "OnLeavesSlide";
        public const string OnEntersSlide = "OnEntersSlide";
        #endregion

        /// <summary>
        /// Backing store for Events; null means not yet built or cleared by Reset, and the next
        /// read of Events rebuilds it.
        /// </summary>
        public static List<TriggerEvent> bEvents;

        public static List<TriggerEvent> Events
        {
            get
            {
                // Labels are read from resources once here and kept until Reset clears the list.
                if (bEvents == null)
                {
                    // BaseCount only sets the starting capacity, and the list grows as needed.
                    // Entries are ordered by group, and position matters because RemoveOnEvent
                    // treats indexes above BaseCount as removable.
                    bEvents = new List<TriggerEvent>(BaseCount)
                    {
                        new(OnNextButtonClick, Properties.Resources.OnNextButtonClickComboName, Properties.Resources.OnNextButtonClickDisplayName, TriggerEventsGroups.ClickEvents),
                       new( OnClickFailure, Properties.Resources.OnClickFailureComboName, Properties.Resources.OnClickFailureDisplayName, TriggerEventsGroups.ClickEvents),
                        new(OnClick, Properties.Resources.OnClickComboName, Properties.Resources.OnClickDisplayName, TriggerEventsGroups.ClickEvents),
                       new( OnDoubleClick, Properties.Resources.OnDoubleClickComboName, Properties.Resources.OnDoubleClickDisplayName, TriggerEventsGroups.ClickEvents),
                       new( OnRightClick, Properties.Resources.OnRightClickComboName, Properties.Resources.OnRightClickDisplayName, TriggerEventsGroups.ClickEvents),
                        new(OnClicksOutSide, Properties.Resources.OnClicksOutSideComboName, Properties.Resources.OnClicksOutSideDisplayName, TriggerEventsGroups.ClickEvents),
                        new(OnMouseHover, Properties.Resources.OnMouseHoverComboName, Properties.Resources.OnMouseHoverDisplayName, TriggerEventsGroups.ClickEvents),
                        new(OnStateChange, Properties.Resources.State, Properties.Resources.OnStateChangeDisplayName, TriggerEventsGroups.ObjectEvents),
                        new(OnAnimationComplete, Properties.Resources.OnAnimationCompleteComboName, Properties.Resources.OnAnimationCompleteDisplayName, TriggerEventsGroups.ObjectEvents),
                    new(OnIntersect, Properties.Resources.OnIntersectComboName, Properties.Resources.OnIntersectDisplayName, TriggerEventsGroups.ObjectEvents),
                    new(OnStopIntersect, Properties.Resources.OnStopIntersectComboName, Properties.Resources.OnStopIntersectDisplayName, TriggerEventsGroups.ObjectEvents),
                    new(OnEntersSlide, Properties.Resources.OnEntersSlideComboName, Properties.Resources.OnEntersSlideDisplayName, TriggerEventsGroups.ObjectEvents),
                    new(OnLeavesSlide, Properties.Resources.OnLeavesSlideComboName, Properties.Resources.OnLeavesSlideDisplayName, TriggerEventsGroups.ObjectEvents),
                    new(OnSliderMoves, Properties.Resources.OnSliderMovesComboName, Properties.Resources.OnSliderMovesDisplayName, TriggerEventsGroups.ControlEvents),
                        new(OnDialTurns, Properties.Resources.OnDialTurnsComboName, Properties.Resources.OnDialTurnsDisplayName, TriggerEventsGroups.ControlEvents),
                        new(OnVariableValueChange, Properties.Resources.OnVariableValueChangeComboName, Properties.Resources.OnVariableValueChangeDisplayName, TriggerEventsGroups.ControlEvents),
                        new(OnMediaComplete, Properties.Resources.OnMediaCompleteComboName, Properties.Resources.OnMediaCompleteDisplayName, TriggerEventsGroups.ControlEvents),
                        new(OnKeyPress, Properties.Resources.OnKeyPressComboName, Properties.Resources.OnKeyPressDisplayName, TriggerEventsGroups.ControlEvents),
                        new(OnLostFocus, Properties.Resources.ObjectLosesFocusComboName, Properties.Resources.OnLostFocusDisplayName, TriggerEventsGroups.ControlEvents),
                        new(OnStart, Properties.Resources.OnStartComboName, Properties.Resources.OnStartDisplayName, TriggerEventsGroups.TimeLineEvents),
                       new( OnEnd, Properties.Resources.OnEndComboName, Properties.Resources.OnEndDisplayName, TriggerEventsGroups.TimeLineEvents),
                       new( OnTimelineEvent, Properties.Resources.OnTimelineEventComboName, Properties.Resources.OnTimelineEventDisplayName, TriggerEventsGroups.TimeLineEvents),
                        new(OnHover, Properties.Resources.OnHoverComboName, Properties.Resources.OnHoverDisplayName, TriggerEventsGroups.DragDropEvents),
                        new(OnDrop, Properties.Resources.OnDropComboName, Properties.Resources.OnDropDisplayName, TriggerEventsGroups.DragDropEvents),
                    };
                }

                return bEvents;
            }
        }

        /// <summary>
        /// Position threshold: RemoveOnEvent deletes only entries at indexes greater than this, and
        /// Reset clears the list once its count exceeds it.
        /// </summary>
        const int BaseCount = 23;

        /// <summary>
        /// Reset means remove all custom actions
        /// </summary>
        public static void Reset()
        {
            // Example: a list of 25 entries gives 25 > 23, so the cache is dropped, and the next
            // Events call rebuilds only the built-in entries, discarding every added event.
            if (Events.Count > BaseCount)
            {
                bEvents = null;
            }
        }

        public static void RemoveOnEvent(TriggerEvent value)
        {
            // TriggerEvent does not override Equals, so IndexOf matches the same instance, not an
            // equal Id. An event not in the list gives -1 and is left alone. Example: an entry at
            // index 24 is removed, while one at index 23 is kept.
            if (Events.IndexOf(value) > BaseCount)
            {
                Events.Remove(value);
            }
        }

        /// <param name="values">list of events</param>
        public static void AddOnEvent(List<TriggerEvent> values)
        {
            // A null list throws when enumerated. Each event is checked against the list as it
            // grows, so when two events in values share an Id, only the first is added.
            foreach (var action in values)
            {
                // only add action if not found
                if (FindEventById(action.Id) == null)
                {
                    // The match ignores case: an event with Id onclick is skipped because OnClick
                    // is built in.
                    Events.Add(action);
                }
            }
        }

        public static void AddOnEvent(TriggerEvent value)
        {
            // only add action if not found
            if (FindEventById(value.Id) == null)
            {
                // A refused event is dropped without any sign to the caller, and the existing
                // entry with that Id stays unchanged.
                Events.Add(value);
            }
        }

        public static TriggerEvent FindEventByName(string name)
        {
            // Matches on DisplayName, not on Id or ComboName, ignoring case. List.Find returns the
            // first match in list order, or null when none matches.
            return Events.Find(value => String.Equals(name,
                value.DisplayName, StringComparison.OrdinalIgnoreCase));
        }

        public static TriggerEvent FindEventById(string id)
        {
            // Ordinal comparison of Id that ignores case; returns the first match or null. A null
            // id matches only an entry whose Id is also null.
            return Events.Find(value => String.Equals(id,
                value.Id, StringComparison.OrdinalIgnoreCase));
        }

        public static string EventDescription(string name)
        {
            // Despite the parameter name, the argument is looked up as an Id. An unknown id falls
            // back to the input itself: "ContentOpen" comes back unchanged unless such an event
            // was added, while "onclick" returns the OnClick display name.
            var triggerEvent = FindEventById(name);
            if (triggerEvent == null)
            {
                return name;
            }
            return triggerEvent.DisplayName;
        }
    }

    public static class TriggerEventsGroupsInfo
    {
        public static string GetDescription(this TriggerEventsGroups triggerEventsGroups)
        {
            // Maps each group to its localized heading. ObjectEvents and ControlEvents use
            // resource keys without the TriggerEventsGroups prefix that the other three carry.
            switch (triggerEventsGroups)
            {
                case TriggerEventsGroups.ClickEvents:
                    return Properties.Resources.TriggerEventsGroupsClickEvents;
                case TriggerEventsGroups.ObjectEvents:
                    return Properties.Resources.ObjectEvents;
                case TriggerEventsGroups.ControlEvents:
                    return Properties.Resources.ControlEvents;
                case TriggerEventsGroups.TimeLineEvents:
                    return Properties.Resources.TriggerEventsGroupsTimeLineEvents;
                case TriggerEventsGroups.DragDropEvents:
                    return Properties.Resources.TriggerEventsGroupsDragDropEvents;
                // Any value outside these five cases, such as an integer cast to the enum, throws
                // ArgumentOutOfRangeException with the parameter name.
                default:
                    throw new ArgumentOutOfRangeException("triggerEventsGroups");
            }
        }
    }
}
