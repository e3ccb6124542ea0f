/*
 * Adapts a text editor to a history sub-transaction by forwarding begin and end to its control; a
 * null editor turns both calls into no-ops.
 */
using Zaldaren.Model;

namespace Zaldaren.Design.UI.Ribbon;

class TextEditorTransaction : IHistorySubTransaction
{
    readonly ITextEditor textEditor;

    public TextEditorTransaction(ITextEditor textEditor)
    {
        this.textEditor = textEditor;
    }

    public void BeginTransaction()
    {
        textEditor?.Control.BeginTransaction();
    }

    public void EndTransaction()
    {
        textEditor?.Control.EndTransaction();
    }
}
