/*
 * Launches or closes a preview for a tool call, based on whether the preview view is currently
 * visible. While a preview is showing, only an exit request succeeds: it runs the ribbon
 * close-preview command on the main thread, and any other request fails. While no preview is
 * showing, an exit request fails. Any other request enables chat on the preview view and asks the
 * launcher to start the requested preview type, both on the main thread.
 */
using Zaldaren.Design.Commands;
using Zaldaren.Design.Commands.Ribbon;
using Zaldaren.Design.UI;
using ElbeLia.AI.Analytics;
using ElbeLia.AI.Chat.Tools.Preview.Args;
using ElbeLia.AI.Chat.Tools.ToolResults;
using ElbeLia.AI.Utils;
using Zaldaren.Undo;
using Microsoft.VisualStudio.Threading;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using Zaldaren.Windows.Forms;

namespace ElbeLia.AI.Chat.Tools.Preview;

[Description("Launches or closes the preview window.")]
internal class PreviewTool(
    IStorylineContext storylineContext,
    IPreviewLauncher previewLauncher,
    JoinableTaskFactory joinableTaskFactory)
    : AsyncToolBase<PreviewToolArgs>
{
    public override ResponseType ResponseType => ResponseType.Launch;

    protected override async Task<IToolResult> ExecuteAsync(
        string toolCallId,
        PreviewToolArgs args,
        IUndoGroup undoGroup,
        CancellationToken cancellationToken)
    {
        if (InPreview)
        {
            if (args.ExitPreview == true)
            {
                var command = Command.GetCommand<RibbonClosePreviewCommand>();
                if (command is not null)
                {
                    await joinableTaskFactory.SwitchToMainThreadAsync(cancellationToken);
                    await command.ExecuteAsync().ConfigureAwait(false);
                }

                return ToolResult.Success("Preview exited");
            }

            return ToolResult.Failure("A preview is already running.");
        }

        if (args.ExitPreview == true)
        {
            return ToolResult.Failure("A preview is not running.");
        }

        await joinableTaskFactory.SwitchToMainThreadAsync(cancellationToken);

        if (storylineContext?.PreviewView is not null)
        {
            storylineContext.PreviewView.ChatEnabled = true;
        }

        await previewLauncher.LaunchPreviewAsync(args.PreviewType).ConfigureAwait(true);

        return ToolResult.Success("Preview launched");
    }

    /// <summary>
    /// True only when the context, its preview view and the view's Visible flag are all set, so a
    /// null context or null view counts as not being in preview.
    /// </summary>
    private bool InPreview => storylineContext?.PreviewView?.Visible is true;
}
