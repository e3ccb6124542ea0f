/*
 * Wraps a native video capture source, exposing its output pin, the output media type, the
 * supported frame sizes and durations, and its camera adjustments. Create builds the device inside
 * a ScopedDeviceHandle. It returns the device through release() only when item creation succeeded
 * and both the output pin and the media type are present; otherwise it returns null. Adjustments
 * are queried lazily on first access. Static helpers route each VideoAdjustment to the processing
 * amplifier or the camera control interface and to the integer property index used there.
 */
using System;
using System.Collections.Generic;

using Interop;

using Zaldaren;
using Zaldaren.Drawing;
using Zaldaren.Model;
using Zaldaren.Replay.Model;
using Zaldaren.Replay.Model.Media;
using Zaldaren.Replay.Model.Media.Capture;

namespace Zaldaren.Replay.Platform.Recorder
{
    internal partial class VideoCaptureDevice : CaptureDevice, IVideoCaptureDevice
    {
        /// <summary>
        /// Supported frame sizes and durations, returned as-is by the properties below.
        /// </summary>
        IList<FrameSize> availableFrameSizes;
        IList<RationalTime> availableFrameDurations;
        /// <summary>
        /// Null marks "not yet queried"; the AvailableAdjustments getter fills it through
        /// GetEnabledAdjustments on first read.
        /// </summary>
        IDictionary<VideoAdjustment, AdjustmentRange> availableAdjustments = null;

        // output of the filter outside the renderer
        readonly PinHolder outputPin;
        /// <summary>
        /// Media type of outputPin; Create rejects a device whose pointer here is null.
        /// </summary>
        readonly MediaTypeOwner outputMediaType;

        public static unsafe VideoCaptureDevice Create(IFilterSource filterSource)
        {
            // The using block disposes the handle on every return path, including both null
            // returns.
            using (ScopedDeviceHandle device = new ScopedDeviceHandle(new VideoCaptureDevice(filterSource)))
            {
                // item creation succeeded
                if (device.op_MemberSelection().isItemCreated())
                {
                    // The pin and its media type must both be present; a created item that lacks
                    // either is treated as a failure.
                    if (device.op_MemberSelection().outputPin.Get() != null && device.op_MemberSelection().outputMediaType.GetPointer() != null)
                    {
                        return device.release();
                    }
                }

                return null;
            }
        }


        #region IVideoCaptureDevice Members

        public virtual IEnumerable<FrameSize> AvailableFrameSizes
        {
            get { return availableFrameSizes; }
        }

        public virtual IEnumerable<RationalTime> AvailableFrameDurations
        {
            get { return availableFrameDurations; }
        }

        public virtual IDictionary<VideoAdjustment, AdjustmentRange> AvailableAdjustments
        {
            get
            {
                // On first read, GetEnabledAdjustments must set availableAdjustments; if the field
                // stays null, every later read queries again and returns null.
                if (availableAdjustments == null) GetEnabledAdjustments();
                return availableAdjustments;
            }
        }

        #endregion

        #region IDirectXObject<IPin> Members

        /// <summary>
        /// <para>Retrieves a direct x interface.</para>
        /// </summary>
        public unsafe IPin* OutputPin
        {
            get { return outputPin.Get(); }
        }

        #endregion

        #region VideoAdjustmentInterface

        /// <summary>
        /// The two native interfaces that the adjustments are split between.
        /// </summary>
        enum VideoAdjustmentInterface
        {
            ProcessingAmplifier = 0,
            CameraControl = 1
        }

        /// <summary>
        /// Brightness through Gain go to the processing amplifier, and Pan through Focus go to
        /// camera control. Any other value throws ArgumentException, so a new enum member needs a
        /// case here and in the matching index mapper.
        /// </summary>
        static VideoAdjustmentInterface GetInterfaceFromAdjustment(VideoAdjustment videoAdjustment)
        {
            switch (videoAdjustment)
            {
                case VideoAdjustment.Brightness:
                case VideoAdjustment.Contrast:
                case VideoAdjustment.Hue:
                case VideoAdjustment.Saturation:
                case VideoAdjustment.Sharpness:
                case VideoAdjustment.Gamma:
                case VideoAdjustment.ColorEnable:
                case VideoAdjustment.WhiteBalance:
                case VideoAdjustment.BacklightCompensation:
                case VideoAdjustment.Gain:
                    return VideoAdjustmentInterface.ProcessingAmplifier;

                case VideoAdjustment.Pan:
                case VideoAdjustment.Tilt:
                case VideoAdjustment.Roll:
                case VideoAdjustment.Zoom:
                case VideoAdjustment.Exposure:
                case VideoAdjustment.Iris:
                case VideoAdjustment.Focus:
                    return VideoAdjustmentInterface.CameraControl;

                default:
                    throw new ArgumentException("Unknown value", "videoAdjustment");
            }
        }

        /// <summary>
        /// Property indexes run from 0 for Brightness to 9 for Gain; adjustments that
        /// GetInterfaceFromAdjustment routes to CameraControl throw ArgumentException here.
        /// </summary>
        static int GetProcAmpFlagFromAdjustment(VideoAdjustment videoAdjustment)
        {
            switch (videoAdjustment)
            {
                case VideoAdjustment.Brightness: return 0; // VideoProcAmp_Brightness;
                case VideoAdjustment.Contrast: return 1; // VideoProcAmp_Contrast;
                case VideoAdjustment.Hue: return 2; // VideoProcAmp_Hue;
                case VideoAdjustment.Saturation: return 3; // VideoProcAmp_Saturation;
                case VideoAdjustment.Sharpness: return 4; // VideoProcAmp_Sharpness;
                case VideoAdjustment.Gamma: return 5; // VideoProcAmp_Gamma;
                case VideoAdjustment.ColorEnable: return 6; // VideoProcAmp_ColorEnable;
                case VideoAdjustment.WhiteBalance: return 7; // VideoProcAmp_WhiteBalance;
                case VideoAdjustment.BacklightCompensation: return 8; // VideoProcAmp_BacklightCompensation;
                case VideoAdjustment.Gain: return 9; // VideoProcAmp_Gain;

                default:
                    throw new ArgumentException("Not a processing amplifier property", "videoAdjustment");
            }
        }

        // Map the VideoAdjustment flags for Camera Control to camera property settings
        static int GetCameraControlFlagFromAdjustment(VideoAdjustment videoAdjustment)
        {
            // Indexes run from 0 for Pan to 6 for Focus; adjustments that belong to the processing
            // amplifier throw ArgumentException here.
            switch (videoAdjustment)
            {
                case VideoAdjustment.Pan: return 0; //    CameraControl_Pan;
                case VideoAdjustment.Tilt: return 1; //    CameraControl_Tilt;
                case VideoAdjustment.Roll: return 2; //    CameraControl_Roll;
                case VideoAdjustment.Zoom: return 3; //    CameraControl_Zoom;
                case VideoAdjustment.Exposure: return 4; //    CameraControl_Exposure;
                case VideoAdjustment.Iris: return 5; //    CameraControl_Iris;
                case VideoAdjustment.Focus: return 6; //    CameraControl_Focus;

                default:
                    throw new ArgumentException("Not a camera control property", "videoAdjustment");
            }
        }
        #endregion

        static readonly TimeSpan doubleTypePercision = TimeSpan.FromSeconds(0.2);

        #region IDisposable Members

        public void NoOp()
        {
            
        }

        /// <summary>
        /// The nested finally blocks make each step run even if an earlier one throws: first the
        /// base, then the output media type (which frees its CMediaType through MediaTypeOwner),
        /// then the output pin. If several steps throw, the last exception is the one that
        /// propagates.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    base.Dispose(true);
                }
                finally
                {
                    try
                    {
                        outputMediaType.Dispose();
                    }
                    finally
                    {
                        outputPin.Dispose();
                    }
                }
            }
            else
            {
                // On the finalizer path only the base class cleans up; the member wrappers are not
                // touched.
                base.Dispose(false);
            }
        }

        #endregion
    }
}
