/*
 * Runs a debug simulation of AI avatar generation from the ribbon, configured at construction with
 * display text, an action, a language and an optional forced failure. OnUpdate shows the command
 * only when simulations are available, and enables it while a slide is being edited and the
 * action's precondition holds. OnExecute checks again, resolves the simulator on first use, and
 * either simulates an unresumable resume or starts a generation, then refreshes the editing
 * context. For Regenerate, the config also carries audio settings, character and image prompt
 * taken from the selected avatar.
 */
using Zaldaren.Configuration;
using Zaldaren.Design;
using Zaldaren.Design.Ai.Avatars;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Shapes.AiAvatars;
using Zaldaren.Design.Shapes.Controls;
using Zaldaren.Design.UI.Ribbon;
using ElbeLia;
using ElbeLia.Ai.Avatars;
using ElbeLia.Forms;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Forms;
using Autofac;

namespace ElbeLia.Commands.AiAvatars;

[SkipAutomaticCommandLoading]
sealed class RibbonSimulateAiAvatarCommand : BaseCommand
{
    readonly string commandText;
    readonly AvatarSimulationAction action;
    readonly AvatarSimulationLanguage language;
    readonly AiAvatarFailureKind? forcedFailure;
    /// <summary>
    /// Resolved on the first execution and reused afterwards.
    /// </summary>
    AiAvatarDebugSimulator? simulator;

    public override string Text => commandText;
    public override string ToolTipTitle => string.Empty;

    public RibbonSimulateAiAvatarCommand(string commandText, AvatarSimulationAction action, AvatarSimulationLanguage language, AiAvatarFailureKind? forcedFailure = null)
    {
        this.commandText = commandText;
        this.action = action;
        this.language = language;
        this.forcedFailure = forcedFailure;
        // These events make the enabled state update when the slide, the selection or the project
        // changes.
        Events = ProjectEvent.CurrentSlideChanged | ProjectEvent.ShapeSelectionChanged | ProjectEvent.CurrentProjectChanged;
    }

    protected override void OnUpdate()
    {
        Visible = AiAvatarSimulationMenus.AreSimulationsAvailable;
        Enabled = Visible && EditingSlide && CanExecuteAction();
    }

    protected override void OnExecute(params object?[] values)
    {
        // Checked again because the selection may have changed since OnUpdate last ran.
        if (!CanExecuteAction())
            return;

        simulator ??= ContainerFactoryBase.Container.Resolve<AiAvatarDebugSimulator>();

        // An unresumable resume gets a config with only the language fields. Other actions pass
        // the selected avatar only for Regenerate and the selected video only for Replace.
        if (action == AvatarSimulationAction.UnresumableResume)
            simulator.SimulateUnresumableResume(new AiAvatarConfig
            {
                Transcription = language.Transcript,
                FilenameSlug = language.FilenameSlug,
            });
        else
            simulator.StartGeneration(
                CreateConfig(),
                language,
                action == AvatarSimulationAction.Regenerate ? SelectedAvatar : null,
                action == AvatarSimulationAction.Replace ? SelectedVideo : null,
                forcedFailure);

        // The editing context is refreshed only when the slide view is visible and hosted by a
        // MainFormBase.
        if (SlideView is { Visible: true, ParentForm: Zaldaren.Windows.Forms.Forms.MainFormBase mainForm })
            mainForm.UpdateEditingContext(true);
    }

    bool CanExecuteAction()
    {
        // Insert and UnresumableResume need room for a new avatar, Replace also needs a selected
        // video, and Regenerate needs only a selected avatar. Any other action is refused.
        return action switch
        {
            AvatarSimulationAction.Insert or AvatarSimulationAction.UnresumableResume => AiAvatarInsertionPolicy.CanInsertNewAvatar(Project),
            AvatarSimulationAction.Replace => SelectedVideo is not null && AiAvatarInsertionPolicy.CanInsertNewAvatar(Project),
            AvatarSimulationAction.Regenerate => SelectedAvatar is not null,
            _ => false,
        };
    }

    AiAvatarConfig CreateConfig()
    {
        var config = new AiAvatarConfig
        {
            Transcription = language.Transcript,
            FilenameSlug = language.FilenameSlug,
        };

        // Anything other than regenerating an AiAvatarVideo that has IAiAvatarMedia keeps the
        // language-only config.
        if (action != AvatarSimulationAction.Regenerate || SelectedAvatar is not AiAvatarVideo avatarVideo || avatarVideo.AvatarMedia is not IAiAvatarMedia avatarMedia)
            return config;

        var displayLanguage = avatarVideo.Project?.Languages?.DisplayLanguage;
        // Prefers the media that matches the project's display language and falls back to the
        // avatar's base media.
        var languageMedia =
            AiAvatarAudioLanguageMediaResolver.GetLanguageMediaAvailableForDisplayLanguage(avatarMedia, displayLanguage) ??
            avatarMedia;
        // Takes the audio settings from the language media, then from the base media. The result
        // is null if neither is an AiAvatarAudioSettings.
        var avatarAudioSettings = languageMedia.Audio?.AiAvatarAudioSettings as AiAvatarAudioSettings ??
                                  avatarMedia.Audio?.AiAvatarAudioSettings as AiAvatarAudioSettings;

        // The with expression copies the config and keeps its transcript and filename slug.
        return config with
        {
            AiAudioSettings = avatarAudioSettings,
            CharacterId = avatarMedia.CharacterId,
            ImageEditPrompt = avatarMedia.ImageEditPrompt,
        };
    }

    static IAiAvatarShape? SelectedAvatar => AiAvatarSimulationMenus.SelectedAvatar;

    /// <summary>
    /// A video is returned only when exactly one shape is selected and it is a Video. An
    /// AiAvatarVideo must also have a video asset; a selection of two shapes gives null.
    /// </summary>
    static Video? SelectedVideo => FormatterContext.Shapes is { Count: 1 } shapes && shapes[0] is Video { } video && (video is not AiAvatarVideo { } avatar || avatar.HasVideoAsset)
        ? video
        : null;
}
