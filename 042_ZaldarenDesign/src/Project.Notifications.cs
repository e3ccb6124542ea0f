using System.Collections.Generic;
using Zaldaren.Design.Triggers;
using Zaldaren.Drawing.Imaging;

namespace Zaldaren.Design
{
    /// <summary>
    /// The project's notifications: each is handed to the project's file, which raises the
    /// project event that views and commands listen to.
    /// </summary>
    public abstract partial class Project
    {
        private ProjectFile File => projectFile as ProjectFile;

        public void NotifySceneAdded(IScene scene) => File?.OnSceneAdded(scene);

        public void NotifySceneRemoved(IScene scene) => File?.OnSceneRemoved(scene);

        public void NotifySlideAdded(ISlide slide) => File?.OnSlideAdded(slide);

        public void NotifySlideRemoved(ISlide slide) => File?.OnSlideRemoved(slide);

        public void NotifyLayoutAdded(IBaseLayout layout) => File?.OnLayoutAdded(layout);

        public void NotifyLayoutRemoved(IBaseLayout layout) => File?.OnLayoutRemoved(layout);

        public void NotifySlideTimeChanged(ISlideBase slide) => File?.OnSlideTimeChanged(slide);

        public void NotifySlideTransitionChanged(ISlideBase slide) => File?.OnSlideTransitionChanged(slide);

        public void NotifySlideBackgroundChanged(ISlideBase slide) => File?.OnSlideBackgroundChanged(slide);

        public void OnShapeAdding(ShapeEventArgs e) => File?.OnShapeAdding(e);

        public void OnShapeAdded(ShapeEventArgs e) => File?.OnShapeAdded(e);

        public void OnShapeRemoving(ShapeEventArgs e) => File?.OnShapeRemoving(e);

        public void OnShapeRemoved(ShapeEventArgs e) => File?.OnShapeRemoved(e);

        public void NotifyShapeAnimationChanged(IReadOnlyList<IShape> shapes) => File?.OnShapeAnimationChanged(new ShapeEventArgs(shapes));

        public void NotifyShapeMoving(IReadOnlyList<IShape> shapes, MoveReason moveReason) => File?.OnShapeMoving(new ShapeMoveEventArgs(shapes, moveReason));

        public void NotifyShapeMoved(IReadOnlyList<IShape> shapes, MoveReason moveReason) => File?.OnShapeMoved(new ShapeMoveEventArgs(shapes, moveReason));

        public void NotifyShapeSelected(ISlideBase slide, LayerSelectionEventArgs e) => File?.OnShapeSelected(new SlideShapeSelectedEventArgs(slide, e));

        public void OnShapeButtonClicked(ShapeButtonClickEventArgs e) => File?.OnShapeButtonClicked(e);

        public void NotifyTriggerAdded(ITriggerBase trigger) => File?.OnTriggerAdded(trigger);

        public void NotifyTriggerRemoved(ITriggerBase trigger) => File?.OnTriggerRemoved(trigger);

        public void NotifyTriggerChanged(ITriggerBase trigger) => File?.OnTriggerChanged(trigger);

        public void NotifyTriggerLinkToChanged(ITriggerBase trigger) => File?.OnTriggerLinkToChanged(trigger);

        public void NotifyBatchOperationStart(BatchOperation batch) => File?.OnBatchOperationStart(batch);

        public void NotifyBatchOperationStartNotSuspended(BatchOperation batch) => File?.OnBatchOperationStart(batch, true);

        public void NotifyBatchOperationDone(BatchOperation batch) => File?.OnBatchOperationDone(batch);

        public void NotifyBatchOperationDoneNotSuspended(BatchOperation batch) => File?.OnBatchOperationDone(batch, true);

        protected void NotifyShowGridChanged() => File?.NotifyShowGridChanged();

        protected void NotifyShowGuidesChanged() => File?.NotifyShowGuidesChanged();

        protected void NotifyLockGuidesChanged() => File?.NotifyLockGuidesChanged();
    }
}
