using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Zaldaren.Collections.Generic;
using Zaldaren.Drawing.Theme;
using Zaldaren.Translation;
using Zaldaren.Windows.Forms;

namespace Zaldaren.Drawing.Imaging;

/// <summary>
/// The layers of an image, in paint order.
/// </summary>
public class Layers : List<Layer>
{
    public Layers()
    {
    }

    public Layers(IImageContext owner)
    {
        StageContext = owner;
    }

    /// <summary>
    /// The image the layers are on; Add stages each layer on it.
    /// </summary>
    public virtual IImageContext StageContext { get; set; }

    public IImageContext Owner => StageContext;

    private int selectionDepth;
    private int updateDepth;

    /// <summary>
    /// Starts a batch of changes to the layers; the image is repainted when the outermost batch
    /// ends (EndUpdate).
    /// </summary>
    public void BeginUpdate() => updateDepth++;

    /// <summary>
    /// Ends a batch begun by BeginUpdate; ending the outermost one repaints the image.
    /// </summary>
    public void EndUpdate()
    {
        if (updateDepth == 0)
            throw new InvalidOperationException("Unpaired BeginUpdate - EndUpdate");
        if (--updateDepth == 0)
            StageContext?.Invalidate();
    }

    /// <summary>
    /// The layer that took the last mouse press; it gets the moves and the release.
    /// </summary>
    public Layer FocusedLayer { get; set; }

    public List<Layer> SelectedLayers => FindAll(layer => layer.Selected);

    public bool HasSelectedLayers => Exists(layer => layer.Selected);

    /// <summary>The selected layers that are shown.</summary>
    public List<Layer> SelectedVisibleLayers => FindAll(layer => layer.Selected && layer.Visible);

    /// <summary>Whether the selection may be empty; a derived collection may keep one layer selected.</summary>
    public virtual bool AllowNoSelection => true;

    /// <summary>Whether more than one layer may be selected at once.</summary>
    public virtual bool MultiSelect => true;

    /// <summary>Raised after Add put a layer in the collection.</summary>
    public event EventHandler<ItemEventArgs<Layer>> Inserted;

    /// <summary>Raised after Remove took a layer out of the collection.</summary>
    public event EventHandler<ItemEventArgs<Layer>> Removed;

    public new void Add(Layer layer)
    {
        layer.Layers = this;
        if (Owner != null)
            layer.StageContext = Owner;
        base.Add(layer);
        layer.NotifyAdded();
        Inserted?.Invoke(this, new ItemEventArgs<Layer>(layer));
    }

    /// <summary>Puts the layer in the collection just before <paramref name="before"/>, as Add does at the end.</summary>
    public void InsertBefore(Layer before, Layer layer)
    {
        layer.Layers = this;
        if (Owner != null)
            layer.StageContext = Owner;
        Insert(IndexOf(before), layer);
        layer.NotifyAdded();
        Inserted?.Invoke(this, new ItemEventArgs<Layer>(layer));
    }

    public new bool Remove(Layer layer)
    {
        if (!base.Remove(layer))
            return false;

        if (FocusedLayer == layer)
            FocusedLayer = null;
        if (layer.Layers == this)
            layer.Layers = null;
        OnRemoveComplete(layer);
        layer.NotifyRemoved();
        Removed?.Invoke(this, new ItemEventArgs<Layer>(layer));
        return true;
    }

    /// <summary>
    /// The topmost layer under the event's point (in stage coordinates), or null.
    /// </summary>
    public Layer FindLayer(LayerMouseEvent mouseEvent, MouseEventArgs e)
    {
        var point = new PointF(e.X, e.Y);
        for (int i = Count - 1; i >= 0; i--)
        {
            if (this[i].HitTest(point))
                return this[i];
        }

        return null;
    }

    /// <summary>
    /// Passes a press to the layer under the point, which becomes the focused layer, and returns it.
    /// </summary>
    public virtual Layer OnMouseDown(MouseEventArgs e)
    {
        var layer = FindLayer(LayerMouseEvent.Down, e);
        FocusedLayer = layer;
        layer?.MouseDown(e);
        return layer;
    }

    /// <summary>
    /// Passes a move to the layer under the point and returns that layer.
    /// </summary>
    public Layer OnMouseMove(MouseEventArgs e)
    {
        var layer = FindLayer(LayerMouseEvent.Move, e);
        layer?.MouseMove(e);
        return layer;
    }

    /// <summary>
    /// Removes every layer, after OnClear.
    /// </summary>
    public new void Clear()
    {
        OnClear();
        base.Clear();
    }

    /// <summary>
    /// Called after Remove took a layer out of the collection, before Removed is raised.
    /// </summary>
    protected virtual void OnRemoveComplete(Layer layer)
    {
    }

    protected virtual void OnClear()
    {
    }

    /// <summary>
    /// Copies the selected layers while they are dragged by offset; true when the collection did it.
    /// </summary>
    public virtual bool DragCopy(PointF offset)
    {
        return false;
    }

    /// <summary>
    /// Starts a batch of selection changes; the image is repainted once at EndSelection.
    /// </summary>
    public void BeginSelection(ulong reason)
    {
        selectionDepth++;
    }

    public void EndSelection()
    {
        if (selectionDepth > 0 && --selectionDepth == 0)
            StageContext?.Invalidate();
    }

    public bool InSelection => selectionDepth > 0;

    public void ClearSelection()
    {
        ClearSelection(SelectionReason.Unknown);
    }

    public virtual void ClearSelection(ulong reason)
    {
        ClearSelection(null, reason);
    }

    /// <summary>
    /// Deselects every selected layer that excludePredicate (when given) doesn't keep.
    /// </summary>
    public virtual void ClearSelection(Predicate<Layer> excludePredicate, ulong reason)
    {
        BeginSelection(reason);
        try
        {
            foreach (var layer in SelectedLayers)
            {
                if (excludePredicate == null || !excludePredicate(layer))
                    layer.Deselect(reason);
            }
        }
        finally
        {
            EndSelection();
        }
    }

    public virtual void SelectAll(ulong reason)
    {
        BeginSelection(reason);
        try
        {
            foreach (var layer in ToArray())
                layer.Select(reason);
        }
        finally
        {
            EndSelection();
        }
    }

    /// <summary>
    /// Selects every layer that match takes; exclusive first deselects the others.
    /// </summary>
    public virtual void Select(Predicate<Layer> match, ulong reason, bool exclusive = true)
    {
        BeginSelection(reason);
        try
        {
            foreach (var layer in FindAll(match))
                layer.Select(exclusive, reason);
        }
        finally
        {
            EndSelection();
        }
    }

    /// <summary>
    /// Deselects every layer that match takes.
    /// </summary>
    public void Deselect(Predicate<Layer> match, ulong reason)
    {
        BeginSelection(reason);
        try
        {
            foreach (var layer in FindAll(match))
                layer.Deselect(reason);
        }
        finally
        {
            EndSelection();
        }
    }

    /// <summary>
    /// Whether the selection is being dragged to a new place (not sized or turned).
    /// </summary>
    public bool MovingSelection => IsDragging && FocusedLayer is { DragEdge: DragEdge.Move };

    /// <summary>
    /// The point moved to the nearest grid line of the image's grid (unchanged without a grid).
    /// </summary>
    public static PointF PointToGrid(float x, float y, IImageContext context)
    {
        var spacing = context?.GridSpacing ?? SizeF.Empty;
        if (spacing.Width > 0f)
            x = (float)Math.Round(x / spacing.Width) * spacing.Width;
        if (spacing.Height > 0f)
            y = (float)Math.Round(y / spacing.Height) * spacing.Height;
        return new PointF(x, y);
    }

    public static PointF PointToGrid(PointF point, IImageContext context) => PointToGrid(point.X, point.Y, context);

    internal void InvokeSelectionChange(LayerSelectionEventArgs e) => SelectionChange(e);

    /// <summary>
    /// Called when a layer of the collection is selected or deselected.
    /// </summary>
    protected virtual void SelectionChange(LayerSelectionEventArgs e)
    {
        OnSelectionChanged(e);
    }

    /// <summary>
    /// Raised when a layer of the collection is selected or deselected.
    /// </summary>
    public event LayerSelectionEventHandler SelectionChanged;

    protected virtual void OnSelectionChanged(LayerSelectionEventArgs e) => SelectionChanged?.Invoke(this, e);

    /// <summary>
    /// Passes an event of a layer (a named request such as a preview) on to the stage that shows
    /// the layers.
    /// </summary>
    public void NotifyEvent(string eventName, Layer sender) => StageContext?.NotifyEvent(eventName, sender);

    /// <summary>
    /// True while a layer of the collection is dragged with the mouse.
    /// </summary>
    public bool IsDragging { get; set; }

    public static bool IsShiftPressed => (Control.ModifierKeys & Keys.Shift) == Keys.Shift;

    public static bool IsCtrlPressed => (Control.ModifierKeys & Keys.Control) == Keys.Control;

    /// <summary>
    /// Paints the visible layers in paint order.
    /// </summary>
    public void Paint(PaintLayeredEventArgs e) => OnPaint(e);

    /// <summary>
    /// Paints the visible layers in paint order outside the stage (thumbnails, exports): each
    /// paints for context with the given theme, state, language and bits; pagingContext (the
    /// slide or shape painted for) is handed on as the paint's value.
    /// </summary>
    public void DrawThumbnail(IImageContext context, Graphics g, object pagingContext, DrawingTheme theme, PaintState state = PaintState.Thumbnail, ILanguage language = null, BitmapPrimitive ipp = null)
    {
        foreach (var layer in ToArray())
        {
            if (!layer.Visible)
                continue;
            using (var e = new PaintLayerEventArgs(context, g, layer.Location, g.ClipBounds, layer.Rotation, state, DrawHandleState.Never, null, pagingContext, ipp, theme) { Language = language })
            {
                layer.Paint(e);
            }
        }
    }

    protected virtual void OnPaint(PaintLayeredEventArgs e)
    {
        foreach (var layer in ToArray())
        {
            if (layer.Visible)
                layer.Paint(e);
        }
    }
}
