/*
 * Holds the settings for saving one video during publish and works out the size to encode at. The
 * setters for quality, audio bitrate and asset type reject out-of-range values. The asset
 * constructor fills the type, source path, key and name from an asset. GetBestEncodeSize reads
 * Service, so Service must be set before calling it while CompressOnPublish is true.
 */
using AssetType = Zaldaren.Enums.AssetType;
using System;
using System.Drawing;
using Zaldaren.Bridgewater.Player.Objects.Data;
using Zaldaren.DataModel.Enums;
using Zaldaren.Design.Publish;
using Zaldaren.Design.Video.Publish.Encoding;
using Zaldaren.Player;
using Zaldaren.Drawing;
using Zaldaren.Video.Encoder;

namespace Zaldaren.Design.Video.Publish
{
    public class VideoSaveArgs
    {
        private string sourceFilePath;

        public IPlayerService Service { get; set; }
        public bool CompressOnPublish { get; set; } = true;
        public bool CompressedOnInsert { get; set; } = true;

        private int videoQuality = 5;
        /// <summary>
        /// Accepts 1 to 9 inclusive, with a default of 5; any other value throws and leaves the
        /// stored value unchanged.
        /// </summary>
        public int VideoQuality
        {
            get
            {
                return videoQuality;
            }
            set
            {
                if (value < 1 || value > 9)
                    throw new ArgumentOutOfRangeException("Video Quality must be between 1 and 9.");
                videoQuality = value;
            }
        }

        private int audioBitrate = 48;
        public int AudioBitrate
        {
            get
            {
                return audioBitrate;
            }
            set
            {
                // PublishSetting decides which bitrates are valid; the default is 48.
                if (!PublishSetting.IsSupportedBitrate(value))
                    throw new ArgumentOutOfRangeException("Bitrate is outside of valid range.");
                audioBitrate = value;
            }
        }

        public TimeSpan VideoDuration { get; set; }
        public Size VideoSize { get; set; }
        public Size EncodeSize { get; set; }
        public Size MaskSize { get; set; }
        private AssetType assetType = AssetType.Mp4;
        public AssetType AssetType
        {
            get
            {
                return assetType;
            }
            set
            {
                // Accepts Swf, Flv, Mp4, and WebM when IsWebmAndIsSupported allows it.
                // InitializeFromAsset goes through this setter, so an asset of any other type
                // makes the asset constructor throw.
                if (value != AssetType.Swf && value != AssetType.Flv && value != AssetType.Mp4 && !value.IsWebmAndIsSupported())
                    throw new ArgumentOutOfRangeException("This is not a supported asset type.");
                assetType = value;
            }
        }
        public string SourceFilePath
        {
            get { return sourceFilePath; }
            set
            {
                sourceFilePath = value;
            }
        }
        public string DisplayName { get; set; }
        public string VideoKey { get; set; }

        public VideoSaveArgs()
        {

        }

        public VideoSaveArgs(IAsset asset)
        {
            if (asset == null)
                throw new ArgumentNullException(nameof(asset));
            // Because InitializeFromAsset is virtual, a derived class's override runs here before
            // that class's own constructor body.
            this.InitializeFromAsset(asset);
        }

        /// <summary>
        /// Builds the encoder command with 44100 Hz audio; the bitrate is narrowed to ushort in the
        /// same way the crf is narrowed to byte.
        /// </summary>
        public virtual string GetFlvToMp4EncodingString(string input, string output, int crf, int bitrate, Size size)
        {
            // The crf is cast to byte first, so a crf above 255 wraps, e.g. 300
            // becomes 44.
            var sb = new EncodeStringBuilder(input, output)
            {
                EncodeSize = size,
                AudioSamplingRateInHz = 44100,
                AudioBitrate = (ushort?)bitrate,
                ConstantRateFactor = (byte?)(byte)crf,
            };
            return sb.ToString();
        }

        /// <summary>
        /// Without compression the source size is returned unchanged and the later steps are
        /// skipped. Otherwise the steps run in order: EncodeSize is capped to the source size,
        /// reshaped to EncodeSize's aspect ratio for HTML5, then passed through the enforcer and
        /// the encoder rounding.
        /// </summary>
        public Size GetBestEncodeSize()
        {
            if (!this.CompressOnPublish) //If we cant compress, then everything must be the same as the original
            {
                return this.VideoSize;
            }

            //start with encode size
            Size size = EncodeSize;

            if (VideoSize.Width > 0 && VideoSize.Height > 0)
            {
                // Capping happens when either dimension is over the source size, and only when
                // both source dimensions are known; a zero source size leaves EncodeSize as it is.
                if (size.Width > VideoSize.Width || size.Height > VideoSize.Height)
                {
                    //cap it
                    size = DrawingHelper.ShrinkRectangleToFit(new Rectangle(Point.Empty, VideoSize), new Rectangle(Point.Empty, size)).Size;
                }
            }


            if (Service.Html5 && CompressOnPublish)
            {
                //HTML5 can't display anything constrained to a ratio. So if our video is 4:3 but we using a teleprompter
                //then we must encode at that size here. It looks awful if we capture based on the teleprompter size.
                float ar = (float)size.Width / size.Height;
                float ar2 = (float)EncodeSize.Width / EncodeSize.Height;
                // The float comparison is exact, so any difference triggers it. e.g. size 640x480
                // against EncodeSize 1280x720 gives ratios of 1.33 and 1.78; width is the larger
                // side, so height becomes (int)(640 / 1.78) = 360, giving 640x360, and
                // CompressedOnInsert is cleared.
                if (ar != ar2)
                {
                    float newAspect = ((float)EncodeSize.Width / EncodeSize.Height);
                    if (size.Width > size.Height)
                    {
                        size.Height = (int)(size.Width / newAspect);
                    }
                    else
                    {
                        size.Width = (int)(size.Height * newAspect);
                    }
                    this.CompressedOnInsert = false;
                }
            }

            // Order matters: the enforcer receives the aspect-adjusted size, and the encoder
            // rounding is applied last to the enforced result.
            size = VideoEncodingSizeEnforcer.Enforce(size, EncodeSize); //Make sure we inherit the selected resolution
            size = MP4Encoder.RoundDimensionsForEncoding(size);

            return size;
        }


        /// <summary>
        /// Copies the asset's fields one to one; AssetType goes through its validating setter.
        /// </summary>
        public virtual void InitializeFromAsset(IAsset asset)
        {
            this.AssetType = asset.AssetType;
            this.SourceFilePath = asset.WorkingFilename;
            this.VideoKey = asset.UniqueKey;
            this.DisplayName = asset.ToString();
        }
    }
}
