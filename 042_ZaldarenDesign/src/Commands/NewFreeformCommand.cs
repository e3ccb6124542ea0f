/*
 * Lets the user draw a freeform line. OnExecute asks the stage to start a freeform add and passes
 * AddShape as the callback. AddShape then builds a FreeformShape from the points carried by the
 * stage event, inside a named undo group. OnUpdate enables the command only while a project with a
 * current slide is open.
 */
using System.Windows.Forms;
using Zaldaren.Design.Properties;
using Zaldaren.Design.Shapes.Simple.Lines;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Resources;
using Zaldaren.Undo;

namespace Zaldaren.Design.Commands
{
	public sealed class NewFreeformCommand : BaseCommand
	{
		//*********************************
		// NewFreeformCommand
		//*********************************
		internal NewFreeformCommand()
		{
			Shortcut = Shortcut.None;

			Events = ProjectEvent.None;

			Image = StockResources.GetSharedImage(StockImages.FreeformCommand);
		}

		//*********************************
		// Text
		//*********************************
		public override string Text
		{
			get { return Zaldaren.Design.Properties.Resources.NewFreeformCommandText; }
		}

		//*********************************
		// ToolTipTitle
		//*********************************
		public override string ToolTipTitle
		{
			get { return Zaldaren.Design.Properties.Resources.NewFreeformCommandToolTipTitle; }
		}
		
		//*********************************
		// AddShape
		//*********************************
		void AddShape(object sender, StageOperationEventArgs e)
		{
			if (ProjectProvider.CurrentSlide != null)
			{
				using (var ug = UndoManager.BeginUndoGrouping(Zaldaren.Design.Properties.Resources.NewFreeformCommandTransactionName))
				{
					// The slide's Shapes collection is registered with the undo group before the
					// new shape is created and initialized against the same slide.
					ug.Add(ProjectProvider.CurrentSlideBase.Shapes);
					
					e.Shape = ShapeFactory.Create<FreeformShape>(shape => shape.Initialize(ProjectProvider.CurrentSlideBase, e.Points));
				}
			}

		}

		//*********************************
		// OnExecute
		//*********************************
		protected override void OnExecute(params object[] values)
		{
			// If Stage is null, the ?. operator skips the call and executing the command does
			// nothing.
			Stage?.StartAdd(StageDrawStyle.Freeform, AddShape);
		}

		//*********************************
		// OnUpdate
		//*********************************
		protected override void OnUpdate()
		{
			Enabled = HasProject && ProjectProvider.CurrentSlide != null;
			
			// Visible is always true, so the button stays shown and only Enabled reflects whether
			// a project and a current slide are present.
			Visible = true;
		}
	}
}
