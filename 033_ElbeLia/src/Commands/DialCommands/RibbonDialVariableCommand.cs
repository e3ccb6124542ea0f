using Zaldaren.Design.Shapes.Controls;
using Zaldaren.Design.Triggers;
using Zaldaren.Design.UI.Ribbon;
using ElbeLia.Design.UI.Ribbon;
using DesignResources = Zaldaren.Design.Properties.Resources;

namespace ElbeLia.Commands.DialCommands
{
	/// <summary>
	/// Provides a variable combobox that enables the user to bind the dial to a variable.
	/// </summary>
	public class RibbonDialVariableCommand : RibbonControlVariableCommand
	{
		/// <inheritdoc />
		protected override string TransactionName
		{
			get { return DesignResources.DialVariable; }
		}

		/// <inheritdoc />
		protected override IVariableControl Control
		{
			// Null when no dial is selected.
			get { return exFormatterContext.SelectedDial; }
		}

		/// <inheritdoc />
		protected override bool IsSingleControlInstanceSelected
		{
			// Binding is offered only when exactly one shape is selected and it is a dial.
			get { return FormatterContext.Shapes.Count == 1 && exFormatterContext.SelectedDial != null; }
		}

		/// <inheritdoc />
		protected override IControlVariable CurrentControlVariable
		{
			get { return exFormatterContext.DialVariable; }
		}
	}
}
