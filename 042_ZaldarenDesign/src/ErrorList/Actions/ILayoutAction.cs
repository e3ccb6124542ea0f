/*
 * Layout fix for a text box: Invoke applies it and returns an IssueState, and Restore takes a text
 * box and such a state.
 */
using Zaldaren.Design.Shapes;
using System;

namespace Zaldaren.Design.ErrorList.Actions
{
    public interface ILayoutAction
    {
        LayoutActionType Type { get; }
        string Description { get; }
        void Restore(ITextBoxBase textBox, IssueState state);
        IssueState Invoke(ITextBoxBase textBox);
    }
}
