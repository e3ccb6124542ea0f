using System;
using System.Collections.Generic;
using System.Drawing;
using Zaldaren.Drawing;
using Zaldaren.Replay.Model;
using Zaldaren.Replay.Model.Drawing;

namespace Zaldaren.Replay.Platform
{
    internal class NullRenderable : IRenderable
    {
        /// <summary>
        /// One list is shared by every instance and returned by both loadable properties. It must
        /// stay empty.
        /// </summary>
        private static readonly List<ILoadableSeekable> m_emptyLoadables = new List<ILoadableSeekable>();

        private readonly AspectRatio m_aspectRatio;
        
        public NullRenderable(AspectRatio aspectRatio)
        {
            m_aspectRatio = aspectRatio;
        }

        public virtual void SetChildOfSequence(bool value)
        {
        }
        public virtual TimeRange Range
        {
            get { return TimeRange.Zero; }
        }
        public virtual TimeRange PossibleRange
        {
            get { return TimeRange.Zero; }
        }
        public virtual RationalTime FrameDuration
        {
            // Positive infinity, so no finite duration compares as longer than a frame.
            get { return RationalTime.PositiveInfinity; }
        }
        public virtual AspectRatio AspectRatio
        {
            get { return m_aspectRatio; }
        }
        public virtual SizeF GetNativeResolution(AspectRatio aspectRatio, bool secondary)
        {
            return SizeF.Empty;
        }
        public virtual IEnumerable<ILoadableSeekable> VideoLoadables
        {
            get { return m_emptyLoadables; }
        }
        public virtual IEnumerable<ILoadableSeekable> AudioLoadables
        {
            get { return m_emptyLoadables; }
        }
        public virtual unsafe void Seek(RationalTime position, void* abortHandle)
        {
        }
        public virtual void ReleaseDeviceResources()
        {
        }
        public virtual unsafe void PrepareVideoFrame(Device device,
                                                     RationalTime position,
                                                     void* abortHandle)
        {
        }
        public virtual void RenderVideoFrame(Device device, IScreenSizer screenSizer, float opacity)
        {
        }
        public virtual unsafe void GetMaxAudioRms(float* maxRms)
        {
        }
        public virtual unsafe void RenderAudioFrame(AudioSample* targetBuffer,
                                                    int targetBufferCount,
                                                    RationalTime position,
                                                    float targetRms,
                                                    void* abortHandle)
        {
        }
        /// <summary>
        /// Holds nothing to take over, so only another null renderable can stand in its place.
        /// </summary>
        public virtual bool CanSetInline(IRenderable other)
        {
            return other is NullRenderable;
        }
        public virtual void SetInline(IRenderable other)
        {
        }

        protected virtual void Dispose(bool disposing)
        {
        }
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
