using Zaldaren.Design.Properties;
using Zaldaren.Design.Shapes;
using Zaldaren.Enums;

namespace Zaldaren.Design.ErrorList.Actions
{
    using Resources = Zaldaren.Design.Properties.Resources;

    /// <summary>
    /// Lets the text box grow in height to hold its text.
    /// </summary>
    public sealed class TextBoxExpandHeightLayoutAction : TextBoxLayoutActionBase
    {
        public override LayoutActionType Type => LayoutActionType.ExpandHeight;

        public override string Description => Resources.ErrorListLayoutActionIncreaseHeight;

        protected override void Apply(ITextBoxBase textBox) => textBox.Autofit = Autofit.Resize;
    }
}
