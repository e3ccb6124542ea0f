using System;
using System.Threading.Tasks;
using ElbeLia.AI.Chat.Tools.ToolResults;

namespace ElbeLia.AI.Chat.Tools;

/// <summary>
/// Opens an AI dialog from a tool without waiting for it: one dialog at a time (IsBusy while the
/// launched task runs). The tool's result tells only whether the dialog opened: a launch that
/// fails at once is a failure, any other a success with the given message.
/// </summary>
internal static class DialogLauncher
{
    private static Task? running;

    public static bool IsBusy => running is { IsCompleted: false };

    public static IToolResult Launch(Func<Task> launch, string? message = null)
    {
        Task task;
        try
        {
            task = launch();
        }
        catch (Exception e)
        {
            return ToolResult.Failure(e.Message);
        }

        if (task.IsFaulted)
        {
            return ToolResult.Failure(task.Exception!.GetBaseException().Message);
        }

        running = task;
        return ToolResult.Success(message: message ?? "The dialog is open.");
    }
}
