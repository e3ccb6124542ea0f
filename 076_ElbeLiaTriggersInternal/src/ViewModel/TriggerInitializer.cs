/*
 * Fills in a newly created trigger with defaults taken from the slide selection and, where it
 * still fits, from the last trigger the user configured. First the action is chosen: seek-timeline
 * for a selected video, else the remembered action when the slide supports both its action and
 * event. Then an ordered chain of checks picks the triggering event and source object, and the
 * first match wins. SetLastState records the state to reuse, and closing the project forgets it.
 */
using System;
using System.Linq;
using Zaldaren.Design;
using Zaldaren.Design.Shapes.Simple.Buttons;
using Zaldaren.Design.Triggers;
using Zaldaren.Enums;
using ElbeLia.Shapes.Controls;
using Zaldaren.Undo;
using System.Reactive.Disposables;
using ElbeLia.Triggers.Internal.ViewModel.TriggerUnits;

namespace ElbeLia.Triggers.Internal.ViewModel
{
    internal sealed class TriggerInitializer : ITriggerInitializer
    {
        #region Fields(2)

        /// <summary>
        /// Null until SetLastState is called. It is reset on project close, and also by Initialize
        /// when the saved state does not fit the new trigger's slide.
        /// </summary>
        private TriggerState lastTriggerData;

        private readonly ActionInitializer actionInitializer;

        private readonly IDisposable whenProjectClosingSubscription;

        #endregion Fields

        #region Constructors(1)

        public TriggerInitializer(ActionInitializer actionInitializer, TriggerEventObserver triggerEventObserver)
        {
            this.actionInitializer = actionInitializer;
            this.whenProjectClosingSubscription = triggerEventObserver.WhenProjectClosing.Subscribe(_ => this.lastTriggerData = null);
        }

        #endregion Constructors

        public void Dispose()
        {
            whenProjectClosingSubscription?.Dispose();
        }

        /// <summary>
        /// A null slide is treated as supporting every action. The event check below does the same.
        /// </summary>
        internal static bool IsActionSupportedOnSlide(ISlideBase slideBase, string actionName)
        {
            if (slideBase == null)
            {
                return true;
            }

            return slideBase.GetSupportedActions().Any(action => action.EnumName == actionName);
        }

        internal static bool IsEventSupportedOnSlide(ISlideBase slideBase, string eventName)
        {
            if (slideBase == null)
            {
                return true;
            }

            return slideBase.GetSupportedEvents().Any(@event => @event.Id == eventName);
        }

        #region Methods(1)

        public void Initialize(ITrigger trigger)
        {
            TriggerTimeFactory.Initialize(trigger);

            // The first selected shape on the trigger's slide. It is null when there is no slide
            // or no selection.
            var selectedShape = trigger.Slide?.LegacySlide.SelectedShapes.FirstOrDefault();

            // A selected video always gets a seek-timeline action. The saved state is neither
            // applied nor cleared here, so it can still supply the event later.
            if ((selectedShape as Zaldaren.Design.Shapes.Controls.IVideoShape)?.IsVideo == true)
            {
                trigger.Action = Zaldaren.Design.Triggers.Action.SeekTimeline;

                this.actionInitializer.Initialize(trigger, null);
            }
            else if (this.lastTriggerData != null && IsActionSupportedOnSlide(trigger.Slide?.LegacySlide, this.lastTriggerData.ActionName) && IsEventSupportedOnSlide(trigger.Slide?.LegacySlide, this.lastTriggerData.EventName))
            {
                // Restore the previous used trigger configuration
                trigger.Data.ActionName = this.lastTriggerData.ActionName;

                // A remembered "Me" subtype becomes Specific for seek-timeline actions when the
                // slide is not a layer. Other subtypes are copied unchanged.
                if ((trigger.Data.Action == Zaldaren.Design.Triggers.Action.SeekTimeline || trigger.Data.Action == Zaldaren.Design.Triggers.Action.SeekTimeline) && this.lastTriggerData.ActionSubType == ActionSubType.Me && !trigger.Slide.IsLayer)
                {
                    trigger.Data.ActionSubType = ActionSubType.Specific;
                }
                else
                {
                    trigger.Data.ActionSubType = this.lastTriggerData.ActionSubType;
                }

                if (trigger.Data.Action == Zaldaren.Design.Triggers.Action.SeekTimeline)
                {
                    // Seek-timeline targets the trigger's own slide.
                    trigger.SeekTimelineData.Target = trigger.Slide.Guid;
                }

                if (new TriggerAction(trigger.Action).IsCustomAction)
                {
                    // Custom actions get freshly created data rather than the previous trigger's
                    // data.
                    trigger.Data.CustomActionData = CustomActionDataCreator.Create();
                }
            }
            else
            {
                // The state is forgotten when it does not fit, which also skips the
                // event-restoring step below.
                this.lastTriggerData = null;
            }

            // The event choice runs in order: button click, slider, dial, text-entry focus loss,
            // the remembered event, click, then the owner's default. Each match links the shape as
            // source and adds the trigger to its list.
            if (selectedShape is Zaldaren.Design.Shapes.Simple.Buttons.IButtonShape)
            {
                trigger.OnStringEvent = "OnClick";
                trigger.SourceObjectGuid = selectedShape.Guid;
                selectedShape.Triggers.Add(trigger.LegacyTrigger);
                return;
            }

            if (selectedShape?.SupportsEvent("OnSliderMoves") ?? false)
            {
                trigger.OnStringEvent = "OnSliderMoves";
                trigger.SourceObjectGuid = selectedShape.Guid;
                selectedShape.Triggers.Add(trigger.LegacyTrigger);
                return;
            }

            if (selectedShape?.SupportsEvent("OnDialTurns") ?? false)
            {
                trigger.OnStringEvent = "OnDialTurns";
                trigger.SourceObjectGuid = selectedShape.Guid;
                selectedShape.Triggers.Add(trigger.LegacyTrigger);
                return;
            }

            if (selectedShape is ITextEntryShape)
            {
                trigger.OnStringEvent = "OnLostFocus";
                trigger.SourceObjectGuid = selectedShape.Guid;
                selectedShape.Triggers.Add(trigger.LegacyTrigger);
                return;
            }

            // We'll attempt to restore the old if we have new information regarding the proposed source object
            if (this.lastTriggerData != null)
            {
                string oldEvent = this.lastTriggerData.EventName;
                // The remembered event is set even when the selected shape cannot raise it. A
                // later step may then overwrite it, or it stays with no shape source.
                trigger.OnStringEvent = oldEvent;

                if (selectedShape?.SupportsEvent(oldEvent) ?? false)
                {
                    trigger.SourceObjectGuid = selectedShape.Guid;
                    selectedShape.Triggers.Add(trigger.LegacyTrigger);
                    return;
                }
            }

            if (selectedShape?.SupportsEvent("OnClick") ?? false)
            {
                trigger.OnStringEvent = "OnClick";
                trigger.SourceObjectGuid = selectedShape.Guid;
                selectedShape.Triggers.Add(trigger.LegacyTrigger);
                return;
            }

            // The owner's default event is applied without setting a source object.
            if (trigger.WrapperOwner.UseDefaultTriggerEvent)
            {
                trigger.OnStringEvent = trigger.WrapperOwner.DefaultTriggerEvent;
                return;
            }

            // As a fallback, if the owner is not among the possible event sources, the slide
            // becomes the source, or Guid.Empty when there is no slide.
            if (TriggerObjectHelper.GetEventSourceShapes(trigger).Any(shape => shape.Guid == trigger.WrapperOwner.Guid) == false)
            {
                trigger.SourceObjectGuid = trigger.Slide?.Guid ?? Guid.Empty;
            }
        }

        public void InitializeElseAction(ITrigger trigger)
        {
            trigger.ElseTrigger.Action = trigger.Action;
            // The else branch first copies the main action, then is initialized with the parent
            // trigger passed in.
            this.actionInitializer.Initialize(trigger.ElseTrigger, trigger);
        }

        public void SetLastState(ITrigger trigger)
        {
            // Captures the action name, subtype and event that Initialize will try to reuse for
            // the next trigger.
            this.lastTriggerData = new TriggerState(trigger.Data.ActionName, trigger.ActionSubType, trigger.Data.OnStringEvent);
        }

        #endregion Methods

        /// <summary>
        /// Immutable snapshot of the reusable part of a trigger's configuration.
        /// </summary>
        private sealed class TriggerState
        {
            #region Constructors(1)

            public TriggerState(string actionName, ActionSubType actionSubType, string eventName)
            {
                this.ActionName = actionName;
                this.ActionSubType = actionSubType;
                this.EventName = eventName;
            }

            #endregion Constructors

            public string ActionName { get; }

            public ActionSubType ActionSubType { get; }

            public string EventName { get; }
        }
    }
}
