/*
 * Represents an import entry, either a parent item or one of its children, with a name, a guid, a
 * thumbnail and a selection flag. Most IImportItem members are implemented explicitly, so callers
 * reach them through the interface. Children are added with AddChild. A double click on any child
 * is re-raised as OnDoubleClick on its parent. Disposing an item disposes its thumbnail and then
 * its children recursively.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Zaldaren.ComponentModel;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Metro;
using EventHandler = System.EventHandler;
using Zaldaren;

namespace ElbeLia.Import.Common;

public class ImportViewItem : DisposableBase, IImportItem
{
	private List<ImportViewItem> children;

	private bool selected;

	private Image thumbnail;

	private string name;

	private Guid guid;

	public event EventHandler SelectionChange;

	/// <summary>
	/// Returns true when there are no children, because the list is still null.
	/// </summary>
	bool IImportItem.AllChildrenSelected => children is null ||
		children.TrueForAll(child => child.selected);

	/// <summary>
	/// Returns 0 when no child has ever been added.
	/// </summary>
	int IImportItem.SelectedChildrenCount =>
		children?.Count(child => child.selected) ?? 0;

	bool IImportItem.Selected
	{
		get => selected;
		// Raises SelectionChange on every assignment, including one that leaves the value
		// unchanged.
		set
		{
			selected = value;

			NotifySelectionChange();
		}
	}

	Image IImportItem.Thumbnail => thumbnail;

	string IImportItem.Name => name;

	/// <summary>
	/// Builds a new list on each call. Adding to or removing from the returned list does not change
	/// this item, although the elements are the same child objects.
	/// </summary>
	List<IImportItem> IImportItem.Children =>
		children is null
			? []
			: [
				..children
			];

	public object Tag { get; set; }

	Guid IImportItem.Guid
	{
		get => guid;
		set => guid = value;
	}

	/// <summary>
	///		Indicates if the import item is from a PowerPoint file.
	/// </summary>
	private bool IsPowerPointImport { get; }

	/// <summary>
	/// Creates a new style object on every access. PowerPoint items get text aligned near and
	/// centered vertically. Other items get text centered horizontally and aligned near vertically.
	/// </summary>
	ImportChildStyle IImportItem.ItemStyle => new()
		{
			NoneHighlight = new ImportChildHighlightMode(
				color: Color.Transparent,
				area: ImportChildItemHighlightArea.IconOnly,
				thumbnailBorderColor: Color.Transparent
			),

			HoverHighlight = new ImportChildHighlightMode(
				color: MetroTheme.ColorTable.ToolButtonHoverColor,
				area: ImportChildItemHighlightArea.IconOnly,
				thumbnailBorderColor: MetroTheme.ColorTable.ToolButtonDownColor
			),

			SelectedHighlight = new ImportChildHighlightMode(
				color: MetroTheme.ColorTable.ToolButtonDownColor,
				area: ImportChildItemHighlightArea.IconOnly,
				thumbnailBorderColor: MetroTheme.ColorTable.ToolButtonDownColor
			),

			ScaleIcons = false,
			TextAlignment = IsPowerPointImport
				? StringAlignment.Near
				: StringAlignment.Center,
			TextLineAlignment = IsPowerPointImport
				? StringAlignment.Center
				: StringAlignment.Near,
			TextRectHeight = 35,
			TextFormatFlags = System.Drawing.StringFormatFlags.NoClip,
			TextRectXOffset = 0
		};

	public ImportViewItem(
		string name,
		Guid guid,
		Image thumbnail,
		bool isPowerPointImport = false
	)
	{
		this.guid = guid;
		this.name = name;
		this.thumbnail = thumbnail;
		IsPowerPointImport = isPowerPointImport;
	}

	/// <summary>
	/// The children list is created on the first call. Adding the same item twice stores it twice
	/// and subscribes its double click twice.
	/// </summary>
	public void AddChild(ImportViewItem item)
	{
		children ??= [];

		item.OnDoubleClick += Item_OnDoubleClick;

		children.Add(item);
	}

	private void Item_OnDoubleClick(object sender, EventArgs e) => NotifyOnDoubleClick();

	public void NotifySelectionChange() => DoSelectionChange(EventArgs.Empty);

	private void DoSelectionChange(EventArgs e) => SelectionChange?.Invoke(this, e);

	public event EventHandler OnDoubleClick;

	public void NotifyOnDoubleClick() => OnDoubleClick?.Invoke(this, EventArgs.Empty);

	protected override void DisposeManagedResources()
	{
		thumbnail?.Dispose();

		if (children is not null)
		{
			foreach (var child in children)
			{
				child.Dispose();
			}
		}
	}

	protected override void DisposeUnmanagedResources()
	{
	}
}
