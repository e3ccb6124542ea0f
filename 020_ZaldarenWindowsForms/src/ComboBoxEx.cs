/*
 * Combo box that draws every item itself through a shared painter, showing enum items by their
 * localized description and other items by their ToString text.
 */
namespace Zaldaren.Windows.Forms
{
	using System.Drawing;
	using System.Windows.Forms;
	using Zaldaren.Configuration;
	using Drawing;

	public class ComboBoxEx : ComboBox
	{
		public ComboBoxEx()
		{
			DrawMode = DrawMode.OwnerDrawFixed;
		}

		protected override void OnDrawItem(DrawItemEventArgs e)
		{
			base.OnDrawItem(e);

			if (IDE.DesignMode)
				return;

			// Index is -1 when there is no item to draw; both cases skip painting.
			if (e.Index == -1 || e.Index >= Items.Count)
				return;

			var item = Items[e.Index];
			var text = item.ToString();

			if (item is System.Enum enumItem)
			{
				text = CommonUtils.GetLocalizedDescription(enumItem);
			}

			Painter.DrawComboBoxItem(e.Graphics, text, Font, e.Bounds, null, e.State, Rectangle.Empty, new Rectangle(0, 0, e.Bounds.Width - 8, e.Bounds.Height));
		}
	}
}
