/*
 * Base for table ribbon commands that act on the one selected table shape; subclasses supply only
 * OnCommandExecute.
 */
using Zaldaren.Design.Commands;
using ElbeLia.Shapes.Controls.Tables;
using ElbeLia.Shapes.Controls.Tables.Model;
using Zaldaren.Windows.Forms;
namespace ElbeLia.Commands.TableCommands
{
    public abstract class RibbonTableFormatCommandBase : Zaldaren.Design.Commands.BaseCommand
    {
        public ITableShape TableShape
        {
            get { return TableCommandContext.TableShape; }
        }

        protected RibbonTableFormatCommandBase()
        {
            // Adds the CurrentSlideChanged flag to Events and keeps the flags the base class
            // already set.
            Events |= ProjectEvent.CurrentSlideChanged;
        }

        protected override sealed void OnExecute(params object[] values)
        {
            // Newlines in Text become spaces in the undo name, so "Insert\nAbove" gives "Insert
            // Above". The shape is added to the group before OnCommandExecute so that its change
            // is recorded.
            using (var undoGroupCommand = UndoManager.BeginUndoGrouping(Text.Replace("\n", " ")))
            {
                undoGroupCommand.Add(TableCommandContext.TableShape);
                OnCommandExecute(values);
            }
        }

        protected override void OnUpdate()
        {
            // Enabled only while a slide is being edited and a table shape, and no more than one,
            // is selected.
            Enabled = (EditingSlide) && TableCommandContext.TableShape != null && !TableCommandContext.MultipleTableShapesSelected;
        }

        protected abstract void OnCommandExecute(params object[] values);
    }
}
