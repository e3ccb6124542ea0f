/*
 * Composition is a renderable whose work is done by reference-counted states. Each
 * Composition.State owns a project's media wrappers, a background, a camera and a detail
 * renderable, and forwards seeking, frame preparation and audio rendering to that detail.
 * Composition throws NotSupportedException from several RenderableBase members, including the
 * separate PrepareVideoFrame and RenderVideoFrame calls. It reports its own native and encode
 * sizes and holds its states through StateHandle fields.
 */
#define CODE_ANALYSIS

using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using Interop;

namespace Zaldaren.Replay.Platform
{
	internal sealed partial class Composition : RenderableBase, IComposition
	{
		private readonly fk _resource;
		/// <summary>
		/// Counted handles to two states. On disposal these drop this composition's reference on
		/// each state; they do not dispose the states directly.
		/// </summary>
		private readonly StateHandle _activeState;
		private readonly StateHandle _incomingState;

		public sealed override void SetChildOfSequence(bool value)
		{
			throw new NotSupportedException();
		}

		public sealed override SizeF GetNativeResolution(Zaldaren.Drawing.AspectRatio aspectRatio, bool secondary)
		{
			throw new NotSupportedException();
		}

		public SizeF CalculateEncodeResolution(IDevice device)
		{
			SizeF nativeResolution = NativeResolution;
			SizeF deviceResolution = (SizeF)device.Resolution;

			SizeF result = nativeResolution;
			// First caps the native size at Limits.MaxSecondaryNativeSize, using ScaleToFit rather
			// than clipping each dimension.
			if (Exceeds(nativeResolution, Limits.MaxSecondaryNativeSize))
				result = Zaldaren.Drawing.SizeFExtensions.ScaleToFit(nativeResolution, Limits.MaxSecondaryNativeSize);

			// If the result is still larger than the device resolution in either dimension, it is
			// scaled again from nativeResolution to fit the device.
			if (Exceeds(result, deviceResolution))
				result = Zaldaren.Drawing.SizeFExtensions.ScaleToFit(nativeResolution, deviceResolution);

			return result;
		}

		public override IEnumerable<ILoadableSeekable> VideoLoadables
		{
			get
			{
				throw new NotSupportedException();
			}
		}

		public override IEnumerable<ILoadableSeekable> AudioLoadables
		{
			get
			{
				throw new NotSupportedException();
			}
		}

		public sealed override unsafe void Seek(RationalTime position, void* abortHandle)
		{
			bool ignored;
			Seek(position, out ignored, abortHandle);
		}

		public sealed override unsafe void PrepareVideoFrame(Device device, RationalTime position, void* abortHandle)
		{
			throw new NotSupportedException("Call PrepareAndRenderVideoFrame instead");
		}

		public sealed override void RenderVideoFrame(Device device, Zaldaren.Replay.Model.Drawing.IScreenSizer screenSizer, float opacity)
		{
			throw new NotSupportedException("Call PrepareAndRenderVideoFrame instead");
		}

		public sealed override unsafe void GetMaxAudioRms(float* maxRms)
		{
			throw new NotSupportedException();
		}

		private static Zaldaren.Drawing.AspectRatio ClampAspectRatio(IEnumerable<IRenderable> renderables, Zaldaren.Drawing.AspectRatio minimum, Zaldaren.Drawing.AspectRatio maximum)
		{
			// Starts at minimum, raises it to the largest child aspect ratio, then caps it at
			// maximum. With no renderables the result is Min(minimum, maximum).
			Zaldaren.Drawing.AspectRatio result = minimum;
			foreach (IRenderable renderable in renderables)
				result = Zaldaren.Drawing.AspectRatio.Max(result, renderable.AspectRatio);

			return Zaldaren.Drawing.AspectRatio.Min(result, maximum);
		}

		private static bool Exceeds(SizeF size, SizeF limit)
		{
			// SizeF.ToSize truncates, so fractions are ignored. For example, 1920.9 against a
			// limit of 1920.2 compares 1920 with 1920 and does not exceed it.
			Size roundedSize = size.ToSize();
			Size roundedLimit = limit.ToSize();
			return !(roundedSize.Width <= roundedLimit.Width && roundedSize.Height <= roundedLimit.Height);
		}

		protected sealed override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// The nested finally blocks make each later step run even if an earlier one
				// throws. The order is: resources, base class, incoming state, active state, then
				// _resource.
				try
				{
					ReleaseResources();
				}
				finally
				{
					try
					{
						base.Dispose(true);
					}
					finally
					{
						try
						{
							_incomingState.Dispose();
						}
						finally
						{
							try
							{
								_activeState.Dispose();
							}
							finally
							{
								((IDisposable)_resource).Dispose();
							}
						}
					}
				}
			}
			else
			{
				base.Dispose(false);
			}
		}

		internal partial class State : ReferenceCounted
		{
			public static readonly State Empty;

			[SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields", Justification = "Exists to keep Empty from being disposed when it wouldn't otherwise be referenced")]
			public static StateHandle EmptyReference;

			private readonly List<Media> _media;
			private readonly RenderableHandle _detail;
			/// <summary>
			/// Id of the device the background was last updated for; IntPtr.Zero means none.
			/// </summary>
			private IntPtr _deviceId;
			private readonly Background _background;
			private readonly Camera _camera;
			private float _audioVolume;

			private void ReleaseMedia()
			{
				// Disposes the detail renderable through RenderableHandle.reset before
				// unsubscribing from and disposing each media wrapper.
				_detail.reset(null);

				foreach (Media media in _media)
				{
					media.SummaryDataAvailable -= OnMediaSummaryDataAvailable;
					if (media != null)
						((IDisposable)media).Dispose();
				}
			}

			public TimeRange Range
			{
				get
				{
					// Range, FrameDuration and AspectRatio read directly from the detail
					// renderable, so they require one to be set.
					return _detail.op_MemberSelection().Range;
				}
			}

			public RationalTime FrameDuration
			{
				get
				{
					return _detail.op_MemberSelection().FrameDuration;
				}
			}

			public Zaldaren.Drawing.AspectRatio AspectRatio
			{
				get
				{
					return _detail.op_MemberSelection().AspectRatio;
				}
			}

			public SizeF NativeResolution
			{
				get
				{
					Zaldaren.Drawing.AspectRatio aspectRatio = AspectRatio;
					SizeF resolution = _detail.op_MemberSelection().GetNativeResolution(aspectRatio, false);

					// SizeF.Empty from the primary query means there is no primary size. The
					// secondary size is used instead, with width and height capped separately at
					// MaxSecondaryNativeSize, which can change the aspect ratio.
					if (resolution == SizeF.Empty)
					{
						resolution = _detail.op_MemberSelection().GetNativeResolution(AspectRatio, true);

						SizeF maximum = Limits.MaxSecondaryNativeSize;
						resolution = new SizeF(Math.Min(resolution.Width, maximum.Width), Math.Min(resolution.Height, maximum.Height));
					}

					// Each dimension is then raised to at least Limits.MinNativeSize, whichever
					// path produced it.
					SizeF minimum = Limits.MinNativeSize;
					return new SizeF(Math.Max(resolution.Width, minimum.Width), Math.Max(resolution.Height, minimum.Height));
				}
			}

			public unsafe void Seek(RationalTime position, void* abortHandle)
			{
				_detail.op_MemberSelection().Seek(position, abortHandle);
			}

			public void ReleaseDeviceResources()
			{
				// Resetting _deviceId makes the next PrepareDeviceResources call update the
				// background, even for the same device.
				_detail.op_MemberSelection().ReleaseDeviceResources();

				if (_deviceId != IntPtr.Zero)
				{
					_deviceId = IntPtr.Zero;
					_background.UpdateDevice(null);
				}
			}

			public unsafe void PrepareVideoFrame(Device device, RationalTime position, void* abortHandle)
			{
				PrepareDeviceResources(device);

				_detail.op_MemberSelection().PrepareVideoFrame(device, position, abortHandle);
			}

			public void RenderVideoFrame(Device device)
			{
				// The camera is applied only when there is a device, but the background and detail
				// are rendered even with null. The detail gets no screen sizer and full opacity.
				if (device != null)
					device.SetCamera(_camera);

				_background.Render(device);

				_detail.op_MemberSelection().RenderVideoFrame(device, null, 1f);
			}

			public unsafe void RenderAudioFrame(gb* targetBuffer, int targetBufferCount, RationalTime position, void* abortHandle)
			{
				_detail.op_MemberSelection().RenderAudioFrame(targetBuffer, targetBufferCount, position, _audioVolume, abortHandle);
			}

			public bool TryReplace(State that)
			{
				// Replacement succeeds only if the detail accepts the other detail inline and the
				// backgrounds and camera distances match. If any check fails, nothing changes.
				if (!_detail.op_MemberSelection().CanSetInline(that._detail.Get()))
					return false;

				if (!_background.Equals(that._background))
					return false;

				if (_camera.Distance != that._camera.Distance)
					return false;

				// Copies the other state's detail into this one in place; this state's background,
				// camera and media are left as they are.
				_detail.op_MemberSelection().SetInline(that._detail.Get());

				return true;
			}

			private void OnMediaAdded(Zaldaren.Replay.Model.Media.IMedia value)
			{
				// Media whose Guid is already held are skipped, so repeated calls add no duplicate
				// wrapper and no second event subscription.
				Guid mediaGuid = value.Guid;
				if (Zaldaren.Replay.Model.Collections.IdentifiableListExtensions.ContainsKey(_media, mediaGuid))
					return;

				Media media = new Media(value);
				media.SummaryDataAvailable += OnMediaSummaryDataAvailable;
				_media.Add(media);
			}

			private void AddMedia(Zaldaren.Replay.Model.Project.IProject project)
			{
				foreach (Zaldaren.Replay.Model.Media.IMedia media in project.Media)
					OnMediaAdded(media);
			}

			private void PrepareDeviceResources(Device device)
			{
				// A null device maps to IntPtr.Zero, so switching from a real device to null also
				// updates the background.
				IntPtr deviceId = device != null ? device.Id : IntPtr.Zero;

				if (_deviceId != deviceId)
				{
					_deviceId = deviceId;
					_background.UpdateDevice(device);
				}
			}

			private void OnMediaSummaryDataAvailable(object sender, EventArgs e)
			{
				Invalidate();
			}

			protected override void Dispose(bool disposing)
			{
				// Same nested-finally pattern: media first, then the base class, camera,
				// background, and lastly the detail handle.
				if (disposing)
				{
					try
					{
						ReleaseMedia();
					}
					finally
					{
						try
						{
							base.Dispose(true);
						}
						finally
						{
							try
							{
								((IDisposable)_camera).Dispose();
							}
							finally
							{
								try
								{
									((IDisposable)_background).Dispose();
								}
								finally
								{
									_detail.Dispose();
								}
							}
						}
					}
				}
				else
				{
					base.Dispose(false);
				}
			}

			static State()
			{
				// Wrapping Empty in EmptyReference takes one reference on it as soon as it is
				// created.
				Empty = new State();
				EmptyReference = new StateHandle(Empty);
			}
		}
	}
}
