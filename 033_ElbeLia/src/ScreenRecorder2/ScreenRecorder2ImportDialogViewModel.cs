/*
 * Holds the state of the dialog shown for a screen recording. That state is the recording's name,
 * where the video goes (the current slide, a new slide in a chosen scene, or a new scene), and the
 * preview's play and theater-mode flags. The constructor fills the poster, duration, media URI and
 * a default name from the RecordingCompletedArgs, and builds the scene list with a new-scene entry
 * first. Derived properties raise change notifications for their partners. ToChoice turns the
 * current fields into a ScreenRecorder2ImportChoice, and TryLeave stores a save-or-discard
 * decision that ToDecision returns when nothing was inserted.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Windows.Media;
using Zaldaren.Design;
using Zaldaren.ScreenRecorder.Model;
using ScreenRecorderResources = Zaldaren.Resources.Properties.Resources;

namespace ElbeLia.ScreenRecorder2
{
    internal sealed class ScreenRecorder2ImportDialogViewModel : NotifyPropertyChangedSource, ElbeLia.AssetLibrary.Controls.IMediaPlayerHost
    {
        /// <summary>
        /// Fixed at construction; it seeds both editable names and is the fallback when
        /// RecordingName is left blank.
        /// </summary>
        private readonly string defaultName;
        private string recordingName;
        private bool insertOnCurrentSlide;
        private ScreenRecorder2SceneOption selectedScene;
        private string newSceneName;
        private bool isPlaying;
        private bool isVideoReady;
        private bool isTheaterMode;
        /// <summary>
        /// Stays null until TryLeave succeeds; a later successful TryLeave overwrites it.
        /// </summary>
        private ScreenRecorder2ImportDecision leaveDecision;

        /// <summary>
        /// Raised only from the IsPlaying setter, and only when the value actually changes.
        /// </summary>
        public event EventHandler PlayRequested;
        public event EventHandler StopRequested;

        public bool HasCurrentSlide { get; }
        public bool IsNewRecording { get; }
        public Uri MediaUri { get; }
        public int VideoWidth { get; }
        public int VideoHeight { get; }
        public IReadOnlyList<ScreenRecorder2SceneOption> SceneOptions { get; }
        public ImageSource Poster { get; }
        public string DurationText { get; }

        public string RecordingName
        {
            get { return recordingName; }
            set { SetField(ref recordingName, value); }
        }

        public bool InsertOnCurrentSlide
        {
            get { return insertOnCurrentSlide; }
            set
            {
                // InsertOnNewSlide is the inverse of this flag, so its bindings must be notified
                // whenever SetField reports a change here.
                if (SetField(ref insertOnCurrentSlide, value))
                {
                    NotifyPropertyChanged(nameof(InsertOnNewSlide));
                }
            }
        }

        /// <summary>
        /// Has no field of its own; the setter goes through InsertOnCurrentSlide so that both
        /// notifications fire.
        /// </summary>
        public bool InsertOnNewSlide
        {
            get { return !InsertOnCurrentSlide; }
            set { InsertOnCurrentSlide = !value; }
        }

        public ScreenRecorder2SceneOption SelectedScene
        {
            get { return selectedScene; }
            set
            {
                if (SetField(ref selectedScene, value))
                {
                    NotifyPropertyChanged(nameof(IsNewSceneSelected));
                }
            }
        }

        public bool IsNewSceneSelected
        {
            // False when nothing is selected, because a null selection makes the comparison null
            // rather than true.
            get { return selectedScene?.IsNewScene == true; }
        }

        public string NewSceneName
        {
            get { return newSceneName; }
            set { SetField(ref newSceneName, value); }
        }

        public bool IsPlaying
        {
            get { return isPlaying; }
            set
            {
                // Setting the current value again raises neither a Play/Stop event nor a change
                // notification.
                if (isPlaying == value)
                {
                    return;
                }

                isPlaying = value;
                (value ? PlayRequested : StopRequested)?.Invoke(this, EventArgs.Empty);
                // PlaybackText is derived from IsPlaying, so it is notified along with it.
                NotifyPropertiesChanged(nameof(IsPlaying), nameof(PlaybackText));
            }
        }

        public string PlaybackText
        {
            get
            {
                return IsPlaying
                    ? ScreenRecorderResources.VideoStopButtonToolTip
                    : ScreenRecorderResources.VideoPlayButtonToolTip;
            }
        }

        public bool IsVideoReady
        {
            get { return isVideoReady; }
            set { SetField(ref isVideoReady, value); }
        }

        public bool IsTheaterMode
        {
            get { return isTheaterMode; }
            set
            {
                if (SetField(ref isTheaterMode, value))
                {
                    NotifyPropertyChanged(nameof(TheaterText));
                }
            }
        }

        public string TheaterText
        {
            get
            {
                return IsTheaterMode
                    ? Properties.Resources.ScreenRecorder2ImportDialogExitFullScreen
                    : Zaldaren.Design.Properties.Resources.FullScreen;
            }
        }

        public ScreenRecorder2ImportDialogViewModel(
            RecordingCompletedArgs args,
            bool hasCurrentSlide,
            IReadOnlyList<IScene> scenes = null,
            IScene currentScene = null,
            bool isNewRecording = true,
            ImageSource poster = null)
        {
            HasCurrentSlide = hasCurrentSlide;
            IsNewRecording = isNewRecording;
            // A poster passed in wins; otherwise a still image from the session folder is tried,
            // which may leave Poster null.
            Poster = poster ?? TryLoadStill(args.SessionFolderPath);
            DurationText = FormatDuration(args.DurationSeconds);
            // A relative or malformed VideoPath leaves MediaUri null instead of throwing.
            MediaUri = Uri.TryCreate(args.VideoPath, UriKind.Absolute, out Uri uri)
                ? uri
                : null;
            VideoWidth = args.Width;
            VideoHeight = args.Height;
            defaultName = CreateDefaultName(args);
            recordingName = defaultName;
            newSceneName = defaultName;
            // Insertion on the current slide is preselected only when such a slide exists.
            insertOnCurrentSlide = hasCurrentSlide;

            // The new-scene entry, built with a null scene, is always at index 0, so SceneOptions
            // is never empty and the SceneOptions[0] fallback below is valid.
            List<ScreenRecorder2SceneOption> options = new List<ScreenRecorder2SceneOption>
            {
                new ScreenRecorder2SceneOption(null, Properties.Resources.NewScene)
            };
            // A null scene list is treated as empty, which leaves only the new-scene entry.
            options.AddRange((scenes ?? Array.Empty<IScene>()).Select(scene => new ScreenRecorder2SceneOption(scene, scene.Name)));
            SceneOptions = options.AsReadOnly();
            // Selection order: the option wrapping currentScene, then the first option that is not
            // the new-scene entry, then index 0. The Scene != null test stops a null currentScene
            // from matching the new-scene entry. For example, scenes A and B with no current scene
            // select A, and no scenes at all selects the new-scene entry.
            selectedScene = SceneOptions.FirstOrDefault(option => option.Scene != null && option.Scene == currentScene)
                ?? SceneOptions.FirstOrDefault(option => !option.IsNewScene)
                ?? SceneOptions[0];
        }

        public ScreenRecorder2ImportChoice ToChoice()
        {
            // A blank or whitespace-only name falls back to defaultName; any other name is
            // trimmed, so "  Demo " becomes "Demo".
            string name = string.IsNullOrWhiteSpace(RecordingName)
                ? defaultName
                : RecordingName.Trim();

            // Both conditions are needed because the flag can be set true even when no current
            // slide exists. In that case the code falls through to the scene-based destinations.
            if (InsertOnCurrentSlide && HasCurrentSlide)
            {
                return new ScreenRecorder2ImportChoice(
                    name,
                    ScreenRecorder2ImportDestination.CurrentSlide,
                    null,
                    null);
            }

            if (IsNewSceneSelected)
            {
                // A blank new-scene name falls back to the already resolved recording name, not
                // directly to defaultName.
                string newSlideName = string.IsNullOrWhiteSpace(NewSceneName)
                    ? name
                    : NewSceneName.Trim();
                return new ScreenRecorder2ImportChoice(
                    name,
                    ScreenRecorder2ImportDestination.NewScene,
                    null,
                    newSlideName);
            }

            // Otherwise the video goes on a new slide in the selected scene; the scene is null if
            // nothing is selected.
            return new ScreenRecorder2ImportChoice(
                name,
                ScreenRecorder2ImportDestination.NewSlide,
                SelectedScene?.Scene,
                null);
        }

        /// <summary>
        /// Records how the dialog is left without inserting anything. Returns <c>false</c> when
        /// <paramref name="saveForLater"/> is <c>null</c>. <c>true</c> saves the recording for later,
        /// <c>false</c> discards it. <paramref name="recordAgain"/> is passed on with the decision.
        /// </summary>
        public bool TryLeave(bool? saveForLater, bool recordAgain)
        {
            if (saveForLater == null)
            {
                return false;
            }

            ScreenRecorder2ImportAction action = saveForLater.Value
                ? ScreenRecorder2ImportAction.SaveForLater
                : ScreenRecorder2ImportAction.Discard;
            // The choice is captured now, so later edits to the fields do not change the stored
            // decision.
            leaveDecision = new ScreenRecorder2ImportDecision(action, ToChoice(), recordAgain);
            return true;
        }

        public ScreenRecorder2ImportDecision ToDecision(bool inserted)
        {
            if (inserted)
            {
                // An insert ignores any stored leave decision and always carries recordAgain as
                // false.
                return new ScreenRecorder2ImportDecision(ScreenRecorder2ImportAction.Insert, ToChoice(), false);
            }

            // Closing without inserting and without a successful TryLeave defaults to
            // SaveForLater.
            return leaveDecision ?? new ScreenRecorder2ImportDecision(ScreenRecorder2ImportAction.SaveForLater, ToChoice(), false);
        }

        private static string CreateDefaultName(RecordingCompletedArgs args)
        {
            if (!string.IsNullOrWhiteSpace(args.RecordingName))
            {
                // A supplied name is returned as is, without trimming.
                return args.RecordingName;
            }

            // An unset RecordedAt gives only the plain label; otherwise the formatted timestamp is
            // appended after a space.
            return args.RecordedAt == default
                ? Properties.Resources.ScreenRecording
                : $"{Properties.Resources.ScreenRecording} {RecordingDisplayName.FormatTimestamp(args.RecordedAt)}";
        }

        private static string FormatDuration(double seconds)
        {
            // Negative durations are clamped to zero.
            TimeSpan duration = TimeSpan.FromSeconds(Math.Max(0, seconds));
            // Whole hours come from TotalHours so that they do not wrap at a day. For example, 65
            // s gives "1:05", 3725 s gives "1:02:05" and 90000 s gives "25:00:00".
            return duration.TotalHours >= 1
                ? $"{(int)duration.TotalHours}:{duration.Minutes:D2}:{duration.Seconds:D2}"
                : $"{duration.Minutes}:{duration.Seconds:D2}";
        }

        private static ImageSource TryLoadStill(string sessionFolderPath)
        {
            if (string.IsNullOrEmpty(sessionFolderPath))
            {
                return null;
            }

            // Takes the first still file that exists, in the order of the preference list.
            string file = RecordingSidecarNames.StillFileNamesByPreference
                .Select(fileName => System.IO.Path.Combine(sessionFolderPath, fileName))
                .FirstOrDefault(System.IO.File.Exists);
            if (file == null)
            {
                return null;
            }

            try
            {
                var bitmap = new System.Windows.Media.Imaging.BitmapImage();
                bitmap.BeginInit();
                // OnLoad reads the file during EndInit so that no file handle is kept open, and
                // Freeze then makes the bitmap immutable and usable from other threads.
                bitmap.CacheOption = System.Windows.Media.Imaging.BitmapCacheOption.OnLoad;
                bitmap.UriSource = new Uri(file);
                bitmap.EndInit();
                bitmap.Freeze();
                return bitmap;
            }
            catch (Exception exception) when (exception is System.IO.IOException or NotSupportedException or UriFormatException)
            {
                // Only these load failures leave the dialog without a poster; other exceptions
                // propagate to the caller.
                return null;
            }
        }
    }
}
