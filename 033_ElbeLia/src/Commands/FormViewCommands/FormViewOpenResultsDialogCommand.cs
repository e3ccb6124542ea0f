/*
 * Opens the results slide properties view from the ribbon. It does so only when the current slide
 * is a storyline slide whose interaction is a results interaction. The constructor sets a fixed
 * image and the quick access key "H".
 */
namespace ElbeLia.Commands.FormViewCommands;

using System.Diagnostics.CodeAnalysis;
using Autofac;
using Zaldaren.Configuration;
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Resources;
using ElbeLia.Properties;
using ElbeLia.Shapes.Interactions;
using ElbeLia.Slides;
using ElbeLia.UI.Quiz.ResultSlide;

internal sealed class FormViewOpenResultsDialogCommand : BaseCommand
{
    internal FormViewOpenResultsDialogCommand()
    {
        Image = StockResources.GetSharedImage(StockImages.Result);
        QuickAccessKey = "H";
    }

    protected override void OnUpdate()
    {
    }

    public override string Text => Resources.QuizSettings;

    public override string ToolTipTitle => Resources.QuizSettingsToolTip;

    protected override void OnExecute(params object?[]? values)
    {
        // The command stops without doing anything when the current slide is not a storyline
        // slide.
        if (ProjectProvider.CurrentSlide is not IStorylineSlideBase currentSlide)
        {
            return;
        }

        var interaction = currentSlide.GetInteraction();

        // Any other interaction type, including none, also ends the command without opening the
        // view.
        if (interaction is not IStorylineResultsInteraction)
        {
            return;
        }

        // The view is resolved from the shared container when the command runs, not held by the
        // command.
        var dialog = ContainerFactoryBase.Container.Resolve<IResultSlidePropertiesView>();
        dialog.Show();
    }
}
