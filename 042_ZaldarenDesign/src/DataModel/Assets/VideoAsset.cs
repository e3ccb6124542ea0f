/*
 * Represents a video asset whose persistent properties are kept in VideoAssetModel and forwarded
 * to it. The encoding package is exposed through a wrapper created lazily over the model's
 * package. New values are copied into the model's package rather than replacing it, so that
 * wrapper stays bound to the model. GetMovieSize reads the frame size, frame rate and duration
 * using a reader chosen by asset type. LegacySetObjectData restores these properties from older
 * serialized entries.
 */
using System;
using System.Runtime.Serialization;
using Zaldaren.DataModel.Enums;
using Zaldaren.Configuration;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Video.DataModel.Design;
using Zaldaren.Video.Design;
using Zaldaren.DataModel.Design.Media;
using Zaldaren.Drawing;
using Zaldaren.Video;
using System.Drawing;
using Zaldaren.Video.Encoder;
using Zaldaren.Video.Encoder.MediaInfo;
using Zaldaren.AxInterop.ShockwaveFlashObjects;
using System.Linq;
using PresentationType = Zaldaren.Video.DataModel.Design.PresentationType;

namespace Zaldaren.Design.DataModel.Assets
{
    [Serializable]
    internal sealed class VideoAsset : MediaAsset<VideoAssetModel>, IVideoAsset
    {
        #region SerializationConstants
        /// <summary>
        /// Keys of legacy serialized entries read by LegacySetObjectData.
        /// </summary>
        static class SerializationConstants
        {
            public const string EncodingPackage = "EncodingPackage";
            public const string AsVersion = "ASVersion";
            public const string OriginalDateModified = "originaldatemodified";
            public const string OriginalSize = "originalsize";
            public const string CompressedOnInsert = "compressedOnInsert";
        }
        #endregion

        /// <summary>
        /// Lazily created wrapper over Model.EncodingPackage, kept for the lifetime of the asset.
        /// </summary>
        private EncodingPackage encodingPackage;

        /// <summary>
        /// Copies into the existing model object so the wrapper keeps pointing at it.
        /// Implementations other than EncodingPackage are converted through an XElement. A null
        /// value leaves the model unchanged but still notifies.
        /// </summary>
        void SetEncodingPackage(IEncodingPackage value)
        {
            // First set the model to the new value, then raise property changed to update the designer
            if (value is EncodingPackage package)
                Model.EncodingPackage.CopyFrom(package.Model);
            else if (value != null)
            {
                var entry = ((IXElementCreator)value).CreateXElement(null, SerializationConstants.EncodingPackage);
                Model.EncodingPackage.CopyFrom(entry);
            }

            // Notifies only if the wrapper has already been created.
            this.encodingPackage?.OnModelChanged();
        }

        public IEncodingPackage EncodingPackage
        {
            // The wrapper is created on first read.
            get => this.encodingPackage ?? (this.encodingPackage = new EncodingPackage(Model.EncodingPackage));
            set => SetEncodingPackage(value);
        }

        public long OriginalSize
        {
            get => Model.OriginalSize;
            set => Model.OriginalSize = value;
        }

        public DateTime OriginalDateModified
        {
            get { return Model.OriginalDateModified; }
            set { Model.OriginalDateModified = value; }
        }

        public ASVersion ASVersion
        {
            get => Model.ASVersion;
            set => Model.ASVersion = value;
        }

        public bool CompressedOnInsert
        {
            get => Model.CompressedOnInsert;
            set => Model.CompressedOnInsert = value;
        }

        protected override bool SupportsAltText => true;

        public VideoAsset()
            : base(new VideoAssetModel())
        {

        }

        public VideoAsset(VideoAssetModel model)
            : base(model)
        {

        }

        VideoAsset(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {

        }

        /// <summary>
        /// Defaults are an empty size, 30 fps and 0 ms. Any value the chosen reader cannot provide
        /// keeps its default.
        /// </summary>
        internal static void GetMovieSize(IVideoAsset asset, out Size movieSize, out int framesPerSecond,out int movieDuration)
        {
            movieSize = Size.Empty;
            framesPerSecond = 30;
            movieDuration = 0;
            var fileName = asset.WorkingFilename;
            switch (asset.AssetType)
            {
                case AssetType.FlashVideo:
                case AssetType.MP4Video:
                    using (var flvInfo = new FlvInfo(fileName))
                    {
                        movieSize = flvInfo.Size;
                        // An empty size from the reader falls back to 100x100. This branch leaves
                        // the frame rate at 30.
                        if (movieSize.IsEmpty)
                            movieSize = new Size(100, 100);
                        movieDuration = flvInfo.Duration;
                    }
                    break;
                case AssetType.WebM:
                    // When WebM support is unavailable, or the file has no video stream, all
                    // defaults are kept.
                    if (Features.WebMSupport.IsAvailable())
                    {
                        var webmInfo = MediaInfoReader.ReadMediaInfo(fileName);
                        var videoStream = webmInfo.VideoStreams.FirstOrDefault();
                        if (videoStream != null)
                        {
                            movieSize = videoStream.Size;
                            framesPerSecond = videoStream.FrameRate.RoundToInt();
                            movieDuration = webmInfo.Duration.TotalMilliseconds.RoundToInt();
                        }
                    }
                    break;
                default:
                    var swfInfo = new SWFInfo(fileName);
                    if (Flash.GetSWFInfo(ref swfInfo))
                    {
                        // SWF sizes are stored in twips, 20 per pixel, so 11000 x 8000 twips gives
                        // 550 x 400 pixels.
                        movieSize = new Size(swfInfo.MovieSize.Width / 20, swfInfo.MovieSize.Height / 20);
                        framesPerSecond = (int)swfInfo.FrameRate;
                        // Duration in ms is frames divided by rate, times 1000. For example 300
                        // frames at 24 fps gives 12500 ms.
                        movieDuration = (int)(((float)swfInfo.FrameCount / swfInfo.FrameRate) * 1000f);
                    }
                    break;
            }
        }

        protected override bool LegacySetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
        {
            // The base class gets the entry first. Each check below returns true once the entry is
            // consumed, so the first matching key wins.
            if (base.LegacySetObjectData(entry, c, context))
                return true;

            object value;
            if ((value = Serialization.GetValue(entry, SerializationConstants.EncodingPackage)) != null)
            {
                SetEncodingPackage((IEncodingPackage)value);
                return true;
            }

            if (Serialization.GetEnumValue<ASVersion>(entry, SerializationConstants.AsVersion, Model.ASVersion))
                return true;

            if (Serialization.GetDateTime(entry, c, SerializationConstants.OriginalDateModified, Model.OriginalDateModified))
                return true;

            if (Serialization.GetInt64(entry, c, SerializationConstants.OriginalSize, Model.OriginalSize))
                return true;

            if (Serialization.GetBoolean(entry, c, SerializationConstants.CompressedOnInsert, Model.CompressedOnInsert))
                return true;

            // False tells the caller the entry was not recognized here.
            return false;
        }
    }
}
