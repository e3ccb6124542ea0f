/*
 * Reuses the word bank insert command and swaps in its own captions and shape type, so it differs
 * only in the interaction it creates: a which-word shape.
 */
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using ElbeLia.Properties;
using ElbeLia.Shapes;
using ElbeLia.Shapes.Interactions;

namespace ElbeLia.Commands
{
    public sealed class InsertWhichWordInteractionCommand : InsertWordBankInteractionCommand
    {
        #region Constructors

        internal InsertWhichWordInteractionCommand()
        {
        }

        #endregion

        #region Properties

        public override string Text => Resources.WhichWord;

        public override string ToolTipTitle => Resources.InsertWhichWordInteraction;

        #endregion

        #region Methods

        protected override IInteractionBaseShape CreateInteraction()
        {
            // Both overloads are overridden again, so this command never falls back to creating a
            // word bank shape.
            return CreateInteraction(ProjectProvider.CurrentSlideBase);
        }

        protected override IInteractionBaseShape CreateInteraction(ISlideBase slide)
        {
            return ShapeFactory.Create<WhichWordInteraction>(slide);
        }

        #endregion
    }
}
