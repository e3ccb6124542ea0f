using System;
using System.Windows.Forms;
using Zaldaren.Design.ThreeSixtyDegreeMedia;

namespace Zaldaren.Design;

/// <summary>
/// The view a slide (or layout, master or shape state) is edited in: its stage, the in-place text
/// editor open on it, and the 360° media editor when one is shown. The program's view derives from
/// it and supplies its own stage.
/// </summary>
public class SlideView : UserControl
{
    private IShapeContainer slide;
    private Stage stage;

    /// <summary>Raised after <see cref="Slide"/> changed.</summary>
    public event EventHandler SlideChanged;

    /// <summary>The stage the slide is drawn and edited on, made on first use.</summary>
    public Stage Stage => stage ??= CreateStageInstance();

    /// <summary>The slide being edited; null when none is.</summary>
    public virtual IShapeContainer Slide
    {
        get => slide;
        set
        {
            if (ReferenceEquals(slide, value))
            {
                return;
            }

            slide = value;
            OnSlideChanged(EventArgs.Empty);
        }
    }

    /// <summary>The in-place text editor open on the stage; null while no text is edited.</summary>
    public ITextEditor InplaceEditor { get; protected set; }

    /// <summary>The 360° media editor shown in place of the stage; null while none is.</summary>
    public ThreeSixtyDegreeMediaEditor ThreeSixtyDegreeMediaEditor { get; protected set; }

    /// <summary>
    /// Ends the in-place editing, and lets the edited slide's thumbnail update unless it is a
    /// master or layout whose thumbnails are to stay as they are.
    /// </summary>
    public virtual void Commit(bool updateCurrentSlide, bool noMasterThumbsUpdate)
    {
        var editor = InplaceEditor;
        InplaceEditor = null;
        editor?.Dispose();

        if (updateCurrentSlide && Slide is ISlideBase slideBase && !(noMasterThumbsUpdate && slideBase is IBaseLayout))
        {
            slideBase.NotifyThumbnailChanged();
        }
    }

    protected virtual Stage CreateStageInstance() => new Stage();

    protected virtual void OnSlideChanged(EventArgs e) => SlideChanged?.Invoke(this, e);

    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            InplaceEditor?.Dispose();
            InplaceEditor = null;
            stage?.Dispose();
            stage = null;
        }

        base.Dispose(disposing);
    }
}
