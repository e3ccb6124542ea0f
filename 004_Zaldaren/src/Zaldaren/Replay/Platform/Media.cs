/*
 * Represents a media item tied to a file asset by its id, exposing streams, duration, thumbnails
 * and waveforms through a MediaInfo built over an IMediaFile. Both objects sit in disposable
 * reference holders, and the File and Info accessors throw ObjectDisposedException once a holder
 * is empty. Serialization stores only the source id and the MediaInfo. After loading,
 * ResolveAssets must find the asset again, recreate the media file and attach it to the info
 * before file-based members work. Equality and hashing use the source id alone.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.Serialization;

using Zaldaren;
using Zaldaren.Model;
using Zaldaren.Runtime.Serialization;

using Zaldaren.Replay.Model.Assets;
using Zaldaren.Replay.Model.Media;

namespace Zaldaren.Replay.Platform
{
	[Serializable]
	class Media : Model.Project.NamedIdentifiable, IMedia, IFileAssetUser
	{
		/// <summary>
		/// Id of the file asset this media reads. Guid.Empty means unset, which ResolveAssets
		/// rejects.
		/// </summary>
		private Guid sourceId;

		private readonly MediaFileReference file = new MediaFileReference();
		private readonly MediaInfoHandle info = new MediaInfoHandle();

		#region IMedia Members

		public virtual IFileAsset Source
		{
			get
			{
				return File.Source;
			}
		}

		public virtual IList<VideoStreamInfo> VideoStreams
		{
			get
			{
				return Info.VideoStreams;
			}
		}

		public virtual IList<AudioStreamInfo> AudioStreams
		{
			get
			{
				return Info.AudioStreams;
			}
		}

		public virtual RationalTime Duration
		{
			get
			{
				return Info.Duration;
			}
		}

		public virtual bool IsStillFrame
		{
			get
			{
				return File.IsStillFrame;
			}
		}

		public virtual Model.Media.Summary.IThumbnailer GetThumbnailer(Int32 videoStreamIndex, RationalTimeRange range, Int32 sampleCount, Size size)
		{
			return new Thumbnailer(Info, videoStreamIndex, range, sampleCount, size);
		}

		public virtual Model.Media.Summary.IWaveformSummary GetWaveformSummary(Int32 audioStreamIndex, RationalTimeRange range, Int32 sampleCount)
		{
			return Info.GetWaveformSummary(audioStreamIndex, range, sampleCount);
		}

		public virtual event EventHandler SummaryDataAvailable
		{
			add
			{
				Info.SummaryDataAvailable += value;
			}

			remove
			{
				Info.SummaryDataAvailable -= value;
			}
		}

		public virtual bool SeekWorksCorrectly
		{
			get
			{
				return info.Get().SeekWorksCorrectly;
			}
		}

		#endregion

		public IMediaFile File
		{
			get
			{
				var r = file;
				// An empty holder is treated as a disposed object, not returned as null.
				if (r.Get() == null)
				{
					throw new ObjectDisposedException("this");
				}
				return r.Get();
			}
		}

		public MediaInfo Info
		{
			get
			{
				var r = info;
				if (r.Get() == null)
				{
					throw new ObjectDisposedException("this");
				}
				return r.Get();
			}
		}

		#region IFileAssetUser Members

		public virtual bool UsesAsset(IFileAsset asset)
		{
			var assetId = asset.Guid;
			return File.SourceId == assetId;
		}

		/// <summary>
		/// Requires sourceId and info to be present already, as after deserialization. Returns
		/// false without changing anything when the provider has no asset with that id.
		/// </summary>
		public virtual bool ResolveAssets(IFileAssetProvider assetProvider)
		{
			if (sourceId == Guid.Empty)
				throw new InvalidOperationException("sourceId must be set");

			if (info.Get() == null)
				throw new InvalidOperationException("info must be set");

			var source = assetProvider.FindAsset(sourceId);

			if (source == null)
				return false;

			// The new file must be handed to the existing info, since the info was restored
			// without one.
			file.Reset(Create(source));

			info.Get().SetFile(file.Get());

			return true;
		}

		#endregion

		#region Serialization

		/// <summary>
		/// The media file is not written; it is rebuilt from sourceId by ResolveAssets.
		/// </summary>
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);

			info.AddValue("sourceId", sourceId);
			info.AddValue("info", this.info.Get());
		}

		/// <summary>
		/// Called once per serialized entry. Returns true when this class or its base consumed the
		/// entry, and false for unknown names.
		/// </summary>
		public override Boolean SetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
		{
			MediaInfo loadedInfo = null;

			if (base.SetObjectData(entry, c, context))
				return true;

			if (Serialization.GetGuid(entry, c, "sourceId", ref sourceId))
				return true;

			if (Serialization.GetValue(entry, "info", out loadedInfo))
			{
				info.Reset(loadedInfo);
				return true;
			}

			return false;
		}

		#endregion

		#region Equality Members

		/// <summary>
		/// Two media objects are equal when they refer to the same source asset, regardless of
		/// loaded info.
		/// </summary>
		public virtual Boolean Equals(Media other)
		{
			return
				other != null &&
				sourceId.Equals(other.sourceId);
		}

		#endregion

		#region object Members

		public override Boolean Equals(object obj)
		{
			return
				Equals(obj as Media);
		}

		public override Int32 GetHashCode()
		{
			return
				sourceId.GetHashCode();
		}

		#endregion

		#region Implementation

		/// <summary>
		/// The file is created first because the MediaInfo is built over it.
		/// </summary>
		private void Initialize(IFileAsset source)
		{
			var sourceId = source.Guid;
			this.sourceId = sourceId;

			file.Reset(Create(source));
			var fileRef = file.Get();

			this.info.Reset(new MediaInfo(fileRef));
		}

		/// <summary>
		/// Tries the image reader first. Any source it does not return a file for goes to the
		/// FFmpeg-backed reader.
		/// </summary>
		private static IMediaFile Create(IFileAsset source)
		{
			var imageFile = ImageMediaFile.Create(source);

			return
				imageFile != null ?
				imageFile :
				new FFmpegMediaFile(source);
		}

		#endregion

		#region Disposable Members

		/// <summary>
		/// The nested finally blocks dispose info and then file even when the base or info disposal
		/// throws.
		/// </summary>
		protected override void Dispose(Boolean disposing)
		{
			if (disposing)
			{
				try
				{
					base.Dispose(disposing: true);
				}
				finally
				{
					try
					{
						info.Dispose();
					}
					finally
					{
						file.Dispose();
					}
				}
			}
			else
			{
				base.Dispose(disposing: false);
			}
		}

		#endregion
	}
}
