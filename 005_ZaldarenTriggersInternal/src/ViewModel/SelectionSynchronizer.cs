/*
 * Keeps the trigger selection and the slide's shape selection in step in both directions. When the
 * selection changes, it selects the trigger description's source shapes, else its target shapes,
 * else it deselects everything on the root slide. When a shape is selected, it makes current the
 * first grouped trigger whose sources, then targets, include that shape. The updating flag stops a
 * change made by one direction from bouncing back through the other. Both directions signal
 * WhenScrollSelectionIntoView. When the trigger list changes, the selection is cleared if its
 * trigger no longer has a context in the group manager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Subjects;
using Zaldaren.Collections.Generic;
using Zaldaren.Design;
using Zaldaren.Design.Triggers;

namespace Zaldaren.Triggers.Internal.ViewModel
{
    internal sealed class SelectionSynchronizer : ISelectionSynchronizer, IDisposable
    {
        /// <summary>
        /// True while one direction is being applied. Both entry points return early while it is
        /// set, which breaks the loop from shape selection to trigger selection and back.
        /// </summary>
        private bool updating;

        /// <summary>
        /// Dispose does not detach the Updated handler, so the handler checks this flag and does
        /// nothing once it is set.
        /// </summary>
        private bool disposed;

        private readonly ISelection selection;

        private readonly ITriggerGroupManager triggerGroupManager;

        private readonly Subject<Unit> scrollSelectionIntoViewSubject;

        private readonly IDisposable triggerEventSubscription;

        private readonly IDisposable whenTriggersChangedSubscription;

        public IObservable<Unit> WhenScrollSelectionIntoView => scrollSelectionIntoViewSubject;

        public SelectionSynchronizer(ISelection selection, ITriggerGroupManager triggerGroupManager,
			ITriggerList triggerList, TriggerEventObserver triggerEventObserver)
        {
            this.selection = selection;
            this.triggerGroupManager = triggerGroupManager;

            triggerEventSubscription = triggerEventObserver.WhenShapeSelectionChanged.Subscribe(ShapeSelected);

            scrollSelectionIntoViewSubject = new Subject<Unit>();

            whenTriggersChangedSubscription = triggerList.WhenTriggersChanged.Subscribe(_ =>
            {
                ClearSelectionIfNecessary();
            });

            // Runs for every selection change, including those made by ShapeSelected. In that case
            // SelectShapeForTrigger returns at once because updating is set, but the scroll
            // notification is still sent.
            selection.Updated += (_, __) =>
            {
                if (disposed)
                {
                    return;
                }

                // Select Trigger -> Shape synchronization
                SelectShapeForTrigger((selection.CurrentTrigger));

                // Notify subscribers that selection has changed and that they should scroll into view if necessary.
                scrollSelectionIntoViewSubject.OnNext(Unit.Default);
            };
        }

        public void Dispose()
        {
            disposed = true;
            triggerEventSubscription?.Dispose();
            whenTriggersChangedSubscription?.Dispose();
        }

        /// <summary>
        /// A trigger without a context in the group manager counts as gone. Setting null raises
        /// Updated, and SelectShapeForTrigger then ignores the null trigger.
        /// </summary>
        private void ClearSelectionIfNecessary()
        {
            if (selection.CurrentTrigger != null)
            {
                if (triggerGroupManager.GetTriggerContext(selection.CurrentTrigger) == null)
                {
                    selection.CurrentTrigger = null;
                }
            }
        }

        /// <summary>
        /// Source shapes take priority, so when a description has both sources and targets, only
        /// the sources get selected. Described objects without a resolved shape are skipped.
        /// </summary>
        public void SelectShapeForTrigger(ITrigger trigger)
        {
            if (updating || trigger == null)
            {
                return;
            }
            
            using (BeginUpdate())
            {
                ITriggerDescription triggerDescription = trigger.GetDescription(triggerGroupManager.Grouping);

                List<IShape> sourceShapes = triggerDescription.SourceObjects.Select(o => o.Shape).Where(shape => shape != null).ToList();

                if (sourceShapes.Any())
                {
                    SelectShapes(sourceShapes);
                }
                else
                {
                    List<IShape> targetShapes = triggerDescription.TargetObjects.Select(o => o.Shape).Where(shape => shape != null).ToList();

                    if (targetShapes.Any())
                    {
                        SelectShapes(targetShapes);
                    }
                    else
                    {
                        // ToList takes a snapshot first, so deselecting does not modify the
                        // collection being walked.
                        trigger.LegacyITrigger.RootSlide.SelectedShapes.ToList().ForEach(shape => shape.Deselect(ShapeSelectionReason.Trigger));
                    }
                }
            }
        }


        /// <summary>
        /// Walks every item of every subgroup of every group and builds each description once. The
        /// first trigger listing the shape as a source wins, then the first listing it as a target,
        /// otherwise null. Shapes are matched by Guid.
        /// </summary>
        private ITrigger GetTriggerForShape(Shape shape)
        {
            if (shape == null)
            {
                return null;
            }

            List<Tuple<ITrigger, ITriggerDescription>> triggerDescriptions =  triggerGroupManager.Groups.SelectMany(group => group.Groups)
                .SelectMany(group => group.Items).Select(item => Tuple.Create(item.Trigger, item.Trigger.GetDescription(triggerGroupManager.Grouping))).ToList();

            ITrigger sourceTrigger = triggerDescriptions.FirstOrDefault(
                    description => description.Item2.SourceObjects.Any(obj =>
                    {
                        IShape theShape = obj.Shape;
                        if (theShape == null)
                        {
                            return false;
                        }
                        return theShape.Guid.Equals(shape.Guid);
                    }))?.Item1;

            if (sourceTrigger != null)
            {
                return sourceTrigger;
            }

            ITrigger targetTrigger = triggerDescriptions.FirstOrDefault(
                    description => description.Item2.TargetObjects.Any(obj =>
                    {
                        IShape theShape = obj.Shape;
                        if (theShape == null)
                        {
                            return false;
                        }
                        return theShape.Guid.Equals(shape.Guid);
                    }))?.Item1;

            return targetTrigger;
        }

        /// <summary>
        /// A provider that is not a Shape becomes null, which makes GetTriggerForShape return null
        /// and clears the current trigger.
        /// </summary>
        private void ShapeSelected(ITriggerProvider triggerProvider)
        {
            Shape shape = triggerProvider as Shape;

            if (updating)
            {
                return;
            }

            using (BeginUpdate())
            {
                ITrigger triggerForShape = GetTriggerForShape(shape);
                selection.CurrentTrigger = triggerForShape;
                scrollSelectionIntoViewSubject.OnNext(Unit.Default);
            }
        }

        /// <summary>
        /// The first shape replaces the existing selection through SelectOnly and the rest are
        /// added, so three source shapes end up as exactly those three selected.
        /// </summary>
        private static void SelectShapes(IEnumerable<IShape> shapesToSelect)
        {
            shapesToSelect.ForEach((shape, index) =>
            {
                if (index == 0)
                {
                    shape.LegacyShape.SelectOnly(ShapeSelectionReason.Trigger);
                }
                else
                {
                    shape.LegacyShape.Select(ShapeSelectionReason.Trigger);
                }
            });
        }

        /// <summary>
        /// Disposing the returned handle clears the flag, and the using blocks ensure this happens
        /// even if the body throws.
        /// </summary>
        private IDisposable BeginUpdate()
        {
            updating = true;
            return Disposable.Create(() => { updating = false; });
        }
    }
}
