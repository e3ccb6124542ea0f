/*
 * Draws a content-library table item whose look and click behaviour follow the state of its meta
 * item. Painting first runs the base item drawing and then, when the view options ask for all
 * indicators, adds a painter call chosen by the item's state. The painter's indicator hit test is
 * shared by selection, mouse-down, the hand cursor and painting, so a left click on the indicator
 * runs the item instead of selecting it. Context menus are built from the meta item and shown only
 * when the view options allow it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Zaldaren.Doubles.Windows.Forms;
using Zaldaren.Drawing.Imaging;
using Zaldaren.ContentLibrary.ViewModel;
using Zaldaren.Windows.Forms.Metro;
using Zaldaren.Windows.Forms.Ribbon;

namespace Zaldaren.ContentLibrary.View.Internal;

internal sealed class MetaTableItem<T> : TableItem
{
    private readonly IMetaItemPainter<T> metaPainter;
    private readonly IContentLibraryViewOptions viewOptions;
    private readonly int horizontalPaddingPixels;
    private readonly int verticalPaddingPixels;

    /// <summary>
    /// The cursor position is read at the moment of the query and mapped into stage coordinates, so
    /// an item under a click on its indicator refuses selection even when the base would allow it.
    /// </summary>
    public override bool CanSelect
    {
        get
        {
            var mousePosition = Layers.StageContext.PointToClient(Control.MousePosition);
            return !CanExecuteIndicatorClick(mousePosition) && base.CanSelect;
        }
    }

    protected override int HorizontalPaddingPixels => horizontalPaddingPixels;

    protected override int VerticalPaddingPixels => verticalPaddingPixels;

    /// <summary>
    /// This is a direct cast, so an Item that does not implement IMetaItem&lt;T&gt; throws
    /// InvalidCastException on first use.
    /// </summary>
    private IMetaItem<T> MetaItem => (IMetaItem<T>)Item;

    public MetaTableItem(Table table, IItem item, IMetroColorTable colorTable, ITabFocusManager tabFocusManager,
        IContentLibraryViewOptions viewOptions, int horizontalPaddingPixels, int verticalPaddingPixels,
        IMetaItemPainter<T> metaPainter)
        : base(table, item, colorTable, tabFocusManager)
    {
        this.viewOptions = viewOptions;
        this.horizontalPaddingPixels = horizontalPaddingPixels;
        this.verticalPaddingPixels = verticalPaddingPixels;
        this.metaPainter = metaPainter;
    }

    public void ShowContextMenu(Control menuOwner, Point position)
    {
        ShowContextMenu(new ControlWrapper(menuOwner), CreateContextPopup, position);
    }

    /// <summary>
    /// Nothing happens when context menus are turned off. Otherwise the popup is built and shown
    /// through BeginInvoke, so it runs after the current message, and the using block disposes it
    /// once ShowStandalone returns.
    /// </summary>
    private void ShowContextMenu(IControl menuOwner, Func<IRibbonContextPopup> contextPopupFunc, Point position)
    {
        if (!viewOptions.ShowContextMenu) return;
        menuOwner.BeginInvoke(new MethodInvoker(() =>
        {
            using (var contextPopup = contextPopupFunc())
                contextPopup.ShowStandalone(menuOwner, position);
        }));
    }

    protected override void OnPaint(PaintLayerEventArgs paintLayerEventArgs)
    {
        base.OnPaint(paintLayerEventArgs);

        // Any StateIndicators value other than None or All throws while painting.
        switch (viewOptions.StateIndicators)
        {
            case StateIndicators.None: return;
            case StateIndicators.All: PaintAllIndicators(paintLayerEventArgs, AdjustedMousePosition); return;
            default: throw new ArgumentOutOfRangeException();
        }
    }

    protected override void OnMouseDown(MouseEventArgs e)
    {
        // Only a left click over an executable indicator runs the item. Returning here skips the
        // base handling for that click.
        if (CanExecuteIndicatorClick(e.Location) && e.Button == MouseButtons.Left)
        {
            MetaItem.Execute();
            return;
        }

        base.OnMouseDown(e);
    }

    protected override bool ShowHandCursor(Point mouseLocation)
    {
        return CanExecuteIndicatorClick(mouseLocation);
    }

    /// <summary>
    /// Selection requests caused by mouse-up are dropped, so this item is never selected by that
    /// reason.
    /// </summary>
    protected override void SetSelectedCore(LayerSelectionEventArgs e)
    {
        if (e.Reason == SelectionReason.MouseUp) return;

        base.SetSelectedCore(e);
    }

    /// <summary>
    /// This override is empty, so no item cleanup runs in this class.
    /// </summary>
    protected override void DisposeItem()
    {
    }

    /// <summary>
    /// Only Unavailable and Locked receive the image rectangle, which comes from the rounded paint
    /// bounds. Unavailable, Locked and Error receive the mouse position for hover drawing. Any
    /// other state throws.
    /// </summary>
    private void PaintAllIndicators(PaintLayerEventArgs paintLayerEventArgs, Point adjustedMousePosition)
    {
        switch (MetaItem.State)
        {
            case State.Available: metaPainter.PaintAvailable(paintLayerEventArgs.Graphics, paintLayerEventArgs.Bounds, MetaItem); return;
            case State.Unavailable:
                metaPainter.PaintUnavailable(paintLayerEventArgs.Graphics, paintLayerEventArgs.Bounds,
                    adjustedMousePosition, CalculateImageRectangle(Rectangle.Round(paintLayerEventArgs.Bounds))); return;
            case State.Downloading: metaPainter.PaintDownloading(paintLayerEventArgs.Graphics, paintLayerEventArgs.Bounds, MetaItem.ProgressPercent, MetaItem); return;
            case State.Locked:
                metaPainter.PaintLocked(paintLayerEventArgs.Graphics, paintLayerEventArgs.Bounds,
                    adjustedMousePosition, CalculateImageRectangle(Rectangle.Round(paintLayerEventArgs.Bounds))); return;
            case State.Error: metaPainter.PaintError(paintLayerEventArgs.Graphics, paintLayerEventArgs.Bounds, adjustedMousePosition, MetaItem); return;
            default: throw new ArgumentOutOfRangeException();
        }
    }

    /// <summary>
    /// Both checks must hold: the item allows execution from its indicator, and the point lies on
    /// the painter's download indicator within the current bounds.
    /// </summary>
    private bool CanExecuteIndicatorClick(Point mousePosition)
    {
        return MetaItem.CanExecuteOnIndicatorClick && metaPainter.IsMouseOverDownloadIndicator(mousePosition, GetBoundsCore());
    }

    private IRibbonContextPopup CreateContextPopup()
    {
        return new MetaContextMenu<T>(MetaItem);
    }
}
