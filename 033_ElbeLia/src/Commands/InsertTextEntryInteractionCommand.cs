/*
 * Places a fill-in-the-blank (text entry) interaction shape on a slide. Both CreateInteraction
 * overloads end in the shape factory, and the parameterless one targets the current slide.
 */
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using ElbeLia.Properties;
using ElbeLia.Shapes;
using ElbeLia.Shapes.Interactions;

namespace ElbeLia.Commands
{
    public class InsertTextEntryInteractionCommand : InsertInteractionCommandBase
    {
        #region Constructors

        internal InsertTextEntryInteractionCommand()
        {
        }

        #endregion

        #region Properties

        public override string Text => Resources.FillInTheBlank;

        public override string ToolTipTitle => Resources.InsertFillInTheBlankInteraction;

        #endregion

        #region Methods

        protected override IInteractionBaseShape CreateInteraction()
        {
            return CreateInteraction(ProjectProvider.CurrentSlideBase);
        }

        protected override IInteractionBaseShape CreateInteraction(ISlideBase slide)
        {
            // No choices are added here; the shape comes straight from the factory for the given
            // slide.
            return ShapeFactory.Create<TextEntryInteraction>(slide);
        }

        #endregion
    }
}
