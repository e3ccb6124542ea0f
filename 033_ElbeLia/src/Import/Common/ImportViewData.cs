/*
 * Holds the top-level import items shown for selection, along with a status and user data.
 * SelectAll and ClearAll change only the top-level items and their direct children. Disposing the
 * view data disposes every item. Importer treats a Status of type SLImportResult as the outcome of
 * preparation.
 */
using System.Collections.Generic;
using System.Drawing;
using Zaldaren.Windows.Forms;
using Zaldaren;

namespace ElbeLia.Import.Common;

public class ImportViewData : DisposableBase, IImportViewData
{
	private readonly List<IImportItem> items = [];

	public object? Status { get; set; }

	public List<IImportItem> Items => items;

	public object? UserData { get; set; }

	public void SelectAll()
	{
		foreach (var item in items)
		{
			item.Selected = true;
			foreach (var child in item.Children)
			{
				child.Selected = true;
			}
		}
	}

	public void ClearAll()
	{
		foreach (var item in items)
		{
			item.Selected = false;
			foreach (var child in item.Children)
			{
				child.Selected = false;
			}
		}
	}

	/// <summary>
	/// Returns view data with no items, whose Status carries the error state for the caller to
	/// inspect.
	/// </summary>
	internal static IImportViewData Failure(object errorState) => new ImportViewData
		{
			Status = errorState
		};

	protected override void DisposeManagedResources()
	{
		if (items is not null)
		{
			foreach (var item in items)
			{
				item.Dispose();
			}
		}
	}

	protected override void DisposeUnmanagedResources()
	{
	}

	public Size PresentationSize { get; set; }
}
