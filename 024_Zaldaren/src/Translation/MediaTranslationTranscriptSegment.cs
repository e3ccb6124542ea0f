using System;
using MessagePack;
using Newtonsoft.Json;
using System.Xml.Linq;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Translation;

/// <summary>
/// One segment of a media transcript: its text and the id that ties it to the same segment in the
/// other languages. Keys are property names.
/// </summary>
[Serializable]
[MessagePackObject(true)]
public sealed class MediaTranslationTranscriptSegment
{
    [JsonProperty("pathId")]
    public string PathId { get; set; }

    [JsonProperty("text")]
    public string Text { get; set; }

    /// <summary>Where the segment starts in the media, in seconds.</summary>
    [JsonProperty("startSeconds")]
    public double StartSeconds { get; set; }

    /// <summary>Where the segment ends in the media, in seconds.</summary>
    [JsonProperty("endSeconds")]
    public double EndSeconds { get; set; }

    public XElement CreateXElement(IXWriter writer, XName? name = null)
    {
        var element = new XElement(name ?? "segment",
            new XAttribute("start", StartSeconds),
            new XAttribute("end", EndSeconds));
        if (PathId != null)
            element.Add(new XAttribute("pathId", PathId));
        if (Text != null)
            element.Add(new XAttribute("text", Text));
        return element;
    }
}
