/*
 * Builds a tabs interaction with two captioned tab choices, then sets its selection.
 * CreateInteraction makes the shape and its choices. OnAfterInteractionCreated runs the base step
 * on the created interaction, records its first choice as the last selected tab, and ends with the
 * interaction selected on its own.
 */
using System;
using Zaldaren.Design;
using ElbeLia.Shapes;
using ElbeLia.Shapes.Interactions;
using ElbeLia.Slides;
using Zaldaren.Design.Commands;
using Zaldaren.Collections;
using Zaldaren.Model;
using ElbeLia.Properties;

namespace ElbeLia.Commands
{
    public sealed class InsertTabsInteractionCommand : InsertInteractionCommandBase
    {
        #region Constructors

        internal InsertTabsInteractionCommand()
        {
        }

        #endregion

        #region Properties

        public override string Text => Resources.Tabs;

        public override string ToolTipTitle => Resources.InsertTabsInteraction;

        #endregion

        #region Methods

        protected override IInteractionBaseShape CreateInteraction()
        {
            // Without an explicit slide, the current slide is the target.
            return CreateInteraction(ProjectProvider.CurrentSlideBase);
        }

        protected override IInteractionBaseShape CreateInteraction(ISlideBase slide)
        {
            var interaction = ShapeFactory.Create<TabsInteraction>(slide);

            // Each new choice is used only if it casts to IShape. A choice that fails the cast
            // gets no caption. The two captions are formatted with 1 and then 2, and each choice
            // is deselected after it is added.
            var choice1 = (interaction.AddChoice()) as IShape;
            if (choice1 != null)
            {
                choice1.Text = string.Format(Resources.TabX, 1);
                choice1.Deselect(ShapeSelectionReason.Added);
            }

            var choice2 = (interaction.AddChoice()) as IShape;
            if (choice2 != null)
            {
                choice2.Text = string.Format(Resources.TabX, 2);
                choice2.Deselect(ShapeSelectionReason.Added);
            }

            return interaction;
        }

        protected override void OnAfterInteractionCreated(IInteractionBaseShape interactionBase)
        {
            base.OnAfterInteractionCreated(interactionBase);
            // Deselecting first and calling SelectOnly at the end leaves the interaction as the
            // only selected shape.
            interactionBase.Deselect(ShapeSelectionReason.Added);
            // Index 0 exists because CreateInteraction adds two choices. That choice's Guid is
            // stored in lastselected.
            var result = interactionBase.ChoiceShapes[0];
            if (result != null)
            {
                var tabsInteraction = interactionBase as TabsInteraction;
                if (tabsInteraction != null)
                {
                    tabsInteraction.lastselected = result.Guid;

                }
            }

            interactionBase.SelectOnly(ShapeSelectionReason.Added);
        }

        #endregion
    }
}
