/*
 * A command that asks the issue view model to share feedback, anchored to the UI element passed as
 * its parameter. It can run whenever a view model was supplied.
 */
using Zaldaren.Configuration;
using Zaldaren.Design.ErrorList.ViewModel;
using Zaldaren.Enums;
using Zaldaren.Model;
using System.Windows;

namespace Zaldaren.Design.ErrorList.Commands;

public sealed class ShareFeedbackCommand : BaseErrorListCommand
{
    private readonly IIssueViewModel viewModel;

    public ShareFeedbackCommand(IIssueViewModel viewModel)
    {
        this.viewModel = viewModel;
    }

    public override bool CanExecute(object parameter) => viewModel != null;

    public override void Execute(object parameter)
    {
        // A parameter that is not a UIElement, including null, makes Execute do nothing.
        if (parameter is UIElement button)
        {
            viewModel.ShareFeedback(button);
        }
    }
}
