/*
 * Decides from the working file's media info whether an asset needs or can take AI captions, and
 * maps failure reasons between service codes, the enum and localized text. Each check reads media
 * info afresh; the audioless and short-audio checks report exceptions silently and answer false.
 * CheckAudiolessVideoValidationErrors serves bulk validation: it records an error with a trimmed
 * name and marks the asset uncaptionable, which NeedsCaptions then reads to skip it. The localized
 * text is the message AiCaptionsException carries.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Zaldaren.Design.BulkOperation;
using Zaldaren.Design.BulkOperation.Contracts;
using Zaldaren.Design.Properties;
using Zaldaren.Video;
using JoinableTaskExtensions = Zaldaren.JoinableTaskExtensions;
using static Zaldaren.Instances;
using Zaldaren.Resources;
using Zaldaren.Video.Encoder;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Forms;

namespace Zaldaren.Design.Ai.Captions;

public static class AiCaptionsHelper
{
    /// <summary>
    /// Seconds; e.g. a 0.4 s track counts as too short, a 0.5 s track does not.
    /// </summary>
    private const double MinimumTranscriptionAudioDurationSeconds = 0.5;

    /// <summary>
    /// Null, already captioned or flagged assets answer false before any file read; exceptions from
    /// the read are not caught here.
    /// </summary>
    public static bool NeedsCaptions(IMediaAsset? asset)
    {
        if (asset == null)
        {
            return false;
        }

        if (asset.HasClosedCaptions)
        {
            return false;
        }

        if (asset.IsUncaptionable)
        {
            return false;
        }

        return MediaInfoReader.ReadMediaInfo(asset.WorkingFilename).HasAudio;
    }

    /// <summary>
    /// True only for a video whose media info was read successfully and shows no audio; a failed
    /// read or an exception gives false.
    /// </summary>
    public static bool IsAudiolessVideo(IMediaAsset? asset, bool showMessageBox = true)
    {
        if (asset is not IVideoAsset)
        {
            return false;
        }

        try
        {
            var mediaInfo = MediaInfoReader.ReadMediaInfo(asset.WorkingFilename);
            if (mediaInfo is { Success: true, HasAudio: false })
            {
                if (showMessageBox)
                {
                    MessageBoxEx.Show(MainFormBase.Current,
                        Properties.Resources.AiCaptionsNoAudioDialogMessage,
                        Properties.Resources.AiCaptionsNoAudioDialogHeader,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Warning,
                        buttonText: null,
                        inProductContentId: InProductContentId.AiCaption,
                        maximumSize: new Size(396, 219),
                        customIcon: StockResources.GetSharedImage(StockImages.MessageBoxError));
                }

                return true;
            }
        }
        catch (Exception e)
        {
            // Reported in the background without awaiting; the method then falls through to false.
            JoinableTaskExtensions.Forget(ErrorReporter.SendSilentlyAsync(e));
        }

        return false;
    }

    public static void CheckAudiolessVideoValidationErrors(IBulkOperationItem bulkOperationItem, IBulkValidationErrors bulkValidationErrors, IMediaAsset mediaAsset)
    {
        if (IsAudiolessVideo(mediaAsset, false))
        {
            var fileName = Path.GetFileNameWithoutExtension(mediaAsset.DisplayName);
            var fileExtension = mediaAsset.AssetFileExtension;
            // Names over 24 characters keep the first 24 plus '..' before the extension, e.g. 30
            // characters become 24 + '..' + '.mp4'.
            var fileNameTrimmed = fileName.Length > 24 ? fileName.Substring(0, 24) + ".." + fileExtension : fileName + fileExtension;
            bulkValidationErrors.AddErrorInfo(bulkOperationItem, fileNameTrimmed + ": " + BulkValidationErrorMessages.AudiolessVideo);
            // The flag makes NeedsCaptions answer false for this asset afterwards.
            SetUncaptionable(mediaAsset, true);
        }
    }

    public static bool IsTranscriptionAudioShorterThanMinimum(IMediaAsset asset)
    {
        try
        {
            Zaldaren.Video.Encoder.MediaInfo.MediaContainer mediaInfo = MediaInfoReader.ReadMediaInfo(asset.WorkingFilename);
            // E.g. a 0.3 s clip with audio gives true; a silent or unreadable file gives false.
            return mediaInfo is { Success: true, HasAudio: true } && mediaInfo.Duration.TotalSeconds < MinimumTranscriptionAudioDurationSeconds;
        }
        catch (Exception e)
        {
            JoinableTaskExtensions.Forget(ErrorReporter.SendSilentlyAsync(e));
        }

        return false;
    }

    /// <summary>
    /// Any value outside the listed cases throws, so a new reason needs an entry here.
    /// </summary>
    public static string GetLocalizedFailureReasonText(this AiCaptionFailureReason reason)
    {
        return reason switch
        {
            AiCaptionFailureReason.UnsupportedMediaFormat => Properties.Resources.AiCaptionsFailureReasonUnsupportedMediaFormat,
            AiCaptionFailureReason.InvalidSampleRate => Properties.Resources.AiCaptionsFailureReasonInvalidSampleRate,
            AiCaptionFailureReason.FileSizeTooLarge => Properties.Resources.AiCaptionsFailureReasonFileSizeTooLarge,
            AiCaptionFailureReason.TooManyAudioChannels => Properties.Resources.AiCaptionsFailureReasonTooManyAudioChannels,
            AiCaptionFailureReason.AudioTooShort => Properties.Resources.AiCaptionsFailureReasonAudioTooShort,
            AiCaptionFailureReason.EmptyCaptions => Properties.Resources.AiCaptionsFailureReasonEmptyCaptions,
            AiCaptionFailureReason.Unknown => Properties.Resources.AiCaptionsError,
            _ => throw new ArgumentOutOfRangeException(nameof(reason), reason, null)
        };
    }

    public static AiCaptionFailureReason GetFailureReasonFromCode(string failureCode)
    {
        // Two pairs of codes collapse to one reason each; every other code, null included, becomes
        // Unknown.
        return failureCode switch
        {
            "unsupported_media_format" => AiCaptionFailureReason.UnsupportedMediaFormat,
            "media_format_mismatch" => AiCaptionFailureReason.UnsupportedMediaFormat,
            "invalid_sample_rate" => AiCaptionFailureReason.InvalidSampleRate,
            "sample_rate_mismatch" => AiCaptionFailureReason.InvalidSampleRate,
            "file_size_too_large" => AiCaptionFailureReason.FileSizeTooLarge,
            "too_many_audio_channels" => AiCaptionFailureReason.TooManyAudioChannels,
            _ => AiCaptionFailureReason.Unknown
        };
    }

    internal static void SetUncaptionable(this IMediaAsset asset, bool isUncaptionable)
    {
        if (asset is IMutableMediaAsset mutableAsset)
        {
            mutableAsset.IsUncaptionable = isUncaptionable;
        }
    }
}
