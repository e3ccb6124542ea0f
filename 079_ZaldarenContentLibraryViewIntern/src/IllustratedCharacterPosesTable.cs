/*
 * A content library table whose item height follows a fixed width-to-height ratio given at
 * construction. Items are at most 400 pixels wide and are built as TableItems that use the tab
 * focus manager.
 */
using System;
using System.Collections.Generic;
using Zaldaren.ContentLibrary.ViewModel;
using Zaldaren.Windows.Forms.Metro;

namespace Zaldaren.ContentLibrary.View.Internal;

internal sealed class IllustratedCharacterPosesTable(
    Func<IEnumerable<IItem>> itemsFunc,
    IMarquee marquee,
    IZoomLevel zoomLevel,
    IMetroColorTable colorTable,
    IContentLibraryViewOptions viewOptions,
    ISuspendable suspendableSelection,
    ITabFocusManager tabFocusManager,
    float aspectRatio) : ContentLibraryTable(itemsFunc, marquee, zoomLevel, colorTable, viewOptions, suspendableSelection)
{
    private readonly ITabFocusManager tabFocusManager = tabFocusManager;
    private readonly float aspectRatio = aspectRatio;

    protected override int MaxItemWidthPixels => 400;
    /// <summary>
    /// Width divided by the ratio, truncated: a 300-pixel column with a ratio of 1.5 gives
    /// 200-pixel-tall items.
    /// </summary>
    protected override int ItemHeightPixels => (int)(ColumnWidthPixels / aspectRatio);

    protected override TableItem CreateItem(IItem item) => new(this, item, ColorTable, tabFocusManager);
}
