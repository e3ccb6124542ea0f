using System.ComponentModel;
using System.Windows.Forms;
using Zaldaren.Ribbon.Controls;

namespace Zaldaren.Ribbon.Items
{
	/// <summary>
	/// A Windows combo box, drawn flat in the ribbon's colours, hosted in a strip.
	/// </summary>
	[ToolboxItem(true)]
	public class WindowsComboBox : ControlContainerBase
	{
		public WindowsComboBox()
			: base(new FlatComboBox())
		{
		}

		/// <summary>The hosted combo box.</summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public System.Windows.Forms.ComboBox ComboBox
		{
			get { return (System.Windows.Forms.ComboBox)Control; }
		}
	}
}
