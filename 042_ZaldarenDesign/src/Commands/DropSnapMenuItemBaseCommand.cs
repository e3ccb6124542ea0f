/*
 * Common base for the snap location menu items, each of which supplies one DragDropSnapLocation
 * through SnapLocation. An item is enabled and shown only when all selected shapes are drop
 * targets. It is checked when every shape already uses its location, and executing it writes that
 * location to each shape.
 */
using System.Collections.Generic;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Properties;
using Zaldaren.Design.Triggers;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Enums;
using Zaldaren.Globalization;
using Zaldaren.Windows.Forms;

namespace Zaldaren.Design.Commands
{
    /// <summary>
    /// Base command for snap locations.
    /// </summary>
    public class DropSnapMenuItemBaseCommand : DragDropBaseCommand
    {

        protected override void OnUpdate()
        {
            base.OnUpdate();
            Enabled = IsDropTarget;
            Visible = Enabled;
        }

        protected override void DoUpdate(IReadOnlyList<IShape> shapes)
        {
            base.DoUpdate(shapes);

            int count = 0;
            foreach (IShape shape in shapes)
            {
                if (shape.HasDragDropProperties)
                {
                    if (shape.DragDropProperties.SnapLocation == SnapLocation)
                    {
                        count++;
                    }
                }
                else
                {
                    // A shape without drag-drop properties counts as snapping to center.
                    if(SnapLocation == DragDropSnapLocation.SnapToCenter)
                    {
                        count++;
                    }
                }
            }
            // For example, the center item with one shape set to SnapToCenter and one without
            // properties gives a count of 2 out of 2, so it is checked.
            Checked = count == shapes.Count;
        }

        protected override void DoExecute(IShape shape)
        {
            base.DoExecute(shape);
            shape.DragDropProperties.SnapLocation = SnapLocation;
        }

        /// <summary>
        /// Gets the snap location
        /// </summary>
        protected virtual DragDropSnapLocation SnapLocation
        {
            get { return DragDropSnapLocation.Free; }
        }


    }
}
