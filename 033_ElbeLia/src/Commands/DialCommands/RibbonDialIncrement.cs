/*
 * Spinner that reads and writes the selected dial's increment through the formatter context; the
 * resources label it as the step value.
 */
using ElbeLia.Design.UI.Ribbon;
using DesignResources = Zaldaren.Design.Properties.Resources;
using Properties_Resources = ElbeLia.Properties.Resources;

namespace ElbeLia.Commands.DialCommands
{
	/// <summary>
	/// Define a command to update the dial increment.
	/// </summary>
	public class RibbonDialIncrement : RibbonDialCommand
	{
		/// <inheritdoc />
		protected RibbonDialIncrement() {}

		/// <inheritdoc />
		public override string Text
		{
			get { return Properties_Resources.DialStepValueColon; }
		}

		/// <inheritdoc />
		protected override string TransactionName
		{
			get { return DesignResources.DialStepValue; }
		}

		/// <inheritdoc />
		protected override float? Value
		{
			// Nullable, so the getter can yield no value for the spinner.
			get { return exFormatterContext.DialIncrement; }
			set { exFormatterContext.DialIncrement = value; }
		}

		/// <inheritdoc />
		protected override float DefaultValue
		{
			// Reads SelectedDial with no null check, so it relies on the base enabling the spinner
			// only when a dial is selected.
			get { return exFormatterContext.SelectedDial.Increment; }
		}
	}
}
