/*
 * Shows photographic character poses as an image-only table with no text row. Each item's height
 * is derived from the column width and the aspect ratio passed in. The table reloads its layers
 * whenever the item collection reports an update.
 */
using Zaldaren.Windows.Forms.Metro;
using Zaldaren.ContentLibrary.ViewModel;

namespace Zaldaren.ContentLibrary.View.Internal;

internal sealed class PhotographicCharacterPosesTable : ContentLibraryTable
{
    private readonly ITabFocusManager tabFocusManager;
    private readonly float aspectRatio;

    protected override int MaxItemWidthPixels => 170;

    /// <summary>
    /// Height is width divided by aspect ratio, truncated. For example, a 170 px column with a
    /// ratio of 0.85 gives 200 px.
    /// </summary>
    protected override int ItemHeightPixels => (int)(ColumnWidthPixels / aspectRatio);

    protected internal override int TextHeightPixels => 0;

    public PhotographicCharacterPosesTable(IItems items, IMarquee marquee,
        IZoomLevel zoomLevel, IMetroColorTable colorTable,
        IContentLibraryViewOptions viewOptions, ISuspendable suspendableSelection,
        ITabFocusManager tabFocusManager, float aspectRatio)
        : base(() => items, marquee, zoomLevel, colorTable, viewOptions,
            suspendableSelection)
    {
        this.tabFocusManager = tabFocusManager;
        this.aspectRatio = aspectRatio;
        items.Updated += (sender, args) => LoadLayers();
    }

    protected override TableItem CreateItem(IItem item)
    {
        // Items here are plain TableItem instances with no state indicators.
        return new TableItem(this, item, ColorTable, tabFocusManager);
    }
}
