/*
 * Holds a sequence of video entries, each pairing a video id with an asset URL. Entries can be
 * created only inside this assembly.
 */
using System.Collections.Generic;

namespace Zaldaren.Design.Publish.MP4
{
	public sealed class VideoManifest
	{
		public IEnumerable<VideoManifestEntry> Entries { get; }

		public VideoManifest(IEnumerable<VideoManifestEntry> entries)
		{
			Entries = entries;
		}
	}

	public sealed class VideoManifestEntry
	{
		public string AbsoluteVideoId { get; set; }
		public string VideoAssetUrl { get; set; }

		internal VideoManifestEntry() { }
	}
}
