/*
 * Checks that the editor is in a view where sound effects can be added and that slides exist, then
 * opens the AI audio dialog in sound-effects mode with the requested prompt. Validation runs
 * first; a failure returns its message as the tool result and no dialog opens. On success the tool
 * returns a fixed "Success" text once the dialog launch has been awaited, so the result carries no
 * generated audio.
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

namespace ElbeLia.AI.Chat.Tools;

/// <summary>
/// Represents a tool that launches the AI Audio dialog to generate sound effects from a prompt.
/// </summary>
[Description("Launches the AI Audio Sfx generation window and populates the durations, prompt influence and closed captions.")]
internal sealed class GenerateAudioSfxTool : AsyncToolBase<AudioSfxGenerationArgs>
{
    private readonly IStorylineContext storylineContext;
    private readonly IAiAudioManager aiAudioManager;
    
    public override ResponseType ResponseType => ResponseType.Launch;
    
    public GenerateAudioSfxTool(IStorylineContext storylineContext, IAiAudioManager aiAudioManager)
    {
        this.storylineContext = storylineContext;
        this.aiAudioManager = aiAudioManager;
    }
    
    /// <inheritdoc />
    protected override async Task<IToolResult> ExecuteAsync(string toolCallId, AudioSfxGenerationArgs args, IUndoGroup undoGroup, CancellationToken cancellationToken)
    {
        // IsRequestValid always assigns message, so the failure text is defined whenever this
        // branch is taken.
        if (!IsRequestValid(out var message))
        {
            return ToolResult.Failure(message);
        }
        
        // The dialog is launched with IntPtr.Zero as its first argument and the prompt passed
        // unchanged. ConfigureAwait(true) makes the rest of the method resume on the captured
        // synchronization context.
        await aiAudioManager.LaunchDialogAsync(IntPtr.Zero, new AiAudioDialogLaunchOptions(
            AiAudioServiceType.SoundEffects,
            AiAudioDialogLaunchMode.Default,
            args.Prompt, 
            null,
            true,
            "chat_generate_audio_sfx")).ConfigureAwait(true);
        return ToolResult.Success("Success");
    }

    private bool IsRequestValid(out string message)
    {
        message = string.Empty;
        
        // Only the Slides and Master views pass; any other view value is rejected with a message
        // the model can relay to the user.
        if (storylineContext.View is not ( View.Slides or View.Master))
        {
            message = "This tool can only be used in Slide or Master view.";
            return false;
        }
        
        // The slide count comes from the static FormatterContext, not from storylineContext, so an
        // empty project fails even while in a valid view.
        if (FormatterContext.Slides.Count <= 0)
        {
            message = "This tool requires at least one slide in the project.";
            return false;
        }
        
        return true;
    }
}
