/*
 * Pump that hands out an ITexture for a device and position, and also exposes video stream info.
 */
using Zaldaren.Replay.Model.Media;
using Zaldaren.Replay.Model.Project;

namespace Zaldaren.Replay.Platform {
    unsafe interface ITexturePump : IPump {
        VideoStreamInfo Info { get; }
        void ReleaseDeviceResources();
        ITexture GetTexture(Device device, RationalTime position, void* abortHandle);
    }
}
