/*
 * Draws a bold, non-interactive menu row that serves as a section title. It inherits command
 * binding from RibbonMenuItem, but it ignores mouse presses and does not raise events.
 */
namespace Zaldaren.Windows.Forms.Ribbon
{
	using Zaldaren.Drawing;
	using Zaldaren.Ribbon.Items;
	using Zaldaren.Ribbon.Rendering;

	public class RibbonMenuItemHeader : RibbonMenuItem
	{
		public RibbonMenuItemHeader(ICommand command, string groupName = "", bool livePreview = false)
			: base(command, groupName, livePreview)
		{
			SetFont();
		}

		public RibbonMenuItemHeader(string text) : base(text)
		{
			SetFont();
		}

		public RibbonMenuItemHeader()
		{
			SetFont();
		}

		private void SetFont()
		{
			// Every constructor rebuilds the current font as bold, after the base constructor has
			// set up the item.
			Font = DeviceIndependentFont.FromFont(Font, System.Drawing.FontStyle.Bold);
		}

		/// <summary>
		/// Fills the whole Bounds with the theme header color and does not call the base, so no
		/// hover or selection background is painted.
		/// </summary>
		protected override void DrawBackground(RenderingContext context)
		{
			using (System.Drawing.SolidBrush brush = new System.Drawing.SolidBrush(Metro.MetroTheme.ColorTable.MenuItemHeaderBackgroundColor))
			{
				context.Graphics.FillRectangle(brush, Bounds);
			}
		}

		protected internal override void OnMouseDown(System.Windows.Forms.MouseEventArgs e)
		{
		}

		protected internal override void OnMouseUp(System.Windows.Forms.MouseEventArgs e)
		{
		}

		/// <summary>
		/// Together with the empty mouse handlers, this stops the header from acting like a
		/// clickable item.
		/// </summary>
		protected override bool CanRaiseEvents => false;

	}
}
