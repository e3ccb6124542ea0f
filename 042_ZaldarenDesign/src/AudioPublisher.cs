using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Zaldaren.Analytics;

namespace Zaldaren.Design;

/// <summary>
/// Utilities for publishing audio
/// </summary>
public static class AudioPublisher
{
    /// <summary>
    /// Inputs for publishing one audio asset. Asset may be null, in which case no audio is created;
    /// ClosedCaptionedAsset is optional.
    /// </summary>
    public sealed class Args
    {
        /// <summary>
        /// The asset to publish
        /// </summary>
        public IAsset Asset { get; set; }

        /// <summary>
        /// The closed captioned asset, may be null
        /// </summary>
        public IAsset ClosedCaptionedAsset { get; set; }

        /// <summary>
        ///  The id to publish the audio as
        /// </summary>
        public string UniqueKey { get; set; }

        /// <summary>
        /// Whether to compress the audio on publish, or use it as is
        /// dependent on the file extension. This
        /// allows us to publish as is, which optionally allows raw compression using
        /// the player.
        /// </summary>
        public bool CompressOnPublish { get; set; }
    }

    /// <summary>
    /// Publishes a single asset as slide audio and returns null when there is no asset, so callers
    /// must handle a null result.
    /// </summary>
    public static Bridgewater.Player.Objects.Media.bwAudio CreateBwAudio(Player.IPlayerService service, Bridgewater.Player.Objects.bwSlideBase slide, Args args)
    {
        // audio can be null
        if (args.Asset is null)
        {
            return null;
        }

        // Each call gets its own progress manager tied to the service, so progress is reported per
        // audio item.
        var progress = new Publish.AudioProgressManager(service);

        // we will not get a filename if we are using a temp wav file
        var desc = args.Asset.OriginalFilename.Contains(Windows.Forms.Instances.FileEnvironmentSettings.TempDirectory, StringComparison.Ordinal)
            ? Resources.Properties.Resources.GenericAudioProgress
            : Path.GetFileName(args.Asset.OriginalFilename);

        // Pass the entire asset, not just the working file because we want to pass this to a dependency manager
        // which will get an Md5, if we just pass the working file this will be wrong for audio in particular that
        // converts to temp wav files.
        var audio = Publish.Player.PlayerUtils.AddAudio(service, slide, args.UniqueKey, GetPublishSource(args), args.Asset.UniqueKey, desc, progress, true, args.ClosedCaptionedAsset,
            args.CompressOnPublish == false); // if we're not compressing then we want to convert
        return audio;
    }

    /// <summary>
    /// Creates a Bwaudio for the language from the deferred result
    /// </summary>
    /// <remarks>
    /// The getArgsFunc will be called with the appropriate language to get the correct assets to be published in that language
    /// </remarks>
    public static Bridgewater.Player.Objects.Media.bwAudio CreateBwAudio(Player.IPlayerService service, Bridgewater.Player.Objects.bwSlideBase slide, string id, Func<Translation.ILanguage, Args> getArgsFunc)
    {
        var progress = new Publish.AudioProgressManager(service);
        // Language-specific assets are resolved later through getArgsFunc, so no asset is read
        // here and no null check is possible at this point.
        var audio = Publish.Player.PlayerUtils.AddAudio(service, slide, id, progress, getArgsFunc, true, false);
        return audio;
    }

    /// <summary>
    /// Gets the source audio file to pass to the player builder which will then get published
    /// </summary>
    /// <remarks>
    /// This allows the player to be responsible for compressing the audio if has been changed, we do this by returning the original source which will
    /// then have it's md5 changed and it will be re-published.
    /// </remarks>
    internal static string GetPublishSource(Args args)
    {
        // When not compressing, the working file is published as it is, so the player can handle
        // raw compression.
        if (args.CompressOnPublish == false)
        {
            return args.Asset.WorkingFilename;
        }

        // Assets that are not audio assets have no working wave, so their working file is used
        // even when compressing.
        if (args.Asset is not IAudioAsset audioAsset)
        {
            return args.Asset.WorkingFilename;
        }

        // Compression starts from the working wave, so a change to the audio changes the source's
        // md5 and the track is published again.
        return audioAsset.WorkingWave;
    }

    /// <summary>
    /// Builds one player playlist per background playlist. Tracks whose asset can no longer be
    /// found are skipped, and a playlist can end up with no tracks.
    /// </summary>
    public static IList<Bridgewater.Player.Objects.bwBackgroundPlaylist> CreateBackgroundAudio(Player.IPlayerService service, BackgroundAudio.BackgroundAudio backgroundAudio)
    {
        var playlists = new List<Bridgewater.Player.Objects.bwBackgroundPlaylist>();
        // A single reader is reused for every track and disposed after all playlists are built.
        using (var reader = new Audio.AudioApi(ProjectProvider.Current.TempDirectory))
        {
            service.Progress.SetDescription(Properties.Resources.EncodingBackgroundAudio);

            //set the progress and reporting value to the total count of tracks
            var totalCount = backgroundAudio.Playlists.SelectMany(pl => pl.Tracks).Count();
            // The total counts every track, including ones skipped later, so progress is only
            // stepped for tracks that were found. The bar may then stop short of the total.
            service.Progress.UpdateProgress(Player.PublishProgressSectionId.SaveEmbeddedContent, 0, totalCount);

            foreach (var pl in backgroundAudio.Playlists)
            {
                var bwpl = new Bridgewater.Player.Objects.bwBackgroundPlaylist
                {
                    AutoAdjustVolume = pl.DipForSlideAudio,
                    AutoPlay = pl.AutoPlay,
                    AutoRestart = pl.Loop,
                    Volume = .5f,
                    FadedVolume = pl.VolumePercent / 100f,
                    FadeInOut = pl.Fade,
                    PauseForVideo = pl.PauseForSlideVideo,
                    Id = pl.UniqueKey
                };

                foreach (var track in pl.Tracks)
                {
                    var trackAsset = ProjectProvider.Current.Assets.FindAsset(track.AssetGuid);
                    if (trackAsset is null)
                    {
                        continue;
                    }

                    // track background audio
                    PublishTelemetry.Increment(PublishTelemetryCounter.AudioPublishes);

                    reader.OpenFile(trackAsset.WorkingFilename);
                    var filename = CreateBackgroundTrack(service, reader,
                        new Args
                        {
                            Asset = trackAsset,
                            UniqueKey = CommonUtils.GetUniqueKey(Guid.NewGuid()),
                            CompressOnPublish = true
                        });

                    // The file is closed before the next track is opened on the same reader.
                    reader.Close(false);
                    service.Progress.StepProgress(Player.PublishProgressSectionId.SaveEmbeddedContent, 1);

                    // An empty result means the reader had not loaded the file, so no track is
                    // added.
                    if (!string.IsNullOrEmpty(filename))
                    {
                        bwpl.AddTrack(filename);
                    }
                }

                playlists.Add(bwpl);
            }

            return playlists;
        }
    }

    /// <summary>
    /// Returns null when the reader has no file loaded. With compression on, the loaded audio is
    /// saved to a temp file, which is then published.
    /// </summary>
    private static string CreateBackgroundTrack(Player.IPlayerService service, Audio.AudioApi audioApi, Args args)
    {
        if (!audioApi.IsLoaded)
        {
            return null;
        }

        lock (audioApi) //lock access while moving into this method
        {
            var file = args.CompressOnPublish
                ? audioApi.SaveAsTempFile()
                : args.Asset.WorkingFilename;

            var audio = Publish.Player.PlayerUtils.AddBackgroundAudioTrack(service, file, args.Asset.UniqueKey);

            return audio;
        }
    }
}
