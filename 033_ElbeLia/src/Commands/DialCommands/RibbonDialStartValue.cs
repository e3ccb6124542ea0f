using ElbeLia.Design.UI.Ribbon;
using DesignResources = Zaldaren.Design.Properties.Resources;
using Properties_Resources = ElbeLia.Properties.Resources;

namespace ElbeLia.Commands.DialCommands
{
	/// <summary>
	/// Defines a command to view an change the dial start value.
	/// </summary>
	public class RibbonDialStartValue : RibbonDialCommand
	{
		/// <inheritdoc />
		protected RibbonDialStartValue() { }

		/// <inheritdoc />
		public override string Text
		{
			get { return Properties_Resources.DialStartValueColon; }
		}

		/// <inheritdoc />
		protected override string TransactionName
		{
			get { return DesignResources.DialStartValue; }
		}

		/// <inheritdoc />
		protected override float? Value
		{
			get { return exFormatterContext.DialStartValue; }
			set { exFormatterContext.DialStartValue = value; }
		}

		/// <inheritdoc />
		protected override float DefaultValue
		{
			get { return exFormatterContext.SelectedDial.StartValue; }
		}
	}
}
