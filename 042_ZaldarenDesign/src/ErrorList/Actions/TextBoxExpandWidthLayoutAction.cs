using Zaldaren.Design.Properties;
using Zaldaren.Design.Shapes;
using Zaldaren.Model.Text;

namespace Zaldaren.Design.ErrorList.Actions
{
    using Resources = Zaldaren.Design.Properties.Resources;

    /// <summary>
    /// Widens the text box until its text fits, in every language of the project.
    /// </summary>
    public sealed class TextBoxExpandWidthLayoutAction : TextBoxLayoutActionBase
    {
        public override LayoutActionType Type => LayoutActionType.ExpandWidth;

        public override string Description => Resources.ErrorListLayoutActionIncreaseWidth;

        protected override void Apply(ITextBoxBase textBox) => textBox.ResizeToFitTextForAllLanguages(TextAutofit.ResizeWidth);
    }
}
