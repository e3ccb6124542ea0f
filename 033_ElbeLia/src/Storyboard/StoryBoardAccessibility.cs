/*
 * Exposes the story board to accessibility tools as an outline whose children are only the board's
 * scene items. Each query filters the board's items again and wraps the result in a new item
 * accessible object, so nothing is cached between calls. Focus is reported as the selected item.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace ElbeLia.Storyboard;

/// <summary>
/// Provides accessibility support for the <see cref="StoryBoard"/> control.
/// </summary>
internal sealed class StoryBoardAccessibility : Control.ControlAccessibleObject
{
    private readonly StoryBoard storyBoard;

    public override AccessibleRole Role
    {
        get { return AccessibleRole.Outline; }
    }

    public StoryBoardAccessibility(StoryBoard storyBoard) : base(storyBoard)
    {
        this.storyBoard = storyBoard;
    }

    public override int GetChildCount()
    {
        return GetSceneItems().Count;
    }

    public override AccessibleObject GetChild(int index)
    {
        List<IStoryBoardItem> items = GetSceneItems();
        // Out-of-range indexes yield null instead of throwing.
        if(index < 0 || index >= items.Count)
        {
            return null;
        }
        return new StoryBoardItemAccessibility(items[index], storyBoard);
    }

    public override AccessibleObject GetSelected()
    {
        // The selected item is wrapped whether or not it is a scene, so it may not be one of the
        // reported children.
        IStoryBoardItem item = storyBoard.SelectedItem;
        if(item == null)
        {
            return null;
        }
        return new StoryBoardItemAccessibility(item, storyBoard);
    }

    public override AccessibleObject GetFocused()
    {
        return GetSelected();
    }

    /// <summary>
    /// Gets all scene items from the story board.
    /// </summary>
    private List<IStoryBoardItem> GetSceneItems()
    {
        return storyBoard.Items.Where(i => i.IsScene).ToList();
    }
}
