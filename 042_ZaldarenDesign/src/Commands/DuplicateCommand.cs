/*
 * Duplicates whatever the formatter context's clipboard binding refers to, inside one undo group.
 * It finds the new shapes by taking a snapshot of the current slide's shapes before duplicating
 * and comparing afterwards. Any new shapes are then passed to AddShapesToGroup. OnUpdate shows and
 * enables the command differently when the binding is the project itself.
 */
using System.Linq;
using Zaldaren.Design.Properties;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Model;
using Zaldaren.Resources;
using Zaldaren.Windows.Forms;
using Shortcut = System.Windows.Forms.Shortcut;
using System.Collections.Generic;
using Zaldaren.Undo;

namespace Zaldaren.Design.Commands
{
    /// <summary>
    /// Command that duplicates shapes or project if no view.
    /// </summary>
    [CommandAttribute("Duplicate")]
	public class DuplicateCommand : BaseCommand
	{

		internal DuplicateCommand()
		{
			Shortcut = Shortcut.CtrlD;
			Image = Zaldaren.Resources.StockResources.GetSharedImage(StockImages.Copy);
		}

		public override string Text
		{
			get { return Zaldaren.Design.Properties.Resources.DuplicateCommandText; }
		}

		public override string ToolTipTitle
		{
			get
			{
				return Zaldaren.Design.Properties.Resources.DuplicateCommandToolTipTitle;
			}
		}


        protected override void OnExecute(params object[] values)
        {

            ISlideBase slide = ProjectProvider.CurrentSlideBase;
            // Read before duplicating, while the selection still shows the original shapes.
            IShape pasteTo = slide?.HighestSelectedShape;
            // With no current slide, the snapshot is empty and newShapes stays null, so nothing is
            // grouped.
            var currentShapes = slide?.Shapes.ToList() ?? new List<IShape>();

            using (UndoManager.BeginUndoGrouping(Zaldaren.Design.Properties.Resources.DuplicateCommandTransactionName))
            {
                FormatterContext.ClipboardBinding?.Duplicate();
            }


            // For example, 4 shapes before and 6 after leave the 2 shapes missing from the
            // snapshot; this runs after the undo group has closed.
            var newShapes =
                slide?.Shapes.Where(shape => !currentShapes.Contains(shape)).ToList();

            if (newShapes != null && newShapes.Any())
            {
                ProjectProvider.CurrentSlideBase.AddShapesToGroup(newShapes, pasteTo);
            }
        }

        protected override void OnUpdate()
		{

            var binding = FormatterContext.ClipboardBinding;

            // When the binding is a project, the command is visible only while editing a slide and
            // enabled only while the slide has focus.
            if (binding is IProject)
            {
                Visible = EditingSlide;
                Enabled = SlideFocused && binding.CanDuplicate;
            }
            else
            {
                Visible = true;
                Enabled = binding != null && binding.CanDuplicate;
            }

            
		}

	}
}
