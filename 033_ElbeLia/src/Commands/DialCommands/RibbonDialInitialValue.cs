/*
 * Spinner for the selected dial's initial value. It builds on the control-variable value command
 * rather than RibbonDialCommand, so it works with the dial's bound variable and the dial as the
 * variable control.
 */
using Zaldaren.Design.Shapes.Controls;
using Zaldaren.Design.Triggers;
using Zaldaren.Design.UI.Ribbon;
using ElbeLia.Design.UI.Ribbon;
using DesignResources = Zaldaren.Design.Properties.Resources;
using Properties_Resources = ElbeLia.Properties.Resources;

namespace ElbeLia.Commands.DialCommands
{
	/// <summary>
	/// Defines a command to view and change the dial initial value.
	/// </summary>
	public class RibbonDialInitialValue : RibbonControlVariableValueCommand
	{
		/// <inheritdoc />
		protected RibbonDialInitialValue() { }

		/// <inheritdoc />
		public override string Text
		{
			get { return Properties_Resources.DialInitialValueColon; }
		}

		/// <inheritdoc />
		protected override bool IsSingleControlInstanceSelected
		{
			// True only for exactly one selected shape that is also a dial; for example, two
			// shapes with one dial among them give false.
			get { return FormatterContext.Shapes.Count == 1 && exFormatterContext.SelectedDial != null; }
		}
		
		/// <inheritdoc />
		protected override IControlVariable CurrentControlVariable
		{
			// The variable the selected dial is currently bound to, as held by the formatter
			// context.
			get { return exFormatterContext.DialVariable; }
		}

		/// <inheritdoc />
		protected override IVariableControl SelectedVariableControl
		{
			get { return exFormatterContext.SelectedDial; }
		}

		/// <inheritdoc />
		protected override string TransactionName
		{
			get { return DesignResources.DialInitialValue; }
		}

		/// <inheritdoc />
		protected override float? Value
		{
			get { return exFormatterContext.DialInitialValue; }
			set { exFormatterContext.DialInitialValue = value; }
		}

		/// <inheritdoc />
		protected override float DefaultValue
		{
			// Reads SelectedDial with no null check, so it must only be read while a single dial
			// is selected.
			get { return exFormatterContext.SelectedDial.InitialValue; }
		}
	}
}
