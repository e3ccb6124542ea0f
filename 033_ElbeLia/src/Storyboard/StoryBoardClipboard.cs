/*
 * Copy, cut, paste and duplicate for the storyboard, acting on its selected scenes or slides
 * through the ISlideListControl view of the same object. Whether scenes or slides are handled is
 * decided by the selected item's IsScene flag. Copy and cut go through each collection's own Copy
 * and Cut, while paste reads ClipboardEx and checks for slides before scenes. Duplicate never
 * reads the clipboard: it builds a temporary data object from the selection and feeds it to the
 * same private paste helpers. Paste and cut steps are wrapped in undo groups and batch operations
 * so each user action undoes as one step.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Zaldaren.Collections.Generic;
using Zaldaren.Configuration;
using Zaldaren.Design;
using Zaldaren.Design.TextStyles;
using Zaldaren.Globalization;
using Zaldaren.Model;
using ElbeLia.Properties;
using Resources = ElbeLia.Properties.Resources;
using ElbeLia.Quiz;
using ElbeLia.Shared;
using Zaldaren.Undo;
using Zaldaren.Windows.Forms;
using Autofac;
using ClipboardEx = Zaldaren.Windows.Forms.ClipboardEx;
namespace ElbeLia.Storyboard;

public sealed class StoryBoardClipboard : IClipboard
{
    private readonly IStoryBoard storyBoard;
    /// <summary>
    /// Resolved once in the constructor and used only by CanPaste in story view, to ask whether
    /// trigger data fits the selected slide.
    /// </summary>
    private readonly IPasteHandler triggersPasteHandler;

    /// <summary>
    /// The empty accessors discard every subscription, so no handler attached here is ever called.
    /// </summary>
    public event EventHandler? ClipboardChanged
    {
        add { }
        remove { }
    }

    public bool CanCopy => storyBoard.SelectedItem != null;

    public bool CanCut => storyBoard.SelectedItem != null;

    public bool CanDuplicate => CanCopy;

    /// <summary>
    /// Without a project this is false. In story view the clipboard counts as pasteable if it holds
    /// slides, scenes, or trigger data the handler accepts for the selected slide; in other views,
    /// the third test is the project's own CanPaste. Any exception from reading the clipboard makes
    /// it false.
    /// </summary>
    public bool CanPaste
    {
        get
        {
            bool CanPasteTriggers(IDataObject data)
            {
                var slide = ((ISlideListControl)storyBoard).SelectedSlide();
                return triggersPasteHandler.CanPaste(data, slide);
            }

            var canPaste = false;

            try
            {
                if (Project != null)
                {
                    IDataObject dataObject = ClipboardEx.GetDataObject();
                    if (storyBoard.IsStoryView)
                    {
                        canPaste = dataObject != null && (dataObject.ContainsSlides() || dataObject.ContainsScenes() || CanPasteTriggers(dataObject));
                    }
                    else
                    {
                        canPaste = dataObject != null && (dataObject.ContainsSlides() || dataObject.ContainsScenes() || ((IClipboard)Project).CanPaste);
                    }
                }

                return canPaste;
            }
            catch
            {
                //STOP it from failing if the clipboard is locked
            }

            return false;
        }
    }

    private IProject Project => ((ISlideListControl)storyBoard).Project;

    public StoryBoardClipboard(IStoryBoard storyBoard)
    {
        this.storyBoard = storyBoard;
        // The handler is looked up by the name "Trigger" in the shared container, so that
        // registration must exist before a storyboard clipboard is created.
        triggersPasteHandler = ContainerFactoryBase.Container.ResolveNamed<IPasteHandler>("Trigger");
    }

    public void Duplicate()
    {
        if (storyBoard.SelectedItem == null)
        {
            return;
        }

        using (new WaitCursor())
        {
            if (storyBoard.SelectedItem.IsScene)
            {
                var scenesToCopy = ((ISlideListControl)storyBoard).SelectedScenes().ToArray();
                // Only the first selected scene's Scenes collection builds the data object, but it
                // receives every selected scene.
                using (scenesToCopy.First().Scenes.GetTemporaryDataObject(scenesToCopy, true, out IDataObject data))
                {
                    PasteScene(data);
                }

                // After scenes are pasted, the multi-selection and current scene and slide are
                // reset.
                ClearSelection();
            }
            else
            {
                // Pasted slides go into ProjectProvider.CurrentScene, so with no current scene
                // there is nowhere to duplicate into.
                if (ProjectProvider.CurrentScene == null)
                {
                    return;
                }

                var (copySlide, slidesToCopy) = CopySlides();
                if (copySlide.Slides is ISlides slides)
                {
                    using (slides.GetTemporaryDataObject(slidesToCopy, true, out IDataObject data))
                    {
                        // Duplicated slides are always pasted without their source formatting,
                        // whatever the user's paste option.
                        PasteSlides(PasteFormatting.DoNotRetainFormatting, data);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns true on every path, including an empty clipboard. Slides win over scenes when the
    /// data holds both; data with neither is pasted into each multi-selected slide in one batch,
    /// then the project file is told variables may have changed.
    /// </summary>
    public bool Paste(PasteFormatting pasteFormatting)
    {
        IDataObject dataObject = ClipboardEx.GetDataObject();
        if (dataObject == null)
        {
            return true;
        }

        if (dataObject.ContainsSlides())
        {
            using (new WaitCursor())
            {
                PasteSlides(pasteFormatting, dataObject);
            }
        }
        else if (dataObject.ContainsScenes())
        {
            using (new WaitCursor())
            {
                PasteScene(dataObject);
                ClearSelection();
            }
        }
        else
        {
            IReadOnlyList<ISlideBase> slides = ((ISlideListControl)storyBoard).MultiSelectedSlides();
            using (new BatchOperation("Paste", Project!, false, "Paste"))
            {
                foreach (ISlideBase slide in slides)
                {
                    Project!.PasteTo(slide, pasteFormatting, null);
                }
            }

            if (ProjectFile.Current != null)
            {
                ProjectFile.Current.NotifyVariableChanged();
            }
        }

        return true;
    }

    /// <summary>
    /// Clearing through null, with the null-forgiving operator, leaves nothing current after a
    /// scene paste or duplicate.
    /// </summary>
    private void ClearSelection()
    {
        ((ISlideListControl)storyBoard).ClearMultiSelected(true);
        storyBoard.SetCurrentScene(null!);
        storyBoard.SetCurrentSlide(null!);
    }

    public void Copy()
    {
        if (storyBoard.SelectedItem == null)
        {
            return;
        }

        using (new WaitCursor())
        {
            if (storyBoard.SelectedItem.IsScene)
            {
                CopyScenes();
            }
            else
            {
                (var currentSlide, ISlide[] slidesToCopy) = CopySlides();
                if (currentSlide.Slides is not ISlides slides)
                {
                    return;
                }

                slides.Copy(slidesToCopy);
            }
        }
    }

    public void Cut()
    {
        if (storyBoard.SelectedItem == null)
        {
            return;
        }

        if (storyBoard.SelectedItem.IsScene)
        {
            CutScenes();
        }
        else
        {
            CutSlides();
        }
    }

    /// <summary>
    /// Removes the multi-selected slides and then picks a slide to keep current. currentSlideIndex
    /// starts at short.MaxValue, so if nothing narrows it the clamp below falls to the last slide.
    /// </summary>
    private void CutSlides()
    {
        IReadOnlyList<ISlideBase> slides = ((ISlideListControl)storyBoard).MultiSelectedSlides();
        if (slides.Count == 0)
        {
            return;
        }

        ISlide? currentSlide = ((ISlideListControl)storyBoard).SelectedSlide();
        var currentScene = currentSlide?.Scene;
        var currentSlideIndex = (int)short.MaxValue;
        if (slides.Count > 1)
        {
            // Several selected slides can share a scene; DistinctBy leaves one entry per scene, so
            // each slide collection is registered only once.
            IList<IScene?> scenes = slides.Select(s => ((ISlide)s).Scene).DistinctBy(s => s).ToList();
            if (currentSlide != null)
            {
                // The slide after the current one is the target. With current Index 2 this is 3;
                // if four slides are left, Math.Min(3, 3) picks the fourth.
                currentSlideIndex = currentSlide.Index + 1;
            }

            using (IUndoGroup _ = Project!.UndoManager.BeginUndoGrouping(Resources.CutSlides))
            {
                foreach (IScene? s in scenes)
                {
                    _.Add(s!.Slides);
                }
            }

            using (new BatchOperation("MoveTo", Project!, true, "CutSlides"))
            {
                // Copy goes back through the public path, which copies the multi-selection, so the
                // clipboard gets the slides before they are removed.
                Copy();
                foreach (ISlideBase slideToCut in slides)
                {
                    ((ISlides)slideToCut.Slides!).Remove(slideToCut as ISlide);
                    slideToCut.ClearAllThumbnailProviders();
                }
            }

            if (currentScene != null)
            {
                IReadOnlyList<ISlide> cachedSlides = currentScene.Slides.AsReadOnly();
                currentSlideIndex = Math.Min(cachedSlides.Count - 1, currentSlideIndex);
                if (cachedSlides.Count > 0 && currentSlideIndex > -1 && cachedSlides.Count > currentSlideIndex)
                {
                    storyBoard.SetCurrentSlide(cachedSlides[currentSlideIndex]);
                }
            }
        }
        else
        {
            var slidesList = currentSlide?.Slides as ISlides;
            if (slidesList != null)
            {
                // This leaves the smallest Index in the scene, so after the cut the slide at that
                // position becomes current if the list still reaches it.
                foreach (ISlide slide in slidesList)
                {
                    if (slide.Index < currentSlideIndex)
                    {
                        currentSlideIndex = slide.Index;
                    }
                }

                using (Project!.UndoManager.BeginUndoGrouping(Resources.CutSlide))
                {
                    slidesList.Cut(new[] { currentSlide });
                }

                if (currentScene != null)
                {
                    IReadOnlyList<ISlide> cachedSlides = currentScene.Slides.AsReadOnly();
                    if (cachedSlides.Count > currentSlideIndex)
                    {
                        storyBoard.SetCurrentSlide(cachedSlides[currentSlideIndex]);
                    }
                }
            }

            if (currentSlide != null)
            {
                currentSlide.ClearAllThumbnailProviders();
            }
        }
    }

    /// <summary>
    /// SelectedScenes must not be empty, since First throws on an empty sequence. Only the first
    /// scene's slides have their thumbnail providers cleared afterwards.
    /// </summary>
    private void CutScenes()
    {
        IEnumerable<IScene> scenes = ((ISlideListControl)storyBoard).SelectedScenes();
        IScene firstScene = scenes.First();
        IScenes? scenesList = firstScene.Scenes;
        if (scenesList != null)
        {
            using (IUndoGroup _ = Project!.UndoManager.BeginUndoGrouping(Resources.Cut))
            {
                _.Add(firstScene.Scenes);
                scenesList.Cut(scenes.ToArray());
            }
        }
        if (firstScene != null)
        {
            firstScene.Slides?.ForEach(s => s.ClearAllThumbnailProviders());
        }
    }

    private void PasteSlides(PasteFormatting formatting, IDataObject? slideData)
    {
        if (slideData == null)
        {
            return;
        }
        IScene? currentScene = ProjectProvider.CurrentScene;
        if (currentScene == null)
        {
            return;
        }

        switch (currentScene)
        {
            // A question bank scene refuses data holding a result slide or a drawing slide, shows
            // a warning and pastes nothing.
            case IQuestionBankScene:
                if (QuestionBankScene.DataContainsResultSlide(slideData))
                {
                    MessageBoxEx.ShowWarning(Shared.Properties.Resources.CantInsertResultInQuestionBank);
                    return;
                }

                if (QuestionBankScene.DataContainsDrawSlide(slideData))
                {
                    MessageBoxEx.ShowWarning(Shared.Properties.Resources.CantInsertDrawingQuestionBank);
                    return;
                }
                break;
        }

        using (IUndoGroup _ = Project!.UndoManager.BeginUndoGrouping(Resources.Paste))
        {
            // The scene, the default theme's master slides and all text styles go into the Paste
            // undo group, so whatever the paste changes in them is undone together.
            _.Add(currentScene);
            _.Add(ProjectProvider.Current.DefaultTheme.MasterSlides);
            TextStylesHelper.AddAllTextStylesToUndoGroup(ProjectProvider.Current!, _);
            // Snapshot of the slides before pasting; any slide absent from it afterwards counts as
            // newly pasted.
            IReadOnlyList<ISlide> slides = currentScene.Slides.AsReadOnly();
            using (new BatchOperation("SB Paste", Project, true, "PasteSlides"))
            {
                currentScene.Slides.Paste(slideData, formatting);
            }

            ((ISlideListControl)storyBoard).MultiSelectSlides(
                currentScene.Slides.FindAll(slide => !slides.Contains(slide)));

            // The first new slide in scene order becomes current, after all new slides are
            // multi-selected.
            foreach (ISlide pastedSlide in currentScene.Slides)
            {
                if (slides.IndexOf(pastedSlide) == -1)
                {
                    storyBoard.SetCurrentSlide(pastedSlide);
                    break;
                }
            }
        }
    }

    private void PasteScene(IDataObject sceneData)
    {
        using (IUndoGroup _ = Project!.UndoManager.BeginUndoGrouping(Resources.Paste))
        {
            _.Add(Project.Scenes);
            using (new BatchOperation("SB Paste", Project, true, "PasteScene"))
            {
                Project.Scenes.Paste(sceneData, PasteFormatting.DoNotRetainFormatting);
            }
        }
    }

    /// <summary>
    /// Makes the selected slide current if it isn't, and returns it with the multi-selection cast
    /// to ISlide; both are null when no slide is selected. The cast throws if a selected item is
    /// not an ISlide.
    /// </summary>
    private (ISlide Slide, ISlide[] SlidesToCopy) CopySlides()
    {
        ISlide? slideToCopy = ((ISlideListControl)storyBoard).SelectedSlide();
        if (slideToCopy == null)
        {
            return (null!, null!);
        }

        if (ProjectProvider.CurrentSlide != slideToCopy)
        {
            storyBoard.SetCurrentSlide(slideToCopy);
        }

        var slidesToCopy = ((ISlideListControl)storyBoard).MultiSelectedSlides().Cast<ISlide>().ToArray();

        return (slideToCopy, slidesToCopy);
    }

    /// <summary>
    /// Does nothing on an empty selection. Otherwise the first scene becomes current, and its
    /// Scenes collection copies every selected scene.
    /// </summary>
    private void CopyScenes()
    {
        IEnumerable<IScene> scenes = ((ISlideListControl)storyBoard).SelectedScenes();

        if (!scenes.Any())
        {
            return;
        }

        IScene scene = scenes.First();
        storyBoard.SetCurrentScene(scene);
        scene.Scenes.Copy(scenes.ToArray());
    }
}
