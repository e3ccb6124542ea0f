/*
 * Copies the selected trigger to the clipboard and pastes a clone of it back onto shapes or slides
 * inside an undoable history transaction. It tracks the most recently selected shape through the
 * event observer's subscription, which Dispose ends. Pasting reads the trigger data format from
 * the clipboard and picks a target. When more than one shape is selected, it clones the trigger
 * onto every selected shape. Otherwise it adds a single clone to one target provider, adjusting
 * the event or the frame action guid so the target can accept it.
 */
using System;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using Zaldaren.Design;
using Zaldaren.Design.Triggers;
using Zaldaren.Windows.Forms;
using Trigger = Zaldaren.Design.Triggers.Trigger;
using Zaldaren.Model;

namespace Zaldaren.Triggers.Internal.ViewModel
{
    internal sealed class TriggerClipboard : IDisposable
    {
        /// <summary>
        /// Set by the selection subscription; when present it takes priority over the current
        /// provider as the paste target.
        /// </summary>
        private ITriggerProvider lastSelectedShape;

        private readonly ITriggerList triggerList;
        private readonly ISelection selection;
        private readonly ICurrentTriggerProvider currentTriggerProvider;
        private readonly IDisposable selectedShapeSubscription;

        public bool CanCopy => selection.CurrentTrigger != null;

        /// <summary>
        /// Queries the clipboard on every read rather than caching the answer.
        /// </summary>
        public bool CanPaste => HasCopiedData;

        public IObservable<Unit> WhenClipboardUpdated { get; }

        private static bool HasCopiedData => ClipboardEx.ContainsData(Trigger.DataFormat.Name);

        public TriggerClipboard(
            ITriggerList triggerList,
            ISelection selection,
            ICurrentTriggerProvider currentTriggerProvider,
            TriggerEventObserver triggerEventObserver)
        {
            this.triggerList = triggerList;
            this.selection = selection;
            this.currentTriggerProvider = currentTriggerProvider;

            WhenClipboardUpdated = triggerEventObserver.WhenClipboardChanged;

            selectedShapeSubscription = triggerEventObserver
                .WhenShapeSelectionChanged
                .Subscribe(shape => lastSelectedShape = shape);
        }

        public void Dispose()
        {
            selectedShapeSubscription.Dispose();
        }

        public void Paste()
        {
            if (!ClipboardEx.ContainsData(Trigger.DataFormat.Name))
            {
                return;
            }
            
            // GetData can still yield null after the format check, in which case the paste does
            // nothing.
            var source = (Trigger)ClipboardEx.GetDataObject().GetData(Trigger.DataFormat.Name);
            if (source == null)
            {
                return;
            }

            // Target order is the last selected shape, then the current provider. The current
            // trigger's legacy owner is used only if both are null, and the current provider is
            // tried once more at the end.
            var targetProvider = lastSelectedShape ?? currentTriggerProvider.LegacyProvider;
            var currentTrigger = selection.CurrentTrigger;
            if (currentTrigger != null && 
                currentTrigger.LegacyTrigger != null && 
                currentTrigger.LegacyITrigger != null && 
                targetProvider == null)
            {
                targetProvider = currentTrigger.LegacyITrigger as ITriggerProvider;
            }
            if (targetProvider == null)
            {
                targetProvider = currentTriggerProvider.LegacyProvider;
            }

            // This clone serves the single-target path; the multi-shape loop replaces it with a
            // fresh clone for each shape.
            var trigger = (Trigger) source.Clone();

            var shapeContainer = ProjectProvider.Current?.ShapeContainer;
            // With more than one shape selected, the paste goes to all of them and the chosen
            // targetProvider is ignored.
            if (shapeContainer?.SelectedShapes != null && shapeContainer.SelectedShapes.Count > 1)
            {
                using (triggerList.BeginUpdate())
                {
                    using (var transaction = shapeContainer.Project.History.BeginTransaction(Design.Properties.Resources.PasteTrigger))
                    {
                        foreach (var shape in shapeContainer.SelectedShapes)
                        {
                            trigger = (Trigger) source.Clone();
                            transaction.Add(shape.Triggers);
                            // An unsupported event is replaced by OnKeyPress only when the trigger
                            // has no frame action guid; a trigger with one keeps its event and has
                            // the guid cleared by the next check.
                            if (!shape.SupportsEvent(trigger.Data.OnStringEvent))
                            {
                                if (trigger.Data.FrameActionGuid == Guid.Empty)
                                {
                                    trigger.Data.OnStringEvent = "OnKeyPress";
                                }
                            }
                            // On shapes the frame action guid is cleared together with the
                            // navigation intent.
                            if (trigger.Data.FrameActionGuid != Guid.Empty)
                            {
                                trigger.Data.FrameActionGuid = Guid.Empty;
                                trigger.Data.NavigationIntent = NavigationDirection.None;
                            }

                            shape.Triggers.Add(trigger);

                            // Skipped when the copy carries no owner guid; otherwise the copied
                            // guid is passed along with this shape's guid and the new trigger's
                            // guid.
                            if (source.CopiedITriggerGuid != Guid.Empty)
                            {
                                shape.Triggers.ReplaceGuid(source.CopiedITriggerGuid, shape.Guid, trigger.Guid);
                            }
                        }
                    }
                }
                // Only the last clone is announced and selected, after both the transaction and
                // the list update have closed.
                ProjectFile.Current.NotifyTriggerAdded(trigger);
                selection.Select(trigger);
                return;
            }

            if (targetProvider != null)
            {
                var onStringEvent = trigger.Data.OnStringEvent;
                // A shape that cannot take the event hands the paste to its slide. If that target
                // cannot take it either, only a trigger with a frame action guid goes on; any
                // other trigger is dropped silently.
                if (!targetProvider.SupportsEvent(onStringEvent))
                {
                    if (targetProvider is Shape && targetProvider.Shapes != null &&
                        targetProvider.Shapes.Slide != null)
                    {
                        targetProvider = targetProvider.Shapes.Slide;
                    }

                    if (!targetProvider.SupportsEvent(onStringEvent))
                    {
                        if (trigger.Data.FrameActionGuid == Guid.Empty)
                        {
                            return;
                        }
                    }
                }
                
                using (triggerList.BeginUpdate())
                {
                    using (var transaction = targetProvider.Project.History.BeginTransaction(Design.Properties.Resources.PasteTrigger))
                    {
                        if (targetProvider is Shape)
                        {
                            // Next and previous button events are moved from a shape to its slide
                            // whenever the shape belongs to one.
                            if (onStringEvent == "OnNextButtonClick" || onStringEvent == "OnPrevButtonClick")
                            {
                                if (targetProvider.Shapes != null && targetProvider.Shapes.Slide != null)
                                {
                                    targetProvider = targetProvider.Shapes.Slide;
                                }
                            }
                        }

                        transaction.Add(targetProvider.Triggers);
                        // If the target still lacks the event, a next or previous button trigger
                        // without a frame action is given the matching built-in button trigger
                        // guid.
                        if (!targetProvider.SupportsEvent(onStringEvent))
                        {
                            if (trigger.Data.FrameActionGuid == Guid.Empty)
                            {
                                if (onStringEvent == "OnNextButtonClick")
                                {
                                    trigger.Data.FrameActionGuid = TriggerCollection.nextbuttonTriggerGuid;
                                }
                                if (onStringEvent == "OnPrevButtonClick")
                                {
                                    trigger.Data.FrameActionGuid = TriggerCollection.PrevButtonTriggerGuid;
                                }
                            }
                        }

                        // A trigger pasted onto a shape never keeps a frame action; the guid and
                        // the navigation intent are reset.
                        if (trigger.Data.FrameActionGuid != Guid.Empty && targetProvider is Shape)
                        {
                            trigger.Data.FrameActionGuid = Guid.Empty;
                            trigger.Data.NavigationIntent = NavigationDirection.None;
                        }
                        
                        targetProvider.Triggers.Add(trigger);
                        
                        if (source.CopiedITriggerGuid != Guid.Empty)
                        {
                            // The target's own guid is read through its design trigger interface
                            // and passed with the copied guid and the new trigger's guid.
                            targetProvider.Triggers.ReplaceGuid(source.CopiedITriggerGuid, (targetProvider as Design.Triggers.ITrigger).Guid, trigger.Guid);
                        }

                        ProjectFile.Current.NotifyTriggerAdded(trigger);
                        selection.Select(trigger);
                    }
                }                
            }
        }

        public void CopySelected()
        {
            // Does nothing when no trigger or no legacy trigger is selected; the copying itself is
            // done by the legacy trigger.
            selection.CurrentTrigger?.LegacyTrigger?.Copy();
        }
    }
}
