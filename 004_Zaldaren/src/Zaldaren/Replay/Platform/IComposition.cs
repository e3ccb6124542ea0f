/*
 * Declares a renderable composition that loads a project, seeks, prepares and renders video frames
 * on a device, and reports its native and encode resolutions.
 */
using System.Drawing;
using Zaldaren;
using Zaldaren.Drawing;
using Zaldaren.Replay.Model;
using Zaldaren.Replay.Model.Drawing;
using Zaldaren.Replay.Model.Media;
using Zaldaren.Replay.Model.Project;
using Zaldaren.Replay.Model.Assets;

namespace Zaldaren.Replay.Platform {
    unsafe interface IComposition : IRenderable {
        SizeF NativeResolution { get; }

        SizeF CalculateEncodeResolution(IDevice device);

        /// <summary>
        /// Load and Seek each hand back a status flag through an out bool rather than through a
        /// return value.
        /// </summary>
        void Load(IProject project, out bool incompletePendingSeek);
        void Seek(RationalTime position, out bool completedLoad, void* abortHandle);
        void PrepareAndRenderVideoFrame(Device device, RationalTime position, void* abortHandle);
    }
}
