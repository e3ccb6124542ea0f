/*
 * Base for ribbon spinners that edit one numeric property of the selected dial; subclasses supply
 * the label, value and default.
 */
using System.Diagnostics.CodeAnalysis;
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using ElbeLia.Design.UI.Ribbon;

namespace ElbeLia.Commands.DialCommands
{
	/// <summary>
	/// An abstract class which handles updating a dial properties.
	/// </summary>
	public abstract class RibbonDialCommand : RibbonSpinnerCommand
	{
		/// <inheritdoc />
		protected RibbonDialCommand()
		{
			Image = null;
			Enabled = false;
			Visible = true;
			// Refreshes on selection and history changes, so the spinner follows the current dial.
			Events = ProjectEvent.ShapeSelectionChanged | ProjectEvent.HistoryChanged | ProjectEvent.HistoryChanged | ProjectEvent.HistoryChanged | ProjectEvent.HistoryChanged;
		}

		/// <inheritdoc />
		public override string ToolTipTitle
		{
			get { return string.Empty; }
		}

		/// <inheritdoc />
		[ExcludeFromCodeCoverage]
		protected override bool ShouldEnableCommand
		{
			// A null SelectedDial disables the spinner, which also keeps the subclasses'
			// DefaultValue getters from reading a missing dial.
			get { return exFormatterContext.SelectedDial != null; }
		}

		/// <inheritdoc />
		[ExcludeFromCodeCoverage]
		protected override void OnExecute(params object[] values) { }
	}
}
