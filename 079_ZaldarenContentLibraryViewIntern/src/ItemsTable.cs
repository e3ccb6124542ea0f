/*
 * Shows a table of items, each drawn through one meta painter shared by the table. For users not
 * in a trial, it adds items the base table's usual way. For trial users, it splits the items into
 * two headed sections: items available in the trial, then items that need a subscription. Whenever
 * the items collection raises Updated, it rebuilds the layers.
 */
using Zaldaren.ContentLibrary.Resources.Properties;
using Zaldaren.ContentLibrary.ViewModel;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Metro;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace Zaldaren.ContentLibrary.View.Internal
{
	internal class ItemsTable<T> : ContentLibraryTable
	{
		private readonly ITabFocusManager tabFocusManager;
		private readonly ITrialInfo<T> trialInfo;
		private readonly float aspectRatio;
		private readonly int horizontalPaddingPixels;
		private readonly int verticalPaddingPixels;
		private readonly IMetaItemPainter<T> metaPainter;

		protected override int MaxItemWidthPixels
		{
			get { return 400; }
		}

		protected override int ItemHeightPixels
		{
			// Derives the row height from the column width. For example, a 300 px column with an
			// aspect ratio of 1.5 gives 200 px; the cast truncates any fraction.
			get { return (int) ( ColumnWidthPixels / aspectRatio ); }
		}

		protected ITrialInfo<T> TrialInfo
		{
			get { return trialInfo; }
		}

		internal ItemsTable(IItems items, IMarquee marquee, IZoomLevel zoomLevel, IMetroColorTable colorTable, IContentLibraryViewOptions viewOptions, ISuspendable suspendableSelection, ITabFocusManager tabFocusManager, ITrialInfo<T> trialInfo, float aspectRatio, int horizontalPaddingPixels, int verticalPaddingPixels )
			: base( () => items, marquee, zoomLevel, colorTable, viewOptions, suspendableSelection )
		{
			this.tabFocusManager = tabFocusManager;
			this.trialInfo = trialInfo;
			this.aspectRatio = aspectRatio;
			this.horizontalPaddingPixels = horizontalPaddingPixels;
			this.verticalPaddingPixels = verticalPaddingPixels;

			// Items are added again on every Updated event, so the table follows the view model
			// without a manual refresh.
			items.Updated += ( sender, args ) => LoadLayers();

			// A single painter serves every item and keeps each item's download-animation state,
			// so all items share one animation timer that repaints this table.
			metaPainter = new MetaPainter<T>( ColorTable, Invalidate );
		}

		protected override void AddItems( IEnumerable<IItem> items, ICollection<Layer> selectedLayers )
		{
			if ( !trialInfo.IsUserInTrial )
			{
				AddItemsToLayers( items, selectedLayers );
			}
			else
			{
				// Turns the items into a list once so both filters below go over the same items
				// without enumerating the source twice.
				var enumerable = items as IList<IItem> ?? items.ToList();

				// Cast throws if any item is not an IMetaItem<T>, so trial users need meta items
				// only. The two filters split the items with no overlap, and each item lands in
				// exactly one section.
				CreateSection( Zaldaren.ContentLibrary.Resources.Properties.Resources.LandaraTrial, renderLockedIndication: false, items: enumerable.Cast<IMetaItem<T>>().Where( item => trialInfo.IsAvailableInTrial( item.Meta ) ).ToList(), selectedLayers: selectedLayers );
				CreateSection( Zaldaren.ContentLibrary.Resources.Properties.Resources.IncludedWithASubscription, renderLockedIndication: false, items: enumerable.Cast<IMetaItem<T>>().Where( item => !trialInfo.IsAvailableInTrial( item.Meta ) ).ToList(), selectedLayers: selectedLayers );
			}
		}

		protected void CreateSection( string title, bool renderLockedIndication, IEnumerable<IItem> items, ICollection<Layer> selectedLayers )
		{
			var enumerable = items as IList<IItem> ?? items.ToList();
			// An empty section adds nothing, so no header is left standing without items under it.
			if ( !enumerable.Any() )
			{
				return;
			}

			Layers.Add( CreateHeader( title, renderLockedIndication ) );
			AddItemsToLayers( enumerable, selectedLayers );
		}

		protected override TableItem CreateItem( IItem item )
		{
			return new MetaTableItem<T>( this, item, ColorTable, tabFocusManager, ViewOptions, horizontalPaddingPixels, verticalPaddingPixels, metaPainter );
		}

		protected override void OnContextMenu( ContextMenuEventArgs e )
		{
			base.OnContextMenu( e );

			// Builds a right-button mouse-down at the menu point and maps it to layer coordinates
			// to find what lies under it. A menu opens only when that hit is a meta item.
			if ( Layers.OnMouseDown( TransformMouseEvent( new System.Windows.Forms.MouseEventArgs( System.Windows.Forms.MouseButtons.Right, clicks: 1, x: e.X, y: e.Y, delta: 0 ) ) ) is MetaTableItem<T> item )
			{
				item.ShowContextMenu( this, new Point( e.X, e.Y ) );
			}
		}

		private TrialTableHeader CreateHeader( string title, bool renderLockedIndication )
		{
			return new TrialTableHeader( this, ColorTable, title, renderLockedIndication );
		}
	}
}
