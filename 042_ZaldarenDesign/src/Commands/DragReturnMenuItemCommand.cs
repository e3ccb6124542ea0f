/*
 * Toggles DragReturn on the selected shapes. DoUpdate, called from the base OnUpdate, enables,
 * shows and checks the item only when the shapes are not all drop targets. OnExecute stores the
 * checked state, and the base then calls DoExecute for each shape, which sets DragReturn to the
 * opposite of that state.
 */
using System.Linq;
using Zaldaren.Design.Properties;
using Zaldaren.Design.UI.Ribbon;

namespace Zaldaren.Design.Commands
{
    /// <summary>
	/// Toggles the DragReturn for selected drag dropped items.
	/// </summary>
	public sealed class DragReturnMenuItemCommand : DragDropBaseCommand
	{
        /// <summary>
        /// Taken once at the start of OnExecute, so every shape gets the same new value.
        /// </summary>
        private bool waschecked;

        private DragReturnMenuItemCommand()
        {


        }

        public override string Text
        {
            get { return Zaldaren.Design.Properties.Resources.DragReturnMenuItemCommandText; }
        }

        protected override void DoUpdate(System.Collections.Generic.IReadOnlyList<IShape> shapes)
        {
            base.DoUpdate(shapes);
            Enabled = false;

            if (!IsDropTarget)
            {
                Enabled = true;
                
                // Checked when all shapes return: a shape with drag-drop properties uses its
                // DragReturn, and one without counts as returning unless its slide treats it as a
                // drag item.
                Checked = shapes.All(i => 
                              i.HasDragDropProperties ? 
                                  i.DragDropProperties.DragReturn : 
                                  !i.Slide.IsDragItem(i));
            }

            Visible = Enabled;

        }

        protected override void OnExecute(params object[] values)
        {
            waschecked = Checked;
            base.OnExecute(values);
        }

        protected override void DoExecute(IShape shape)
        {
            base.DoExecute(shape);
            shape.DragDropProperties.DragReturn = !waschecked;
        }
    }
}
