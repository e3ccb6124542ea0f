/*
 * Checks that the storyline is in Slide or Master view and that the project holds at least one
 * slide, then opens the AI audio dialog in sound-effects mode with the caller's prompt. If a check
 * fails, its message is returned as a failure result and the dialog is not opened; otherwise a
 * plain success result follows the dialog call.
 */
using ElbeLia.AI.Chat.Agents;
using System;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using Zaldaren.Design.Ai.Audio;
using Zaldaren.Design.UI;
using Zaldaren.Design.UI.Ribbon;
using ElbeLia.AI.Analytics;
using ElbeLia.AI.Chat.Tools.AiAudio.Args;
using ElbeLia.AI.Chat.Tools.ToolResults;
using Zaldaren.Undo;

namespace ElbeLia.AI.Chat.Tools.AiAudio;

[Description("Launches the AI Audio Sfx generation window and populates the durations, prompt influence and closed captions.")]
internal sealed class GenerateAudioSfxTool(
    IStorylineContext storylineContext,
    IAiAudioManager aiAudioManager)
    : AsyncToolBase<GenerateAudioSfxToolArgs>
{
    public override ResponseType ResponseType => ResponseType.Launch;

    protected override async Task<IToolResult> ExecuteAsync(
        string toolCallId,
        GenerateAudioSfxToolArgs args,
        IUndoGroup undoGroup,
        CancellationToken cancellationToken)
    {
        // On failure the validation message becomes the tool result and nothing else runs.
        if (!IsRequestValid(out var validationMessage))
        {
            return ToolResult.Failure(validationMessage);
        }

        // Awaiting with ConfigureAwait(true) resumes on the captured context before the success
        // result is built.
        await aiAudioManager.LaunchDialogAsync(
            IntPtr.Zero,
            new AiAudioDialogLaunchOptions(
                AiAudioServiceType.SoundEffects,
                AiAudioDialogLaunchMode.New,
                args.Prompt,
                null,
                true,
                "chat_generate_audio_sfx")).ConfigureAwait(true);

        return ToolResult.Success("Success");
    }

    private bool IsRequestValid(out string message)
    {
        message = string.Empty;

        // The view check runs first, so in another view this message is returned even when the
        // project also has no slides.
        if ((StorylineView)storylineContext.View is not (StorylineView.Slide or StorylineView.Master))
        {
            message = "This tool can only be used in Slide or Master view.";
            return false;
        }

        if (FormatterContext.Slides.Count <= 0)
        {
            message = "This tool requires at least one slide in the project.";
            return false;
        }

        return true;
    }
}
