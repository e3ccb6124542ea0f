/*
 * A content library table whose items are square and at most 400 pixels wide. Each item is built
 * as a TableItem that uses the table's color table and the tab focus manager.
 */
using System;
using System.Collections.Generic;
using Zaldaren.ContentLibrary.ViewModel;
using Zaldaren.Windows.Forms.Metro;

namespace Zaldaren.ContentLibrary.View.Internal;

internal sealed class IllustratedCharacterExpressionsTable(
    Func<IEnumerable<IItem>> itemsFunc,
    IMarquee marquee,
    IZoomLevel zoomLevel,
    IMetroColorTable colorTable,
    IContentLibraryViewOptions viewOptions,
    ISuspendable suspendableSelection,
    ITabFocusManager tabFocusManager) : ContentLibraryTable(itemsFunc, marquee, zoomLevel, colorTable, viewOptions, suspendableSelection)
{
    private readonly ITabFocusManager tabFocusManager = tabFocusManager;

    protected override int MaxItemWidthPixels => 400;
    /// <summary>
    /// Height follows the column width, so each cell stays square at any zoom.
    /// </summary>
    protected override int ItemHeightPixels => ColumnWidthPixels;

    protected override TableItem CreateItem(IItem item) => new(this, item, ColorTable, tabFocusManager);
}
