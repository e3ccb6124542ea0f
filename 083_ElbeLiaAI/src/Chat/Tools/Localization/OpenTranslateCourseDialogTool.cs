/*
 * Opens the Translate Course dialog only when the localization translate feature is available and
 * the command is enabled. In each refused case it returns a failure message telling the model what
 * to say to the user. The checks run on the main thread. On success, DialogLauncher receives a
 * delegate that starts the command. The success text says nothing from the request was applied.
 */
using Zaldaren;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using Zaldaren.Configuration;
using Zaldaren.Design.UI;
using ElbeLia.AI.Analytics;
using ElbeLia.AI.Chat.Tools.Args;
using ElbeLia.AI.Chat.Tools.ToolResults;
using Zaldaren.Undo;
using Microsoft.VisualStudio.Threading;

namespace ElbeLia.AI.Chat.Tools.Localization;

[Description("Opens Storyline's Translate dialog so the user can translate this course into other languages. The user chooses the target languages and every other setting in the dialog; this tool cannot preselect any of them.")]
internal sealed class OpenTranslateCourseDialogTool(
    IStorylineContext storylineContext,
    IFeatureService featureService,
    JoinableTaskFactory joinableTaskFactory) : AsyncToolBase<EmptyToolArgs>
{
    public override ResponseType ResponseType => ResponseType.Launch;

    protected override async Task<IToolResult> ExecuteAsync(string toolCallId, EmptyToolArgs args, IUndoGroup undoGroup, CancellationToken cancellationToken)
    {
        await joinableTaskFactory.SwitchToMainThreadAsync(cancellationToken);

        if (!featureService.IsAvailable(Features.LocalizationCanTranslate))
        {
            return ToolResult.Failure("Localization is not available to this user, so the course cannot be translated from Storyline. Tell the user Localization isn't available to them. Do not offer to translate or copy the content another way.");
        }

        var command = storylineContext.KnownCommands.TranslateCourse;
        // Update is called before Enabled is read, so the check below uses the state Update
        // computes.
        command.Update(null);

        if (!command.Enabled)
        {
            return ToolResult.Failure("The Translate dialog cannot be opened right now, for example because a translation is already running. Ask the user to let any running translation finish and try again.");
        }

        return DialogLauncher.Launch(() =>
        {
            // RunAsync starts the command under the joinable task factory. Forget marks the task
            // as deliberately not awaited here, and its Task goes back to DialogLauncher.
            JoinableTask launch = joinableTaskFactory.RunAsync(() => command.ExecuteAsync());
            launch.Forget();
            return launch.Task;
        }, "The Translate dialog is open. Nothing from the chat request was applied: tell the user to choose the target languages and every other setting in the dialog themselves. If they named languages, tell them to pick those. Do not say the course has been translated.");
    }
}
