/*
 * Draws a menu separator as a horizontal line across the middle of its padded bounds, inset by
 * optional left and right margins. It only supports a vertical parent layout.
 */
namespace Zaldaren.Windows.Forms.Ribbon
{
	using System.Drawing;
	using Zaldaren.Ribbon;
	using Zaldaren.Ribbon.Items;
	using Zaldaren.Ribbon.Items.Containers;
	using Zaldaren.Ribbon.Items.Containers.Strips;
	using Zaldaren.Ribbon.Rendering;

	public sealed class RibbonMenuSeparator : RibbonSeparator
	{
		private readonly int leftMargin;
		private readonly int rightMargin;

		protected override void DrawForeground(RenderingContext context)
		{
			// Get drawing bounds.
			Rectangle menuSeparatorBounds = BoundsWithoutPadding;

			// A horizontal strip parent throws, so this separator can only be placed in vertically
			// stacked menus.
			if (ParentItem is StripLayout layout && layout.LayoutDirection == LayoutDirection.Horizontal)
			{
				throw new System.NotImplementedException("Horizontal layout not implemented");
			}

			// Get the end points of the separator line.
			Point dividerBounds1 = new Point(menuSeparatorBounds.Location.X + leftMargin, menuSeparatorBounds.Location.Y + menuSeparatorBounds.Height / 2);
			// For example, bounds at X=0 with Width=100 and Height=7, with margins 4 and 6, give a
			// line from (4,3) to (94,3); the integer division rounds the middle down.
			Point dividerBounds2 = new Point(menuSeparatorBounds.Location.X + menuSeparatorBounds.Width - rightMargin, menuSeparatorBounds.Location.Y + menuSeparatorBounds.Height / 2);

			// Draw the separator line.
			context.Renderer.DrawMenuSeparator(context, dividerBounds1, dividerBounds2);
		}

		/// <summary>
		/// Margins stay at zero here, so the line spans the full padded width.
		/// </summary>
		public RibbonMenuSeparator(ICommand command) : this()
		{
			Command = command;
		}

		public RibbonMenuSeparator(int leftMargin, int rightMargin)
		{
			this.leftMargin = leftMargin;
			this.rightMargin = rightMargin;
		}

		public RibbonMenuSeparator()
		{
		}
	}
}
