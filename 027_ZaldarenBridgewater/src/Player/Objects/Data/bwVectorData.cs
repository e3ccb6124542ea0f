using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Newtonsoft.Json;
using Zaldaren.Bridgewater.Player.Accessibility;
using Zaldaren.Bridgewater.Player.Objects.Data.Commands;

namespace Zaldaren.Bridgewater.Player.Objects.Data
{
    /// <summary>
    /// Vector drawing of a stage object: its drawing commands, written in their compact form,
    /// and the bounds they cover.
    /// </summary>
    public sealed class bwVectorData : bwInfiniteLifetimeMarshalByRefObject, bwIAccessibilityData
    {
        public const string XML_NODE_NAME = "vectordata";

        [XmlIgnore]
        [JsonIgnore]
        public List<VectorCommand> Commands { get; } = new List<VectorCommand>();

        /// <summary>
        /// The commands in their compact form, one after another.
        /// </summary>
        [XmlAttribute("path")]
        [JsonProperty(PropertyName = "path")]
        public string Path
        {
            get { return Commands.Count > 0 ? string.Concat(Commands.Select(command => command.ToString())) : path; }
            set { path = value; }
        }

        [XmlAttribute("text")]
        [JsonIgnore]
        public string Text { get; set; }

        [XmlAttribute("left")]
        [JsonProperty(PropertyName = "left")]
        public int Left { get; set; }

        [XmlAttribute("top")]
        [JsonProperty(PropertyName = "top")]
        public int Top { get; set; }

        [XmlAttribute("right")]
        [JsonProperty(PropertyName = "right")]
        public int Right { get; set; }

        [XmlAttribute("bottom")]
        [JsonProperty(PropertyName = "bottom")]
        public int Bottom { get; set; }

        /// <summary>
        /// The widest stroke drawn, which reaches out of the bounds by its width.
        /// </summary>
        [XmlAttribute("maxlinewidth")]
        [JsonProperty(PropertyName = "maxlinewidth")]
        public int MaxLineWidth { get; set; }

        [XmlAttribute("alttext")]
        [JsonIgnore]
        public string AltText { get; set; }

        [XmlAttribute("lmstext")]
        [JsonProperty(PropertyName = "lmstext", NullValueHandling = NullValueHandling.Ignore)]
        public string LMSText { get; set; }

        /// <summary>
        /// Widens the bounds to take in those of the text drawn on top.
        /// </summary>
        public void AdjustBounds(bwVectorData text)
        {
            Left = Math.Min(Left, text.Left);
            Top = Math.Min(Top, text.Top);
            Right = Math.Max(Right, text.Right);
            Bottom = Math.Max(Bottom, text.Bottom);
        }

        /// <summary>
        /// Makes the bounds those of the drawing rotated by the angle (degrees) around the point.
        /// </summary>
        public void AdjustRotation(float rotation, double xPos, double yPos)
        {
            if (rotation == 0)
            {
                return;
            }

            var radians = rotation * Math.PI / 180.0;
            var cos = Math.Cos(radians);
            var sin = Math.Sin(radians);
            var corners = new[] { (Left, Top), (Right, Top), (Right, Bottom), (Left, Bottom) }
                .Select(corner => (X: xPos + ((corner.Item1 - xPos) * cos) - ((corner.Item2 - yPos) * sin),
                                   Y: yPos + ((corner.Item1 - xPos) * sin) + ((corner.Item2 - yPos) * cos)))
                .ToList();

            Left = (int)Math.Floor(corners.Min(c => c.X));
            Top = (int)Math.Floor(corners.Min(c => c.Y));
            Right = (int)Math.Ceiling(corners.Max(c => c.X));
            Bottom = (int)Math.Ceiling(corners.Max(c => c.Y));
        }

        private string path;
    }
}
