using System;
using System.Collections.Generic;
using Zaldaren.ComponentModel;
using Zaldaren.Design.Triggers;

namespace Zaldaren.Design
{
    /// <summary>
    /// The project events that the editor's views and commands listen to. They are raised for the
    /// current project file, and not while its events are suspended.
    /// </summary>
    public abstract partial class ProjectFile
    {
        public static event EventHandler<SceneEventArgs> SceneAdded;
        public static event EventHandler<SceneEventArgs> SceneRemoved;
        public static event EventHandler<ScenesEventArgs> ScenesPasted;
        public static event EventHandler<SlideEventArgs> SlideAdded;
        public static event EventHandler<SlideEventArgs> SlideRemoved;
        public static event EventHandler<SlideEventArgs> LayoutAdded;
        public static event EventHandler<SlideEventArgs> LayoutRemoved;
        public static event EventHandler<SlideEventArgs> SlideTimeChanged;
        public static event EventHandler<SlideEventArgs> SlideTransitionChanged;
        public static event EventHandler<SlideEventArgs> SlideBackgroundChanged;
        public static event EventHandler<ShapeEventArgs> ShapeAdding;
        public static event EventHandler<ShapeEventArgs> ShapeAdded;
        public static event EventHandler<ShapeEventArgs> ShapeRemoving;
        public static event EventHandler<ShapeEventArgs> ShapeRemoved;
        public static event EventHandler<ShapeEventArgs> ShapeAnimationChanged;
        public static event EventHandler<ShapeEventArgs> ShapeTimeChanged;
        public static event EventHandler<ShapeMoveEventArgs> ShapeMoving;
        public static event EventHandler<ShapeMoveEventArgs> ShapeMoved;
        public static event EventHandler<SlideShapeSelectedEventArgs> ShapeSelected;
        public static event EventHandler<ShapeButtonClickEventArgs> ShapeButtonClicked;
        public static event EventHandler<ITriggerBase> TriggerAdded;
        public static event EventHandler<ITriggerBase> TriggerRemoved;
        public static event EventHandler<ITriggerBase> TriggerChanged;
        public static event EventHandler<ITriggerBase> TriggerLinkToChanged;
        public static event EventHandler<BatchOperationEventArgs> BatchOperationStart;
        public static event EventHandler<BatchOperationEventArgs> BatchOperationDone;
        public static event EventHandler ShowGridChanged;
        public static event EventHandler ShowGuidesChanged;
        public static event EventHandler LockGuidesChanged;
        public static event EventHandler GuideChanged;
        /// <summary>Raised when the selection of the timeline's rows changes, so the editing context follows it.</summary>
        public static event EventHandler TimeLayerContextSelectionChanged;
        public static event EventHandler TitleChanged;
        public static event EventHandler VariableChanged;
        public static event EventHandler<IVariable> VariableRemoved;
        public static event EventHandler<IVariable> VariableUseCountChanged;

        /// <summary>The progress of the current file's long operations (load, save, export).</summary>
        public static event ProgressEventHandler Progress;

        private int suspendTriggerUpdatesCount;

        private void Raise<T>(EventHandler<T> handler, T e)
        {
            if (CanRaiseEvents)
            {
                handler?.Invoke(this, e);
            }
        }

        private void Raise(EventHandler handler)
        {
            if (CanRaiseEvents)
            {
                handler?.Invoke(this, EventArgs.Empty);
            }
        }

        public void OnSceneAdded(IScene scene) => Raise(SceneAdded, new SceneEventArgs(scene));

        public void OnSceneRemoved(IScene scene) => Raise(SceneRemoved, new SceneEventArgs(scene));

        public void OnScenesPasted(IReadOnlyList<IScene> scenes) => Raise(ScenesPasted, new ScenesEventArgs(scenes));

        public void OnSlideAdded(ISlideBase slide) => Raise(SlideAdded, new SlideEventArgs(slide));

        public void OnSlideRemoved(ISlideBase slide) => Raise(SlideRemoved, new SlideEventArgs(slide));

        public void OnLayoutAdded(ISlideBase layout) => Raise(LayoutAdded, new SlideEventArgs(layout));

        public void OnLayoutRemoved(ISlideBase layout) => Raise(LayoutRemoved, new SlideEventArgs(layout));

        public void OnSlideTimeChanged(ISlideBase slide) => Raise(SlideTimeChanged, new SlideEventArgs(slide));

        public void OnSlideTransitionChanged(ISlideBase slide) => Raise(SlideTransitionChanged, new SlideEventArgs(slide));

        public void OnSlideBackgroundChanged(ISlideBase slide) => Raise(SlideBackgroundChanged, new SlideEventArgs(slide));

        public void OnShapeAdding(ShapeEventArgs e) => Raise(ShapeAdding, e);

        public void OnShapeAdded(ShapeEventArgs e) => Raise(ShapeAdded, e);

        public void OnShapeTimeChanged(ShapeEventArgs e) => Raise(ShapeTimeChanged, e);

        public void OnShapeRemoving(ShapeEventArgs e) => Raise(ShapeRemoving, e);

        public void OnShapeRemoved(ShapeEventArgs e) => Raise(ShapeRemoved, e);

        public void OnShapeAnimationChanged(ShapeEventArgs e) => Raise(ShapeAnimationChanged, e);

        public void OnShapeMoving(ShapeMoveEventArgs e) => Raise(ShapeMoving, e);

        public void OnShapeMoved(ShapeMoveEventArgs e) => Raise(ShapeMoved, e);

        public void OnShapeSelected(SlideShapeSelectedEventArgs e) => Raise(ShapeSelected, e);

        public void OnShapeButtonClicked(ShapeButtonClickEventArgs e) => Raise(ShapeButtonClicked, e);

        public void OnTriggerAdded(ITriggerBase trigger) => Raise(TriggerAdded, trigger);

        public void OnTriggerRemoved(ITriggerBase trigger) => Raise(TriggerRemoved, trigger);

        public void OnTriggerChanged(ITriggerBase trigger) => Raise(TriggerChanged, trigger);

        public void OnTriggerLinkToChanged(ITriggerBase trigger) => Raise(TriggerLinkToChanged, trigger);

        /// <summary>
        /// A batch start or end is announced even while events are suspended when notSuspended is
        /// set, since suspending is what a batch does.
        /// </summary>
        public void OnBatchOperationStart(BatchOperation batch, bool notSuspended = false)
        {
            if (notSuspended || CanRaiseEvents)
            {
                BatchOperationStart?.Invoke(this, new BatchOperationEventArgs(batch));
            }
        }

        public void OnBatchOperationDone(BatchOperation batch, bool notSuspended = false)
        {
            if (notSuspended || CanRaiseEvents)
            {
                BatchOperationDone?.Invoke(this, new BatchOperationEventArgs(batch));
            }
        }

        public void NotifyShowGridChanged() => Raise(ShowGridChanged);

        public void NotifyShowGuidesChanged() => Raise(ShowGuidesChanged);

        public void NotifyLockGuidesChanged() => Raise(LockGuidesChanged);

        public void NotifyGuideChanged() => Raise(GuideChanged);

        public void NotifyTimeLayerContextSelectionChanged() => Raise(TimeLayerContextSelectionChanged);

        public void NotifyTitleChanged() => Raise(TitleChanged);

        public void NotifyTriggerAdded(ITriggerBase trigger) => OnTriggerAdded(trigger);

        public void NotifyTriggerRemoved(ITriggerBase trigger) => OnTriggerRemoved(trigger);

        public void NotifyTriggerChanged(ITriggerBase trigger) => OnTriggerChanged(trigger);

        public void NotifyTriggerLinkToChanged(ITriggerBase trigger) => OnTriggerLinkToChanged(trigger);

        public void NotifyVariableChanged() => Raise(VariableChanged);

        public void NotifyVariableRemoved(IVariable variable) => Raise(VariableRemoved, variable);

        public void NotifyVariableUseCountChange(IVariable variable) => Raise(VariableUseCountChanged, variable);

        /// <summary>
        /// While shapes are pasted, triggers keep the references of the shapes they name, so that
        /// the references are not lost before the pasted shapes are renamed. Calls nest.
        /// </summary>
        public bool TriggerUpdatesSuspended => suspendTriggerUpdatesCount > 0;

        public void SuspendTriggerUpdates()
        {
            if (suspendTriggerUpdatesCount++ == 0)
            {
                Zaldaren.Instances.EventSources.ProjectFile.TriggerUpdatesSuspended();
            }
        }

        public void ResumeTriggerUpdates()
        {
            if (suspendTriggerUpdatesCount > 0 && --suspendTriggerUpdatesCount == 0)
            {
                Zaldaren.Instances.EventSources.ProjectFile.TriggerUpdatesResumed();
            }
        }

        /// <summary>
        /// Rewrites the current file's progress events before they are raised; an event whose first
        /// element comes back false is not raised.
        /// </summary>
        public static Func<ProgressEventArgs, Tuple<bool, ProgressEventArgs>> ProgressFilter { get; set; }

        public void OnProgress(ProgressEventArgs e)
        {
            if (CanRaiseEvents)
            {
                if (ProgressFilter != null)
                {
                    var filtered = ProgressFilter(e);
                    if (!filtered.Item1)
                    {
                        return;
                    }

                    e = filtered.Item2;
                }

                Progress?.Invoke(this, e);
            }
        }

        /// <summary>Passes the current file's progress on as a percentage.</summary>
        public static void NotifyProgress(int percentage) =>
            Current?.OnProgress(new ProgressEventArgs(Current, ProgressOperation.Progress, ProgressSpecified.Percentage, null, 100, percentage));

        /// <summary>Shows or, with done, hides the current file's progress, with an optional message.</summary>
        public static void NotifyProgress(bool done, string message) =>
            Current?.OnProgress(new ProgressEventArgs(Current, done ? ProgressOperation.Hide : ProgressOperation.Show,
                message == null ? ProgressSpecified.None : ProgressSpecified.Message, message, 0, 0));

        /// <summary>
        /// Passes a step of the current file's progress on (the dispatcher's messages during a
        /// long operation).
        /// </summary>
        public static void NotifyProgress() =>
            Current?.OnProgress(new ProgressEventArgs(Current, ProgressOperation.Progress, ProgressSpecified.StepBy, null, 0, 0) { StepBy = 1 });
    }
}
