/*
 * Exposes read-only publish settings: LMS pass and fail statuses and the minimum items to
 * complete. It also covers video, audio and JPEG quality, streaming and audio normalization flags,
 * output format, offline mode and content name. Languages come with their output type and primary
 * language.
 */
using Zaldaren.Bridgewater.Player.Quizzing;
using Zaldaren.Translation;
using Zaldaren.Windows.Forms.Publishing;
using System.Collections.Generic;

namespace Zaldaren.Player;

public interface IPlayerPublishSettings
{
    LMSPassedStatus PassStatus { get; }

    LMSFailedStatus FailStatus { get; }

    int MinItemsToComplete { get; }

    int VideoQuality { get; }

    bool ShouldStreamVideo { get; }

    bool NormalizeAudio { get; }

    int VideoAudioBitrate { get; }

    int JpegQuality { get; }

    string AudioSettings { get; }

    PublishFormat Format { get; }

    bool Offline { get; }

    string ContentName { get; }

    ILanguage Language { get; }

    IList<ILanguage> Languages { get; }

    LanguageOutputType LanguageOutputType { get; }

    ILanguage PrimaryLanguage { get; }
}
