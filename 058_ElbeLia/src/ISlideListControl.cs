/*
 * Slide list control bound to a project, offering scene and slide selection, a multi-selection
 * kept apart from the single selection, slide and scene insertion, clipboard and slide commands,
 * and change events. Bind attaches a project and Unbind detaches it.
 */
using ElbeLia.Slides;
using Zaldaren.Design;
using Zaldaren.Model;
using Zaldaren.Undo;
using System;
using System.Collections.Generic;

namespace ElbeLia;

public interface ISlideListControl : ISlideCommands, IClipboard
{
    bool Visible { get; set; }

    bool Dirty { get; set; }

    IProject Project { get; set; }
    int SelectedItemCount { get; }

    IScene SelectedScene();
    ISlide? SelectedSlide();
    IReadOnlyList<ISlide> SelectedSlides();

    IEnumerable<IScene> SelectedScenes();

    void SelectSlides(IReadOnlyList<ISlide> slides);

    void AddSlides(object tag);
    void InsertSlides(IReadOnlyList<ISlide> slides, SlideInsertEventArgs args);
    void InsertSceneAndSlides(IScene scene, SlideInsertEventArgs args);

    /// <summary>
    /// fit and publish default to false, so a plain Bind(project) requests neither.
    /// </summary>
    void Bind(IProject project, bool fit = false, bool publish = false);

    event EventHandler<SceneCountChangeEventArgs>? SceneCountChange;

    void Unbind();

    event EventHandler CurrentSlideChange;

    event EventHandler SlideSelectionChanged;

    void UpdateFormatterContext();

    void ResetSelection(ISlide slide);

    /// <summary>
    /// Multi-selected items come back as ISlideBase, while MultiSelectSlides takes ISlide values.
    /// </summary>
    IReadOnlyList<ISlideBase> MultiSelectedSlides();
    void MultiSelectSlides(IReadOnlyList<ISlide> slides);
    void ClearMultiSelected(bool clearselected = false);

    event EventHandler MultiSelectionChanged;

    void RestoreUndoGroupContext(IUndoGroupContext context);
}
