/*
 * Describes a hyperlink: its id, fill, clickable hot areas and per-state styling. The hover,
 * active and visited states are left out of XML, and Start and Length are left out of both XML and
 * JSON, so they exist only in memory.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using Zaldaren.Bridgewater.Common.Drawing;
using Newtonsoft.Json;

namespace Zaldaren.Bridgewater.Player.Objects.Data
{
  public sealed class bwLink : bwInfiniteLifetimeMarshalByRefObject
  {
    /// <summary>
    /// Define the name of the xml node.
    /// </summary>
    public const string XML_NODE_NAME = "link";

    [XmlAttribute("id")]
    public string Id { get; set; } = string.Empty;

    public bwLink()
    {
      // Starting with an empty list lets callers add hot areas without a null check. The id
      // constructor chains here to get the same list.
      HotAreas = new List<bwRectData>();
    }

    public bwLink(string id) : this()
    {
      Id = id;
    }

    [XmlElement("fill")]
    public bwFill Fill { get; set; }

    [XmlIgnore]
    public bwLinkState HoverState { get; set; }

    [XmlIgnore]
    public bwLinkState ActiveState { get; set; }

    [XmlIgnore]
    public bwLinkState VisitedState { get; set; }

    [XmlArray("hotareas")]
    [XmlArrayItem(typeof(bwRectData), ElementName = "hotarea")]
    [JsonProperty(PropertyName = "hotareas")]
    public List<bwRectData> HotAreas { get; set; }

    [XmlIgnore]
    [JsonIgnore]
    public int Start { get; set; }

    [XmlIgnore]
    [JsonIgnore]
    public int Length { get; set; }
  }
}
