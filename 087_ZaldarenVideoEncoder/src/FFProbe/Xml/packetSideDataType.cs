namespace Zaldaren.Video.Encoder.FFProbe.Xml
{
    using System;
    using System.Xml.Serialization;

    /// <summary>
    /// One side data entry of a stream (schema type packetSideDataType); a "Display Matrix"
    /// entry carries the display rotation in degrees.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = "http://www.ffmpeg.org/schema/ffprobe")]
    public class packetSideDataType
    {
        [XmlAttribute]
        public string side_data_type { get; set; }

        [XmlAttribute]
        public int rotation { get; set; }

        [XmlIgnore]
        public bool rotationSpecified { get; set; }
    }
}
