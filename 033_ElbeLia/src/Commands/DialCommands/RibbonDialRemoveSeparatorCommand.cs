using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Shapes.Controls.Dials;

namespace ElbeLia.Commands.DialCommands
{
	/// <summary>
	/// Defines a separator shown with the command to remove the dial.
	/// </summary>
	public class RibbonDialRemoveSeparatorCommand : DialConversionCommand
	{
		/// <summary>
		/// OnExecute is overridden to do nothing, so the base conversion flow and its project
		/// notification never run.
		/// </summary>
		protected internal RibbonDialRemoveSeparatorCommand()
		{
			// enabled if a project is loaded
			Events = ProjectEvent.ShapeSelectionChanged | ProjectEvent.HistoryChanged | ProjectEvent.HistoryChanged | ProjectEvent.HistoryChanged;
			Enabled = false;
			Visible = true;
		}

		/// <inheritdoc />
		public override string Text => string.Empty;

		/// <inheritdoc />
		public override string ToolTipTitle => string.Empty;

		/// <inheritdoc />
		protected override void OnUpdate()
		{
			Enabled = HasProject;
			// Uses the remove command's rule, so the separator appears exactly when the remove
			// button does.
			Visible = RibbonDialRemoveCommand.CanShowCommand(GetSelectedShapesAsDialConvertibles());
		}

		/// <inheritdoc />
		protected override bool PerformConversion(System.Collections.Generic.List<IDialConvertible> currentConvertibleShapes)
		{
			// do nothing
			return true;
		}

		/// <inheritdoc />
		protected override void OnExecute(params object[] values)
		{
			// do nothing
		}
	}
}
