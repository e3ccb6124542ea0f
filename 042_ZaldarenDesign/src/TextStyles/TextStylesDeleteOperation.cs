/*
 * Deletes a text style from stored text: for each text box the base class selects, any
 * document-state text has the style's unique key removed.
 */
using Zaldaren.Model.Text.TextStyles;
using Zaldaren.Text;
using Zaldaren.Undo;

namespace Zaldaren.Design.TextStyles;

internal sealed class TextStylesDeleteOperation : TextStylesDocumentChangeOperationBase
{
    public TextStylesDeleteOperation(ITextStyle textStyle, IUndoGroup undoGroup) : base(textStyle, undoGroup)
    {
    }

    protected override string ProcessDocumentState(string documentState)
    {
        return DocumentStateHelper.RemoveStyle(documentState, TextStyle.UniqueKey);
    }
}
