/*
 * Renderer for project frames that keeps the device options and composition factory it was given.
 * Its Dispose(bool) is empty, so disposing an instance of this class releases nothing. Derived
 * classes can override that method to free what they own.
 */
using System;
using Zaldaren.Replay.Model.Media;
using Zaldaren.Replay.Model.Project;

namespace Zaldaren.Replay.Platform
{
    internal class ProjectFrameRenderer : IProjectFrameRenderer
    {
        private static _D3DFORMAT TextureFormat = _D3DFORMAT.D3DFMT_A8R8G8B8;

        private readonly DeviceOptions _deviceOptions;
        private readonly ICompositionFactory _compositionFactory;

        public ProjectFrameRenderer(DeviceOptions deviceOptions, ICompositionFactory compositionFactory)
        {
            _deviceOptions = deviceOptions;
            _compositionFactory = compositionFactory;
        }

        #region IDisposable Members

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
        }

        #endregion
    }
}
