/*
 * Settings and track list for background audio, serialized to XML and JSON; the volume and
 * playback values are plain properties with no ranges enforced here.
 */
using System.Collections.Generic;
using Zaldaren.Bridgewater.Serialization.Json;
using Newtonsoft.Json;

namespace Zaldaren.Bridgewater.Player.Objects
{
	public sealed class bwBackgroundPlaylist : bwInfiniteLifetimeMarshalByRefObject
	{
        public const string XML_NODE_NAME = "backgroundPlaylist";

		public float Volume { get; set; }
		public bool AutoPlay { get; set; }
		public bool AutoAdjustVolume { get; set; }
		public float FadedVolume { get; set; }
		public bool AutoRestart { get; set; }
		public bool FadeInOut { get; set; }
		public bool PauseForVideo { get; set; }
		public string Id { get; set; }

		[System.Xml.Serialization.XmlArray("tracks")]
		[System.Xml.Serialization.XmlArrayItem(typeof(string), ElementName = "track")]
		public List<string> Tracks { get; set; }

		/// <summary>
		/// Tracks starts null and is created on the first add, so a playlist that never gets a
		/// track keeps a null list.
		/// </summary>
		public void AddTrack(string track)
		{
			if (Tracks == null)
			{
				Tracks = new List<string>();
			}

			Tracks.Add(track);
		}
	}
}
