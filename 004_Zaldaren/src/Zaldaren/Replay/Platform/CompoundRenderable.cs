/*
 * Builds one renderable from several children, skipping null children everywhere. It keeps the
 * smallest child frame duration and the largest child aspect ratio, clamped to a caller-given
 * range. Its native resolution takes the largest child width and the largest child height. The
 * constructor runs SetInfo once to cache these values, and SetInfo can be called again to swap in
 * new components.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Diagnostics.CodeAnalysis;
using Zaldaren.Drawing;

namespace Zaldaren.Replay.Platform
{
    internal abstract class CompoundRenderable : RenderableBase
    {
        /// <summary>
        /// If computing the combined info throws, the partly built object is disposed before the
        /// exception is rethrown, so the caller never gets the instance.
        /// </summary>
        public CompoundRenderable(IEnumerable<IRenderable> components, TimeRange range, AspectRatio minAspectRatio, AspectRatio maxAspectRatio) : base(range)
        {
            this.components = components;
            try
            {
                this.SetInfo(components, minAspectRatio, maxAspectRatio);
            }
            catch (Exception)
            {
                this.Dispose();
                throw;
            }
        }

        public override RationalTime FrameDuration
        {
            get { return this.frameDuration; }
        }

        public override AspectRatio AspectRatio
        {
            get { return this.aspectRatio; }
        }

        /// <summary>
        /// Width and height are maximized separately, so they may come from different children:
        /// 640x480 and 320x720 give 640x720. With no non-null children the result is 0x0.
        /// </summary>
        public override SizeF GetNativeResolution(AspectRatio aspectRatio, bool secondary = false)
        {
            float maxWidth = 0.0f;
            float maxHeight = 0.0f;
            foreach (IRenderable renderable in components)
            {
                if (renderable != null)
                {
                    SizeF sizeF = renderable.GetNativeResolution(aspectRatio, secondary);
                    maxWidth = Math.Max(maxWidth, sizeF.Width);
                    maxHeight = Math.Max(maxHeight, sizeF.Height);
                }
            }
            SizeF combinedSizeF = new SizeF(maxWidth, maxHeight);
            return combinedSizeF;
        }

        public void SetInfo(IEnumerable<IRenderable> components, AspectRatio minAspectRatio, AspectRatio maxAspectRatio)
        {
            this.components = components;

            // Set the maximum frame duration
            this.frameDuration = Limits.MaxFrameDuration;

            // With no non-null children the frame duration stays at Limits.MaxFrameDuration.
            foreach (IRenderable renderable in components)
            {
                if (renderable != null)
                {
                    this.frameDuration = RationalTime.Min(this.frameDuration, renderable.FrameDuration);
                }
            }

            this.aspectRatio = minAspectRatio;

            foreach (IRenderable renderable in components)
            {
                if (renderable != null)
                {
                    this.aspectRatio = AspectRatio.Max(this.aspectRatio, renderable.AspectRatio);

                    // Scanning stops once the running maximum reaches the upper bound, since later
                    // children cannot change the clamped result. Example: with min 1.0, max 1.5
                    // and children 1.33 then 1.78, the loop breaks after 1.78 and the clamp below
                    // gives 1.5.
                    if ((float)maxAspectRatio <= (float)this.aspectRatio)
                    {
                        break;
                    }
                }
            }

            this.aspectRatio = AspectRatio.Min(this.aspectRatio, maxAspectRatio);
        }

        private IEnumerable<IRenderable> components;
        private RationalTime frameDuration;
        private AspectRatio aspectRatio;
    }
}
