/*
 * Context menu that, each time it opens, refreshes every command-bound item, including items
 * nested in submenus, from its command.
 */
using System.Collections;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Zaldaren.Drawing;

namespace Zaldaren.Windows.Forms
{
	public sealed class CommandContextMenuStrip :ContextMenuStrip
	{
		//--- Constructors
		public CommandContextMenuStrip()
		{
			BackColor = ZaldarenColors.Menu;
			Renderer = new CommandContextMenuStripRender();
		}

		protected override void OnOpening(CancelEventArgs e)
		{
			// Items are refreshed before base raises Opening, so Opening handlers see their
			// updated state.
			UpdateItemsRecursively(Items, e);
			base.OnOpening(e);
		}

		private static void UpdateItemsRecursively(IEnumerable itemCollection, CancelEventArgs e)
		{
			foreach (var item in itemCollection.OfType<ToolStripDropDownItem>())
			{
				// Stops the walk once opening is cancelled.
				if (e.Cancel) return;

				(item as CommandContextMenuStripItem)?.Update();

				UpdateItemsRecursively(item.DropDownItems, e);
			}
		}
	}
}
