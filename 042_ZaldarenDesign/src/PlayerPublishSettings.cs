/*
 * Exposes a publish setting and an audio settings string through IPlayerPublishSettings. Most
 * values are read from the wrapped setting each time they are accessed rather than copied at
 * construction. Language, language list and primary language fall back to the current project's
 * languages when the setting leaves them null.
 */
using System.Collections.Generic;
using System.Collections.Immutable;
using Zaldaren.Bridgewater.Player.Quizzing;
using Zaldaren.Design.Publish;
using Zaldaren.Player;
using Zaldaren.Windows.Forms.Metro;
using Zaldaren.Windows.Forms.Publishing;
using Serilog;

namespace Zaldaren.Design
{
    public sealed class PlayerPublishSettings : InfiniteLifetimeMarshalByRefObject, IPlayerPublishSettings
    {
        private readonly PublishSetting publishSetting;
        private readonly string audioSettings;

        public PlayerPublishSettings(PublishSetting publishSetting, string audioSettings, string publishContentName)
        {
            this.publishSetting = publishSetting;
            this.audioSettings = audioSettings;
            ContentName = publishContentName;
        }

        public LMSPassedStatus PassStatus => publishSetting.PassStatus;
        public LMSFailedStatus FailStatus => publishSetting.FailStatus;

        public int MinItemsToComplete => publishSetting.MinItemsToComplete;

        public int VideoQuality => publishSetting.VideoQuality;

        public bool ShouldStreamVideo => publishSetting.ShouldStreamVideo;

        public int VideoAudioBitrate => publishSetting.AudioBitrate;

        public int JpegQuality => publishSetting.JpegQuality;

        public bool NormalizeAudio => publishSetting.NormalizeAudio;

        public string AudioSettings => audioSettings;

        public PublishFormat Format => publishSetting.Format;

        public bool Offline => publishSetting.Offline;

        public string ContentName { get; }

        /// <summary>
        /// When no explicit language is set, output type None resolves to PrimaryLanguage, which
        /// itself falls back to the project's primary language. Every other output type, including
        /// unlisted values, resolves to the project's display language.
        /// </summary>
        public Zaldaren.Translation.ILanguage Language =>
            publishSetting.Language ?? (publishSetting.LanguageOutputType switch
            {
                LanguageOutputType.None => PrimaryLanguage,
                LanguageOutputType.CombinedIntoOneFolder => ProjectProvider.Current.Languages.DisplayLanguage,
                LanguageOutputType.SeparatedIntoIndividualFolders => ProjectProvider.Current.Languages.DisplayLanguage,
                _ => ProjectProvider.Current.Languages.DisplayLanguage
            });

        /// <summary>
        /// A null language list becomes a new one-element list holding Language. So with output
        /// type None and no explicit languages, the list contains just the primary language.
        /// </summary>
        public IList<Zaldaren.Translation.ILanguage> Languages => publishSetting.Languages ?? [Language];

        public LanguageOutputType LanguageOutputType => publishSetting.LanguageOutputType;

        public Zaldaren.Translation.ILanguage PrimaryLanguage => publishSetting.PrimaryLanguage ?? ProjectProvider.Current.Languages.PrimaryLanguage;
    }
}
