/*
 * Renames a text style in stored text. Boxes are found by the old key through the overridden
 * SearchTextStyleName, and in each document the old key is replaced by the style's current unique
 * key.
 */
using Zaldaren.Model.Text.TextStyles;
using Zaldaren.Text;
using Zaldaren.Undo;

namespace Zaldaren.Design.TextStyles;

internal sealed class TextStylesRenameOperation : TextStylesDocumentChangeOperationBase
{
    private readonly string oldName;

    protected override string SearchTextStyleName => oldName;

    public TextStylesRenameOperation(ITextStyle textStyle, IUndoGroup undoGroup, string oldName) : base(textStyle, undoGroup)
    {
        this.oldName = oldName;
    }

    protected override string ProcessDocumentState(string documentState)
    {
        return DocumentStateHelper.ReplaceStyle(documentState, oldName, TextStyle.UniqueKey);
    }
}
