/*
 * Ribbon command that hosts the next-slide combo box. The combo box is created on first access
 * with this command attached. Each update enables it through the base-class version check and asks
 * an existing combo box to resync its checked item. Disposing the command also disposes the combo
 * box.
 */
using Zaldaren.Ribbon.Items;
using ElbeLia.Properties;
using Zaldaren.Windows.Forms.Commands;
using ElbeLia.Design.UI.Ribbon;
using ElbeLia.Shapes;

namespace ElbeLia.Commands
{
	public class RibbonEngageNextSlideButtonCommand : RibbonEngageNextSlideBaseCommand, IRibbonWidgetCommand
	{
		private RibbonEngageNextSlideComboBox combobox;

		protected RibbonEngageNextSlideButtonCommand()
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

			// Skipped until the ComboBox or Widget property has created the widget.
			if (combobox is not null)
			{
				combobox.Update();
			}
		}

		protected override void OnExecute(params object[] values)
		{
		}

		public RibbonEngageNextSlideComboBox ComboBox
		{
			get
			{
				// Creates the combo box once and reuses it until disposal.
				return combobox ?? (combobox = new RibbonEngageNextSlideComboBox { Command = this });
			}
		}

		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);

			if (disposing && combobox != null)
			{
				combobox.Dispose();
				combobox = null;
			}
		}

		public WidgetBase Widget
		{
			get { return this.ComboBox; }
		}
	}
}
