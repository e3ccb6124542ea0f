using System;
using System.Drawing.Imaging;
using System.IO;
using Zaldaren.Bridgewater.Player;
using Zaldaren.Bridgewater.Player.Objects.Data;
using Zaldaren.Bridgewater.Player.Objects.StageObjects;
using Zaldaren.Drawing.Theme;
using Zaldaren.Enums;

namespace Zaldaren.Design.Video.Publish
{
    /// <summary>
    /// Builds a video's player objects: its stage object (its place, play and control settings) and
    /// its object data, whose video asset is the video file copied into the HTML5 output, with its
    /// poster frame and captions beside it.
    /// </summary>
    internal sealed class BwVideoPublisher : IVideoPublisher
    {
        public bwStageObject CreateStageObject(VideoPublishArgs e, DrawingTheme drawingTheme = null)
        {
            var bounds = e.Bounds;
            return new bwObjVideo(drawingTheme)
            {
                Id = e.UniqueKey,
                XPos = bounds.X,
                YPos = bounds.Y,
                Width = bounds.Width,
                Height = bounds.Height,
                AutoPlay = e.PlayMovie == PlayMovie.Automatically,
                ShowControls = e.ShowControls,
                AutoRewind = e.AutoRewind,
                Loop = e.Loop,
            };
        }

        /// <summary>
        /// A marker's video plays in the marker's window: its stage object only carries an id, and a
        /// video without its file gets none (the marker shows its poster image instead).
        /// </summary>
        public bwStageObject CreateStageObjectForMarker(VideoPublishArgs e)
        {
            return File.Exists(e.SourceFilePath) ? new bwObjVideo { Id = CommonUtils.GetUniqueKey(Guid.NewGuid()) } : null;
        }

        public bwObjectData CreateObjectData(VideoPublishArgs e)
        {
            if (e.StageObject == null)
            {
                throw new ArgumentException("The video's stage object is made first.", nameof(e));
            }

            var service = e.Service;
            var data = e.GetDefaultObjectData() ?? new bwObjectData();
            var video = new bwAsset(bwAssetType.Video)
            {
                VideoType = eVideoType.mp4,
                Duration = (int)e.Duration.TotalMilliseconds,
                Width = e.Bounds.Width,
                Height = e.Bounds.Height,
            };
            if (!string.IsNullOrEmpty(e.Url))
            {
                video.Url = video.Html5Url = e.Url;
            }
            else if (File.Exists(e.SourceFilePath))
            {
                var published = service.AddHtml5File(e.SourceFilePath);
                video.Url = video.Html5Url = service.Html5FolderName + "/" + Path.GetFileName(published);
                video.FileSize = new FileInfo(published).Length;
            }

            if (e.ClosedCaptionsAsset != null && File.Exists(e.ClosedCaptionsAsset.WorkingFilename))
            {
                var captions = service.AddHtml5File(e.ClosedCaptionsAsset.WorkingFilename);
                video.CaptionsHtml5Url = service.Html5FolderName + "/" + Path.GetFileName(captions);
                video.OriginalCaptionsFile = e.ClosedCaptionsAsset.WorkingFilename;
            }

            bwAsset poster = null;
            if (e.PosterFrame != null)
            {
                Directory.CreateDirectory(service.TempFolder);
                var posterFile = Path.Combine(service.TempFolder, e.StageObject.Id + "_poster" + e.PosterLanguageSuffix + ".png");
                e.PosterFrame.Save(posterFile, ImageFormat.Png);
                var published = service.AddHtml5File(posterFile);
                poster = new bwAsset(bwAssetType.Image)
                {
                    Html5Url = service.Html5FolderName + "/" + Path.GetFileName(published),
                    Width = e.PosterFrame.Width,
                    Height = e.PosterFrame.Height,
                };
            }

            data.VideoData = new bwVideoData { Asset = video, PosterFrameAsset = poster, AltText = e.AltText };
            return data;
        }
    }
}
