/*
 * Reference-counted media file that gives its source id and asset, a still-frame flag, and a demux
 * through the DemuxRef passed in.
 */
using System;
using System.Runtime.InteropServices;
using Zaldaren.Replay.Model;
using Zaldaren.Replay.Model.Assets;

namespace Zaldaren.Replay.Platform {
    unsafe interface IMediaFile : IReferenceCounted {
        Guid SourceId { get; }
        IFileAsset Source { get; }

        bool IsStillFrame {
            [return: MarshalAs(UnmanagedType.U1)]
            get;
        }

        void GetDemux(DemuxRef demux);
    }
}
