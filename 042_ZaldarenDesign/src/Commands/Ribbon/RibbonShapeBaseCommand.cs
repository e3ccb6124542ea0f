/*
 * Base class for ribbon shape-formatting commands. It starts visible but disabled, is updated on
 * view, project, slide and shape-selection changes, and enables itself only while a slide is being
 * edited and there are shapes to format.
 */
using Zaldaren.Design.Shapes;
using Zaldaren.Design.UI.Ribbon;

namespace Zaldaren.Design.Commands.Ribbon
{
	public class RibbonShapeBaseCommand : BaseCommand
	{
		protected RibbonShapeBaseCommand()
		{
			Visible = true;
			Enabled = false;
			Events = ProjectEvent.ViewChanged |
				ProjectEvent.CurrentProjectChanged |
				ProjectEvent.CurrentSlideChanged |
				ProjectEvent.ShapeSelectionChanged;
		}

		/// <summary>
		/// Empty text, an empty tooltip title and an execute that does nothing are the defaults for
		/// subclasses that do not override them.
		/// </summary>
		public override string Text => string.Empty;

		public override string ToolTipTitle => string.Empty;

		protected override void OnExecute( params object[] values )
		{}

		protected override void OnUpdate()
		{
			Visible = true;
			// Needs slide editing, a current slide and at least one shape in ShapesToFormat.
			Enabled = EditingSlide && ( ProjectProvider.CurrentSlide != null && FormatterContext.ShapesToFormat.Count > 0 );
		}
	}
}
