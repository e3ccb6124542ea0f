/*
 * Overrides the per-text-box step of a style-changed operation: each text box passed in has its
 * resize-to-fit cache cleared and then raises a text-changed notification.
 */
using Zaldaren.Design.Shapes;
using Zaldaren.Model.Text.TextStyles;
using Zaldaren.Undo;
using System;

namespace Zaldaren.Design.TextStyles;

internal sealed class TextStylesStyleChangedOperation : TextStylesOperationBase
{
    public TextStylesStyleChangedOperation(ITextStyle textStyle, IUndoGroup undoGroup, Action<ITextStyle, IUndoGroup> changeStyleCallback) : base(textStyle, undoGroup, changeStyleCallback)
    {
    }
    protected override void ProcessTextBox(ITextBoxBase textBox)
    {
        textBox.ClearResizeToFitTextCache();
        textBox.NotifyTextChanged();
    }
}
