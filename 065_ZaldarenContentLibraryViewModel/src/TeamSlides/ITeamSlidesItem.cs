/*
 * Declares a team slides list item with an id and its context menu items.
 */
using System.Collections.Generic;
namespace Zaldaren.ContentLibrary.ViewModel.TeamSlides;

public interface ITeamSlidesItem : IItem
{
    string Id { get; }

    IEnumerable<Windows.Forms.ViewModel.IContextMenuItem> ContextMenuItems { get; }
}
