/*
 * Configures an encoder to use a fixed quantizer. It gets that quantizer either from the assembly
 * setting "VideoConstantQualityQuantizer" or from a constructor argument. PrepareForEncoding first
 * lets the lossy base class apply its shared settings, then sets the Kq encoding type and the
 * quantizer on the given IVideoEncoder. ContentEquals treats two instances as equal only when they
 * have the same runtime type and every setting matches.
 */
using System;
using System.Drawing;
using Zaldaren.Video;

namespace Zaldaren.Video.Encoding
{
    public sealed class ConstantQualityVideoEncodingMethod : LossyVideoEncodingMethod
    {
        #region Constructors
        public ConstantQualityVideoEncodingMethod()
        {
            // Parsing with the invariant culture gives the same result on any machine locale. A
            // setting that is not an integer throws FormatException, which stops the object from
            // being built. Either way this constructor replaces the field's initial 31.
            quantizer = Int32.Parse(AssemblySettings.Default["VideoConstantQualityQuantizer"], System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The first eighteen arguments go unchanged to the base constructor, and only the
        /// quantizer is stored here.
        /// </summary>
        public ConstantQualityVideoEncodingMethod(
            int bufferingTime, bool useDeblocking, VideoDeinterlacing deinterlacing, float frameRate,
            float relativeFrameRate, Size frameSize, float relativeFrameSize, int keyFramePeriod,
            float relativeKeyFramePeriod, bool lastFrameIsKeyFrame, int brightness, int contrast, int blackRestore,
            int whiteRestore, int gammaLevel, bool enableSmoothing, VideoMotionEstimation motionEstimation,
            VideoNoiseReduction noiseReduction, int quantizer)
            : base(
                  bufferingTime, useDeblocking, deinterlacing, frameRate, relativeFrameRate, frameSize,
                  relativeFrameSize, keyFramePeriod, relativeKeyFramePeriod, lastFrameIsKeyFrame, brightness,
                  contrast, blackRestore, whiteRestore, gammaLevel, enableSmoothing, motionEstimation, noiseReduction
            )
        {
            this.quantizer = quantizer;
        }
        #endregion

        #region Public variables
        /// <summary>
        /// The setter accepts any int without a range check. A change only reaches an encoder on
        /// the next PrepareForEncoding call.
        /// </summary>
        public int Quantizer { get { return quantizer; } set { quantizer = value; } }
        #endregion

        #region Private variables
        int quantizer = 31;
        #endregion

        #region Internal methods
        internal override void PrepareForEncoding(IVideoEncoder videoEncoder)
        {
            // The base runs first, so the encoding type and quantizer set below are the last
            // values this method writes to the encoder.
            base.PrepareForEncoding(videoEncoder);
            videoEncoder.VideoEncodingType = VideoEncodingType.Kq;
            videoEncoder.Quantizer = quantizer;
        }
        #endregion

        public override bool ContentEquals(object obj)
        {
            if (obj == null)
                return false;

            // Requiring the exact runtime type means the cast below always succeeds. Another
            // LossyVideoEncodingMethod subclass with identical settings therefore compares
            // unequal.
            if (this.GetType() != obj.GetType())
                return false;

            var otherConstantQualityVideoEncodingMethod = (ConstantQualityVideoEncodingMethod)obj;
            // The settings are compared one by one with Equals, and the first mismatch returns
            // false. Float settings such as FrameRate must match exactly, so 25f and 25.0001f
            // differ.
            if (!this.BlackRestore.Equals(otherConstantQualityVideoEncodingMethod.BlackRestore))
                return false;

            if (!this.Brightness.Equals(otherConstantQualityVideoEncodingMethod.Brightness))
                return false;

            if (!this.BufferingTime.Equals(otherConstantQualityVideoEncodingMethod.BufferingTime))
                return false;

            if (!this.Contrast.Equals(otherConstantQualityVideoEncodingMethod.Contrast))
                return false;

            if (!this.Deinterlacing.Equals(otherConstantQualityVideoEncodingMethod.Deinterlacing))
                return false;

            if (!this.EnableSmoothing.Equals(otherConstantQualityVideoEncodingMethod.EnableSmoothing))
                return false;

            if (!this.FrameRate.Equals(otherConstantQualityVideoEncodingMethod.FrameRate))
                return false;

            if (!this.FrameSize.Equals(otherConstantQualityVideoEncodingMethod.FrameSize))
                return false;

            if (!this.GammaLevel.Equals(otherConstantQualityVideoEncodingMethod.GammaLevel))
                return false;

            if (!this.KeyFramePeriod.Equals(otherConstantQualityVideoEncodingMethod.KeyFramePeriod))
                return false;

            if (!this.LastFrameIsKeyFrame.Equals(otherConstantQualityVideoEncodingMethod.LastFrameIsKeyFrame))
                return false;

            if (!this.MotionEstimation.Equals(otherConstantQualityVideoEncodingMethod.MotionEstimation))
                return false;

            if (!this.NoiseReduction.Equals(otherConstantQualityVideoEncodingMethod.NoiseReduction))
                return false;

            // Quantizer is the only compared setting that this class adds to the inherited ones.
            if (!this.Quantizer.Equals(otherConstantQualityVideoEncodingMethod.Quantizer))
                return false;

            if (!this.RelativeFrameRate.Equals(otherConstantQualityVideoEncodingMethod.RelativeFrameRate))
                return false;

            if (!this.RelativeFrameSize.Equals(otherConstantQualityVideoEncodingMethod.RelativeFrameSize))
                return false;

            if (!this.RelativeKeyFramePeriod.Equals(otherConstantQualityVideoEncodingMethod.RelativeKeyFramePeriod))
                return false;

            if (!this.UseDeblocking.Equals(otherConstantQualityVideoEncodingMethod.UseDeblocking))
                return false;
            if (!this.WhiteRestore.Equals(otherConstantQualityVideoEncodingMethod.WhiteRestore))
                return false;
            // This is reached only when all nineteen settings have matched.
            return true;
        }
    }
}
