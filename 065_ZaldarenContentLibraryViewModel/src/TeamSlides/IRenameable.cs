/*
 * Declares a rename workflow. A rename is started, then either committed asynchronously with a new
 * name or cancelled. IsRenaming and an event report the renaming state.
 */
using System;
using System.Threading.Tasks;
namespace Zaldaren.ContentLibrary.ViewModel.TeamSlides;

public interface IRenameable
{
    event EventHandler<Zaldaren.ThreeSixty.Model.EventArgs<bool>> RenameStateChanged;
    
    bool IsRenaming { get; }

    void StartRename();

    Task CommitRenameAsync(string newName);

    void CancelRename();
}
