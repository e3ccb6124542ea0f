/*
 * Builds the soundtrack of a published MP4 with ffmpeg and muxes it into the video. MuxAudioData
 * calls CombineAudio, which pads each timed audio block to the full video length and builds one
 * background track from the playlists. That background track is concatenated, halved in volume,
 * silenced under videos, dipped under slide audio and faded at the end. All tracks are then
 * overlaid, at most 32 per pass, into one MP3. When there is nothing to combine, only title and
 * comment metadata are written. Intermediate files are recorded in tempFiles and deleted by
 * Dispose.
 */
using System.Linq;
using System.IO;
using Zaldaren.Configuration;
using Zaldaren.IO;
using Zaldaren.Resources;
using Zaldaren.Windows.Forms.Publishing;
using Autofac;
using Microsoft.VisualStudio.Threading;
using Serilog;
using System;
using System.Collections.Generic;

namespace Zaldaren.Design.Publish.MP4.Audio;

public class AudioMuxer : IDisposable
{
    /// <summary>
    /// One ffmpeg wrapper runs every step, and each call waits for ffmpeg to exit before the next
    /// step reads its output.
    /// </summary>
    private readonly FfmpegProcess ffmpeg = new();
    private readonly List<string> tempFiles = [];

    /// <summary>
    /// Resolved from the application container when the muxer is constructed, so the container must
    /// already be built by then.
    /// </summary>
    private readonly ILogger logger = ContainerFactoryBase.Container.Resolve<ILogger>()
                                                 .ForContext<AudioMuxer>();

    /// <summary>
    /// Largest number of tracks passed to one ffmpeg overlay call; OverlayAudio merges larger sets
    /// over several passes.
    /// </summary>
    private const int FFmpegMaxTrackOverlayCount = 32;
    /// <summary>
    /// Length of every fade: the fade-in and fade-out on blocks of a fading playlist, and the final
    /// fade-out of the background track.
    /// </summary>
    private const float FadeDurationMs = 700f;

    public void Dispose()
    {
        foreach (string tempFilePath in tempFiles)
        {
            try
            {
                File.Delete(tempFilePath);
            }
            catch (Exception ex)
            {
                // A failed delete is logged and the loop continues, so one file that can't be
                // deleted does not keep the rest on disk.
                logger.Error(ex, "Failed to delete temp file {TempFilePath}", tempFilePath);
            }
        }

        tempFiles.Clear();
    }

    /// <summary>
    /// Example: for dir/clip.mp4 the combined track is dir/clip.mp3 and the returned file is
    /// dir/clip_Muxed.mp4; that path is returned whether or not audio was added.
    /// </summary>
    public string MuxAudioData(ProjectPublishData projectPublishData, IMediaQuality mediaQuality, string videoFile, string title, string comment)
    {
        // There may be audio data
        string audioFile = Path.ChangeExtension(videoFile, ".mp3");

        // Check for additional audio
        string newVideoFile = AppendFilenameChangeExtension(videoFile, "_Muxed", ".mp4");
        if (CombineAudio(projectPublishData, audioFile))
        {
            // Only the first stream of the video file and the combined MP3 are mapped into the new
            // file.
            ffmpeg.MuxAudio(videoFile, audioFile, title, comment, mediaQuality.AudioSampleRate.GetHashCode(), newVideoFile);
        }
        else
        {
            // With no timed blocks and no background audio, the video is written again with only
            // the title and comment metadata set.
            ffmpeg.AddMetadata(videoFile, newVideoFile, title, comment);
        }

        return newVideoFile;
    }

    private string GetTempFileName()
    {
        string path = Path.GetTempFileName();
        // Both the renamed path and the empty file that Path.GetTempFileName creates are added to
        // tempFiles.
        tempFiles.Add(path);
        // The .mp3 extension lets ffmpeg infer the output format; nothing exists at this path
        // until ffmpeg writes it.
        string tempPath = Path.ChangeExtension(path, "mp3");

        tempFiles.Add(tempPath);

        return tempPath;
    }

    /// <summary>
    /// Returns true only when the combined MP3 exists at the end. Blocks without a captured start
    /// time are left out of the mix.
    /// </summary>
    private bool CombineAudio(ProjectPublishData projectPublishData, string combinedAudioFilename)
    {
        // Each padded block is as long as the video, with silence around it, so overlaying the
        // tracks keeps every block at its captured start.
        List<string> uncombinedFiles = [..projectPublishData.AudioBlocks
            .Where(block => block.CapturedStartTimeMs.HasValue)
            .Select(block => PadAudioBlock(block, projectPublishData.PublishedVideoDurationMs))
        ];

        // Returning false here reports no error; the caller then only adds metadata.
        if (!uncombinedFiles.Any() && !HasBackgroundAudio(projectPublishData))
        {
            return false;
        }

        // Example: dir/clip.mp3 gives a background track at dir/clip-BG.mp3.
        string combinedBgFileName = Path.Combine(Path.GetDirectoryName(combinedAudioFilename), Path.GetFileNameWithoutExtension(combinedAudioFilename) + "-BG" + Path.GetExtension(combinedAudioFilename));
        if (AddBackgroundAudio(projectPublishData, combinedBgFileName))
        {
            uncombinedFiles.Add(combinedBgFileName);
        }

        // Compute additional passes where ffmpeg can overlay a maximum of 32 audio tracks
        if (OverlayAudio(uncombinedFiles, combinedAudioFilename))
        {
            if (File.Exists(combinedAudioFilename))
            {
                return true;
            }
        }

        // Reached when an overlay pass left no output or the final file is missing; the error is
        // logged and handed to the error reporter without awaiting it.
        logger.Error("Failed to mux audio track: {CombinedAudioFilename}", combinedAudioFilename);

        Zaldaren.Instances.ErrorReporter.HandleForegroundExceptionAsync(new Exception($"Failed to mux audio track: {combinedAudioFilename}")).Forget();
        return false;
    }

    /// <summary>
    /// Merges in passes until one file remains. With 70 tracks, the first pass overlays chunks of
    /// 32, 32 and 6 into three temp files. The second pass has 3 inputs, so its single chunk goes
    /// straight to combinedAudioFilename and the loop ends. Returns false as soon as any pass
    /// output is missing.
    /// </summary>
    private bool OverlayAudio(List<string> uncombinedFiles, string combinedAudioFilename)
    {
        do
        {
            List<string> outFiles = [];
            foreach (string[] chunk in uncombinedFiles.Chunk(FFmpegMaxTrackOverlayCount))
            {
                // Passes with more than 32 inputs write to temp files; only a pass with at most 32
                // inputs, which makes one chunk, writes the final path.
                string outFile = uncombinedFiles.Count > FFmpegMaxTrackOverlayCount ? GetTempFileName() : combinedAudioFilename;
                ffmpeg.OverlayAudio(outFile, chunk);
                if (!File.Exists(outFile))
                {
                    return false;
                }

                outFiles.Add(outFile);
            }

            if (outFiles.Count <= 1)
            {
                break;
            }

            uncombinedFiles = outFiles;
        } while (true);

        return true;
    }

    /// <summary>
    /// True only if a playlist exists and the summed duration of all background blocks is above
    /// zero, so playlists without blocks don't count.
    /// </summary>
    private bool HasBackgroundAudio(ProjectPublishData projectPublishData) =>
        projectPublishData.BackgroundAudioPlaylists.Any()
        && projectPublishData.BackgroundAudioPlaylists.SelectMany(p => p.BackgroundAudioBlocks).Sum(b => b.DurationMs) > 0;

    /// <summary>
    /// Each step rewrites combinedBgFileName in this order: concatenate, halve the volume, silence
    /// under videos, dip under slide audio, then trim to the video length and fade out.
    /// </summary>
    private bool AddBackgroundAudio(ProjectPublishData projectPublishData, string combinedBgFileName)
    {
        if (!HasBackgroundAudio(projectPublishData))
        {
            return false;
        }

        string bgFileName = GetTempFileName();

        // Concatenate all background audio blocks
        ffmpeg.ConcatFiles(bgFileName, [..GetBackgroundAudioFiles(projectPublishData)]);

        // Dipping later scales this already halved level.
        ffmpeg.SetVolume(bgFileName, combinedBgFileName, 0.5f);

        PauseBackgroundAudioForVideo(projectPublishData, combinedBgFileName);

        DipBackgroundAudioForSlideAudio(projectPublishData, combinedBgFileName);

        FadeAudioEnding(projectPublishData, combinedBgFileName);

        return true;
    }

    /// <summary>
    /// Walks the playlists in order and repeats the sequence while the total is below the video
    /// duration. It stops at the block that reaches the duration, or at the end of the first
    /// playlist that does not loop. Example: a 60 s video with one looping playlist of two 25 s
    /// blocks yields three files (25, 50 and 75 s); FadeAudioEnding trims the extra time later.
    /// </summary>
    private IEnumerable<string> GetBackgroundAudioFiles(ProjectPublishData projectPublishData)
    {
        List<string> outFiles = [];
        float totalDurationMs = 0f;
        while (totalDurationMs < projectPublishData.PublishedVideoDurationMs)
        {
            // The inner query's ToList creates the faded file for every block of a playlist up
            // front, including blocks after the cut-off point.
            foreach (var playlist in projectPublishData.BackgroundAudioPlaylists)
            {
                // Cache each block so they can be concatenated correctly in FFmpeg
                foreach ((AudioBlock block, string tempBlockFileName) in playlist.BackgroundAudioBlocks
                    .Select(block => (block, file: GetBackgroundAudioFile(block, playlist.Fade))).ToList())
                {
                    outFiles.Add(tempBlockFileName);
                    totalDurationMs += block.DurationMs;

                    if (totalDurationMs >= projectPublishData.PublishedVideoDurationMs)
                    {
                        return outFiles;
                    }
                }

                if (!playlist.Loop)
                {
                    return outFiles;
                }
            }
        }

        return outFiles;
    }

    /// <summary>
    /// Without fade, the block's own working file is used; with fade, a temp copy fades in and out
    /// over 700 ms each.
    /// </summary>
    private string GetBackgroundAudioFile(AudioBlock block, bool fade)
    {
        if (!fade)
        {
            return block.WorkingFilename;
        }

        string tempBlockFileName = GetTempFileName();
        ffmpeg.FadeAudio(MsToSec(FadeDurationMs), MsToSec(block.DurationMs), block.WorkingFilename, tempBlockFileName, false);
        return tempBlockFileName;
    }

    /// <summary>
    /// Only the first playlist's PauseForSlideVideo setting decides this. Video blocks are handled
    /// in start order. For each one, the current track is split into the part before the video,
    /// silence for the video's length and a clip read from the video's start time onward. These
    /// parts are joined back into combinedBgFileName for the next video.
    /// </summary>
    private void PauseBackgroundAudioForVideo(ProjectPublishData projectPublishData, string combinedBgFileName)
    {
        if (!ShouldPauseForVideo(projectPublishData))
        {
            return;
        }

        var videoBlocks = projectPublishData.AudioBlocks.Where(block => block.IsVideo && block.CapturedStartTimeMs.HasValue).OrderBy(block => block.CapturedStartTimeMs).ToList();
        if (!videoBlocks.Any())
        {
            return;
        }

        foreach (var videoBlock in videoBlocks)
        {
            string preVideoBgPath = GetTempFileName();
            List<string> outFiles = [];
            // A video starting at 0 has nothing before it, so only the silence and the remainder
            // are joined.
            if (videoBlock.CapturedStartTimeMs > 0)
            {
                ffmpeg.ClipAudio(0f, MsToSec(videoBlock.CapturedStartTimeMs.Value), combinedBgFileName, preVideoBgPath);
                outFiles.Add(preVideoBgPath);
            }

            // preVideoBgPath only names the silence file here, whether or not the clip above was
            // written.
            string silencePath = CreateSilence(videoBlock.DurationMs, preVideoBgPath);
            outFiles.Add(silencePath);

            // The rest of the slide background audio after the video
            string postVideoBgPath = GetTempFileName();
            ffmpeg.ClipAudio(MsToSec(videoBlock.CapturedStartTimeMs.Value), MsToSec(projectPublishData.PublishedVideoDurationMs), combinedBgFileName, postVideoBgPath);
            outFiles.Add(postVideoBgPath);

            ffmpeg.ConcatFiles(combinedBgFileName, [.. outFiles]);
        }
    }

    private bool ShouldPauseForVideo(ProjectPublishData projectPublishData)
    {
        // False when there are no playlists.
        return projectPublishData.BackgroundAudioPlaylists.FirstOrDefault()?.PauseForSlideVideo ?? false;
    }

    /// <summary>
    /// Trims the track to the published video length, then fades out the last 700 ms; for a 60 s
    /// video the fade-out starts at 59.3 s. If the old file can't be deleted, the untrimmed and
    /// unfaded track stays.
    /// </summary>
    private void FadeAudioEnding(ProjectPublishData projectPublishData, string combinedBgFileName)
    {
        string postFadePath = GetTempFileName();
        ffmpeg.ClipAudio(0f, MsToSec(projectPublishData.PublishedVideoDurationMs), combinedBgFileName, postFadePath);
        if (!FileHelper.TryDelete(combinedBgFileName))
        {
            return;
        }

        ffmpeg.FadeAudio(MsToSec(FadeDurationMs), MsToSec(projectPublishData.PublishedVideoDurationMs), postFadePath, combinedBgFileName, true);
    }

    /// <summary>
    /// Lowers the background to the first playlist's VolumePercent while each timed block plays.
    /// When pausing for video is on, video blocks are left out because they already have silence
    /// under them. Example: a block at 5000 ms lasting 3000 ms gives the window 5 to 8 s, and
    /// VolumePercent 30 scales the track by 0.3 there.
    /// </summary>
    private void DipBackgroundAudioForSlideAudio(ProjectPublishData projectPublishData, string combinedBgFileName)
    {
        // If dipping is disabled, skip this step
        BackgroundAudioPlaylist playlist = projectPublishData.BackgroundAudioPlaylists.FirstOrDefault();
        if (playlist?.DipForSlideAudio != true)
        {
            return;
        }

        bool dipForVideo = !ShouldPauseForVideo(projectPublishData);
        List<AudioBlock> audioBlocks = projectPublishData.AudioBlocks
            .Where(block => (dipForVideo || !block.IsVideo) && block.CapturedStartTimeMs.HasValue)
            .OrderBy(block => block.CapturedStartTimeMs)
            .ToList();
        if (!audioBlocks.Any())
        {
            // Nothing to dip...
            return;
        }

        (float start, float end)[] dipTimings = audioBlocks
            .Select(block => (MsToSec(block.CapturedStartTimeMs!.Value), MsToSec(block.CapturedStartTimeMs .Value+ block.DurationMs)))
            .ToArray();

        string newBgPath = GetTempFileName();
        ffmpeg.DipAudio(playlist.VolumePercent / 100f, combinedBgFileName, newBgPath, dipTimings);

        // The track is replaced only when the dipped file exists and the old one was deleted;
        // otherwise the undipped track stays.
        if (File.Exists(newBgPath) && FileHelper.TryDelete(combinedBgFileName))
        {
            FileHelper.TryMove(newBgPath, combinedBgFileName);
        }
    }

    private float MsToSec(float ms)
    {
        // Example: 1500 ms becomes 1.5 s.
        return ms / 1000f;
    }

    private string ConcatFiles(params string[] paths)
    {
        string outputFile = GetTempFileName();
        ffmpeg.ConcatFiles(outputFile, paths);
        return outputFile;
    }

    /// <summary>
    /// Builds a track as long as the video: silence up to the captured start, the block at its own
    /// volume, then silence to the end. Example: a 60000 ms video and a 5000 ms block at 10000 ms
    /// give 10000 ms of silence, the block and 45000 ms of silence. Gaps of zero or less stay null,
    /// and ConcatFiles drops them.
    /// </summary>
    private string PadAudioBlock(AudioBlock block, double videoDuration)
    {
        long startGap = block.CapturedStartTimeMs ?? 0;
        long endGap = (long)videoDuration - startGap - block.DurationMs;

        if (!TryGetAudioFile(block, out string? file))
        {
            // If audio could not be extracted from a video, a silent file of the block's length is
            // returned instead, with no padding.
            return CreateSilence(block.DurationMs, file);
        }

        string? startSilent = null;
        if (startGap > 0)
        {
            // Pad audio at the start of the file
            startSilent = CreateSilence(startGap, file);
        }

        string? endSilent = null;
        if (endGap > 0)
        {
            // Pad audio at the end of the file
            endSilent = CreateSilence(endGap, file);
        }

        string filteredPath = GetTempFileName();
        // Volume is a percentage, so 80 becomes the factor 0.8.
        ffmpeg.SetVolume(file, filteredPath, block.Volume / 100f);

        return ConcatFiles([startSilent, filteredPath, endSilent]);
    }

    private string CreateSilence(long durationMs, string baseAudioPath)
    {
        // The silence file sits next to the source file and is added to tempFiles, so Dispose
        // removes it.
        string silentPath = FileHelper.GetUniqueFileName(AppendFilenameChangeExtension(baseAudioPath, "_silent", ".mp3"));
        tempFiles.Add(silentPath);
        ffmpeg.CreateSilence(durationMs, silentPath);
        return silentPath;
    }

    /// <summary>
    /// Non-video blocks return their working file without checking it. For video blocks, the audio
    /// is extracted and cut to the block's duration into a uniquely named MP3 beside the video. The
    /// result is true only if that file was written.
    /// </summary>
    private bool TryGetAudioFile(AudioBlock block, out string audioPath)
    {
        if (!block.IsVideo)
        {
            audioPath = block.WorkingFilename;
            return true;
        }

        // Convert the audio to MP3
        audioPath = FileHelper.GetUniqueFileName(AppendFilenameChangeExtension(block.WorkingFilename, "_audio", ".mp3"));
        tempFiles.Add(audioPath);
        ffmpeg.ExtractVideoAudio(block.WorkingFilename, block.DurationMs, audioPath);
        return File.Exists(audioPath);
    }

    /// <summary>
    /// Example: dir/clip.wav with _audio and .mp3 gives dir/clip_audio.mp3.
    /// </summary>
    private static string AppendFilenameChangeExtension(string originalPath, string nameEnding, string newExtension) => Path.Combine(Path.GetDirectoryName(originalPath), Path.GetFileNameWithoutExtension(originalPath)) + nameEnding + newExtension;
}
