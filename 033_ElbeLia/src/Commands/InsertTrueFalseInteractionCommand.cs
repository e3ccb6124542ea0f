/*
 * Extends the multiple-choice insert command to build a true/false interaction. CreateInteraction
 * makes the shape. OnAfterInteractionCreated runs the base step and then adds two choices, True
 * and False. Each caption is written through a temporary text editor, and only the first choice is
 * marked checked.
 */
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Shapes.Simple.Buttons;
using Zaldaren.Model;
using ElbeLia.Properties;
using Resources = ElbeLia.Properties.Resources;
using ElbeLia.Shapes;
using ElbeLia.Shapes.Interactions;
using Zaldaren.Windows.Forms;
using Zaldaren.Model.Text;
using Zaldaren.Model.Text.TextStyles;

namespace ElbeLia.Commands
{
    public sealed class InsertTrueFalseInteractionCommand : InsertMultipleChoiceInteractionCommand
    {
        #region Constructors

        internal InsertTrueFalseInteractionCommand()
        {
        }

        #endregion

        #region Properties

        public override string Text => Resources.TrueFalse;

        public override string ToolTipTitle => Resources.InsertTrueFalse;

        #endregion

        #region Methods

        protected override IInteractionBaseShape CreateInteraction(ISlideBase slide)
        {
            return ShapeFactory.Create<TrueFalseInteraction>(slide);
        }

        private void SetChoiceText(string text, IShape choice)
        {
            // The editor loads the choice's current text state, selects everything and replaces it
            // with the caption. The resulting document state, not the raw string, is stored back
            // on the choice. The using block disposes the editor afterwards.
            using (TextEditor editor = new TextEditor())
            {
                editor.LoadRtfOrState(choice.Text, null, (IThemeTextStyleFactory)null);
                ITextReader reader = (ITextReader)editor.Control;
                reader.SelectAll();
                reader.Document.Selection.Text = text;
                choice.Text = reader.Document.State;
            }
        }

        protected override void OnAfterInteractionCreated(IInteractionBaseShape interactionBase)
        {
            base.OnAfterInteractionCreated(interactionBase);

            var choice1 = (interactionBase.AddChoice()) as IShape;
            SetChoiceText(Resources.True, choice1);
            // Each choice's states are reset right after its caption is set, before the next
            // choice is added.
            interactionBase.ResetChoiceStates(choice1);

            // Only the True choice is set checked, and only when it implements ICheckedButton.
            var check = choice1 as ICheckedButton;
            if (check != null) check.Checked = true;

            var choice2 = (interactionBase.AddChoice()) as IShape;
            SetChoiceText(Resources.False, choice2);
            interactionBase.ResetChoiceStates(choice2);
        }

        #endregion
    }
}
