using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Newtonsoft.Json;
using Zaldaren.Bridgewater.Player.Windows;

namespace Zaldaren.Bridgewater.Player
{
    /// <summary>
    /// How the published content is shown: the frame (its movie and data file, or "SLIDEONLY" for
    /// the bare slide), the size it is shown at, and the frame's windows that slides open in.
    /// </summary>
    public sealed class bwDisplay : bwInfiniteLifetimeMarshalByRefObject
    {
        public const string XML_NODE_NAME = "display";

        public bwDisplay()
        {
        }

        public bwDisplay(string frameUrl, string frameDataUrl, int width, int height)
        {
            FrameUrl = frameUrl;
            FrameDataUrl = frameDataUrl;
            Width = width;
            Height = height;
        }

        [XmlAttribute("frame")]
        [JsonProperty(PropertyName = "frame")]
        public string FrameUrl { get; set; }

        [XmlAttribute("framedata")]
        [JsonProperty(PropertyName = "framedata")]
        public string FrameDataUrl { get; set; }

        [XmlAttribute("width")]
        [JsonProperty(PropertyName = "width")]
        public int Width { get; set; }

        [XmlAttribute("height")]
        [JsonProperty(PropertyName = "height")]
        public int Height { get; set; }

        [XmlArray("windows")]
        [XmlArrayItem(typeof(bwWindow), ElementName = bwWindow.XML_NODE_NAME)]
        [JsonProperty(PropertyName = "windows")]
        public List<bwWindow> Windows { get; set; } = new List<bwWindow>();

        public void AddWindow(bwWindow window)
        {
            Windows.Add(window);
        }

        /// <summary>The window with that id (compared ignoring case); null when there is none.</summary>
        public bwWindow FindWindow(string id)
        {
            return Windows.FirstOrDefault(window => string.Equals(window.Id, id, StringComparison.OrdinalIgnoreCase));
        }
    }
}
