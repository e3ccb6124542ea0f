/*
 * Builds a popup menu from an item's ContextMenu pairs: each key and the first tuple value become
 * an entry, and the second tuple value runs on click.
 */
using Zaldaren.ContentLibrary.ViewModel;
using Zaldaren.Windows.Forms.Ribbon;

namespace Zaldaren.ContentLibrary.View.Internal
{
	internal sealed class MetaContextMenu<T> : RibbonMenuContextPopup
	{
		public MetaContextMenu( IMetaItem<T> characterMetaItem )
		{
			foreach ( var closureMenuItem in characterMetaItem.ContextMenu )
			{
				// Each pass has its own loop variable, so every handler calls the action of its
				// own entry.
				AddItem( closureMenuItem.Key, closureMenuItem.Value.Item1, ( sender, args ) => closureMenuItem.Value.Item2() );
			}
		}
	}
}
