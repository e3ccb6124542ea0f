/*
 * A row of text tabs for the view. It exposes visibility, font size, spacing, alignment and three
 * colors, items each paired with a bool, the selected item and Select. It is disposable, and
 * Updated signals changes.
 */
namespace Zaldaren.ContentLibrary.ViewModel.Characters;

using System.Drawing;
using System;
using System.Collections.Generic;

public interface ITab : IDisposable
{
	event EventHandler Updated;
	bool Visible { get; }
	int FontSizePixels { get; }
	int HorizontalSpacingPixels { get; }
	ContentAlignment Alignment { get; }
	Color NormalColor { get; }
	Color SelectedColor { get; }
	Color DisabledColor { get; }
	IEnumerable<Tuple<string, bool>> Items { get; }
	string SelectedItem { get; }
	void Select(string item);
}
