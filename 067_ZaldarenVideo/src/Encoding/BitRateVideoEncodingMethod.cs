namespace Zaldaren.Video.Encoding
{
    using System;
    using System.Drawing;

    /// <summary>
    /// Defines bit rate video encoding methods.
    /// </summary>
    public sealed class BitRateVideoEncodingMethod : LossyVideoEncodingMethod
    {
        #region Properties

        /// <summary>
        /// Gets or sets the bit rate to use.
        /// </summary>
        /// <value>The bit rate to use.</value>
        /// <remarks>The higher the bit rate specified the better the project quality will be.
        /// Selecting a bit rate higher than what is needed will also increase the resulting project transmitting
        /// delay while viewing.</remarks>
        public VideoBitRate BitRate { get; set; }

        /// <summary>
        /// Gets or sets the bit rate type to use.
        /// </summary>
        /// <value>The bit rate type to use.</value>
        public VideoBitRateType BitRateType { get; set; }

        #endregion Properties

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="BitRateVideoEncodingMethod"/> class.
        /// </summary>
        /// <param name="bufferingTime">The buffering time.</param>
        /// <param name="useDeblocking">Indicates whether to use deblocking or not.</param>
        /// <param name="deinterlacing">The deinterlacing method to use.</param>
        /// <param name="frameRate">The frame rate.</param>
        /// <param name="relativeFrameRate">The relative frame rate.</param>
        /// <param name="frameSize">Size of the frame.</param>
        /// <param name="relativeFrameSize">The relative size of the frame.</param>
        /// <param name="keyFramePeriod">The key frame period.</param>
        /// <param name="relativeKeyFramePeriod">The relative key frame period.</param>
        /// <param name="lastFrameIsKeyFrame">Indicates whether <paramref name="relativeKeyFramePeriod"/> is in effect or not.</param>
        /// <param name="brightness">Modifies the brightness of the video.</param>
        /// <param name="contrast">Modifies the contrast of the video.</param>
        /// <param name="blackRestore">Modifies the black restore of the video.</param>
        /// <param name="whiteRestore">Modifies the white restore of the video.</param>
        /// <param name="gammaLevel">The gamma level.</param>
        /// <param name="enableSmoothing">Indicates whether to enable smoothing or not.</param>
        /// <param name="motionEstimation">The motion estimation value to use.</param>
        /// <param name="noiseReduction">The noise reduction to use.</param>
        /// <param name="bitRate">The bit rate to use.</param>
        /// <param name="bitRateType">The bit rate type to use.</param>
        public BitRateVideoEncodingMethod(
            int bufferingTime,
            bool useDeblocking,
            VideoDeinterlacing deinterlacing,
            float frameRate,
            float relativeFrameRate,
            Size frameSize,
            float relativeFrameSize,
            int keyFramePeriod,
            float relativeKeyFramePeriod,
            bool lastFrameIsKeyFrame,
            int brightness,
            int contrast,
            int blackRestore,
            int whiteRestore,
            int gammaLevel,
            bool enableSmoothing,
            VideoMotionEstimation motionEstimation,
            VideoNoiseReduction noiseReduction,
            VideoBitRate bitRate,
            VideoBitRateType bitRateType)
            : base(bufferingTime, useDeblocking, deinterlacing, frameRate, relativeFrameRate, frameSize, relativeFrameSize, keyFramePeriod, relativeKeyFramePeriod, lastFrameIsKeyFrame, brightness, contrast, blackRestore, whiteRestore, gammaLevel, enableSmoothing, motionEstimation, noiseReduction)
        {
            // Only the two bit-rate values are stored here. Every other setting is passed to the
            // base constructor, and no configuration is read on this path.
            BitRate = bitRate;
            BitRateType = bitRateType;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BitRateVideoEncodingMethod"/> class.
        /// </summary>
        public BitRateVideoEncodingMethod()
        {
            // This reads the bit-rate defaults from configuration after the base parameterless
            // constructor has run. Enum.Parse accepts a member name or a number and throws when
            // the setting is missing or names no member, so a bad setting makes construction fail.
            BitRate = (VideoBitRate)Enum.Parse(typeof(VideoBitRate), AssemblySettings.Default["VideoBitRate"]);
            BitRateType = (VideoBitRateType)Enum.Parse(typeof(VideoBitRateType), AssemblySettings.Default["VideoBitRateType"]);
        }

        #endregion Constructors

        #region Methods

        internal override void PrepareForEncoding(IVideoEncoder videoEncoder)
        {
            // The base runs first, so the bit rate and encoding type written below take effect
            // after it and win if it writes the same encoder properties.
            base.PrepareForEncoding(videoEncoder);

            videoEncoder.VideoBitRate = BitRate;
            // This maps the bit-rate type to the encoder's type: Constant to Cbr, VariableOnePass
            // to Vbr1 and VariableTwoPasses to Vbr2. Any other value leaves the encoder's
            // VideoEncodingType as it already was.
            switch (BitRateType)
            {
                case VideoBitRateType.Constant:
                    videoEncoder.VideoEncodingType = VideoEncodingType.Cbr;
                    break;

                case VideoBitRateType.VariableOnePass:
                    videoEncoder.VideoEncodingType = VideoEncodingType.Vbr1;
                    break;

                case VideoBitRateType.VariableTwoPasses:
                    videoEncoder.VideoEncodingType = VideoEncodingType.Vbr2;
                    break;
            }
        }

        /// <summary>
        /// Determines if an object matches to this <see cref="BitRateVideoEncodingMethod"/>.
        /// </summary>
        /// <param name="obj">A given object.</param>
        /// <returns>
        /// 	<c>True</c> if the given object matches to this <see cref="BitRateVideoEncodingMethod"/>,
        /// <c>false</c> otherwise.
        /// </returns>
        public override bool ContentEquals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            // Requires the exact same runtime type, so another lossy method with matching shared
            // settings is never equal.
            if (GetType() != obj.GetType())
            {
                return false;
            }

            BitRateVideoEncodingMethod encodingMethod = (BitRateVideoEncodingMethod)obj;

            if (!BitRate.Equals(encodingMethod.BitRate))
            {
                return false;
            }

            if (!BitRateType.Equals(encodingMethod.BitRateType))
            {
                return false;
            }

            if (!BlackRestore.Equals(encodingMethod.BlackRestore))
            {
                return false;
            }

            if (!BufferingTime.Equals(encodingMethod.BufferingTime))
            {
                return false;
            }

            if (!Deinterlacing.Equals(encodingMethod.Deinterlacing))
            {
                return false;
            }

            if (!EnableSmoothing.Equals(encodingMethod.EnableSmoothing))
            {
                return false;
            }

            // Float Equals is exact: 25f and 25.0001f differ, while two NaN values compare equal.
            // The same holds for the relative frame rate and key frame period below.
            if (!FrameRate.Equals(encodingMethod.FrameRate))
            {
                return false;
            }

            // Size equality compares Width and Height, so 640x480 and 480x640 differ.
            if (!FrameSize.Equals(encodingMethod.FrameSize))
            {
                return false;
            }

            if (!GammaLevel.Equals(encodingMethod.GammaLevel))
            {
                return false;
            }

            if (!KeyFramePeriod.Equals(encodingMethod.KeyFramePeriod))
            {
                return false;
            }

            if (!LastFrameIsKeyFrame.Equals(encodingMethod.LastFrameIsKeyFrame))
            {
                return false;
            }

            if (!MotionEstimation.Equals(encodingMethod.MotionEstimation))
            {
                return false;
            }

            if (!NoiseReduction.Equals(encodingMethod.NoiseReduction))
            {
                return false;
            }

            if (!RelativeFrameRate.Equals(encodingMethod.RelativeFrameRate))
            {
                return false;
            }

            if (!RelativeKeyFramePeriod.Equals(encodingMethod.RelativeKeyFramePeriod))
            {
                return false;
            }

            if (!UseDeblocking.Equals(encodingMethod.UseDeblocking))
            {
                return false;
            }

            if (!WhiteRestore.Equals(encodingMethod.WhiteRestore))
            {
                return false;
            }

            if (!Brightness.Equals(encodingMethod.Brightness))
            {
                return false;
            }

            if (!Contrast.Equals(encodingMethod.Contrast))
            {
                return false;
            }

            if (!RelativeFrameSize.Equals(encodingMethod.RelativeFrameSize))
            {
                return false;
            }

            // Reached only when every property checked above matches.
            return true;
        }
        #endregion Methods
    }
}
