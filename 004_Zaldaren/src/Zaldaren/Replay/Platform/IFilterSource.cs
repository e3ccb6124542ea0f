/*
 * Disposable wrapper that exposes a DirectShow IBaseFilter pointer together with its device id and
 * name.
 */
using System;
using Zaldaren.Replay.Model;

namespace Zaldaren.Replay.Platform {
    unsafe interface IFilterSource : IDisposable {
        IBaseFilter* Filter { get; }

        string DeviceId { get; }
        string Name { get; }
        void ReleaseCachedFilter();
    }
}
