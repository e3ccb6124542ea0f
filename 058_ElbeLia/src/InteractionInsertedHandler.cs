/*
 * Handles a newly inserted interaction by first making its slide current and then switching the
 * main form's view according to whether the interaction is editable on insert. For results
 * interactions it returns the Show() result of a result slide properties view resolved from the
 * Autofac container, and for all other interactions it returns true.
 */
using Zaldaren.Configuration;
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Shapes;
using Zaldaren.Model;
using ElbeLia.Shapes.Interactions;
using ElbeLia.UI.Quiz.ResultSlide;
using Zaldaren.Windows.Forms.Forms;
using Zaldaren.Windows.Forms.Ribbon;
using Autofac;

namespace ElbeLia
{
    public sealed class InteractionInsertedHandler : IInteractionInsertedHandler
    {
        public bool OnInteractionInserted(ISelection<ISlide> slideSelection, ISlide slide, IInteraction interaction)
        {
            slideSelection.Current = slide;

            SwitchViewBasedOnInteraction(interaction);

            return interaction is IStorylineResultsInteraction
                ? ContainerFactoryBase.Container.Resolve<IResultSlidePropertiesView>().Show()
                : true;
        }

        private static void SwitchViewBasedOnInteraction(IInteraction interaction) 
        {
            if (interaction.EditableOnInsert)
            {
                // Requires MainFormBase.Current to be a RibbonForm, since the cast throws
                // otherwise. The question ribbon tab is then selected by its command name.
                MainFormBase.CurrentView = 22;
                ((RibbonForm)MainFormBase.Current).Ribbon.SelectTab(Command.GetCommand("RibbonTabQuestion"));
            }
            else
            {
                MainFormBase.CurrentView = 11;
            }
        }
    }
}
