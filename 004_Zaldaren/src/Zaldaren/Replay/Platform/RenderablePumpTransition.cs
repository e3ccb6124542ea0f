/*
 * Renders a transition between two child pumps, pre and post, over the transition's time range.
 * Seeking, loadable lists, RMS queries and texture fetching go to both children, with either child
 * allowed to be null. Video blends the two textures through a screen object that is built per
 * device for the transition's operation. Audio cross-fades, with post scaled by the range
 * interpolation and pre by its complement. PrepareVideoFrame must run before RenderVideoFrame,
 * because it records the position and textures that rendering uses.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Zaldaren.Drawing;
using Zaldaren.Replay.Model.Drawing;
using Zaldaren.Replay.Model.Media;
using Interop;

namespace Zaldaren.Replay.Platform
{
    #region RenderablePumpTransition class

    internal class RenderablePumpTransition : RenderableBase
    {
        private IContentTransition transition;
        private readonly RenderablePump pre;
        private readonly RenderablePump post;
        /// <summary>
        /// Id of the device the current screen was built for; IntPtr.Zero forces a rebuild on the
        /// next InvalidateScreen with a real device.
        /// </summary>
        private IntPtr deviceId;
        /// <summary>
        /// Owned here and disposed with this object; holds a DissolveScreen or LinearWipeScreen, or
        /// nothing.
        /// </summary>
        private readonly TransitionScreenHandle screen;
        /// <summary>
        /// Set by PrepareVideoFrame and read by RenderVideoFrame to compute the blend amount.
        /// </summary>
        private RationalTime position;
        private ITexture preTexture;
        private ITexture postTexture;

        /// <summary>
        /// Does nothing while the device id is unchanged. On a change it drops the cached textures,
        /// which belong to the old device, then builds a screen matching the operation, or clears
        /// the screen when the device is null. Any other operation type throws
        /// NotImplementedException.
        /// </summary>
        private void InvalidateScreen(Device device)
        {
            IntPtr id = device == null ? IntPtr.Zero : device.Id;

            if (deviceId != id)
            {
                deviceId = id;

                preTexture = null;
                postTexture = null;

                if (device != null)
                {
                    if (transition.Operation is ContentTransitionOperations.Dissolve)
                    {
                        screen.reset(new DissolveScreen(device));
                    }
                    else if (transition.Operation is ContentTransitionOperations.LinearWipe linearWipe)
                    {
                        screen.reset(new LinearWipeScreen(device, linearWipe.Direction, linearWipe.Feather));
                    }
                    else
                    {
                        throw new NotImplementedException("Unknown content transition operation");
                    }
                }
                else
                {
                    screen.reset(null);
                }
            }
        }

        /// <summary>
        /// Intentionally empty: being inside a sequence does not change how a transition renders.
        /// </summary>
        public override void SetChildOfSequence(bool value)
        {
        }

	    /// <summary>
	    /// A missing child counts as PositiveInfinity so it never wins the minimum; with both
	    /// children missing the result is infinite.
	    /// </summary>
	    public override RationalTime FrameDuration => RationalTime.Min(pre?.FrameDuration ?? RationalTime.PositiveInfinity,
		    post?.FrameDuration ?? RationalTime.PositiveInfinity);

	    /// <summary>
	    /// A missing child counts as AspectRatio.MinValue so the other child's ratio wins.
	    /// </summary>
	    public override AspectRatio AspectRatio => AspectRatio.Max(pre?.AspectRatio ?? AspectRatio.MinValue, post?.AspectRatio ?? AspectRatio.MinValue);

		/// <summary>
		/// Each child's size is grown to fit aspectRatio in both directions, and the larger value
		/// per axis is kept, so the result covers both children. A missing child contributes
		/// SizeF.Empty, which is 0 by 0.
		/// </summary>
		public override System.Drawing.SizeF GetNativeResolution(AspectRatio aspectRatio, bool secondary)
        {
            System.Drawing.SizeF preResolution = pre?.GetNativeResolution(aspectRatio, secondary) ?? System.Drawing.SizeF.Empty;
            System.Drawing.SizeF postResolution = post?.GetNativeResolution(aspectRatio, secondary) ?? System.Drawing.SizeF.Empty;

            float width = Math.Max(Math.Max(preResolution.Width, (float) aspectRatio.WidthFromHeight(preResolution.Height)),
                Math.Max(postResolution.Width, (float) aspectRatio.WidthFromHeight(postResolution.Height)));
            float height = Math.Max(Math.Max(preResolution.Height, (float) aspectRatio.HeightFromWidth(preResolution.Width)),
                Math.Max(postResolution.Height, (float) aspectRatio.HeightFromWidth(postResolution.Width)));

            System.Drawing.SizeF resolution = new System.Drawing.SizeF(width, height);

            return resolution;
        }

        /// <summary>
        /// Builds a new list on every call, with pre's entries before post's.
        /// </summary>
        public override IEnumerable<ILoadableSeekable> VideoLoadables
        {
            get
            {
                var results = new List<ILoadableSeekable>();
                if (pre != null)
                {
                    results.AddRange(pre.VideoLoadables);
                }

                if (post != null)
                {
                    results.AddRange(post.VideoLoadables);
                }

                return results;
            }
        }

        public override IEnumerable<ILoadableSeekable> AudioLoadables
        {
            get
            {
                var results = new List<ILoadableSeekable>();
                if (pre != null)
                {
                    results.AddRange(pre.AudioLoadables);
                }

                if (post != null)
                {
                    results.AddRange(post.AudioLoadables);
                }

                return results;
            }
        }

	    public override unsafe void Seek(RationalTime position, void* abortHandle)
        {
            pre?.Seek(position, abortHandle);
            post?.Seek(position, abortHandle);
        }

        /// <summary>
        /// Passing null to InvalidateScreen also clears the screen and cached textures, so the next
        /// PrepareVideoFrame rebuilds them for its device.
        /// </summary>
        public override void ReleaseDeviceResources()
        {
            pre?.ReleaseDeviceResources();
            post?.ReleaseDeviceResources();
            InvalidateScreen(null);
        }

	    public override unsafe void PrepareVideoFrame(Device device, RationalTime position, void* abortHandle)
        {
            // Runs first, so a device change clears stale textures before the new ones are
            // fetched.
            InvalidateScreen(device);

            this.position = position;
            preTexture = pre != null ? pre.GetTexture(device, position, abortHandle) : null;
            postTexture = post != null ? post.GetTexture(device, position, abortHandle) : null;
        }

        public override void RenderVideoFrame(Device device, IScreenSizer screenSizer, float opacity)
        {
            // Draws nothing when neither child produced a texture.
            if (preTexture != null || postTexture != null)
            {
                TimeRange range = Range;
                RationalTimeRange rtr = new RationalTimeRange(range);
                // The fraction of Range reached at the prepared position is passed through the
                // transition's MapInterpolation before blending.
                double interpolation = (double) rtr.GetInterpolation(position);
                interpolation = transition.MapInterpolation(interpolation);

	            AspectRatio deviceAspectRatio = device.AspectRatio;
                double deviceScreenAspectRatio = screenSizer.GetScreenAspectRatio((float) deviceAspectRatio);

                // 1.0 is used when the side has no texture, since the blank texture stands in for
                // it.
                double preContentWidth = 1.0;
                if (preTexture != null)
                {
                    AspectRatio preAspectRatio = preTexture.FrameSize.AspectRatio;
                    preContentWidth = screenSizer.GetScreenContentScale(deviceScreenAspectRatio, (float) preAspectRatio);
                }

                // A missing side falls back to the device's blank texture, so the screen always
                // receives two textures.
                ITexture preTextureOrBlank = preTexture != null ? preTexture : device.BlankTexture;

                double postContentWidth = 1.0;
                if (postTexture != null)
                {
                    AspectRatio postAspectRatio = postTexture.FrameSize.AspectRatio;
                    postContentWidth = screenSizer.GetScreenContentScale(deviceScreenAspectRatio, (float) postAspectRatio);
                }

                ITexture postTextureOrBlank = postTexture != null ? postTexture : device.BlankTexture;

                // Both sides use the same caller opacity; only the interpolation differs between
                // them.
                screen.op_MemberSelection().Render(device, deviceScreenAspectRatio,
                    preTextureOrBlank, opacity, preContentWidth,
                    postTextureOrBlank, opacity, postContentWidth, interpolation);
            }
        }

        /// <summary>
        /// Both children write into the same maxRms location.
        /// </summary>
        public override unsafe void GetMaxAudioRms(float* maxRms)
        {
            pre?.GetMaxAudioRms(maxRms);
            post?.GetMaxAudioRms(maxRms);
        }

	    public override unsafe void RenderAudioFrame(AudioSample* targetBuffer, int targetBufferCount, RationalTime bufferBegin, float targetRms,
		    void* abortHandle)
        {
            // A fixed 48000 rate converts the sample count to time, for example 4800 samples
            // become 0.1 s, which sets bufferEnd.
            int sampleRate = 48000;
            RationalTime bufferDuration = RationalTime.FromSeconds((Rational) targetBufferCount / (Rational) sampleRate);
            RationalTime bufferEnd = bufferBegin + bufferDuration;

            TimeRange range = Range;
            RationalTimeRange rtr = new RationalTimeRange(range);
            // The post scale ramps from the interpolation at bufferBegin to the one at bufferEnd,
            // and pre uses one minus each. For example, 0.25 and 0.30 give post 0.25→0.30 and pre
            // 0.75→0.70, so the two scales always sum to 1.
            double postScaleBegin = (double) rtr.GetInterpolation(bufferBegin);
            double postScaleEnd = (double) rtr.GetInterpolation(bufferEnd);

            // Both children render into the same targetBuffer, pre first and then post.
            pre?.RenderAudioFrame(targetBuffer, targetBufferCount, bufferBegin, targetRms, 1.0 - postScaleBegin, 1.0 - postScaleEnd,
                abortHandle);

            post?.RenderAudioFrame(targetBuffer, targetBufferCount, bufferBegin, targetRms, postScaleBegin, postScaleEnd, abortHandle);
        }

        /// <summary>
        /// Inline replacement requires base approval and equal pre and post children. The
        /// transition may differ, because SetInline adopts it.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public override bool CanSetInline(IRenderable other)
        {
            if (!base.CanSetInline(other))
            {
                return false;
            }

            RenderablePumpTransition second = other as RenderablePumpTransition;
            if (second == null)
            {
                return false;
            }

            if (!Equals(pre, second.pre))
            {
                return false;
            }

            if (!Equals(post, second.post))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Callers must have checked CanSetInline first, since the cast throws for any other type.
        /// </summary>
        public override void SetInline(IRenderable other)
        {
            base.SetInline(other);

            RenderablePumpTransition source = (RenderablePumpTransition) other;
            if (!transition.Equals(source.transition))
            {
                transition = source.transition;

                // Zeroing the id forces InvalidateScreen to build a screen for the new operation,
                // even on the same device.
                deviceId = IntPtr.Zero;
            }
        }

	    /// <summary>
	    /// The transition is not compared, which matches CanSetInline and GetHashCode.
	    /// </summary>
	    [return: MarshalAs(UnmanagedType.U1)]
		public virtual bool Equals(RenderablePumpTransition other)
        {
            return other != null && base.Equals(other) && Equals(pre, other.pre) && Equals(post, other.post);
        }

        [return: MarshalAs(UnmanagedType.U1)]
	    public override bool Equals(object obj)
	    {
		    return Equals(obj as RenderablePumpTransition);
	    }

	    /// <summary>
	    /// Combines the base hash with pre and post using multiplier 397, treating null children as
	    /// 0; the transition is excluded, as in Equals.
	    /// </summary>
	    public override int GetHashCode()
        {
            return (((base.GetHashCode() * 397 ^ (pre != null ? pre.GetHashCode() : 0)) * 397) ^
                    (post != null ? post.GetHashCode() : 0));
        }

        protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
	            // The finally ensures the screen is disposed even if base disposal throws.
	            try
	            {
		            base.Dispose(true);
	            }
	            finally
	            {
		            screen.Dispose();
	            }
            }
            else
            {
                base.Dispose(false);
            }
	    }
    }

    #endregion
}
