using Zaldaren.Design.Shapes;

namespace Zaldaren.Design.ErrorList.Actions
{
    /// <summary>
    /// A fix for text that overflows its box: it keeps the box's bounds and autofit before it acts,
    /// so that Restore puts them back.
    /// </summary>
    public abstract class TextBoxLayoutActionBase : ILayoutAction
    {
        public abstract LayoutActionType Type { get; }

        public abstract string Description { get; }

        public IssueState Invoke(ITextBoxBase textBox)
        {
            var state = new IssueState(textBox.Location, textBox.Autofit);
            Apply(textBox);
            return state;
        }

        public void Restore(ITextBoxBase textBox, IssueState state)
        {
            textBox.Autofit = state.Autofit;
            textBox.Location = state.Location;
        }

        protected abstract void Apply(ITextBoxBase textBox);
    }
}
