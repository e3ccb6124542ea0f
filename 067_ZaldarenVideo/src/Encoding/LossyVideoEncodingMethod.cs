/*
 * Abstract base for lossy video encodings, adding eight picture-adjustment and compression
 * settings to those of VideoEncodingMethod. The full constructor takes every value directly. The
 * parameterless one reads each value as text from AssemblySettings.Default and parses it.
 * PrepareForEncoding pushes the shared settings through the base class, then copies these eight
 * values onto the encoder. Derived types supply the concrete lossy format.
 */
using System;
using System.Drawing;
using System.Globalization;

namespace Zaldaren.Video.Encoding
{
    /// <summary>
    /// Implements video encoding using a lossy compression format.
    /// </summary>
    public abstract class LossyVideoEncodingMethod : VideoEncodingMethod
    {


        #region LossyVideoEncodingMethod(BufferingTime, UseDeblocking, Deinterlacing, FrameRate, RelativeFrameRate, FrameSize, RelativeFrameSize, KeyFramePeriod, RelativeKeyFramePeriod, LastFrameIsKeyFrame, Brightness, Contrast, BlackRestore, WhiteRestore, GammaLevel, EnableSmoothing, MotionEstimation, NoiseReduction)
        /// <summary>
        /// Constructor.
        /// </summary>
        protected LossyVideoEncodingMethod(
            int                  bufferingTime,
            bool                 useDeblocking,
            VideoDeinterlacing        deinterlacing,
            float                frameRate,
            float                relativeFrameRate,
            Size                 frameSize,
            float                relativeFrameSize,
            int                  keyFramePeriod,
            float                relativeKeyFramePeriod,
            bool                 lastFrameIsKeyFrame,
            int                  brightness,
            int                  contrast,
            int                  blackRestore,
            int                  whiteRestore,
            int                  gammaLevel,
            bool                 enableSmoothing,
            VideoMotionEstimation     motionEstimation,
            VideoNoiseReduction  noiseReduction)
            : base(bufferingTime, useDeblocking, deinterlacing, frameRate, relativeFrameRate, frameSize, relativeFrameSize, keyFramePeriod, relativeKeyFramePeriod, lastFrameIsKeyFrame)
        {
            // Values are stored exactly as given, with no check against the ranges in the property
            // summaries. For example, a Brightness of 20 is kept and later passed to the encoder
            // unchanged.
            Brightness      = brightness;
            Contrast        = contrast;
            BlackRestore    = blackRestore;
            WhiteRestore    = whiteRestore;
            GammaLevel      = gammaLevel;
            EnableSmoothing = enableSmoothing;
            MotionEstimation     = motionEstimation;
            NoiseReduction  = noiseReduction;
        }
        #endregion

        #region LossyVideoEncodingMethod()
        /// <summary>
        /// Constructor.
        /// </summary>
        protected LossyVideoEncodingMethod()
        {
            // Parsing uses the invariant culture, so a setting such as "-3" reads the same under
            // any current culture. A missing key, non-numeric text or a value outside the int
            // range makes int.Parse throw, and construction fails.
            Brightness          = int.Parse(AssemblySettings.Default["VideoBrightness"], CultureInfo.InvariantCulture);
            Contrast            = int.Parse(AssemblySettings.Default["VideoContrast"], CultureInfo.InvariantCulture);
            BlackRestore        = int.Parse(AssemblySettings.Default["VideoBlackRestore"], CultureInfo.InvariantCulture);
            WhiteRestore        = int.Parse(AssemblySettings.Default["VideoWhiteRestore"], CultureInfo.InvariantCulture);
            GammaLevel          = int.Parse(AssemblySettings.Default["VideoGammaLevel"], CultureInfo.InvariantCulture);
            // bool.Parse accepts "True" or "False" in any letter case, with surrounding whitespace
            // ignored. Any other text throws a FormatException.
            EnableSmoothing     = bool.Parse(AssemblySettings.Default["VideoEnableSmoothing"]);
            // This Enum.Parse overload is case-sensitive and accepts either a member name or a
            // numeric string. A numeric string parses even when it matches no defined member,
            // while an unknown name throws an ArgumentException.
            MotionEstimation         = (VideoMotionEstimation)Enum.Parse(typeof(VideoMotionEstimation), AssemblySettings.Default["VideoMotionEstimation"]);
            NoiseReduction      = (VideoNoiseReduction)Enum.Parse(typeof(VideoNoiseReduction), AssemblySettings.Default["VideoNoiseReduction"]);
        }
        #endregion

        #region Properties

        #region Brightness
        /// <summary>
        /// Gets or sets the brightness adjustment factor (-7..7).
        /// </summary>
        public int Brightness { get; set; }
        #endregion

        #region Contrast
        /// <summary>
        /// Gets or sets the contrast adjustment factor (-7..7).
        /// </summary>
        public int Contrast { get; set; }
        #endregion

        #region BlackRestore
        /// <summary>
        /// Gets or sets the black restore adjustment factor (-15..15).
        /// </summary>
        public int BlackRestore { get; set; }
        #endregion

        #region WhiteRestore
        /// <summary>
        /// Gets or sets the white restore adjustment factor (25..155).
        /// </summary>
        public int WhiteRestore { get; set; }
        #endregion

        #region GammaLevel
        /// <summary>
        /// Gets or sets the gamma adjustment factor (50..200).
        /// </summary>
        public int GammaLevel { get; set; }
        #endregion

        #region EnableSmoothing
        /// <summary>
        /// Gets or sets whether smoothing or blurring is used.
        /// </summary>
        public bool EnableSmoothing { get; set; }
        #endregion

        #region MotionEstimation
        /// <summary>
        /// Gets or sets the scene motion estimation method.
        /// </summary>
        public VideoMotionEstimation MotionEstimation { get; set; }
        #endregion

        #region NoiseReduction
        /// <summary>
        /// Gets or sets the noise reduction method.
        /// </summary>
        public VideoNoiseReduction NoiseReduction { get; set; }
        #endregion
        #endregion

        #region PrepareForEncoding(videoEncoder)
        /// <summary>
        /// Prepares the video encoder for encoding.
        /// </summary>
        internal override void PrepareForEncoding(IVideoEncoder videoEncoder)
        {
            // The base settings are applied before the lossy ones. EnableSmoothing is written to
            // the encoder's UseSmoothing property; every other property maps to an encoder
            // property of the same name.
            base.PrepareForEncoding(videoEncoder);
            videoEncoder.Brightness      = Brightness;
            videoEncoder.Contrast        = Contrast;
            videoEncoder.BlackRestore    = BlackRestore;
            videoEncoder.WhiteRestore    = WhiteRestore;
            videoEncoder.GammaLevel      = GammaLevel;
            videoEncoder.UseSmoothing    = EnableSmoothing;
            videoEncoder.MotionEstimation     = MotionEstimation;
            videoEncoder.NoiseReduction  = NoiseReduction;
        }
        #endregion
    }   
}
