/*
 * Declares a timed, disposable item that seeks, prepares and renders video frames on a device,
 * renders audio into a sample buffer, and exposes its video and audio loadables. It can also be
 * asked whether another renderable may be set inline.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Zaldaren.Drawing;
using Zaldaren.Replay.Model.Drawing;
using Zaldaren.Replay.Model.Project;

namespace Zaldaren.Replay.Platform {
    unsafe interface IRenderable : ITimeEntry, IDisposable {
        void SetChildOfSequence([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool value);

        RationalTime FrameDuration { get; }

        AspectRatio AspectRatio { get; }
        /// <summary>
        /// The secondary flag here, like the other bools in this interface, crosses as a one-byte
        /// value.
        /// </summary>
        SizeF GetNativeResolution(AspectRatio aspectRatio, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool secondary);

        IEnumerable<ILoadableSeekable> VideoLoadables { get; }
        IEnumerable<ILoadableSeekable> AudioLoadables { get; }

        void Seek(RationalTime position, void* abortHandle);

        void ReleaseDeviceResources();
        void PrepareVideoFrame(Device device, RationalTime position, void* abortHandle);
        void RenderVideoFrame(Device device, IScreenSizer screenSizer, float opacity);

        /// <summary>
        /// Writes its result through the float pointer; RenderAudioFrame takes the target buffer
        /// with its count, a position and a target RMS.
        /// </summary>
        void GetMaxAudioRms(float* maxRms);
        void RenderAudioFrame(AudioSample* targetBuffer, int targetBufferCount, RationalTime position, float targetRms, void* abortHandle);

        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool CanSetInline(IRenderable other);
        void SetInline(IRenderable other);
    }
}
