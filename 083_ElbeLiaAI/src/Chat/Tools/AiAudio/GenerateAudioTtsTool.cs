/*
 * Checks the storyline view, the slide count and, when slide notes are requested, that the current
 * slide has notes with visible text. It then opens the AI audio dialog in text-to-speech mode with
 * either those notes as plain text or the caller's text. A failed check returns its message as a
 * failure result without opening the dialog.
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
using ElbeLia.AI.Chat.ProjectModel;
using ElbeLia.AI.Chat.Tools.AiAudio.Args;
using ElbeLia.AI.Chat.Tools.ToolResults;
using Zaldaren.Undo;

namespace ElbeLia.AI.Chat.Tools.AiAudio;

[Description("Launches the AI Text-to-Speech generation window and populates the text, voice settings, and other parameters.")]
internal sealed class GenerateAudioTtsTool(
    IStorylineContext storylineContext,
    TextEditorHelper textEditorHelper,
    IAiAudioManager aiAudioManager)
    : AsyncToolBase<GenerateAudioTtsToolArgs>
{
    public override ResponseType ResponseType => ResponseType.Launch;

    protected override async Task<IToolResult> ExecuteAsync(
        string toolCallId,
        GenerateAudioTtsToolArgs args,
        IUndoGroup undoGroup,
        CancellationToken cancellationToken)
    {
        if (!IsRequestValid(args.UseSlideNotes, out var validationMessage))
        {
            return ToolResult.Failure(validationMessage);
        }

        // With UseSlideNotes the notes are converted to plain text again, after validation has
        // already found them non-blank; otherwise args.Text is passed as given, with no check
        // here.
        var text = args.UseSlideNotes
            ? textEditorHelper.GetPlainText(storylineContext.CurrentSlide?.Note)
            : args.Text;

        await aiAudioManager.LaunchDialogAsync(
            IntPtr.Zero,
            new AiAudioDialogLaunchOptions(
                AiAudioServiceType.TextToSpeech,
                AiAudioDialogLaunchMode.New,
                text,
                true,
                true,
                "chat_generate_audio_tts")).ConfigureAwait(true);

        return ToolResult.Success("Success");
    }

    private bool IsRequestValid(bool useNotes, out string message)
    {
        message = string.Empty;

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

        // Only when notes are requested: a missing current slide and notes whose plain text is
        // empty or whitespace both fail, so the dialog never opens with blank notes.
        if (useNotes)
        {
            var currentSlide = storylineContext.CurrentSlide;
            if (currentSlide is null || string.IsNullOrWhiteSpace(textEditorHelper.GetPlainText(currentSlide.Note)))
            {
                message = "Current slide has no notes to use for TTS generation.";
                return false;
            }
        }

        return true;
    }
}
