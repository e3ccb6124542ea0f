/*
 * Base for renderable timeline entries. Subclasses supply frame timing, resolution, seeking, and
 * video and audio rendering through the abstract members, while the time range comes from
 * TimeEntry. Disposal goes through a sealed Dispose that calls the virtual Dispose(bool), so
 * subclasses release their resources by overriding that overload.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;

using Zaldaren;
using Zaldaren.Model;
using Zaldaren.Drawing;
using Zaldaren.Runtime.Serialization;

using Zaldaren.Replay.Model.Assets;
using Zaldaren.Replay.Model.Project;
using Zaldaren.Replay.Model.Drawing;

namespace Zaldaren.Replay.Platform
{
	abstract class RenderableBase : TimeEntry, IRenderable
	{
		#region Public Members

		public abstract RationalTime FrameDuration { get; }

		public abstract AspectRatio AspectRatio { get; }

		public abstract SizeF GetNativeResolution(AspectRatio aspectRatio, Boolean secondary);

		public abstract IEnumerable<ILoadableSeekable> VideoLoadables { get; }

		public abstract IEnumerable<ILoadableSeekable> AudioLoadables { get; }

		public abstract unsafe void Seek(RationalTime position, void* abortHandle);

		public abstract void ReleaseDeviceResources();

		public abstract unsafe void PrepareVideoFrame(Device device, RationalTime position, void* abortHandle);

		public abstract void RenderVideoFrame(Device device, IScreenSizer screenSizer, float opacity);

		public abstract unsafe void GetMaxAudioRms(float* maxRms);

		public abstract unsafe void RenderAudioFrame(AudioSample* targetBuffer, Int32 targetBufferCount, RationalTime position, Single targetRms, void* abortHandle);

		public abstract void SetChildOfSequence(Boolean value);

		#endregion

		#region Constructor

		public RenderableBase(TimeRange range)
			: base(range)
		{
		}

		#endregion

		#region IRenderable Members

		/// <summary>
		/// By default any other renderable may be set inline; subclasses can restrict this.
		/// </summary>
		public virtual Boolean CanSetInline(IRenderable other)
		{
			return true;
		}

		/// <summary>
		/// Only the other renderable's range is taken over.
		/// </summary>
		public virtual void SetInline(IRenderable other)
		{
			var range = other.Range;
			Range = range;
		}

		protected virtual void Dispose(Boolean b)
		{
		}

		/// <summary>
		/// Sealed so every disposal passes through Dispose(true), which is where overrides free
		/// their resources.
		/// </summary>
		public sealed override void Dispose()
		{
			Dispose(true);
			System.GC.SuppressFinalize(this);
		}

		#endregion

	}
}
