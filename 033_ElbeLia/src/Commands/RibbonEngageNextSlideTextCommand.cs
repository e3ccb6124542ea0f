/*
 * Ribbon command that hosts the next-slide text box. The box is created on first access with this
 * command attached and is disposed with the command. The command is enabled through the base-class
 * version check. It has no caption, no tooltip and no action of its own.
 */
using Zaldaren.Ribbon.Items;
using ElbeLia.Properties;
using Zaldaren.Windows.Forms.Commands;
using ElbeLia.Design.UI.Ribbon;

namespace ElbeLia.Commands
{
	public class RibbonEngageNextSlideTextCommand : RibbonEngageNextSlideBaseCommand, IRibbonWidgetCommand
	{
		private RibbonEngageNextSlideTextBox textbox;

		protected RibbonEngageNextSlideTextCommand()
		{
		}

		public override string Text
		{
			get { return string.Empty; }
		}

		public override string ToolTipTitle
		{
			get { return string.Empty; }
		}

		protected override void OnUpdate()
		{
			Enabled = this.EngageWebObjectSupportsNextSlideButton;
		}

		protected override void OnExecute(params object[] values)
		{
		}

		public RibbonEngageNextSlideTextBox TextBox
		{
			get
			{
				// Creates the text box once and reuses it until disposal.
				return textbox ?? (textbox = new RibbonEngageNextSlideTextBox { Command = this });
			}
		}

		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);

			if (disposing && textbox != null)
			{
				textbox.Dispose();
				textbox = null;
			}
		}

		public WidgetBase Widget
		{
			get { return this.TextBox; }
		}
	}
}
