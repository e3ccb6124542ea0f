/*
 * Asks each command-backed item in a ribbon menu, and in its visible submenus and containers, to
 * update from its command, so that item state follows the commands before the menu is shown.
 */
namespace Zaldaren.Windows.Forms.Ribbon
{
	using Zaldaren.Ribbon;
	using Zaldaren.Ribbon.Items;
	using Zaldaren.Ribbon.Items.Containers;
	using Zaldaren.Ribbon.Items.Menuing;

	public sealed class RibbonMenu : Menu
	{
		public void RefreshItems()
		{
			RefreshItems(Items);
		}

		public static void RefreshItems(WidgetCollection items)
		{
			foreach (WidgetBase item in items)
			{
				if (item is ICommandControl commandItem && commandItem.Command != null)
				{
					commandItem.Command.Update();
				}

				// Visibility is read after the command update, so an item its command has just
				// hidden is skipped, along with everything beneath it.
				if (item.Visible)
				{
					if (item is MenuItem menuItem)
					{
						RefreshItems(menuItem.Items);
					}
					else if (item is ParentWidgetBase parent)
					{
						RefreshItems(parent.Items);
					}
				}
			}
		}

		public RibbonMenu()
		{
			Stretch = true;
		}
	}
}
