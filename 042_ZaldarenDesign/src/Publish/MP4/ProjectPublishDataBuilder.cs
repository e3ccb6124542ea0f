/*
 * Walks project content and background audio settings to build the data used for MP4 output. All
 * scenes except message and prompt scenes are visited, and each slide's layers are processed
 * before the slide itself. Each slide or layer adds its timeline and animation durations, plus an
 * audio block for every video object and every resolvable audio item. Volumes come from set-volume
 * actions and default to 100. Background playlists are added last, with their tracks laid end to
 * end across all playlists.
 */
using Zaldaren.Bridgewater.Player;
using Zaldaren.Bridgewater.Player.Actions.Media;
using Zaldaren.Bridgewater.Player.Animations;
using Zaldaren.Bridgewater.Player.Events;
using Zaldaren.Bridgewater.Player.Events.Object.Slide;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Bridgewater.Player.Objects.Data;
using Zaldaren.Bridgewater.Player.Objects.Media;
using Zaldaren.Bridgewater.Player.Objects.StageObjects;
using Zaldaren.Design.BackgroundAudio;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Zaldaren.Design.Publish.MP4;

public static class ProjectPublishDataBuilder
{
    /// <summary>
    /// Used when no set-volume action targets an object, and for every background track.
    /// </summary>
    private const int DefaultAudioVolume = 100;

    /// <summary>
    /// Slide audio start times are left null here and are set only by UpdateCapturedTiming.
    /// </summary>
    public static ProjectPublishData GetProjectPublishData(string pathRoot, bwContent content, IProject project)
    {
        var projectPublishData = new ProjectPublishData();
        ProcessBwContent(projectPublishData, pathRoot, content);
        ProcessBackgroundAudio(projectPublishData, project);
        return projectPublishData;
    }

    private static void ProcessBwContent(
        ProjectPublishData projectPublishData, string pathRoot, bwContent content)
    {
        // Scenes whose Id starts with MsgScene or PromptScene are skipped, so their durations and
        // audio are not counted.
        foreach (bwScene scene in content.Scenes.Where(scene => !IsMessageOrPromptScene(scene)))
        {
            ProcessScene(pathRoot, projectPublishData, scene);
        }
    }

    private static void ProcessScene(string pathRoot, ProjectPublishData projectPublishData, bwScene scene)
    {
        // A scene with no slides adds nothing.
        if (scene.Slides == null)
        {
            return;
        }

        foreach (bwSlide slide in scene.Slides)
        {
            if (slide.SlideLayers != null)
            {
                foreach (bwSlideLayer slideLayer in slide.SlideLayers)
                {
                    // Each layer is handled as a slide in its own right, so its timeline and
                    // animations also add to the total duration.
                    ProcessSlide(pathRoot, projectPublishData, slideLayer);
                }
            }

            ProcessSlide(pathRoot, projectPublishData, slide);
        }
    }

    private static void ProcessSlide(string pathRoot, ProjectPublishData projectPublishData, bwSlideBase slide)
    {
        AddSlideDuration(projectPublishData, slide);

        Dictionary<string, int> audioBlockVolumes = GetAudioBlockVolumes(slide);

        // Video objects become blocks flagged as video, using the full asset's duration, captions
        // file and URL joined to pathRoot.
        foreach (var video in slide.AllStageObjects.Where(obj => obj is bwObjVideo).Cast<bwObjVideo>())
        {
            // An object that no set-volume action targets gets 100.
            int volume = GetValue(audioBlockVolumes, video.Id, DefaultAudioVolume);
            bwVideoData videoData = video.Data.VideoData;
            projectPublishData.AddAudioBlock(new Audio.AudioBlock(
                videoData.FullAsset.Duration,
                Path.Combine(pathRoot, videoData.FullAsset.Url),
                video.Id,
                volume,
                videoData.FullAsset.OriginalCaptionsFile,
                true));
        }

        if (slide.AudioList == null)
        {
            return;
        }

        foreach (bwAudio audio in slide.AudioList)
        {
            int volume = GetValue(audioBlockVolumes, audio.Id, DefaultAudioVolume);
            // The asset may be wrapped in a language reference or be the asset itself; any other
            // kind gives null and the item is skipped.
            bwAsset asset = (audio.Asset as bwLanguageAssetReference)?.Asset ?? audio.Asset as bwAsset;
            if (asset != null)
            {
                projectPublishData.AddAudioBlock(new Audio.AudioBlock(
                    asset.Duration,
                    Path.Combine(pathRoot, asset.Url),
                    audio.Id,
                    volume,
                    asset.OriginalCaptionsFile,
                    false));
            }
        }
    }

    private static Dictionary<string, int> GetAudioBlockVolumes(bwSlideBase slide)
    {
        var volumeDictionary = new Dictionary<string, int>();

        bwEvent loadEvent = slide.FindEvent(typeof(bwEvtSlideStart), true);
        if (loadEvent?.Actions?.Actions != null)
        {
            foreach (bwActSetVolume actSetVolume in loadEvent.Actions.Actions.OfType<bwActSetVolume>())
            {
                // Indexer assignment lets a later action overwrite an earlier one for the same
                // object. For example, if the start event sets 40 and a timeline event then sets
                // 70, the block gets 70.
                volumeDictionary[actSetVolume.ObjectRef.Value] = actSetVolume.Volume;
            }
        }

        if (slide.Timeline?.Events != null)
        {
            foreach (bwEvtTimeline timelineEvent in slide.Timeline.Events)
            {
                foreach (bwActSetVolume actSetVolume in timelineEvent.Actions.Actions.OfType<bwActSetVolume>())
                {
                    volumeDictionary[actSetVolume.ObjectRef.Value] = actSetVolume.Volume;
                }
            }
        }

        return volumeDictionary;
    }

    /// <summary>
    /// Returns the stored value when the key exists and the default otherwise; a missing volume key
    /// gives 100.
    /// </summary>
    private static U GetValue<T, U>(IReadOnlyDictionary<T, U> dict, T key, U defaultValue)
    {
        U value = defaultValue;

        if (dict.ContainsKey(key))
        {
            value = dict[key];
        }

        return value;
    }

    private static void AddSlideDuration(ProjectPublishData projectPublishData, bwSlideBase slide)
    {
        // Adds the timeline duration, then the sum of the animation durations; a 5000 timeline
        // with animations of 500 and 750 adds 6250.
        projectPublishData.AddSlideDurationMs(slide.Timeline.Duration);

        if (slide.Animations != null && slide.Animations.Any())
        {
            int animationDuration = slide.Animations.Sum(animation => animation.Duration);
            projectPublishData.AddSlideDurationMs(animationDuration);
        }
    }

    private static bool IsMessageOrPromptScene(bwScene scene)
    {
        return scene.Id.StartsWith("MsgScene", StringComparison.Ordinal) 
            || scene.Id.StartsWith("PromptScene", StringComparison.Ordinal);
    }

    private static void ProcessBackgroundAudio(ProjectPublishData projectPublishData, IProject project)
    {
        // Nothing is added when there are no playlists or background audio is switched off.
        if (!project.BackgroundAudio.Playlists.Any() || project.BackgroundAudio.NoBackgroundAudio)
        {
            return;
        }

        // Start times carry on across playlists instead of restarting. Tracks of 3000 and 4000 in
        // the first playlist and 2000 in the second start at 0, 3000 and 7000.
        int backgroundAudioStartAt = 0;
        foreach (var backgroundPlaylist in project.BackgroundAudio.Playlists)
        {
            var backgroundPlaylistPublishData = 
                new Audio.BackgroundAudioPlaylist(
                    backgroundPlaylist.Loop,
                    backgroundPlaylist.Fade,
                    backgroundPlaylist.DipForSlideAudio,
                    backgroundPlaylist.VolumePercent, 
                    backgroundPlaylist.PauseForSlideVideo);
            projectPublishData.AddBackgroundAudioPlaylist(backgroundPlaylistPublishData);
            
            foreach (BackgroundTrack backgroundAudioTrack in backgroundPlaylist.Tracks)
            {
                // The asset found by the track's GUID supplies the file and key, and the track
                // supplies the duration. The captions path is empty, so these blocks never report
                // captions.
                IAsset backgroundAudio = project.Assets.FindAsset(backgroundAudioTrack.AssetGuid);
                var backgroundAudioBlock = new Audio.AudioBlock(
                    backgroundAudioTrack.DurationMs,
                    backgroundAudio.WorkingFilename,
                    backgroundAudio.UniqueKey,
                    DefaultAudioVolume,
                    string.Empty,
                    false) { CapturedStartTimeMs = backgroundAudioStartAt };
                backgroundPlaylistPublishData.AddBackgroundAudioBlock(backgroundAudioBlock);

                // Advances the running offset so the next track, even in the next playlist, starts
                // where this one ends.
                backgroundAudioStartAt += backgroundAudioTrack.DurationMs;
            }
        }
    }
}
