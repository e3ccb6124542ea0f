/*
 * Inserts a word bank interaction and serves as the base for the which-word command. Its
 * constructor is protected, so other code can't create it with new directly.
 */
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using ElbeLia.Properties;
using ElbeLia.Shapes;
using ElbeLia.Shapes.Interactions;

namespace ElbeLia.Commands
{
    public class InsertWordBankInteractionCommand : InsertInteractionCommandBase
    {
        #region Constructors

        protected InsertWordBankInteractionCommand()
        {
        }

        #endregion

        #region Properties

        public override string Text => Resources.WordBank;

        public override string ToolTipTitle => Resources.InsertWordBankInteraction;

        #endregion

        #region Methods

        protected override IInteractionBaseShape CreateInteraction()
        {
            // With no slide given, the shape goes on the current slide.
            return CreateInteraction(ProjectProvider.CurrentSlideBase);
        }

        protected override IInteractionBaseShape CreateInteraction(ISlideBase slide)
        {
            return ShapeFactory.Create<WordBankInteraction>(slide);
        }

        #endregion
    }
}
