/*
 * Deletes the selected shapes of the slide being edited as one undoable step. OnExecute first
 * refuses the whole operation with a warning if the slide reports any selected shape as not
 * deletable. It then collects the unlocked, deletable shapes and records the slide, plus the
 * project variables when a variable user is among them, in an undo group. Finally it deletes those
 * shapes inside a shape-delete bracket, a batch operation and a slide update. OnUpdate enables the
 * command only while the slide view has focus and at least one shape is selected.
 */
using Zaldaren.Design.Triggers;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Resources;
using Zaldaren.Undo;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Forms;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using it = Zaldaren.Design.Properties.Resources;

namespace Zaldaren.Design.Commands
{
    /// <summary>
    /// Command that removes a shape from a slide.
    /// </summary>
    [CommandAttribute("Delete")]
    public class DeleteCommand : BaseCommand
    {


        protected DeleteCommand()
        {
            // Delete is the main key and Backspace, cast from Keys, works as an alias.
            Shortcut = Shortcut.Del;
            ShortcutAlias = (Shortcut)Keys.Back;
            Events =
                ProjectEvent.ViewChanged |
                ProjectEvent.CurrentProjectChanged |
                ProjectEvent.CurrentSlideChanged |
                ProjectEvent.HistoryChanged;
            // Starts disabled but visible; OnUpdate sets the real enabled state.
            Enabled = false;
            Visible = true;
        }

        public override string Text
        {
            get
            {
                return Zaldaren.Design.Properties.Resources.DeleteCommandText;
            }
        }

        public override string ToolTipTitle
        {
            get { return it.DeleteCommandToolTipTitle; }
        }

        protected override void OnExecute(params object[] values)
        {
            if (EditingSlide)
            {
                ISlideBase slide = ProjectProvider.CurrentSlideBase;
                var shapes = slide.SelectedShapes;

                // Checks every selected shape before touching anything, so one undeletable shape
                // cancels the whole operation with a warning naming it and nothing is removed.
                foreach (IShape shape in shapes)
                {
                    if (!slide.CanDelete(shape))
                    {
                        MessageBoxEx.Show(string.Format(Zaldaren.Resources.Properties.Resources.XCannotBeDeleted, shape.Name),
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Warning);
                        return;
                    }
                }

                using (IUndoGroup undoGroup = UndoManager.BeginUndoGrouping(Zaldaren.Design.Properties.Resources.DeleteShape))
                {
                    // The slide is added to the undo group before any shape is removed, so the
                    // group holds its state from before the deletion.
                    undoGroup.Add(slide);
                    var shapesToDelete = new List<IShape>();
                    

                    foreach (var shape in shapes)
                    {
                        // Locked shapes are skipped silently instead of stopping the command;
                        // CanDelete is asked again for each shape.
                        if (!shape.Locked && slide.CanDelete(shape))
                        {
                            shapesToDelete.Add(shape);
                        }
                    }

                    // When any shape to delete implements IVariableUser, the project's variables
                    // also join this undo step.
                    if(shapesToDelete.OfType<IVariableUser>().Any())
                    {
                        undoGroup.Add(BaseCommand.Project.Variables);
                    }

                    if (shapesToDelete.Count > 0)
                    {
                        // NotifyShapeRemoving comes before BeginShapeDelete, and
                        // NotifyShapeRemoved in the finally block comes after EndShapeDelete, so
                        // the two notifications bracket the whole deletion.
                        slide.NotifyShapeRemoving(shapesToDelete);

                        slide.BeginShapeDelete();
                        try
                        {
                            using (new BatchOperation("DeleteShape", slide.Project, true))
                            {
                                using (slide.BeginUpdate())
                                {
                                    // Walks the list from its last entry to its first; with three
                                    // shapes the indexes run 2, 1, 0.
                                    for (int i = shapesToDelete.Count - 1; i >= 0; i--)
                                    {
                                        shapesToDelete[i].Delete(DeleteReason.UserRequested);
                                    }
                                }
                            }
                        }
                        finally
                        {
                            // The finally block makes sure the delete bracket is closed and the
                            // removal notice is sent even if one Delete call throws.
                            slide.EndShapeDelete();
                            slide.NotifyShapeRemoved(shapesToDelete);
                        }
                    }
                }

                // Runs after the undo group is closed. It refreshes the editing context only when
                // the slide view is visible and its parent form is a MainFormBase.
                if (BaseCommand.SlideView != null && BaseCommand.SlideView.Visible)
                {
                    MainFormBase form = BaseCommand.SlideView.ParentForm as MainFormBase;
                    if (form != null)
                    {
                        form.UpdateEditingContext();
                    }
                }
            }
        }

        protected override void OnUpdate()
        {

            Visible = true;

            if (EditingSlide && ProjectProvider.CurrentSlideBase != null && SlideView != null)
            {
                // Reads the selection through Shapes.Selected, while OnExecute uses
                // SelectedShapes.
                Enabled = SlideView.IsFocused && ProjectProvider.CurrentSlideBase.Shapes.Selected.Count > 0;
            }
            else
            {
                Enabled = false;
            }
        }


    }
}
