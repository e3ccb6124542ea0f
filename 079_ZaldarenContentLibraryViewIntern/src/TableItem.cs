namespace Zaldaren.ContentLibrary.View.Internal
{
    using System;
  using System.Drawing;
  using System.Drawing.Drawing2D;
  using System.Drawing.Text;
  using System.Reactive;
  using System.Reactive.Linq;
  using System.Windows.Forms;
  using Zaldaren.ContentLibrary.ViewModel;
  using Zaldaren.Drawing;
  using Zaldaren.Drawing.Imaging;
  using Zaldaren.Drawing.IntelPrimitives.Interop;
  using Zaldaren.Windows.Forms;
  using Zaldaren.Windows.Forms.Metro;

  using IMetroColorTable = Zaldaren.Windows.Forms.Metro.IMetroColorTable;

  /// <summary>
  /// Represents a <see cref="Layer"/> on a <see cref="Table"/>.
  ///  </summary>
  internal class TableItem : TableLayer
  {
    /// <summary>
    /// A value of -1 means no explicit cell has been assigned, so the layer's collection index is
    /// used as the cell index instead.
    /// </summary>
    private int cellIndex;
    private readonly object syncObject;
    /// <summary>
    /// This is a resized and mirrored copy of the item's bitmap, kept between paints so the resize
    /// only runs when the on-screen size changes; it is guarded by syncObject.
    /// </summary>
    private BitmapPrimitive cachedBitmapPrimitive;
    /// <summary>
    /// This is the width in client pixels that the cached bitmap was last built for, so a zoom
    /// change that keeps the logical size still forces a rebuild.
    /// </summary>
    private int cachedBitmapPrimitiveWidth;

    /// <summary>
    /// Signals an update of the item while this instance is in view.
    /// </summary>
    private readonly IObservable<Unit> whenUpdated;

    /// <summary>
    /// Represents the item for this instance.
    /// </summary>
    private readonly IItem item;

    /// <summary>
    /// Represents the tab focus manager for this instance.
    /// </summary>
    private readonly ITabFocusManager tabFocusManager;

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
    /// Gets the size of this layer.
    /// </summary>
    /// <value>
    /// The size.
    /// </value>
    public override Size Size
    {
      get
      {
        // Every cell takes exactly one column and one row of the table, which matches ColumnSpan
        // always returning 1.
        return new Size(this.Table.ColumnWidthPixels, this.Table.RowHeightPixels);
      }
    }

    /// <summary>
    /// Gets a value indicating whether this <see cref="Item"/> can move.
    /// </summary>
    /// <value>
    ///   <c>true</c> if this instance can move; otherwise, <c>false</c>.
    /// </value>
    /// <inheritdoc />
    public override bool CanMove
    {
      get
      {
        return false;
      }
    }

    /// <summary>
    /// Gets a value indicating whether this instance can select.
    /// </summary>
    /// <value>
    ///   <c>true</c> if this instance can select; otherwise, <c>false</c>.
    /// </value>
    public override bool CanSelect
    {
      get
      {
        return true;
      }
    }

    /// <summary>
    /// Gets or sets the tooltip for this instance.
    /// </summary>
    /// <value>
    /// The tooltip.
    /// </value>
    public override string Tooltip
    {
      get
      {
        // An empty tooltip is always returned, so a tooltip set through the setter is stored on
        // the base but never shown for this item.
        return string.Empty;
      }

      set
      {
        base.Tooltip = value;
      }
    }

    /// <inheritdoc />
    public override int CellIndex
    {
      get
      {
        // When no explicit cell index is set, this falls back to Index, which goes through
        // GetIndexCore.
        return this.cellIndex == -1 ? this.Index : this.cellIndex;
      }

      set
      {
        this.cellIndex = value;
      }
    }

    /// <inheritdoc />
    public override int ColumnSpan
    {
      get
      {
        return 1;
      }
    }

    /// <summary>
    /// Occurs when this object is invalidated.
    /// </summary>
    public IObservable<Unit> WhenUpdated
    {
      get
      {
        return this.whenUpdated;
      }
    }

    /// <summary>
    /// Gets the item.
    /// </summary>
    /// <value>
    /// The item.
    /// </value>
    protected IItem Item
    {
      get
      {
        return this.item;
      }
    }

    /// <summary>
    /// Gets a value indicating the x-axis padding. 
    /// </summary>
    /// <value>
    /// The x-axis padding.
    /// </value>
    protected virtual int HorizontalPaddingPixels
    {
      get
      {
        return 10;
      }
    }

    /// <summary>
    /// Gets a value indicating the y-axis padding. 
    /// </summary>
    /// <value>
    /// The y-axis padding.
    /// </value>
    protected virtual int VerticalPaddingPixels
    {
      get
      {
        return 10;
      }
    }

    /// <summary>
    /// Gets a value indicating the margin around the image on the y-axis only.
    /// </summary>
    /// <value>
    /// The vertical image margin.
    /// </value>
    protected virtual int VerticalImageMarginPixels
    {
      get
      {
        return 0;
      }
    }

    /// <summary>
    /// Gets the color of the image border. 
    /// </summary>
    /// <value>
    /// The color of the image border.
    /// </value>
    protected virtual Color ImageBorderColor
    {
      get
      {
        return this.ColorTable.LightBorderLine;
      }
    }

    /// <summary>
    /// Gets a value indicating whether this instance should disable its hover styling.
    /// </summary>
    /// <value>
    ///   <c>true</c> if hover styling should be disabled; otherwise, <c>false</c>.
    /// </value>
    protected virtual bool DisableHover
    {
      get
      {
        return false;
      }
    }

    /// <summary>
    /// Gets the color table.
    /// </summary>
    /// <value>
    /// The color table.
    /// </value>
    protected IMetroColorTable ColorTable { get; }

    /// <summary>
    /// Gets the draw item state.
    /// </summary>
    /// <value>
    /// The draw item state.
    /// </value>
    private DrawItemState DrawItemState
    {
      get
      {
        DrawItemState itemState = DrawItemState.Default;

        if (this.Selected)
        {
          itemState |= DrawItemState.Selected;
        }

        if (this.IsHover)
        {
          itemState |= DrawItemState.HotLight;
        }

        // The focus state needs the table to hold keyboard focus, this layer to be the focused
        // one, and the focus manager to allow cues, so a mouse-only user sees no focus styling.
        if (this.Table.Focused && this.Layers?.FocusedLayer == this && this.tabFocusManager.DrawFocusRectangle)
        {
          itemState |= DrawItemState.Focus;
        }

        return itemState;
      }
    }

        /// <summary>
        /// Gets a value indicating whether this instance is in the current client view.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is in the current client view; otherwise, <c>false</c>.
        /// </value>
      private bool IsInView
        {
          get
          {
            return IsVisible(this.Table, this.GetBoundsCore());
          }
        }

        /// <summary>
        /// Initializes a new <see cref="TableItem"/> instance.
        /// </summary>
        /// <param name="table">
        /// Represents the containing table. 
        /// </param>
        /// <param name="item">
        /// Represents the associated <see cref="IItem"/>. 
        /// </param>
        /// <param name="colorTable">
        /// Represents the color table. 
        /// </param>
        /// <param name="tabFocusManager">
        /// Represents the tab focus manager. 
        /// </param>
        public TableItem(Table table, IItem item, IMetroColorTable colorTable, ITabFocusManager tabFocusManager)
          : base(table)
        {
          this.item = item;
          this.tabFocusManager = tabFocusManager;
          this.ColorTable = colorTable;
          // Updates from the item are passed on only while the cell intersects the visible client
          // area; visibility is checked per notification, not once at subscription.
          this.whenUpdated = item.WhenUpdated.Where(unit => this.IsInView);
          // Starting at -1 makes CellIndex and GetIndexCore use the collection index until a cell
          // is assigned.
          this.cellIndex = -1;
          this.syncObject = new object();
        }

    /// <summary>
    /// Returns a <see cref="string"/> that represents this instance.
    /// </summary>
    /// <returns>
    /// A <see cref="string"/> that represents this instance.
    /// </returns>
    public override string ToString()
    {
      return this.item.DisplayText;
    }

        protected override void DisposeManagedResources()
    {
            base.DisposeManagedResources();
            // The item is disposed after the base class releases its resources; the cast throws if
            // the item does not implement IDisposable.
            this.DisposeItem();
    }

    protected virtual void DisposeItem()
    {
      ((IDisposable)this.item).Dispose();
    }

    protected override void DisposeUnmanagedResources()
    {
      base.DisposeUnmanagedResources();

      // The same lock is used by PaintImage, so the cached bitmap cannot be disposed while it is
      // being blended.
      lock (this.syncObject)
      {
        if (this.cachedBitmapPrimitive == null)
        {
          return;
        }

        this.cachedBitmapPrimitive.Dispose();
        this.cachedBitmapPrimitive = null;
      }
    }

    /// <summary>
    /// Set the selection state for this <see cref="TableItem"/>.
    /// </summary>
    /// <param name="e">
    /// <see cref="LayerSelectionEventArgs"/> that provides a context for this method.
    /// </param>
    protected override void SetSelectionState(LayerSelectionEventArgs e)
    {
      if (e.Select)
      {
        // A selection caused by a visibility change keeps other selections; otherwise a single
        // select, without multi-select, first clears every selection.
        if ((e.Reason & SelectionReason.VisibleChanged) == 0 && !this.ShouldMultiSelect)
        {
          // Clear the selection for all not for the case of visible

          // changed to prevent the web article select all items
          this.Layers.ClearSelection(SelectionReason.ClearAll);
        }

        this.Item.Select();
      }
      else
      {
        // When an empty selection is not allowed, a mouse-up deselect of the only selected layer
        // is ignored, so at least one item always stays selected.
        if (!this.Layers.AllowNoSelection && (e.Reason & SelectionReason.MouseUp) == SelectionReason.MouseUp && this.Layers.SelectedLayers.Count == 1)
        {
          return;
        }

        this.Item.Deselect();
      }

      // The base state is updated only after the view-model item has been selected or deselected;
      // the early return above leaves both unchanged.
      base.SetSelectionState(e);
    }

    /// <inheritdoc/>
    protected override RectangleF GetBoundsCore()
    {
      // The position comes from the row and column of the cell index, so bounds follow CellIndex
      // rather than any stored Location.
      return new RectangleF(
        new PointF(this.Table.GetColumnPosition(this.Column), this.Table.GetRowPosition(this.Row)),
        this.Size);
    }

    /// <summary>
    /// Gets the zero based index of this <see cref="TableItem"/>.
    /// </summary>
    /// <returns>
    /// The index.
    /// </returns>
    /// <remarks>
    /// Allows for infinte width tables by indicating the actual cell index that can be greater then <see cref="Layer.TotalChildren"/>.
    /// </remarks>
    protected override int GetIndexCore()
    {
      // Allows for infinte width tables by indicating the actual cell

      // index that can be greater then total children.
      return this.cellIndex == -1 ? base.GetIndexCore() : this.cellIndex;
    }

    protected override void OnDoubleClick()
    {
      this.Item.Execute();
    }

    protected override void OnSelectionChanged(LayerSelectionEventArgs e)
    {
      base.OnSelectionChanged(e);

      // All other selection changes should not be affected.
      if (!e.Select)
      {
        return;
      }

      Table.ScrollLayerIntoView(this);
    }

    /// <inheritdoc/>
    protected override void SetSelectedCore(LayerSelectionEventArgs e)
    {
      // This handles a mouse-down on an item that is already selected, so a drag can keep the
      // current selection.
      if ((e.Reason & SelectionReason.MouseDown) != 0 && e.Select && this.Selected)
      {
        // axiom (1) Existing selection should be preserved when dragging

        // a selected item.
        if (Layers.IsCtrlPressed && this.Layers.MultiSelect && this.Layers.SelectedVisibleLayers.Count > 1)
        {
          // Multiple selections are made on key up.                
          e.Select = false;
        }
        else if (!Layers.IsShiftPressed && this.Layers.SelectedLayers.Count > 1)
        {
          // Since this item is not ctrl pressed or going to be changed

          // then we need to ignore any other selection makes.
          this.Select(true, SelectionReason.Unknown); // Ensure only one item selected.
          return;
        }
      }

      base.SetSelectedCore(e);
    }

        /// <inheritdoc/>
        protected override void OnPaint(PaintLayerEventArgs paintLayerEventArgs)
        {
            base.OnPaint(paintLayerEventArgs);

            // Cells outside the visible client area are skipped, which avoids the image resize and
            // blend for off-screen items.
            if (!IsVisible(paintLayerEventArgs))
            {
                return;
            }

            paintLayerEventArgs.Graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
            var clientRectangle = Rectangle.Truncate(paintLayerEventArgs.Bounds);
            var imageRectangle = this.CalculateImageRectangle(clientRectangle);
            var textRectangle = this.CalculateTextRectangle(clientRectangle);
            // Background, image, text and focus rectangle are painted in that order, so each one
            // draws over the one before it.
            this.PaintBackground(paintLayerEventArgs, clientRectangle);
            this.PaintImage(paintLayerEventArgs, imageRectangle);
            this.PaintText(paintLayerEventArgs, textRectangle);
            this.PaintFocusRectangle(paintLayerEventArgs, clientRectangle);
        }

      /// <summary>
      /// Determines whether the specified layer is visible.
      /// </summary>
      /// <param name="paintLayerEventArgs">
      /// The paint layer event args.
      /// </param>
      /// <returns>
      /// <c>true</c> if the specified bounds is visible; otherwise, <c>false</c>.
      /// </returns>
      private static bool IsVisible(PaintLayerEventArgs paintLayerEventArgs)
      {
        // This throws if ImageContext is not a LayeredImage.
        return IsVisible((LayeredImage)paintLayerEventArgs.ImageContext, paintLayerEventArgs.Bounds);
      }

      /// <summary>
      /// Determines whether the specified bounds is visible to the user.
      /// </summary>
      /// <param name="layeredImage">
      /// The layeredImage.
      /// </param>
      /// <param name="bounds">
      /// The bounds.
      /// </param>
      /// <returns>
      /// <c>true</c> if the specified bounds is visible; otherwise, <c>false</c>.
      /// </returns>
      private static bool IsVisible(LayeredImage layeredImage, RectangleF bounds)
      {
        using (var matrix = layeredImage.GetMatrix())
        {
          // Both corners are moved into client space with the layer matrix, so scrolling and zoom
          // are taken into account before the intersect test.
          var points = new[] {bounds.Location, new PointF(bounds.Right, bounds.Bottom)};
          matrix.TransformPoints(points);
          var clientRectangleOffset = layeredImage.ClientRectangle;
          return clientRectangleOffset.IntersectsWith(Rectangle.Round(RectangleF.FromLTRB(points[0].X, points[0].Y, points[1].X, points[1].Y)));
        }
      }

    /// <summary>
    /// Calculates the image rectangle.
    /// </summary>
    /// <param name="clientRectangle">
    /// The client rectangle.
    /// </param>
    /// <returns>
    /// The calculated image rectangle.
    /// </returns>
    protected Rectangle CalculateImageRectangle(Rectangle clientRectangle)
    {
      var imageRectangle = clientRectangle;
      // The text band and image margin are cut from the bottom first, and then padding is removed
      // on every side. For example, a 120x140 cell with 20 px text gives 120x120, and then
      // 100x100.
      imageRectangle.Height -= this.Table.TextHeightPixels + this.VerticalImageMarginPixels;
      imageRectangle.Inflate(-this.HorizontalPaddingPixels, -this.VerticalPaddingPixels);

      if (this.item.BitmapPrimitive == null)
      {
        return imageRectangle;
      }

      // The image keeps its aspect ratio inside the padded area; without a bitmap, the whole area
      // is returned for the loading indicator.
      return Rectangle.Round(ShrinkToFit(imageRectangle, new RectangleF(PointF.Empty, this.item.BitmapPrimitive.Roi.Size)));
    }

    /// <summary>
    /// Calculates the text rectangle.
    /// </summary>
    /// <param name="clientRectangle">
    /// The client rectangle.
    /// </param>
    /// <returns>
    /// The calculated text rectangle.
    /// </returns>
    protected virtual Rectangle CalculateTextRectangle(Rectangle clientRectangle)
    {
      // The text band covers the full cell width and the bottom TextHeight plus vertical padding,
      // so it overlaps the bottom padding of the image area.
      return new Rectangle(clientRectangle.Left, clientRectangle.Bottom - this.Table.TextHeightPixels - VerticalPaddingPixels, clientRectangle.Width, this.Table.TextHeightPixels + VerticalPaddingPixels);
    }

    /// <summary>
    /// The content's rectangle scaled down (never up) to fit the bounds with its aspect ratio,
    /// centred in them.
    /// </summary>
    private static RectangleF ShrinkToFit(RectangleF bounds, RectangleF content)
    {
      if (content.Width <= 0 || content.Height <= 0)
      {
        return bounds;
      }

      var scale = Math.Min(1f, Math.Min(bounds.Width / content.Width, bounds.Height / content.Height));
      var size = new SizeF(content.Width * scale, content.Height * scale);
      return new RectangleF(bounds.X + (bounds.Width - size.Width) / 2f, bounds.Y + (bounds.Height - size.Height) / 2f, size.Width, size.Height);
    }

    /// <summary>
    /// Paints the text for this instance.
    /// </summary>
    /// <param name="paintLayeredEventArgs">
    /// The paint layered event arguments.
    /// </param>
    /// <param name="textRectangle">
    /// The rectangle to paint the text in.
    /// </param>
    protected virtual void PaintText(PaintLayerEventArgs paintLayeredEventArgs, Rectangle textRectangle)
    {
      var text = this.ToString();
      if (string.IsNullOrEmpty(text))
      {
        return;
      }

      this.PaintTextCore(paintLayeredEventArgs, textRectangle, text);
    }

    /// <summary>
    /// Paints the text.
    /// </summary>
    /// <param name="paintLayeredEventArgs">
    /// The paint layered event arguments.
    /// </param>
    /// <param name="textRectangle">
    /// The text rectangle.
    /// </param>
    /// <param name="text">
    /// The text.
    /// </param>
    protected virtual void PaintTextCore(PaintLayerEventArgs paintLayeredEventArgs, Rectangle textRectangle, string text)
    {
      // The graphics state is saved and restored so the text rendering hint does not affect later
      // painting on the shared Graphics.
      var graphicsState = paintLayeredEventArgs.Graphics.Save();

      try
      {
        paintLayeredEventArgs.Graphics.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;

        using (var font = new DeviceIndependentFont(MetroTheme.Fontname, 10, FontStyle.Regular, GraphicsUnit.Point, 1, null, true))
        {
          using (var stringFormat = new StringFormat(StringFormat.GenericDefault))
          {
            stringFormat.FormatFlags |= StringFormatFlags.NoWrap;
            stringFormat.Alignment = StringAlignment.Center;
            stringFormat.Trimming = StringTrimming.EllipsisCharacter;
            stringFormat.LineAlignment = StringAlignment.Center;

            using (var brush = new SolidBrush(this.Table.ColorTable.TableItemTextColor))
            {
              paintLayeredEventArgs.Graphics.DrawString(text, font, brush, textRectangle, stringFormat);
            }
          }
        }
      }
      finally
      {
        paintLayeredEventArgs.Graphics.Restore(graphicsState);
      }
    }

    /// <summary>
    /// Paints the item background
    /// </summary>
    /// <param name="paintLayeredEventArgs">
    /// The <see cref="PaintLayerEventArgs"/> that provides the context for this method.
    /// </param>
    /// <param name="clientRectangle">
    /// The bounds.
    /// </param>
    private void PaintBackground(PaintLayerEventArgs paintLayeredEventArgs, Rectangle clientRectangle)
    {
      var graphicsState = paintLayeredEventArgs.Graphics.Save();

      try
      {
        // Drawing is moved to the cell origin so the rectangle can be offset to 0,0 below and the
        // fills use local coordinates.
        paintLayeredEventArgs.Graphics.TranslateTransform(clientRectangle.Left, clientRectangle.Top);

        clientRectangle.Offset(-clientRectangle.Left, -clientRectangle.Top);
        paintLayeredEventArgs.Graphics.FillRectangle(Brushes.White, clientRectangle);

        var states = this.DrawItemState;

        var hover = (states & DrawItemState.HotLight) > 0;
        var selected = (states & DrawItemState.Selected) > 0;
        // This is the same test as in PaintFocusRectangle; it reads DrawItemState a second time
        // instead of using states.
        var isFocused = (this.DrawItemState & (DrawItemState.NoFocusRect | DrawItemState.Focus)) == DrawItemState.Focus;
        var hideSelection = (states & DrawItemState.ComboBoxEdit) > 0;
        var focused = (states & DrawItemState.Inactive) == 0;

        // A plain cell, or a hovered cell with hover disabled, keeps only the white fill.
        if ((!hover || this.DisableHover) && !selected)
        {
          return;
        }

        var borderColor = this.Table.ColorTable.TableItemHoverBorderColor;
        var gradient1 = this.Table.ColorTable.TableItemHoverBackGradientOneColor;
        var gradient2 = this.Table.ColorTable.TableItemHoverBackGradientTwoColor;
        var strokeGradient1 = this.Table.ColorTable.TableItemHoverStrokeGradientOneColor;
        var strokeGradient2 = this.Table.ColorTable.TableItemHoverStrokeGradientTwoColor;

        // Focused colours win over selected ones, and selected colours win over the default hover
        // colours.
        if (isFocused)
        {
          borderColor = this.Table.ColorTable.TableItemFocusedBorderColor;
          gradient1 = this.Table.ColorTable.TableItemFocusedBackGradientOneColor;
          gradient2 = this.Table.ColorTable.TableItemFocusedBackGradientTwoColor;
          strokeGradient1 = this.Table.ColorTable.TableItemFocusedStrokeGradientOneColor;
          strokeGradient2 = this.Table.ColorTable.TableItemFocusedStrokeGradientTwoColor;
        }
        else if (selected)
        {
          borderColor = this.Table.ColorTable.TableItemSelectedBorderColor;
          gradient1 = this.Table.ColorTable.TableItemSelectedBackGradientOneColor;
          gradient2 = this.Table.ColorTable.TableItemSelectedBackGradientTwoColor;
          strokeGradient1 = this.Table.ColorTable.TableItemSelectedStrokeGradientOneColor;
          strokeGradient2 = this.Table.ColorTable.TableItemSelectedStrokeGradientTwoColor;
        }

        // This overrides the colours only when Inactive is set; DrawItemState never sets Inactive
        // or ComboBoxEdit, so with the shown code it never applies.
        if (!hover && !hideSelection && !focused)
        {
          borderColor = this.Table.ColorTable.TableItemUnfocusedBorderColor;
          gradient1 = this.Table.ColorTable.TableItemUnfocusedBackGradientOneColor;
          gradient2 = this.Table.ColorTable.TableItemUnfocusedBackGradientTwoColor;
          strokeGradient1 = this.Table.ColorTable.TableItemUnfocusedStrokeGradientOneColor;
          strokeGradient2 = this.Table.ColorTable.TableItemUnfocusedStrokeGradientTwoColor;
        }

        paintLayeredEventArgs.Graphics.SmoothingMode = SmoothingMode.AntiAlias;

        using (var brush = new LinearGradientBrush(new Rectangle(clientRectangle.Left, clientRectangle.Top, clientRectangle.Width, clientRectangle.Height), gradient1, gradient2, LinearGradientMode.Vertical))
        {
          paintLayeredEventArgs.Graphics.FillRectangle(brush, clientRectangle);
        }

        using (var pen = new Pen(borderColor))
        {
          paintLayeredEventArgs.Graphics.DrawRectangle(pen, clientRectangle);
        }

        // The inner stroke is drawn one pixel inside the border, giving a two-tone edge.
        clientRectangle.Inflate(-1, -1);
        using (var brush = new LinearGradientBrush(clientRectangle, strokeGradient1, strokeGradient2, LinearGradientMode.Vertical))
        {
          using (var pen2 = new Pen(brush))
          {
            paintLayeredEventArgs.Graphics.DrawRectangle(pen2, clientRectangle);
          }
        }
      }
      finally
      {
        paintLayeredEventArgs.Graphics.Restore(graphicsState);
      }
    }

    /// <summary>
    /// Paints the image representing the underlying item, if available.
    /// </summary>
    /// <param name="paintLayerEventArgs">
    /// The paint layered event args.
    /// </param>
    /// <param name="imageRectangle">
    /// The image rectangle.
    /// </param>
    protected virtual void PaintImage(PaintLayerEventArgs paintLayerEventArgs, Rectangle imageRectangle)
    {
      // The lock is held while the cached bitmap is read and rebuilt, to match the disposal in
      // DisposeUnmanagedResources.
      lock (this.syncObject)
      {
        if (this.item.BitmapPrimitive == null)
        {
          // A failed load shows the unavailable icon; a bitmap that is still loading shows the
          // loading indicator.
          if (this.item.FailedToLoadImage)
          {
            this.PaintThumbnailUnavailableIndicator(paintLayerEventArgs);
            return;
          }

          Indicator.PaintThumbnailLoadingLight(paintLayerEventArgs.Graphics, imageRectangle, this.Table.ColorTable); 
          return;
        }

        // The resize, blend and border drawing are all done under the shared GDI lock.
        using (GdiSafeLock.Enter())
        {
          imageRectangle = Rectangle.Round(ShrinkToFit(imageRectangle, new RectangleF(PointF.Empty, this.item.BitmapPrimitive.Roi.Size)));
          this.PaintBitmapPrimitive(paintLayerEventArgs, imageRectangle, this.item.BitmapPrimitive);

          if (this.item.DrawBorder)
          {
            this.PaintItemBorder(paintLayerEventArgs, imageRectangle);
          }
        }
      }
    }

    /// <summary>
    /// Paints the thumbnail unavailable indicator.
    /// </summary>
    /// <param name="paintLayerEventArgs">
    /// The paint layer event args.
    /// </param>
    private void PaintThumbnailUnavailableIndicator(PaintLayerEventArgs paintLayerEventArgs)
    {
      // The icon is scaled to fit the centred indicator bounds, which take 0.45 of the cell, and
      // it is resized again for every paint without caching.
      var iconBounds = DrawingHelper.ShrinkImageToFit(Zaldaren.Drawing.Indicator.CalculateCenterIndicatorBounds(paintLayerEventArgs.Bounds, 0.45f), Zaldaren.ContentLibrary.Resources.Properties.Resources.Unavailable320px);
      using (var bitmapPrimitive = BitmapPrimitive.FromBitmap(Zaldaren.ContentLibrary.Resources.Properties.Resources.Unavailable320px))
      {
        using (var roiBitmapPrimitive = bitmapPrimitive.Resize(iconBounds.Size))
        {
          this.PaintBitmapPrimitive(paintLayerEventArgs, iconBounds, roiBitmapPrimitive);
        }
      }
    }

    /// <summary>
    /// Places a bitmap on to the drawing surface at the provided roi.
    /// </summary>
    /// <param name="paintLayeredEventArgs">
    /// The paint layered event args.
    /// </param>
    /// <param name="imageRectangle">
    /// The image rectangle.
    /// </param>
    /// <param name="bitmapPrimitive">
    /// The bitmap primitive.
    /// </param>
    private unsafe void PaintBitmapPrimitive(PaintLayerEventArgs paintLayeredEventArgs, Rectangle imageRectangle, BitmapPrimitive bitmapPrimitive)
    {
      var layeredImage = (LayeredImage)paintLayeredEventArgs.ImageContext;
      var location = imageRectangle;
      using (var matrix = layeredImage.GetMatrix())
      {
        var points = new[] { location.Location, new Point(location.Right, location.Bottom) };
        matrix.TransformPoints(points);
        location = Rectangle.FromLTRB(points[0].X, points[0].Y, points[1].X, points[1].Y);
      }

      var layoutRectangle = location;
      // The Y value is flipped from the bottom of the client area because the target buffer is
      // stored bottom-up, which is also why the cache is mirrored.
      layoutRectangle.Y = layeredImage.ClientSize.Height - layoutRectangle.Bottom;
      // The cache is rebuilt when the logical size or the transformed width changes, so both
      // scrolling offsets and zoom are handled.
      if (this.cachedBitmapPrimitive == null || (this.cachedBitmapPrimitive.Roi.Size != imageRectangle.Size || this.cachedBitmapPrimitiveWidth != location.Width))
      {
        if (this.cachedBitmapPrimitive != null)
        {
          this.cachedBitmapPrimitive.Dispose();
          this.cachedBitmapPrimitive = null;
        }

        this.cachedBitmapPrimitive = bitmapPrimitive.Resize(layoutRectangle.Size);
        this.cachedBitmapPrimitive.Mirror(IppiAxis.ippAxsHorizontal);
        this.cachedBitmapPrimitiveWidth = layoutRectangle.Width;
      }

      // The blend writes straight into the layer's pixel buffer, skipping Graphics, so it is not
      // affected by the graphics transform.
      Blend((byte*)paintLayeredEventArgs.Bits.Buffer, layoutRectangle, paintLayeredEventArgs.Bits.Roi, this.cachedBitmapPrimitive);
    }

    /// <summary>
    /// Paints the border representing the underlying image, if the item returns with <see cref="IItem.DrawBorder"/> set to true.
    /// </summary>
    /// <param name="paintLayeredEventArgs">
    /// The paint layered event args.
    /// </param>
    /// <param name="imageRectangle">
    /// The image rectangle.
    /// </param>
    private void PaintItemBorder(PaintLayerEventArgs paintLayeredEventArgs, Rectangle imageRectangle)
    {
      using (var borderPen = new Pen(this.ImageBorderColor))
      {
        // The border is pushed out one pixel on the left and top, because DrawRectangle already
        // paints one pixel beyond the right and bottom edges.
        paintLayeredEventArgs.Graphics.DrawRectangle(borderPen, Rectangle.FromLTRB(imageRectangle.Left - 1, imageRectangle.Top - 1, imageRectangle.Right, imageRectangle.Bottom));
      }
    }

    /// <summary>
    /// Paints the focus rectangle.
    /// </summary>
    /// <param name="paintLayeredEventArgs">
    /// The paint layered event args.
    /// </param>
    /// <param name="clientRectangle">
    /// The client rectangle.
    /// </param>
    private void PaintFocusRectangle(PaintLayerEventArgs paintLayeredEventArgs, Rectangle clientRectangle)
    {
      var state = this.DrawItemState;
      var isFocused = (state & (DrawItemState.NoFocusRect | DrawItemState.Focus)) == DrawItemState.Focus;

      if (!isFocused)
      {
        return;
      }

      // The focus rectangle is grown by one pixel so it sits just outside the cell background.
      ControlPaint.DrawFocusRectangle(paintLayeredEventArgs.Graphics, Rectangle.Inflate(clientRectangle, 1, 1));
    }

    /// <summary>
    /// Projects one buffer into a roi in a destination buffer.
    /// </summary>
    /// <param name="destinationBuffer">Pointer to a buffer.</param>
    /// <param name="destinationBounds">Relative location of the destination buffer in the destination image.</param>
    /// <param name="destinationRegionOfInterest">Width and height of the destinationBuffer.</param>
    /// <param name="sourceBuffer">Source buffer to project into the destinationBuffer region of interest.</param>
    private static unsafe void Blend(byte* destinationBuffer, Rectangle destinationBounds, Rectangle destinationRegionOfInterest, BitmapPrimitive sourceBuffer)
    {
      // Normalize the location of the destination location within the region of interest. 
      var normalizedBounds = Rectangle.Intersect(destinationBounds, new Rectangle(0, 0, destinationRegionOfInterest.Width, destinationRegionOfInterest.Height));
      // This is the start of the visible part inside the source, which is non-zero when the
      // destination is clipped on the left or top.
      var offsetLocation = new Rectangle(normalizedBounds.Left - destinationBounds.Left, normalizedBounds.Top - destinationBounds.Top, normalizedBounds.Width, normalizedBounds.Height);
      if (normalizedBounds.Width <= 0 || normalizedBounds.Height <= 0)
      {
        return;
      }

      // The buffer is assumed to be 4 bytes per pixel with a stride of ROI width times 4. For
      // example, with width 100, left 5 and top 2, the offset is 4*(200+5) = 820 bytes.
      destinationBuffer += 4 * (destinationRegionOfInterest.Width * normalizedBounds.Top + normalizedBounds.Left);

      // Transfer the buffer.
      sourceBuffer.Blend(destinationBuffer, destinationRegionOfInterest.Width * 4, normalizedBounds.Size, offsetLocation, IppiAlphaType.OverPremul, null, null);
    }
  }
}
