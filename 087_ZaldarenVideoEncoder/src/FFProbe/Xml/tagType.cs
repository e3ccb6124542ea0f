namespace Zaldaren.Video.Encoder.FFProbe.Xml
{
    using System;
    using System.Xml.Serialization;

    /// <summary>
    /// One metadata entry (schema type tagType) of a stream, format or chapter.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = "http://www.ffmpeg.org/schema/ffprobe")]
    public class tagType
    {
        [XmlAttribute]
        public string key { get; set; }

        [XmlAttribute]
        public string value { get; set; }
    }
}
