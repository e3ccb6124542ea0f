/*
 * Supplies publish settings for video output. Quality, audio encoding, format and streaming are
 * fixed at full or off. Pass/fail status, completion count, audio normalization and bitrate,
 * content name and language choices pass through to the content provider's player publish
 * settings.
 */
using Zaldaren.Audio.Design;
using Zaldaren.Bridgewater.Player.Quizzing;
using Zaldaren.Design;
using Zaldaren.Player;
using Zaldaren.Translation;
using Zaldaren.Windows.Forms.Publishing;
using System.Collections.Generic;

namespace ElbeLia.Publish
{
    internal sealed class VideoTargetPublishSettings : IPlayerPublishSettings
    {
        /// <summary>
        /// These fixed values are returned regardless of the provider's own quality settings.
        /// </summary>
        private const int FullJpegQuality = 100;
        private const int FullVideoQuality = 9;
        private const Frequencies FullAudioFrequency = Frequencies.Fq22KHz;
        private const EncodingBitrates FullAudioBitrate = EncodingBitrates.Br160Kbps;

        private readonly IPlayerContentProvider contentProvider;

        /// <summary>
        /// Expression-bodied members read the provider again on every access, so changes to its
        /// settings show up without rebuilding this object.
        /// </summary>
        public LMSPassedStatus PassStatus => contentProvider.PlayerPublishSettings.PassStatus;
        public LMSFailedStatus FailStatus => contentProvider.PlayerPublishSettings.FailStatus;
        public int MinItemsToComplete => contentProvider.PlayerPublishSettings.MinItemsToComplete;

        public bool AOReportResumeEverySlide => false;

        public int VideoQuality => FullVideoQuality;
        public bool ShouldStreamVideo => false;

        public bool NormalizeAudio => contentProvider.PlayerPublishSettings.NormalizeAudio;
        public int VideoAudioBitrate => contentProvider.PlayerPublishSettings.VideoAudioBitrate;

        public int JpegQuality => FullJpegQuality;

        /// <summary>
        /// The XML is built anew on every read from the fixed frequency and bitrate.
        /// </summary>
        public string AudioSettings => AudioDefaultsSettings.GetAudioSettingsXml(FullAudioFrequency, FullAudioBitrate);

        /// <summary>
        /// Format is pinned to HTML5 and Offline to false, whatever the provider holds.
        /// </summary>
        public PublishFormat Format => PublishFormat.HTML5;
        public bool Offline => false;
        public string ContentName => this.contentProvider.PlayerPublishSettings.ContentName;

        public ILanguage Language => contentProvider.PlayerPublishSettings.Language;

        public IList<ILanguage> Languages => contentProvider.PlayerPublishSettings.Languages;

        public LanguageOutputType LanguageOutputType => contentProvider.PlayerPublishSettings.LanguageOutputType;

        public ILanguage PrimaryLanguage => contentProvider.PlayerPublishSettings.PrimaryLanguage;

        public VideoTargetPublishSettings(IPlayerContentProvider contentProvider)
        {
            this.contentProvider = contentProvider;
        }
    }
}
