/*
 * Spinner that reads and writes the selected dial's rotation through the formatter context, with
 * the dial's own Rotation as the default.
 */
using ElbeLia.Design.UI.Ribbon;
using DesignResources = Zaldaren.Design.Properties.Resources;
using Properties_Resources = ElbeLia.Properties.Resources;

namespace ElbeLia.Commands.DialCommands
{
	/// <summary>
	/// Defines a command to update the dial rotation.
	/// </summary>
	public class RibbonDialRotation : RibbonDialCommand
	{
		/// <inheritdoc />
		protected RibbonDialRotation() { }

		/// <inheritdoc />
		public override string Text
		{
			get { return Properties_Resources.DialRotationColon; }
		}

		/// <inheritdoc />
		protected override string TransactionName
		{
			get { return DesignResources.DialRotation; }
		}

		/// <inheritdoc />
		protected override float? Value
		{
			// Nullable, so the getter can yield no value for the spinner.
			get { return exFormatterContext.DialRotation; }
			set { exFormatterContext.DialRotation = value; }
		}

		/// <inheritdoc />
		protected override float DefaultValue
		{
			// Reads SelectedDial directly and relies on the base enabling the spinner only while a
			// dial is selected.
			get { return exFormatterContext.SelectedDial.Rotation; }
		}
	}
}
