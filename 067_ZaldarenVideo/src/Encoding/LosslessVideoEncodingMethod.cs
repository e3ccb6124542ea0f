/*
 * Describes a lossless video encoding: it adds no settings of its own to those inherited from
 * VideoEncodingMethod. PrepareForEncoding lets the base copy the shared settings onto the encoder
 * and then marks the encoder's output as lossless. ContentEquals treats two instances as equal
 * when they have the same runtime type and all ten inherited settings match.
 */
using System.Drawing;

namespace Zaldaren.Video.Encoding
{
    /// <summary>
    /// Implements the encoding of video using a lossless compression format.
    /// </summary>
    public sealed class LosslessVideoEncodingMethod : VideoEncodingMethod
    {
        #region LosslessVideoEncodingMethod(BufferingTime, UseDeblocking, Deinterlacing, FrameRate, RelativeFrameRate, FrameSize, RelativeFrameSize, KeyFramePeriod, RelativeKeyFramePeriod, LastFrameIsKeyFrame)
        /// <summary>
        /// Constructor.
        /// </summary>
        public LosslessVideoEncodingMethod(
            int             bufferingTime, 
            bool            useDeblocking, 
            VideoDeinterlacing   deinterlacing, 
            float           frameRate,
            float           relativeFrameRate,
            Size            frameSize,
            float           relativeFrameSize,
            int             keyFramePeriod,
            float           relativeKeyFramePeriod,
            bool            lastFrameIsKeyFrame) : base(bufferingTime, useDeblocking, deinterlacing, frameRate, relativeFrameRate, frameSize, relativeFrameSize, keyFramePeriod, relativeKeyFramePeriod, lastFrameIsKeyFrame)
        { }
        #endregion

        #region LosslessVideoEncodingMethod()
        /// <summary>
        /// Constructor.
        /// </summary>
        public LosslessVideoEncodingMethod() { }
        #endregion

        #region PrepareForEncoding()
        /// <summary>
        /// Prepares the video encoder for encoding.
        /// </summary>
        internal override void PrepareForEncoding(IVideoEncoder videoEncoder)
        {
            // The shared setup runs first. The encoding type is assigned last, so Lossless is the
            // value the encoder holds when this method returns.
            base.PrepareForEncoding(videoEncoder);
            videoEncoder.VideoEncodingType = VideoEncodingType.Lossless;
        }
        #endregion

        #region ContentEquals(obj)
        /// <summary>
        /// Verifies if the content of a specified object is equal to the content of the current object.
        /// </summary>
        public override bool ContentEquals(object obj)
        {
            // A null argument never equals an instance.
            if (obj == null)
            {
                return false;
            }
            // The runtime types must be identical. This keeps any other VideoEncodingMethod with
            // the same shared settings unequal, and because the class is sealed it also guarantees
            // that the cast below succeeds.
            if (GetType() != obj.GetType())
            {
                return false;
            }
            LosslessVideoEncodingMethod objectToCompareTo = (LosslessVideoEncodingMethod)obj;
            if (!BufferingTime.Equals(objectToCompareTo.BufferingTime))
            {
                return false;
            }
            if (!Deinterlacing.Equals(objectToCompareTo.Deinterlacing))
            {
                return false;
            }
            // float.Equals treats NaN as equal to NaN, so two frame rates that are both NaN count
            // as equal here, unlike with the == operator.
            if (!FrameRate.Equals(objectToCompareTo.FrameRate))
            {
                return false;
            }
            // Size equality compares both Width and Height, so 640x480 and 480x640 are unequal.
            if (!FrameSize.Equals(objectToCompareTo.FrameSize))
            {
                return false;
            }
            if (!KeyFramePeriod.Equals(objectToCompareTo.KeyFramePeriod))
            {
                return false;
            }
            if (!LastFrameIsKeyFrame.Equals(objectToCompareTo.LastFrameIsKeyFrame))
            {
                return false;
            }
            if (!RelativeFrameRate.Equals(objectToCompareTo.RelativeFrameRate))
            {
                return false;
            }
            if (!RelativeFrameSize.Equals(objectToCompareTo.RelativeFrameSize))
            {
                return false;
            }
            if (!RelativeKeyFramePeriod.Equals(objectToCompareTo.RelativeKeyFramePeriod))
            {
                return false;
            }
            if (!UseDeblocking.Equals(objectToCompareTo.UseDeblocking))
            {
                return false;
            }
            // Reached only after all ten inherited settings compare equal. Checking them in a
            // different order than the constructor's parameter order does not change the result.
            return true;
        }
        #endregion
    }
}
