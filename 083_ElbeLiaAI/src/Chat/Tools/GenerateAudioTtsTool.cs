/*
 * Opens the AI audio dialog in text-to-speech mode, filled either with text supplied by the caller
 * or with the plain text of the current slide's notes. The same view and slide-count checks as the
 * sound-effects tool run first, plus a notes check when notes are requested. The helper that
 * extracts plain text is used twice: once to validate that the notes are not blank, and again to
 * build the text that is sent. The returned "Success" carries no audio; it only reports that the
 * dialog launch was awaited.
 */
using System;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using Zaldaren.Design;
using Zaldaren.Design.Ai.Audio;
using Zaldaren.Design.UI;
using Zaldaren.Design.UI.Ribbon;
using ElbeLia.AI.Analytics;
using ElbeLia.AI.Chat.Tools.Args;
using ElbeLia.AI.Chat.Tools.ToolResults;
using Zaldaren.Undo;
using ElbeLia.AI.Chat.ProjectModel;

namespace ElbeLia.AI.Chat.Tools;

/// <summary>
/// Represents a tool that generates text-to-speech (TTS) audio using AI and launches the AI Audio dialog with the specified parameters.
/// </summary>
[Description("Launches the AI Text-to-Speech generation window and populates the text, voice settings, and other parameters.")]
internal sealed class GenerateAudioTtsTool : AsyncToolBase<AudioTtsGenerationArgs>
{
    private readonly IStorylineContext storylineContext;
    private readonly TextEditorHelper textEditorHelper;
    private readonly IAiAudioManager aiAudioManager;
    
    public override ResponseType ResponseType => ResponseType.Launch;

    public GenerateAudioTtsTool(IStorylineContext storylineContext, TextEditorHelper textEditorHelper, IAiAudioManager aiAudioManager)
    {
        this.storylineContext = storylineContext;
        this.textEditorHelper = textEditorHelper;
        this.aiAudioManager = aiAudioManager;
    }
    
    /// <inheritdoc />
    protected override async Task<IToolResult> ExecuteAsync(string toolCallId, AudioTtsGenerationArgs args, IUndoGroup undoGroup, CancellationToken cancellationToken)
    {
        // Validation depends on UseSlideNotes, so it must run before the text is chosen; otherwise
        // blank notes would reach the dialog.
        if (!IsRequestValid(args.UseSlideNotes, out var message))
        {
            return ToolResult.Failure(message);
        }
        
        // When notes are used, validation has already rejected a null slide or blank notes.
        // args.Text is never checked, so empty or null caller text is passed through as is.
        var text = args.UseSlideNotes ? textEditorHelper.GetPlainText(storylineContext.CurrentSlide?.Note) : args.Text;
        
        // Unlike the sound-effects launch, the fourth argument here is true rather than null; the
        // final string differs per tool.
        await aiAudioManager.LaunchDialogAsync(IntPtr.Zero, new AiAudioDialogLaunchOptions(
            AiAudioServiceType.TextToSpeech,
            AiAudioDialogLaunchMode.Default,
            text, 
            true,
            true,
            "chat_generate_audio_tts")).ConfigureAwait(true);
        return ToolResult.Success("Success");
    }

    private bool IsRequestValid(bool useNotes, out string message)
    {
        message = string.Empty;
        
        if (storylineContext.View is not ( View.Slides or View.Master))
        {
            message = "This tool can only be used in Slide or Master view.";
            return false;
        }
        
        if (FormatterContext.Slides.Count <= 0)
        {
            message = "This tool requires at least one slide in the project.";
            return false;
        }

        // The notes check applies only when notes are requested. For example, UseSlideNotes false
        // with an empty current slide still passes.
        if (useNotes)
        {
            var currentSlide = storylineContext.CurrentSlide;
            // Whitespace-only notes count as empty, so a slide whose notes hold only spaces or
            // line breaks fails here.
            if (currentSlide is null || string.IsNullOrWhiteSpace(textEditorHelper.GetPlainText(currentSlide.Note)))
            {
                message = "Current slide has no notes to use for TTS generation.";
                return false;
            }
        }
        
        return true;
    }
}
