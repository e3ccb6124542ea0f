/*
 * Plays a video shape's asset in an embedded Chromium player control placed over the shape on the
 * stage. BeginPreview replaces any earlier player, sizes the control from the shape's location
 * plus the painter's external play bar, maps it through the stage matrix, adds it to the stage,
 * then opens and plays the file on a background task. Playback state changes go to every
 * subscriber of WhenPlaybackStageChanged, and a Stopped state from the current player hides the
 * preview. HidePreview removes and disposes the control on the stage's thread and clears the
 * previewing flags.
 */
using Zaldaren.Threading.Tasks;
using Zaldaren.Design.Shapes.Controls;
using Zaldaren.Video.Design;
using Zaldaren.Video.Design.UserControls;

using Autofac;

using Microsoft.VisualStudio.Threading;

using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Drawing;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Zaldaren.Design
{
    internal sealed class ChromiumVideoPreview
    {
        private ChromiumVideoPlayer chromiumVideoPlayer;
        private IVideoShape currentVideo;
        /// <summary>
        /// Each subscription gets its own key, so disposing it removes only that observer.
        /// </summary>
        private readonly IDictionary<string, IObserver<PlaybackState>> observers;
        private readonly Stage stage;

        public IObservable<PlaybackState> WhenPlaybackStageChanged { get; }

        public bool IsPreviewing { get; private set; }
        private Zaldaren.Design.Shapes.Controls.VideoRendering.IVideoControlsPainter VideoControlsPainter =>
            Instances.VideoControlsPainterFactory.GetPainter(currentVideo, ProjectProvider.Current);

        public ChromiumVideoPreview(Stage stage)
        {
            this.stage = stage;
            observers = new ConcurrentDictionary<string, IObserver<PlaybackState>>();
            WhenPlaybackStageChanged = Observable.Create<PlaybackState>(observer =>
            {
                var key = Guid.NewGuid().ToString("N");
                observers.Add(key, observer);
                return Disposable.Create(() => observers.Remove(key));
            });
        }

        public void BeginPreview(IVideoShape video)
        {
            // A shape without an asset starts no preview.
            if (!video.HasAsset)
                return;

            // A player still on the stage is removed first, so one preview is shown at a time.
            if (chromiumVideoPlayer != null && stage.Controls.Contains(chromiumVideoPlayer))
                HidePreview();

            currentVideo = video;
            var painter = VideoControlsPainter;
            var controlData = painter.GetBrowserControlData(stage);


            // Volume is divided by 100: 75 becomes 0.75.
            chromiumVideoPlayer = new ChromiumVideoPlayer(controlData, video.Volume / 100d, true);
            // The local copy lets the handler tell whether it belongs to the current player; a
            // replaced player's Stopped state does not hide the newer preview, but its states
            // still reach observers.
            var player = chromiumVideoPlayer;
            chromiumVideoPlayer.PlaybackStateChanged += (sender, args) =>
            {
                if (player.PlaybackState == PlaybackState.Stopped && player == chromiumVideoPlayer)
                    HidePreview();
                foreach (var observer in observers.Values)
                {
                    observer.OnNext(player.PlaybackState);
                }
            };

            // now calculate the Location of the control IN THE STAGE

            var location = video.Location;
            // Example: a 200x100 shape with a 30-unit bar height becomes 200x130 before mapping.
            location.Height += painter.ExternalPlayBarHeight;
            location.Width += painter.ExternalPlayBarWidth;
            var points = new[] {
                location.Location,
                new PointF(location.Right, location.Bottom),
            };

            using (var matrix = stage.GetMatrix())
            {
                // Maps the top-left and bottom-right corners into stage coordinates; the control
                // bounds are built from them and rounded.
                matrix.TransformPoints(points);
            }


            chromiumVideoPlayer.Bounds = Rectangle.Round(RectangleF.FromLTRB(points[0].X, points[0].Y, points[1].X, points[1].Y));

            // Add control to scene, and position
            stage.Controls.Add(chromiumVideoPlayer);

            JoinableTaskExtensions.Forget(Task.Run(async () =>
            {
                var asset = video.Asset;
                await player.OpenFileAsync(asset.WorkingFilename).ConfigureAwait(false);

                // After the file opens off the UI thread, control returns to the main thread
                // before the flags are set and playback starts.
                await Zaldaren.Configuration.ContainerFactoryBase.Container.Resolve<JoinableTaskFactory>().SwitchToMainThreadAsync();


                video.Previewing = true;
                IsPreviewing = true;
                await player.PlayAsync().ConfigureAwait(false);
            }));
        }

        public void HidePreview()
        {
            // Invoke runs the removal and disposal on the stage's thread and waits for it; the
            // flags are then cleared on the calling thread.
            stage.Invoke(new MethodInvoker(delegate ()
            {
                stage.Controls.Remove(chromiumVideoPlayer);
                chromiumVideoPlayer.Dispose();
            }));
            IsPreviewing = false;
            currentVideo.Previewing = false;
        }
    }
}
