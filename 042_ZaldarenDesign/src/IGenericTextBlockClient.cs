/*
 * Data a generic text block takes from its client: a block Guid, an undo manager, spelling link
 * text and a callback for link clicks.
 */
using Zaldaren.Undo;
using Zaldaren.Windows.Forms.Spelling;
using System;

namespace Zaldaren.Design;

public interface IGenericTextBlockClient
{
    #region properties
    Guid BlockGuid { get; }

    string SpellingLink { get; }

    IUndoManager UndoManager { get; }
    #endregion

    #region methods
    void SpellingLinkClicked(SpellingLinkClickedEventArgs e);
    #endregion
}
