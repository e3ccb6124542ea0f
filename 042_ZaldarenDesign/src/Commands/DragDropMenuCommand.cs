/*
 * Parent entry of the drag-and-drop context menu. After the base update, it is enabled and shown
 * exactly when a slide is current and FormatterContext.Shapes is not empty.
 */
using System.Collections.Generic;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Properties;
using Zaldaren.Design.Triggers;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Globalization;
using Zaldaren.Windows.Forms;

namespace Zaldaren.Design.Commands
{
    /// <summary>
	/// Base class for command that deals with drag and drop destination based context menus.
	/// </summary>
    public class DragDropMenuCommand : DragDropBaseCommand
    {
        protected DragDropMenuCommand()
        {

        }

        public override string Text
        {
            get { return Zaldaren.Design.Properties.Resources.DragDropMenuCommandText; }
        }

        public override string ToolTipTitle
        {
            get { return string.Empty; }
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();
            // Overwrites any Enabled value set during base.OnUpdate, for example by a DoUpdate
            // override.
            Enabled = false;

            if (ProjectProvider.CurrentSlide != null)
            {
                IReadOnlyList<IShape> shapes = FormatterContext.Shapes;

                Enabled = shapes.Count > 0;
            }

            Visible = Enabled;
        }
    }
}
