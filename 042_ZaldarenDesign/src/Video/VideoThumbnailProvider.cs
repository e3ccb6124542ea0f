/*
 * Produces resized, optionally cropped still frames from video files, either synchronously through
 * GetThumbnail or in the background through a shared, named task server. Each provider tags its
 * tasks with its correlation GUID, so a new GetThumbnailAsync call cancels that provider's pending
 * requests. When a task finishes without being cancelled, its Image result is raised through
 * OnThumbnailReady.
 */
using System;
using System.Drawing;
using Zaldaren.Design.Shapes.Controls;
using Zaldaren.Drawing;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Threading;
using Zaldaren.Video.Design.StillFrames;
using Zaldaren.Video.Encoder;

namespace Zaldaren.Design.Video
{
    internal sealed class VideoThumbnailProvider
    {
        /// <summary>
        /// Tags and cancels this provider's tasks on the shared thumbnail server.
        /// </summary>
        private readonly Guid correlationGuid;

        /// <summary>
        /// Created on first use and shared by every provider.
        /// </summary>
        private static readonly Lazy<IStillFrameProvider> StillFrameProvider = new(() => new StillFrameProvider());

        public sealed class ThumbnailParams
        {
            public string Filename;
            public Size Size;
            public Size MaskSize;
            public Size MovieSize;
            public int TimeMilliseconds;

            public ThumbnailParams(IVideoShape video, Size thumbnailSize, int frameTime = 0)
            {
                Filename = video.Asset.WorkingFilename;
                Size = thumbnailSize;
                MaskSize = video.MaskSize;
                MovieSize = video.MovieSize;
                TimeMilliseconds = frameTime;
            }

            /// <summary>
            /// This will generate a thumbnail of the entire movie, without a mask.
            /// </summary>
            public ThumbnailParams(IVideoAsset videoAsset, Size thumbnailSize, int frameTime = 0)
            {
                // trimStart and trimEnd are discarded. MaskSize stays empty, so GetThumbnail skips
                // cropping.
                VideoAsset.GetMovieSize(videoAsset, out var movieSize, out var trimStart, out var trimEnd);
                Filename = videoAsset.WorkingFilename;
                Size = thumbnailSize;
                MaskSize = Size.Empty;
                MovieSize = movieSize;
                TimeMilliseconds = frameTime;
            }
        }

        public event EventHandler<EventArgs<Image>> OnThumbnailReady;

        public VideoThumbnailProvider(Guid correlationGuid)
        {
            this.correlationGuid = correlationGuid;
        }

        private static AsyncTaskWorker ThumbnailServer
        {
            get { return TaskServer.GetInstance("Movie Screenshot Server"); }
        }

        public void GetThumbnailAsync(ThumbnailParams args)
        {
            // Drops this provider's earlier pending requests before queueing, so a burst of calls
            // settles on the newest one.
            ThumbnailServer.CancelAllPendingTasks(correlationGuid);

            var status = ThumbnailServer.RunTaskAsync(progress => GetThumbnail(args, progress));
            status.TaskCompleted += OnGetThumbnailCompleted;
            status.CorrelationGuid = correlationGuid;
            status.Ready();
        }

        public static Image GetThumbnail(ThumbnailParams args, IProgress progress)
        {
            // A cancelled progress returns null before any decoding. A null progress counts as not
            // cancelled.
            if (progress?.Cancelled ?? false)
                return null;

            // Short circuit with flash videos (swf)
            if (args.Filename.EndsWith(".swf", StringComparison.InvariantCultureIgnoreCase))
                return null;

            Image tempImage;

            // Optimization:
            // Use the worker process for flv and request the frame decoder for MP4
            if (args.Filename.EndsWith(".flv", StringComparison.InvariantCultureIgnoreCase))
            {
                tempImage = ThumbnailGenerator.GetVideoThumbnail(args.Filename, args.MovieSize, args.TimeMilliseconds);
            }
            else
            {
                // Times below 250 ms are raised to 250, so the default frame time of 0 requests
                // the frame at 250 ms.
                tempImage = StillFrameProvider.Value.GetStillFrame(args.Filename, Math.Max(args.TimeMilliseconds, 250));
            }

            if (tempImage == null)
                return null;

            // Resize and mask the screenshot if possible.
            Image thumbnail;
            // With a mask, the frame is cropped from its top-left corner to MaskSize and then
            // resized. The source and cropped images are disposed by the using blocks, and only
            // the resized image is returned.
            if (args.MaskSize != Size.Empty)
            {
                Image maskedThumbnail;
                using (maskedThumbnail = tempImage.Crop(new Rectangle(Point.Empty, args.MaskSize)))
                {
                    using (tempImage)
                        thumbnail = maskedThumbnail.Resize(args.Size.Width, args.Size.Height);
                }
            }
            else
            {
                using (tempImage)
                    thumbnail = tempImage.Resize(args.Size.Width, args.Size.Height);
            }

            return thumbnail;
        }

        private void OnGetThumbnailCompleted(Guid taskId, object methodReturnState, bool completed, bool taskCancelled, Exception exception)
        {
            if (taskCancelled)
                return;

            // Return nothing if we can’t return this type.
            if (methodReturnState is not Image && methodReturnState != null)
                return;

            // A null result, for example from an .swf file or a failed frame grab, is still
            // raised, with a null image.
            OnThumbnailReady?.Invoke(this, EventArgs.Create(methodReturnState as Image));
        }
    }
}
