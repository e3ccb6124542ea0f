/*
 * Extends the shared delete command for slides that carry a zoom-pan timeline. It stays usable
 * when the base command would be disabled but a zoom-pan entry is selected, and after the normal
 * shape deletion it deletes that entry. Before deleting, it asks for confirmation if any selected
 * shape is interactive, using the first interaction shape found on the slide to decide.
 */
namespace ElbeLia.Commands
{
    using Zaldaren.Design;
    using Zaldaren.Design.Commands;
    using Zaldaren.Resources.Properties;
    using ElbeLia.Slides;
    using ElbeLia.Timeline.Model;
    using Zaldaren.Undo;
    using System.Reactive.Linq;

    public sealed class DeleteCommand : Zaldaren.Design.Commands.DeleteCommand
    {
        #region Constructor

        private DeleteCommand()
        {
        }

        #endregion

        #region Properties

        public override string Text
        {
            get
            {
                return string.Empty;
            }
        }

        public override string ToolTipTitle
        {
            get
            {
                return string.Empty;
            }
        }

        #endregion

        #region Protected Methods

        protected override void OnUpdate()
        {
            base.OnUpdate();

            // Only the disabled case is revisited, so an enabled result from the base is never
            // turned off here. The direct cast throws if CurrentZoomPan holds an object that is
            // not an IZoomPanTimeLayerContext.
            if (!Enabled)
            {
                var current = ProjectProvider.CurrentSlide as IStorylineZoomPanSlideBase;
                if (current != null)
                {
                    var zoom = (IZoomPanTimeLayerContext)current.CurrentZoomPan;

                    if (zoom != null && zoom.Selected)
                    {
                        Enabled = true;
                    }
                }
            }
        }

        protected override void OnExecute(params object[] values)
        {
            var selectedShapes = ProjectProvider.CurrentSlide.SelectedShapes;
            //Interactions

            Shapes.IInteractionBaseShape interactiveCaption = null;

            // The first shape that implements IInteractionBaseShape judges interactivity for every
            // selected shape. If no such shape exists, the confirmation is skipped.
            foreach (var shape in ProjectProvider.CurrentSlide.Shapes)
            {
                interactiveCaption = shape as Shapes.IInteractionBaseShape;

                if (interactiveCaption != null)
                {
                    break;
                }
            }

            if (ProjectProvider.CurrentShapeContainer is ISlide && interactiveCaption != null)
            {
                foreach (var shape in selectedShapes)
                {
                    // The prompt appears at most once. Answering No cancels the whole delete,
                    // including the zoom-pan step, while Yes breaks out of the loop so later
                    // interactive shapes are not asked about.
                    if (interactiveCaption.ShapeIsInteractive(shape))
                    {
                        if (Zaldaren.Windows.Forms.MessageBoxEx.ShowWarning(ElbeLia.Properties.Resources.DeleteShapesConfirm, System.Windows.Forms.MessageBoxButtons.YesNo) == System.Windows.Forms.DialogResult.No)
                        {
                            return;
                        }

                        break;
                    }
                }
            }

            base.OnExecute(values);

            var current2 = ProjectProvider.CurrentSlide as IStorylineZoomPanSlideBase;
            if (current2 != null)
            {
                var zoom = (IZoomPanTimeLayerContext)current2.CurrentZoomPan;

                if (zoom != null && zoom.Selected)
                {
                    // ZoomPan is added to the transaction before DeleteZoomPan changes it. The
                    // delete and the redraw are grouped so they undo as one DeleteZoom step.
                    using (var transaction = UndoManager.BeginUndoGrouping(ElbeLia.Properties.Resources.DeleteZoom, Stage.Invalidate))
                    {
                        transaction.Add(current2.ZoomPan);
                        current2.ZoomPan.DeleteZoomPan(zoom);
                        Stage.Invalidate();                        
                    }
                }
            }
        }

        #endregion
    }
}
