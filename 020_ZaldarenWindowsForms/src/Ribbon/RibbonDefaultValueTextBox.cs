/*
 * Shows the text in the theme's disabled color while it equals DefaultValue. The entry wraps such
 * a box and forwards DefaultValue to it.
 */
using System.Drawing;
using System.Windows.Forms;
using Zaldaren.Windows.Forms.Metro;

namespace Zaldaren.Windows.Forms.Ribbon
{
	public sealed class RibbonDefaultValueTextBox : RibbonTextBox
	{
		public string DefaultValue { get; set; }

		public override Color ForeColor
		{
			get => Text == DefaultValue ? MetroTheme.ColorTable.ButtonTextDisabledColor : base.ForeColor;
			set => base.ForeColor = value;
		}
	}

	public sealed class RibbonDefaultValueTextEntry : RibbonTextEntry
	{
		/// <summary>
		/// Relies on the box passed by the constructor, and DefaultValue uses it without a null
		/// check.
		/// </summary>
		RibbonDefaultValueTextBox DefaultValueTextBox => TextBox as RibbonDefaultValueTextBox;

		public string DefaultValue
		{
			get => DefaultValueTextBox.DefaultValue;
			set => DefaultValueTextBox.DefaultValue = value;
		}

		public RibbonDefaultValueTextEntry() : base(new RibbonDefaultValueTextBox())
		{
		}
	}
}
