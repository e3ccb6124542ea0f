/*
 * Storyboard contract that joins the slide list, slide command, clipboard and table of contents
 * roles. It adds an item collection, the current selection, a story view flag, slide and scene
 * setters, and scene lookup by Guid.
 */
namespace ElbeLia.Storyboard;

using System;
using Zaldaren.Attributes;
using Zaldaren.Design;
using Zaldaren.Model;

public interface IStoryBoard : ElbeLia.ISlideListControl, Zaldaren.Design.ISlideCommands, Zaldaren.Model.IClipboard, IDisposable, ITableOfContentsProvider
{
    StoryBoardItemsCollection Items { get; }

    IStoryBoardItem SelectedItem { get; }

    bool IsStoryView { get; }

    void SetCurrentSlide(ISlide slide);

    void SetCurrentScene(IScene scene);

    IScene FindSceneByGuid(Guid guid);
}
