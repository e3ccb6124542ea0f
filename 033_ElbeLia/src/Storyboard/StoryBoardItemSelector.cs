/*
 * Turns a "select all" request into setting MultiSelected on storyboard items, choosing the kind
 * of item from the first item whose Selected flag is set. Scenes widen to every scene. Slides
 * widen first to the current scene and, once that scene is fully selected, to every slide. Items
 * are only ever marked, never cleared.
 */
using System.Linq;
using Zaldaren.Design;

namespace ElbeLia.Storyboard;

public sealed class StoryBoardItemSelector
{
    private readonly IStoryBoard storyBoard;

    public StoryBoardItemSelector(IStoryBoard storyBoard) => this.storyBoard = storyBoard;

    public void SelectAll(IScene currentScene)
    {
        // With no selected item there is nothing to widen, so the call does nothing.
        IStoryBoardItem firstSelectedItem = storyBoard.Items.FirstOrDefault(i => i.Selected);
        if (firstSelectedItem == null)
        {
            return;
        }

        if (firstSelectedItem.IsScene)
        {
            SelectAllScenes();
        }
        else
        {
            SlideSelectAll(currentScene);
        }
    }

    private void SlideSelectAll(IScene currentScene)
    {
        // Safety net. Should never happen
        if (currentScene is null)
        {
            return;
        }

        // A second call escalates: the first marks the current scene's slides, and the next marks
        // all slides.
        if (AllSlidesInCurrentSceneSelected(currentScene))
        {
            SelectAllSlides();
        }
        else
        {
            SelectAllSlidesInCurrentScene(currentScene.Guid);
        }
    }

    private void SelectAllSlides() => SelectAll(item => !item.IsScene);

    private void SelectAllScenes() => SelectAll(item => item.IsScene);

    private void SelectAll(System.Predicate<IStoryBoardItem> selectItemCriteria)
    {
        foreach (IStoryBoardItem item in storyBoard.Items.Where(selectItemCriteria.Invoke))
        {
            item.MultiSelected = true;
        }
    }

    private void SelectAllSlidesInCurrentScene(System.Guid currentSceneGuid) =>
        SelectAll(i => i.ParentGuid == currentSceneGuid && !i.IsScene);

    /// <summary>
    /// Counts items with Selected, not MultiSelected, set; for example a scene with 3 slides and 3
    /// such selected slides gives 3 == 3, true.
    /// </summary>
    private bool
        AllSlidesInCurrentSceneSelected(IScene currentScene) => storyBoard.Items.Count(i => i.Selected && !i.IsScene && i.ParentGuid == currentScene.Guid) == currentScene.Slides.Count;
}
