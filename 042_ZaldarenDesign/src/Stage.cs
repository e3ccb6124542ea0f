using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Windows.Forms;
using WebBrowser = Zaldaren.Windows.Forms.Web.WebBrowser;

namespace Zaldaren.Design;

/// <summary>
/// The slide's editing surface: the layered image that the slide view shows its shapes on, with its zoom,
/// its insert and animation-display modes, and the web object previews laid over it. Written from its
/// callers (the shapes' layers and renderers, the video and web object previews, the slide view).
/// </summary>
public partial class Stage : LayeredImage, IImageContext
{
    private Shapes.IWebObjectPreviewState previewState;

    /// <summary>
    /// Raised after the stage has scrolled.
    /// </summary>
    public event EventHandler Scrolled;

    /// <summary>
    /// Raised after the zoom has changed.
    /// </summary>
    public event EventHandler ZoomChanged;

    /// <summary>
    /// Raised when a layer on the stage has changed.
    /// </summary>
    public event EventHandler Changed;

    /// <summary>
    /// Raised when the selection of the stage's layers has changed.
    /// </summary>
    public event EventHandler<LayerSelectionEventArgs> SelectionChanged;

    /// <summary>
    /// True while a new shape is being drawn: its drag sizes the shape from the bottom-right corner.
    /// </summary>
    public bool IsInserting { get; set; }

    /// <summary>
    /// True while the stage plays the shapes' animations.
    /// </summary>
    public bool DisplayAnimations { get; set; }

    /// <summary>
    /// The zoom in percent (100 is actual size).
    /// </summary>
    public virtual float ZoomPercent
    {
        get => Scale * 100f;
        set
        {
            var scale = value / 100f;
            imageSize = ImageSize.Percentage;
            if (scale > 0 && scale != Scale)
            {
                Scale = scale;
                ZoomChanged?.Invoke(this, EventArgs.Empty);
            }
        }
    }

    public float ScaleX => Scale;

    public float ScaleY => Scale;

    /// <summary>
    /// A mouse event moved from client to stage coordinates.
    /// </summary>
    public new MouseEventArgs TransformMouseEvent(MouseEventArgs e) => base.TransformMouseEvent(e);

    /// <summary>
    /// A stage point in client coordinates.
    /// </summary>
    public Point StageToClient(Point point)
    {
        var points = new[] { point };
        using (var matrix = GetMatrix())
        {
            matrix.TransformPoints(points);
        }

        return points[0];
    }

    /// <summary>
    /// Runs the selection change handling again for the current selection (after a change that the
    /// selection's views show).
    /// </summary>
    public void PerformSelectionChange()
    {
        OnSelectionChanged(new LayerSelectionEventArgs(LayerSelectionType.Undefined, Layers, null));
    }

    /// <summary>
    /// Lays a browser over the web object's place on the stage, showing the page its preview opens.
    /// </summary>
    public void ShowPreview(Shapes.IWebObjectPreview webObject)
    {
        previewState = webObject.GetState();
        var bounds = previewState.Bounds;
        var points = new[] { bounds.Location, new PointF(bounds.Right, bounds.Bottom) };
        using (var matrix = GetMatrix())
        {
            matrix.TransformPoints(points);
        }

        var preview = new PreviewWebObject(this) { ShowControls = previewState.ShowControls };
        preview.Bounds = Rectangle.Round(RectangleF.FromLTRB(points[0].X, points[0].Y, points[1].X, points[1].Y));
        Controls.Add(preview);
        preview.Navigate(previewState.Url);
        previewState.Previewing = true;
        // The preview closes once it loses the focus (PreviewWebObject.PreFilterMessage).
        preview.Focus();
    }

    /// <summary>
    /// Closes the web object preview laid over the stage, if one is shown.
    /// </summary>
    public void HidePreview()
    {
        foreach (var preview in Controls.OfType<WebBrowser>().ToList())
        {
            Controls.Remove(preview);
            preview.Dispose();
        }

        if (previewState != null)
        {
            previewState.Previewing = false;
            previewState = null;
        }
    }

    /// <summary>
    /// The shapes selected on the stage become the ones the ribbon's commands format (the commands
    /// that wait for a selection change update in the next pass), and the slide announces the
    /// change (ProjectFile.ShapeSelected).
    /// </summary>
    protected override void OnSelectionChanged(LayerSelectionEventArgs e)
    {
        if (Slide is ISlideBase slideBase)
        {
            UI.Ribbon.FormatterContext.Shapes = slideBase.SelectedShapes;
            Commands.Command.NotifyShapeSelectionChanged();
            slideBase.NotifySelectionChanged(e);
        }

        Invalidate();
        SelectionChanged?.Invoke(this, e);
    }

    protected override void OnScroll(ScrollEventArgs se)
    {
        base.OnScroll(se);
        Scrolled?.Invoke(this, EventArgs.Empty);
    }

    void IImageContext.Changed(LayerEventArgs e)
    {
        Invalidate();
        Changed?.Invoke(this, EventArgs.Empty);
    }

    void IImageContext.SelectionChanged(LayerSelectionEventArgs e) => OnSelectionChanged(e);
}
