/*
 * Ribbon command that edits a single selected AI avatar by reopening the avatars dialog with that
 * avatar's current settings. OnUpdate enables it only when the selection is exactly one
 * IAiAvatarShape. OnExecuteAsync takes the display language from the avatar's project and builds a
 * camelCase JSON snapshot of the avatar media through BuildInitialAvatarDataJson. It then passes
 * that JSON and the avatar to ShowAvatarsDialogAndUpdateContextAsync.
 */
#nullable enable

using System;
using System.Text.Json;
using System.Threading.Tasks;
using Zaldaren.Design.Shapes.AiAvatars;
using ElbeLia.Commands.AiAvatars;
using ElbeLia.Properties;
using Zaldaren.Resources;

namespace ElbeLia.Commands.AiAvatars
{
    using Resources = ElbeLia.Properties.Resources;

    public class EditAiAvatarCommand : AiAvatarsCommand
    {
        /// <summary>
        /// Shared by every serialization; the anonymous object's member names are already
        /// camelCase, so the naming policy leaves them unchanged.
        /// </summary>
        private static readonly JsonSerializerOptions JsonOptions = new()
        {
            PropertyNameCaseInsensitive = true,
            PropertyNamingPolicy = JsonNamingPolicy.CamelCase
        };

        public override string Text => Resources.EditAiAvatarCommandText;

        public override string ToolTipTitle => string.Empty;

        public EditAiAvatarCommand()
        {
            Events = Zaldaren.Design.Commands.ProjectEvent.ShapeSelectionChanged;
            Image  = StockResources.GetSharedImage(StockImages.ChangeLearningResource);
        }

        protected override void OnUpdate()
        {
            // Count is checked first, so Shapes[0] is never read on an empty selection here.
            Visible = AiAvatarsAvailable
                && Zaldaren.Design.UI.Ribbon.FormatterContext.Shapes.Count == 1
                && Zaldaren.Design.UI.Ribbon.FormatterContext.Shapes[0] is IAiAvatarShape;

            Enabled = Visible;
        }

        protected override async Task OnExecuteAsync(params object[] values)
        {
            // Assumes the single-avatar selection that OnUpdate checked; for a non-avatar shape
            // the as-cast gives null, and the helper below then returns null JSON.
            var selectedAvatar = Zaldaren.Design.UI.Ribbon.FormatterContext.Shapes[0] as IAiAvatarShape;
            var currentLanguage
                = (selectedAvatar as Zaldaren.Design.Shapes.AiAvatars.AiAvatarVideo)?
                    .Project?.Languages?.DisplayLanguage;

            var currentAvatarDataJson = BuildInitialAvatarDataJson(
                selectedAvatar?.AvatarMedia,
                currentLanguage,
                selectedAvatar?.Slide?.Project?.Languages);

            await ShowAvatarsDialogAndUpdateContextAsync(
                    currentAvatarDataJson,
                    selectedAvatar,
                    null,
                    null)
                .ConfigureAwait(false);
        }

        /// <summary>
        /// Returns null when there is no media; otherwise it prefers values for the display
        /// language and falls back to the language-neutral media.
        /// </summary>
        private static string? BuildInitialAvatarDataJson(
            Zaldaren.Design.Ai.Avatars.IAiAvatarMedia? avatarMedia,
            Zaldaren.Translation.ILanguage? displayLanguage,
            Zaldaren.Translation.ILanguages? languages)
        {
            if (avatarMedia is null)
            {
                return null;
            }

            var languageMedia = avatarMedia.GetLanguageMedia(displayLanguage, languages);
            // Uses the language media when found and the base media otherwise; both are read
            // through the IAiAvatarLanguageMedia shape for audio and video.
            var media = (Zaldaren.Design.Ai.Avatars.IAiAvatarLanguageMedia?)languageMedia ?? avatarMedia;

            // Settings come from the chosen media first, then from the base media.
            var audioSettings = media.Audio?.AiAvatarAudioSettings
                ?? avatarMedia.Audio?.AiAvatarAudioSettings;
            // Fallback order: language audio transcript, language audio settings text, localized
            // transcript for the display language, base audio transcript; if all are null, the
            // settings text is tried last when serializing.
            var transcript
                = languageMedia?.Audio?.Transcript
                    ?? languageMedia?.Audio?.AiAvatarAudioSettings?.Text
                    ?? avatarMedia.LocalizedTranscript.Get(languages, displayLanguage, null)
                    ?? avatarMedia.Audio?.Transcript;

            return JsonSerializer.Serialize(new
            {
                characterId = avatarMedia.CharacterId,
                url = languageMedia?.Audio?.Url,
                audioKey = languageMedia?.Audio?.AudioKey,
                textureUrl = media.Video?.Thumbnail ?? avatarMedia.Video?.Thumbnail,
                imageEditPrompt = avatarMedia.ImageEditPrompt,
                filename = avatarMedia.FilenameSlug,
                transcript = transcript ?? audioSettings?.Text,
                voiceId = audioSettings?.VoiceId,
                voiceName = audioSettings?.VoiceName,
                model = audioSettings?.Model,
                modelId = audioSettings?.ModelId,
                stability = audioSettings?.Stability,
                similarity = audioSettings?.Similarity,
                styleExaggeration = audioSettings?.StyleExaggeration,
                speakerBoost = audioSettings?.SpeakerBoost
            }, JsonOptions);
        }
    }
}
