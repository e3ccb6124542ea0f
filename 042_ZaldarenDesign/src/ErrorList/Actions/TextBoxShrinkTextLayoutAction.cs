using Zaldaren.Design.Properties;
using Zaldaren.Design.Shapes;
using Zaldaren.Enums;

namespace Zaldaren.Design.ErrorList.Actions
{
    using Resources = Zaldaren.Design.Properties.Resources;

    /// <summary>
    /// Shrinks the text on overflow so that it fits the box as it is.
    /// </summary>
    public sealed class TextBoxShrinkTextLayoutAction : TextBoxLayoutActionBase
    {
        public override LayoutActionType Type => LayoutActionType.ShrinkText;

        public override string Description => Resources.ErrorListLayoutActionShrinkText;

        protected override void Apply(ITextBoxBase textBox) => textBox.Autofit = Autofit.Shrink;
    }
}
