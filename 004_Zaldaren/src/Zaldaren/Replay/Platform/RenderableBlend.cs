/*
 * Combines several child renderables into one, with an IBlender that gives each child a pose and a
 * screen sizer over time. Seek, audio and video calls turn the parent position into an offset from
 * Range.Begin and pass it to every non-null child. PrepareVideoFrame fills one DepthSortEntry per
 * child with its transform, depth, sizer and opacity, then orders the list by RenderOrder.
 * RenderVideoFrame draws the entries in that order, so it depends on PrepareVideoFrame having run
 * first. The blend owns its children and disposes them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Zaldaren;
using Zaldaren.Drawing;
using Zaldaren.Replay.Model.Drawing;
using Zaldaren.Collections.Generic;
using Interop;

namespace Zaldaren.Replay.Platform
{
	partial class RenderableBlend : CompoundRenderable
	{
		public RenderableBlend(IEnumerable<IRenderable> components, IBlender blender, TimeRange range,
			AspectRatio minAspectRatio, AspectRatio maxAspectRatio)
			: base(components, range, minAspectRatio, maxAspectRatio)
		{
			// Copies the input into a list the blend owns, so it can index the children and
			// dispose them.
			List<IRenderable> componentList = new List<IRenderable>(components);

			__components = componentList;
			__depthSortList = new List<DepthSortEntry>(componentList.Count);

			blender_ = blender;

			try
			{
				RenderOrder = RenderOrderPolicy.BackToFront;

				// One entry per child. The entries are reusable slots, because PrepareVideoFrame
				// overwrites each one every frame.
				for (int index = 0; index < __components.Count; index++)
					__depthSortList.Add(new DepthSortEntry());
			}
			catch
			{
				// Disposes the base on failure, then rethrows so the caller sees the original
				// error.
				base.Dispose(true);
				throw;
			}
		}

		void Cleanup()
		{
			// Entries are disposed first, releasing their transform handles, then the children;
			// both lists end empty.
			foreach (IDisposable disposable in __depthSortList)
			{
				if (disposable != null)
					disposable.Dispose();
			}

			__depthSortList.Clear();

			foreach (IDisposable disposable in __components)
			{
				if (disposable != null)
					disposable.Dispose();
			}

			__components.Clear();
		}

		public override void SetChildOfSequence([MarshalAs(UnmanagedType.U1)] bool value)
		{
			foreach (IRenderable renderable in __components)
			{
				if (renderable != null)
					renderable.SetChildOfSequence(value);
			}
		}

		#region RenderOrder
		public enum RenderOrderPolicy
		{
			Original,			// render them in the same order as they are supplied
			OriginalReversed,	// render them in reverse order of supplied
			BackToFront,		// render them from back to front
		}

		public RenderOrderPolicy RenderOrder
		{
			get { return __renderOrderPolicy; }
			set { __renderOrderPolicy = value; }
		}
		#endregion

		public override IEnumerable<ILoadableSeekable> VideoLoadables
		{
			get
			{
				List<ILoadableSeekable> list = new List<ILoadableSeekable>();

				foreach (IRenderable renderable in __components)
				{
					if (renderable != null)
						list.AddRange(renderable.VideoLoadables);
				}

				return list;
			}
		}

		public override IEnumerable<ILoadableSeekable> AudioLoadables
		{
			get
			{
				List<ILoadableSeekable> list = new List<ILoadableSeekable>();

				foreach (IRenderable renderable in __components)
				{
					if (renderable != null)
						list.AddRange(renderable.AudioLoadables);
				}

				return list;
			}
		}

		public unsafe override void Seek(RationalTime position, void* abortHandle)
		{
			// Children run on the blend's local time: with Range.Begin at 10 s, seeking to 12 s
			// sends each child to 2 s.
			RationalTime offset = position - (RationalTime)Range.Begin;

			foreach (IRenderable renderable in __components)
			{
				if (renderable != null)
					renderable.Seek(offset, abortHandle);
			}
		}

		public override void ReleaseDeviceResources()
		{
			foreach (IRenderable renderable in __components)
			{
				if (renderable != null)
					renderable.ReleaseDeviceResources();
			}
		}

		public unsafe override void PrepareVideoFrame(Device device, RationalTime position, void* abortHandle)
		{
			RationalTime offset = position - (RationalTime)Range.Begin;

			for (int index = 0; index < __components.Count; index++)
			{

				{
					IRenderable renderable = __components[index];
					if (renderable != null)
						renderable.PrepareVideoFrame(device, offset, abortHandle);
				}

				{
					// The blender is asked by child index and local offset. With no pose the child
					// gets opacity 1 and no transform, which gives its entry depth 0.
					Pose pose = blender_.GetPose(index, offset);

					float opacity = pose != null ? pose.Opacity : 1;

					Transform transform = pose != null ? new Transform(pose, AspectRatio) : null;

					// Writing by index stays correct after last frame's Reverse or Sort, because
					// Set replaces every field of the entry.
					__depthSortList[index].Set(__components[index], transform, blender_.GetScreenSizer(index, offset), opacity);
				}
			}

			switch (RenderOrder)
			{
				case RenderableBlend.RenderOrderPolicy.Original:
					{
						break;
					}
				case RenderableBlend.RenderOrderPolicy.OriginalReversed:
					{
						// Reversed each frame, after the entries were just rewritten in component
						// order.
						__depthSortList.Reverse();
						break;
					}
				case RenderableBlend.RenderOrderPolicy.BackToFront:
					{
						// Sorts by ascending depth. List.Sort is not stable, so children with
						// equal depth, such as several with no pose, have no fixed order.
						__depthSortList.Sort();
						break;
					}
				default:
					throw new NotImplementedException();
			}
		}

		public override void RenderVideoFrame(Device device, IScreenSizer screenSizer, float opacity)
		{
			// Draws in the order set by the last PrepareVideoFrame, passing the parent's opacity
			// to every entry.
			foreach (DepthSortEntry entry in __depthSortList)
				entry.RenderVideoFrame(device, opacity);
		}

		public unsafe override void GetMaxAudioRms(float* maxRms)
		{
			// The same pointer goes to every child, so all children add to one shared value.
			foreach (IRenderable renderable in __components)
			{
				if (renderable != null)
					renderable.GetMaxAudioRms(maxRms);
			}
		}

		public unsafe override void RenderAudioFrame(AudioSample* targetBuffer, int targetBufferCount, RationalTime position, float targetRms, void* abortHandle)
		{
			RationalTime offset = position - (RationalTime)Range.Begin;

			// Every child renders into the same target buffer at its local offset.
			foreach (IRenderable renderable in __components)
			{
				if (renderable != null)
					renderable.RenderAudioFrame(targetBuffer, targetBufferCount, offset, targetRms, abortHandle);
			}
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public override bool CanSetInline(IRenderable other)
		{
			// Inline swapping needs the same type, the same number of children, each pair of
			// children swappable, and nulls in the same places.
			if (!base.CanSetInline(other))
				return false;

			RenderableBlend queried = other as RenderableBlend;
			if ((object)queried == null)
				return false;

			if (__components.Count != queried.__components.Count)
				return false;

			for (int index = 0; index < __components.Count; index++)
			{
				if (__components[index] != null)
				{
					if (!__components[index].CanSetInline(queried.__components[index]))
						return false;
				}
				else if (queried.__components[index] != null)
					return false;
			}

			return true;
		}

		public override void SetInline(IRenderable other)
		{
			base.SetInline(other);

			// Relies on CanSetInline having returned true: the cast and the index into the other's
			// children assume the same type and count.
			RenderableBlend typed = (RenderableBlend)other;

			for (int index = 0; index < __components.Count; index++)
			{
				if (__components[index] != null)
					__components[index].SetInline(typed.__components[index]);
			}

			// Takes over the other blend's blender after its children have been swapped.
			this.blender_ = typed.blender_;
		}

		#region Equality
		[return: MarshalAs(UnmanagedType.U1)]
		public virtual bool Equals(RenderableBlend other)
		{
			return (object)other != null && __components.ContentsEqual(other.__components) && blender_.Equals(other.blender_) ? true : false;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public override bool Equals(object obj)
		{
			return Equals(obj as RenderableBlend);
		}

		public override int GetHashCode()
		{
			// Uses the same parts as Equals, the children's contents and the blender, so equal
			// blends hash alike.
			int hash = __components.GetContentHashCode() * 397;

			return blender_.GetHashCode() ^ hash;
		}
		#endregion

		protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				try
				{
					Cleanup();
				}
				finally
				{
					// The finally block disposes the base even if releasing the children throws.
					base.Dispose(true);
				}
			}
			else
				base.Dispose(false);
		}
		private readonly List<IRenderable> __components;

		private partial class DepthSortEntry : IDisposable, IComparable<DepthSortEntry>
		{
			IRenderable __renderable;
			readonly TransformHandle __transform;
			double __depth;
			IScreenSizer __screenSizer;
			float __opacity;

			public void Set(IRenderable renderable, Transform transform, IScreenSizer screenSizer, float opacity)
			{
				__renderable = renderable;
				__transform.reset(transform);
				// Depth is the Z of Point3F.Empty after the transform; with no transform the entry
				// sits at depth 0.
				__depth = transform != null ? (Point3F.Empty * transform).Z : 0;
				__screenSizer = screenSizer;
				__opacity = opacity;
			}

			#region IComparable<DepthSortEntry> Members

			public virtual int CompareTo(DepthSortEntry other)
			{
				// Ascending depth, so BackToFront draws the lowest Z first.
				return __depth.CompareTo(other.__depth);
			}

			#endregion

			public void ResetState()
			{
			}

			protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
			{
				// Only the transform handle is owned here; the renderable and sizer belong to the
				// blend and the blender.
				if (disposing)
					__transform.Dispose();
			}

			public void Dispose()
			{
				Dispose(true);
				GC.SuppressFinalize(this);
			}
		}

		private RenderOrderPolicy __renderOrderPolicy;
		private readonly List<DepthSortEntry> __depthSortList;
		private IBlender blender_;

	}
}
