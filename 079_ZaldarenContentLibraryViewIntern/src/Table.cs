using System.Windows.Forms;
using System.Reactive.Linq;
using Zaldaren.ContentLibrary.Resources;
using Zaldaren.ContentLibrary.ViewModel;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Metro;
using System;
using System.Linq;
using System.Collections.Generic;

namespace Zaldaren.ContentLibrary.View.Internal;

/// <summary>
/// Grid of item cells laid out by TableLayout. Subclasses supply the cell size and create one
/// TableItem per item; the base adds an optional marquee layer on top and a no-results layer when
/// the item source is empty.
/// </summary>
internal abstract class Table : LayeredImage, IImageContext, ITable
{
  private const int MouseWheelDelta = 120;
  private const int MarqueeHeightPixels = 50;
  private static readonly TimeSpan UpdatePeriod = TimeSpan.FromMilliseconds(100d);

  private static readonly IMargins CellMargins = new Margins(2, 2, 2, 2);
  private readonly Func<IEnumerable<IItem>> itemsFunc;
  private readonly IMarquee marquee;
  private readonly IZoomLevel zoomLevel;

  protected readonly IViewOptions viewOptions;

  private IDisposable? whenUpdatedSubscription;
  private readonly TableLayout tableLayout;

  protected abstract int ItemHeightPixels { get; }
  protected abstract int MaxItemWidthPixels { get; }

  protected abstract TableItem CreateItem(IItem item);

  public override float ZoomPercent
  {
    get => 100;
    set { }
  }

  public int ColumnCount { get; set; }

  /// <summary>
  /// Splits the leftover width evenly into ColumnCount + 1 gaps. With a width of 800, 3 columns of
  /// 200 gives (800 - 600) / 4 = 50. It goes negative when the columns overflow the width, which
  /// FirstColumnPosition clamps.
  /// </summary>
  public int ColumnSpacing => (int) Math.Round((ClientSize.Width - ColumnWidthPixels*ColumnCount)/(ColumnCount + 1f));

  /// <summary>
  /// With zoom 0.5 and MaxItemWidthPixels 300, each column is 150 pixels wide.
  /// </summary>
  public int ColumnWidthPixels => (int) Math.Round(zoomLevel.Value * MaxItemWidthPixels);

  public int FirstColumnPosition => Math.Max(CellMargins.Left, ColumnSpacing);

  public int RowCount { get; set; }

  /// <summary>
  /// When the marquee is visible, rows start below its 50-pixel strip.
  /// </summary>
  public int FirstRowPosition => !marquee.Visible ? CellMargins.Top : (MarqueeHeightPixels + CellMargins.Top);

  public IMetroColorTable ColorTable { get; }

  protected override bool ClearIfSelectionEmpty => false;

  protected internal virtual int TextHeightPixels => 20;

  protected internal int RowHeightPixels => ItemHeightPixels + TextHeightPixels;

  private bool Loaded { get; set; }

  private TableItem? SelectedItem => (SelectedCount > 0) ? (SelectedLayers[0] as TableItem) : null;

  protected override bool RemoveShiftModifier => false;

  System.Drawing.Size ITable.ClientSize => ClientSize;

  IEnumerable<ITableLayer> ITable.Layers => Layers.OfType<ITableLayer>();

  protected ISuspendable SuspendableSelection { get; }

  protected ITableSelection TableSelection { get; }

  protected Table(
    Func<IEnumerable<IItem>> itemsFunc,
    IMarquee marquee,
    IZoomLevel zoomLevel,
    IMetroColorTable colorTable,
    IViewOptions viewOptions,
    ISuspendable suspendableSelection)
  {
    this.itemsFunc = itemsFunc;
    this.marquee = marquee;
    this.zoomLevel = zoomLevel;
    ColorTable = colorTable;
    this.viewOptions = viewOptions;
    SuspendableSelection = suspendableSelection;
    this.tableLayout = new(this, CellMargins);
    TableSelection = new TableSelection(this);

    ResizeRedraw = true;
    ShowStage = false;
    BackColor = colorTable.TableBackColor;
    ForeColor = colorTable.TableForeColor;
    HScroll = false;
    HorizontalScroll.Enabled = false;
    HorizontalScroll.Visible = false;

    // Declared before it is assigned so that the lambda can pass itself to Invoke and run again on
    // the UI thread.
    EventHandler zoomLevelUpdated = null!;
    zoomLevelUpdated = (sender, args) =>
    {
      if (InvokeRequired)
      {
        Invoke(zoomLevelUpdated);
        return;
      }

      // A hidden table skips relayout. The layout is refreshed on the next resize or load.
      if (!Visible)
      {
        return;
      }

      OnZoomLevelUpdated();
    };
    zoomLevel.Updated += zoomLevelUpdated;
    Disposed += (sender, args) => zoomLevel.Updated -= zoomLevelUpdated;
  }

  protected override void Dispose(bool disposing)
  {
    // The throttled subscription can still fire after this point. Its callback checks IsDisposed
    // and catches ObjectDisposedException.
    base.Dispose(disposing);

    if (whenUpdatedSubscription is not null)
    {
      whenUpdatedSubscription.Dispose();
    }
  }

  public float GetColumnPosition(int column) => this.tableLayout.GetColumnPosition(column);

  public float GetRowPosition(int row) => this.tableLayout.GetRowPosition(row);

  public void Select(ITableLayer layerToSelect, ulong reason)
  {
    Layers.Select(layer => layer == layerToSelect, reason);
  }

  void IImageContext.Invalidate(System.Drawing.Rectangle bounds) => Invalidate(bounds);

  void IImageContext.Invalidate(System.Drawing.Region region) => Invalidate(region);

  protected override Layers CreateLayers() => new TableLayers(this, SuspendableSelection, this.TableSelection, this.viewOptions);

  protected override void SetAutoScrollMinSize(int cx, int cy)
  {
    //We don't need Horizontal scrolling
    cx = 0;
    base.SetAutoScrollMinSize(cx, cy);
  }

  internal void LoadLayers()
  {
    using var waitCursor = new WaitCursor();
    // Materialised once so that the emptiness check and the layer creation see the same items.
    var items = this.itemsFunc().ToList();

    // The old layers are about to be replaced, so their update stream must not keep invalidating.
    whenUpdatedSubscription?.Dispose();
    whenUpdatedSubscription = null;

    if (!items.Any())
    {
      LoadNoResultsLayer();
      return;
    }

    LoadItemLayers(items);

    // One redraw only after 100 ms pass with no update from any item. Continuous updates keep
    // postponing it.
    whenUpdatedSubscription = Layers.OfType<TableItem>()
      .Select(layer => layer.WhenUpdated)
      //throttling will set the minimum amount of time which must pass after an event fires 
      //before an action can be invoked in this case Invalidate() the grid
      //this is so that the grid doesn't get redrawn for every property change
      //it waits until the grid doesn't get updated anymore until done updating and then it 
      //invalidates the grid causing a redraw.. you could say it throttles redraws
      .Merge()
      .Throttle(UpdatePeriod)
      .Subscribe(_ =>
      {
        //Updating the IsVisible is not processed on this same thread
        //so we need to check to see if we can still update and then since
        //we don't know what thread we're on we need to invoke onto the 
        //UI message loop
        if (!base.IsHandleCreated)
        {
          return;
        }

        if (this.Disposing || this.IsDisposed)
        {
          return;
        }

        try
        {
          if (InvokeRequired)
          {
            this.Invoke(new MethodInvoker(Invalidate));
            return;
          }

          Invalidate();
        }
        catch (ObjectDisposedException)
        {
          //happens occasionally but we must safeguard so that it doesn't bubble up
        }
      });
  }

  private void LoadNoResultsLayer()
  {
    Layers.ClearSelection(SelectionReason.ClearAll);
    Layers.Clear();

    if (this.marquee.Visible)
    {
      Layers.Add(new MarqueeLayer(this, this.marquee));
    }

    Layers.Add(CreateNoResultsLayer());

    this.Loaded = true;

    LayoutTable();
  }

  private void LoadItemLayers(IEnumerable<IItem> items)
  {
    Layers.Clear();

    if (this.marquee.Visible)
    {
      Layers.Add(new MarqueeLayer(this, this.marquee));
    }

    var selectedLayers = new List<Zaldaren.Drawing.Imaging.Layer>();

    //Internal to add all of the layers... this is so that groups can be added in
    AddItems(items, selectedLayers);

    // Loaded must be set before LayoutTable, which does nothing until then.
    this.Loaded = true;

    LayoutTable();

    //If there is no selected layer then select the first
    if (!selectedLayers.Any())
    {
      //We need the layers sorted in their visual ordering to find the first one in the absolute case
      var layersSorted = this.Layers.AsReadOnly();

      //in the absolute case when there is no view option grouping selected
      //the first item should always be the first in the grid
      var item = layersSorted.OfType<TableItem>().First();
      selectedLayers.Add(item);

      //we want to force the scroll position to the first of the first group
      var firstLayer = layersSorted[0];
      // When the first item sits directly under a leading header, that header is scrolled into
      // view so the group title is not cut off.
      if (layersSorted.Count > 1 && layersSorted[1] == item && (firstLayer is TableHeader))
      {
        ScrollLayerIntoView(firstLayer);
      }
    }

    // Runs after layout so that any scrolling caused by the selection uses the final cell
    // positions.
    Layers.Select(selectedLayers.Contains, SelectionReason.VisibleChanged);
  }

  /// <summary>
  /// Subclasses override this to insert group headers around the items. Item layers must still be
  /// added to Layers, and selected ones to selectedLayers.
  /// </summary>
  protected virtual void AddItems(IEnumerable<IItem> items, ICollection<Zaldaren.Drawing.Imaging.Layer> selectedLayers)
  {
    AddItemsToLayers(items, selectedLayers);
  }

  protected virtual NoResultsLayer CreateNoResultsLayer() => new NoResultsLayer(this);

  /// <summary>
  /// Column width depends on the zoom, so the cells are laid out again before the repaint.
  /// </summary>
  protected virtual void OnZoomLevelUpdated()
  {
    LayoutTable();
    Invalidate();
  }

  protected void AddItemsToLayers(IEnumerable<IItem> items, ICollection<Zaldaren.Drawing.Imaging.Layer> selectedLayers)
  {
    foreach (var item in items)
    {
      var layer = CreateItem(item);
      if (item.Selected)
      {
        selectedLayers.Add(layer);
      }

      Layers.Add(layer);
    }
  }

  private void LayoutTable()
  {
    if (!Loaded)
    {
      return;
    }

    this.tableLayout.LayoutTable();

    if (RowCount > 0)
    {
      // Only a vertical extent is set. SetAutoScrollMinSize forces the horizontal one to 0.
      AutoScrollMinSize = new(0, (int) Math.Round(this.tableLayout.GetTableHeight()));
    }
    else
    {
      // With no rows there is no table height, so the scroll range is recomputed from the current
      // layers.
      CalcAutoScroll(false, null);
    }
  }

  protected override void OnResize(EventArgs e)
  {
    base.OnResize(e);

    LayoutTable();

    // Column count can change with the width, which moves the cells, so the selection is kept
    // visible.
    if (SelectedItem is not null)
    {
      ScrollLayerIntoView(SelectedItem);
    }
  }

  /// <summary>
  /// Left empty so that no rubber-band rectangle is drawn.
  /// </summary>
  protected override void OnPaintRubberBand(PaintLayeredEventArgs e)
  {
  }

  protected override void OnMouseMove(System.Windows.Forms.MouseEventArgs e)
  {
    base.OnMouseMove(e);

    // Hover tracking runs only with no button or the right button held, so left drags do not
    // change the hover layer.
    if (e.Button != System.Windows.Forms.MouseButtons.None && e.Button != System.Windows.Forms.MouseButtons.Right)
    {
      return;
    }

    var layer = Layers.OnMouseMove(TransformMouseEvent(e));
    // A miss keeps the previous hover layer. Only OnMouseLeave clears it.
    if (layer is not null)
    {
      HoverLayer = layer;
    }
  }

  protected override void OnMouseLeave(EventArgs e)
  {
    base.OnMouseLeave(e);
    HoverLayer = null;
  }

  protected override void OnGotFocus(EventArgs e)
  {
    base.OnGotFocus(e);
    // Focus changes how the selection is drawn, so the table repaints.
    Invalidate();
  }

  protected override void OnLostFocus(EventArgs e)
  {
    base.OnLostFocus(e);
    Invalidate();
  }

  protected override bool ProcessTabKey(bool forward)
  {
    //If shift pressed then the back tab must be pressed, if not shift then we go foward tabbing
    return SelectNextControl(ActiveControl,
      /*forward*/
      !Layers.IsShiftPressed,
      /*tabstopOnly*/
      true,
      /*nested*/
      true,
      /*wrap*/
      true);
  }

  protected override bool ProcessDialogKey(System.Windows.Forms.Keys keyData)
  {
    if (SelectedItem is null)
    {
      return base.ProcessDialogKey(keyData);
    }

    switch (keyData)
    {
      case System.Windows.Forms.Keys.PageUp:
      case System.Windows.Forms.Keys.Up:
        // One row up is ColumnCount cells back. PageUp and PageDown move only one row.
        TableSelection.MoveSelection(SelectionReason.Keyboard, SelectedItem.CellIndex, -ColumnCount);
        return true;

      case System.Windows.Forms.Keys.PageDown:
      case System.Windows.Forms.Keys.Down:
        TableSelection.MoveSelection(SelectionReason.Keyboard, SelectedItem.CellIndex, ColumnCount);
        return true;

      case System.Windows.Forms.Keys.Left:
        TableSelection.MoveSelection(SelectionReason.Keyboard, SelectedItem.CellIndex, -1);
        return true;

      case System.Windows.Forms.Keys.Right:
        TableSelection.MoveSelection(SelectionReason.Keyboard, SelectedItem.CellIndex, 1);
        return true;

      case System.Windows.Forms.Keys.Home:
        TableSelection.SelectFirstLayer(SelectionReason.Keyboard);
        return true;

      case System.Windows.Forms.Keys.End:
        TableSelection.SelectLastLayer(SelectionReason.Keyboard);
        return true;
    }

    return base.ProcessDialogKey(keyData);
  }

  protected override void OnMouseWheel(System.Windows.Forms.MouseEventArgs e)
  {
    if (ModifierKeys == System.Windows.Forms.Keys.Control)
    {
      // One notch (120) changes the zoom by 120 / (120 * 100) = 0.01, clamped to the zoom level's
      // range.
      zoomLevel.Value = MathEx.Constrain(zoomLevel.Value + (e.Delta/(MouseWheelDelta*100f)), zoomLevel.Minimum, zoomLevel.Maximum);
      return;
    }

    base.OnMouseWheel(e);
  }
}
