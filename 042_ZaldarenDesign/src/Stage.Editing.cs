using System;
using System.Linq;
using System.Windows.Forms;
using Zaldaren.Design.Shapes;
using Zaldaren.Windows.Forms.Ribbon;

namespace Zaldaren.Design;

/// <summary>
/// The stage's members that reach into the model: the slide being edited, the layers' ribbon
/// context popups and the release of a press that a dialog took.
/// </summary>
public partial class Stage
{
    private StageRtfEditor rtfEditor;

    /// <summary>
    /// The slide (or slide layer, or state) being edited on the stage.
    /// </summary>
    public ISlideBase ActiveSlideBase => ProjectProvider.CurrentSlideBase;

    /// <summary>
    /// The stage's mode: drawing, cropping, a format or animation painter ...; Normal while the
    /// shapes are simply selected and edited.
    /// </summary>
    public StageMode Mode { get; set; }

    /// <summary>True while a selected shape is being edited (its text in place).</summary>
    public bool Editing => SelectedLayers.OfType<ShapeLayer>().Any(layer => layer.Shape is { IsEditing: true });

    private ChromiumVideoPreview videoPreview;

    /// <summary>The player laid over the stage to preview a video shape, made on first use.</summary>
    internal ChromiumVideoPreview VideoPreview => videoPreview ??= new ChromiumVideoPreview(this);

    /// <summary>True while a video shape is previewed on the stage.</summary>
    public bool VideoPreviewing => videoPreview?.IsPreviewing == true;

    /// <summary>
    /// The formatting of the text that the stage's selection shows (the ribbon's text formatting).
    /// </summary>
    public StageRtfEditor RtfEditor => rtfEditor ??= new StageRtfEditor();

    /// <summary>
    /// Runs <paramref name="action"/> on the text box that is edited in place on the stage (the
    /// layer that has the focus), so that a ribbon change reaches its text and its default
    /// formatting; false when no text box is edited in place, and the formatter context's change
    /// alone applies.
    /// </summary>
    public bool CheckIfNeedInlineEdit(Action<ITextBoxBase> action)
    {
        if ((Layers.FocusedLayer as ShapeLayer)?.Shape is not ITextBoxBase { CanInlineEdit: true } textBox)
        {
            return false;
        }

        action(textBox);
        return true;
    }

    /// <summary>
    /// Leaves the stage's mode and any shape insertion in progress, back to normal editing; the
    /// commands that follow the mode are told when the mode changed.
    /// </summary>
    public void ResetMode()
    {
        IsInserting = false;
        if (Mode == StageMode.Normal)
        {
            return;
        }

        Mode = StageMode.Normal;
        Commands.Command.NotifyModeChanged();
    }

    /// <summary>
    /// The ribbon context popup of the layer that has the mouse, else of the first selected layer
    /// that offers one; null when none does.
    /// </summary>
    public RibbonContextPopup GetRibbonContextPopup() =>
        (Layers.FocusedLayer as ShapeLayer)?.GetRibbonContextPopup()
        ?? SelectedLayers.OfType<ShapeLayer>().Select(layer => layer.GetRibbonContextPopup()).FirstOrDefault(popup => popup != null);

    /// <summary>
    /// Hands the stage a mouse release that it did not get (a dialog opened during a press took
    /// it): with a layer still holding the press and no button down, that layer is released where
    /// the pointer is now.
    /// </summary>
    public void PeekMouseUp()
    {
        if (Layers.FocusedLayer == null || MouseButtons != MouseButtons.None)
        {
            return;
        }

        var position = PointToClient(Cursor.Position);
        OnMouseUp(new MouseEventArgs(MouseButtons.Left, 1, position.X, position.Y, 0));
    }

    /// <summary>
    /// Lets go of the mouse before a ribbon popup opens over the stage: a drag in progress is
    /// undone and the stage stops capturing the mouse, so the popup's clicks don't reach it.
    /// </summary>
    public void SuspendMouse()
    {
        if (Layers?.IsDragging == true)
        {
            CancelDrag();
        }

        Capture = false;
    }

    /// <summary>
    /// Draws the stage afresh after the background of <paramref name="slide"/> changed, when it is
    /// the slide shown or a master or layout that the shown slide may take its background from.
    /// </summary>
    public void SlideBackgroundChanged(ISlideBase slide)
    {
        if (slide is null || ReferenceEquals(slide, ActiveSlideBase) || slide is IBaseLayout)
        {
            Invalidate();
        }
    }
}
