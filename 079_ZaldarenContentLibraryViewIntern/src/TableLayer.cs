namespace Zaldaren.ContentLibrary.View.Internal
{
  using System;
  using System.Drawing;
  using System.Windows.Forms;
  using Zaldaren.Drawing.Imaging;

  /// <summary>
  /// Represents a <see cref="TableLayer"/> that can be contained within
  /// a <see cref="Table"/>. 
  /// </summary>
  internal abstract class TableLayer : Layer, ITableLayer
  {
    /// <summary>
    /// Represents the number of clicks from a mouse down event.
    /// </summary>
    private int mouseClicks;

    /// <summary>
    /// Represents the containing table.
    /// </summary>
    private readonly Table table;

    /// <summary>
    /// Gets the span of this <see cref="TableLayer"/>.
    /// </summary>
    /// <value>
    /// The span.
    /// </value>   
    public abstract int ColumnSpan { get; }

    /// <summary>
    /// Gets the size of this layer.
    /// </summary>
    /// <value>
    /// The size.
    /// </value>
    public abstract Size Size { get; }

    /// <summary>
    /// Gets the bounds of this <see cref="TableLayer"/>.
    /// </summary>
    /// <returns>
    /// The <see cref="Rectangle"/> of this <see cref="TableLayer"/>.
    /// </returns>
    protected abstract RectangleF GetBoundsCore();

    /// <summary>
    /// Gets the current row this <see cref="TableLayer"/> is located at.
    /// </summary>
    /// <value>
    /// The row.
    /// </value>
    public int Row
    {
      get
      {
        // The cell index is turned into a row and column with integer division. For example, index
        // 7 in 3 columns gives row 2, column 1. ColumnCount must not be zero.
        return this.CellIndex / table.ColumnCount;
      }
    }

    /// <summary>
    /// Gets the current column this <see cref="TableLayer"/> is located at.
    /// </summary>
    /// <value>
    /// The column.
    /// </value>
    public int Column
    {
      get
      {
        return this.CellIndex - this.Row * table.ColumnCount;
      }
    }

    /// <summary>
    /// Gets or sets the cell index of this <see cref="TableLayer"/>.
    /// </summary>
    /// <value>
    /// The cell index.
    /// </value>
    public virtual int CellIndex { get; set; }

    /// <summary>
    /// Gets or sets the bounds of the layer. 
    /// </summary>
    /// <value>
    /// The bounds.
    /// </value>
    public override RectangleF Location
    {
      get
      {
        return this.GetBoundsCore();
      }

      set
      {
        base.Location = value;
      }
    }

    /// <summary>
    /// Gets the <see cref="Table"/> that contains this instance.
    /// </summary>
    /// <value>
    /// The table.
    /// </value>
    protected Table Table
    {
      get
      {
        return this.table;
      }
    }

    /// <summary>
    /// Gets the ajusted mouse position from a drag operation.
    /// </summary>
    /// <value>
    /// The adjusted mouse position.
    /// </value>
    protected Point AdjustedMousePosition
    {
      get
      {
        var dragSourceLocation = ((Control)this.Layers.StageContext).PointToClient(Control.MousePosition);
        // The absolute value of the display Y is added, so the position moves from control space
        // into scrolled table space.
        return new Point(dragSourceLocation.X, dragSourceLocation.Y + Math.Abs(this.Table.DisplayRectangle.Y));
      }
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="TableLayer"/> class.
    /// </summary>
    /// <param name="table">
    /// The containing table.
    /// </param>
    protected TableLayer(Table table)
    {
      this.table = table;
    }

    /// <summary>
    /// Called when this <see cref="Layer"/> is invalidated.
    /// </summary>
    public override void Invalidate()
    {
      // Invalidation is ignored once the layer has been removed, so late item updates do not
      // repaint a detached cell.
      if (!this.Table.Layers.Contains(this))
      {
        return;
      }

      base.Invalidate();
    }

    /// <summary>
    /// Gets the drag cursor for this <see cref="TableLayer"/>.
    /// </summary>
    /// <param name="dragEdge">
    /// The drag edge.
    /// </param>
    /// <param name="e">
    /// The mouse event arguments.
    /// </param>
    /// <returns>
    /// A drag cursor.
    /// </returns>
    protected override Cursor GetDragCursor(DragEdge dragEdge, MouseEventArgs e) 
    {
      if (!this.ShowHandCursor(e.Location))
      {
        return Cursors.Arrow;
      }

      return Cursors.Hand;
    }

    /// <summary>
    /// Called to check if we should show the hand cursor when hovering over the view.
    /// </summary>
    /// <param name="mouseLocation">
    /// The mouse location.
    /// </param>
    /// <returns>
    /// <c value="true"/> if the hand cursor should be shown; otherwise, <c value="false"/>.
    /// </returns>
    protected virtual bool ShowHandCursor(Point mouseLocation)
    {
      return false;
    }

    /// <inheritdoc />
    protected override void OnMouseDown(MouseEventArgs e)
    {
      base.OnMouseDown(e);
      // The click count is saved on mouse down because the mouse up decides between click and
      // double-click.
      this.mouseClicks = e.Clicks;
    }

    /// <inheritdoc />
    protected override void OnMouseMove(MouseEventArgs e)
    {
      base.OnMouseMove(e);

      if (this.IsHover)
      {
        // Hover styling is redrawn on every move over the cell.
        Invalidate();
      }
    }

    /// <inheritdoc />
    protected override void OnMouseUp(MouseEventArgs e)
    {
      base.OnMouseUp(e);

      if (this.mouseClicks > 1)
      {
        this.OnDoubleClick();
      }
      else
      {
        OnClick(e);
      }

      // The count is reset so a later mouse up without a mouse down counts as a single click.
      this.mouseClicks = 0;
    }

    /// <summary>
    /// Called when a mouse double click has been captured by this instance.
    /// </summary>
    protected virtual void OnDoubleClick()
    {
    }

    /// <summary>
    /// Called when a mouse click has been captured by this instance.
    /// </summary>
    /// <param name="e">
    /// The <see cref="MouseEventArgs"/>.
    /// </param>
    protected virtual void OnClick(MouseEventArgs e)
    {
    }

    /// <summary>
    /// Raises the KeyDown event. This notifies the <see cref="Layer"/> that the key has been pressed.
    /// </summary>
    /// <param name="e">
    /// The <see cref="KeyEventArgs"/>
    /// </param>
    protected override void OnKeyDown(KeyEventArgs e)
    {
      base.OnKeyDown(e);

      if (e.KeyCode != Keys.Space)
      {
        return;
      }

      // Space opens the item the same way a double-click does.
      this.OnDoubleClick();
    }

    /// <summary>
    /// Calls the base <see cref="Layer"/> select.
    /// </summary>
    /// <param name="reason">
    /// The reason.
    /// </param>
    void ITableLayer.Select(ulong reason)
    {
      // The explicit interface calls go straight to the Layer select, skipping the TableItem
      // selection overrides.
      base.Select(reason);
    }

    /// <summary>
    /// Calls the base <see cref="Layer"/> deselect.
    /// </summary>
    /// <param name="reason">
    /// The reason.
    /// </param>
    void ITableLayer.Deselect(ulong reason)
    {
      base.Deselect(reason);
    }
  }
}
