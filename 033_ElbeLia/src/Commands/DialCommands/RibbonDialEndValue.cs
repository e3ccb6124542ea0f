using ElbeLia.Design.UI.Ribbon;
using DesignResources = Zaldaren.Design.Properties.Resources;
using Properties_Resources = ElbeLia.Properties.Resources;

namespace ElbeLia.Commands.DialCommands
{
	/// <summary>
	/// Defines a command to view and change the dial end value.
	/// </summary>
	public class RibbonDialEndValue : RibbonDialCommand
	{
		/// <inheritdoc />
		protected RibbonDialEndValue() { }

		/// <inheritdoc />
		protected override string TransactionName
		{
			get { return DesignResources.DialEndValue; }
		}

		/// <inheritdoc />
		public override string Text
		{
			get { return Properties_Resources.DialEndValueColon; }
		}

		/// <inheritdoc />
		protected override float? Value
		{
			// A null value leaves the spinner empty. The setter writes through the formatter
			// context.
			get { return exFormatterContext.DialEndValue; }
			set { exFormatterContext.DialEndValue = value; }
		}

		/// <inheritdoc />
		protected override float DefaultValue
		{
			// Reads SelectedDial directly, so it relies on a dial being selected, which
			// ShouldEnableCommand requires.
			get { return exFormatterContext.SelectedDial.EndValue; }
		}
	}
}
