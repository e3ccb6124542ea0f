namespace Zaldaren.Video.Encoder.FFProbe.Xml
{
    using System;
    using System.Xml.Schema;
    using System.Xml.Serialization;

    /// <summary>
    /// One stream of ffprobe's output (schema type streamType): the codec, the video attributes
    /// and the audio attributes the stream infos read. An optional number comes with a
    /// ...Specified flag that is false when ffprobe left the attribute out.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = "http://www.ffmpeg.org/schema/ffprobe")]
    public class streamType
    {
        [XmlArray(Form = XmlSchemaForm.Unqualified)]
        [XmlArrayItem("side_data", Form = XmlSchemaForm.Unqualified, IsNullable = false)]
        public packetSideDataType[] side_data_list { get; set; }

        [XmlAttribute]
        public string codec_name { get; set; }

        [XmlAttribute]
        public string profile { get; set; }

        [XmlAttribute]
        public string codec_type { get; set; }

        [XmlAttribute]
        public int width { get; set; }

        [XmlIgnore]
        public bool widthSpecified { get; set; }

        [XmlAttribute]
        public int height { get; set; }

        [XmlIgnore]
        public bool heightSpecified { get; set; }

        [XmlAttribute]
        public string sample_aspect_ratio { get; set; }

        [XmlAttribute]
        public string pix_fmt { get; set; }

        [XmlAttribute]
        public string color_space { get; set; }

        [XmlAttribute]
        public string color_transfer { get; set; }

        [XmlAttribute]
        public string color_primaries { get; set; }

        [XmlAttribute]
        public string field_order { get; set; }

        [XmlAttribute]
        public int sample_rate { get; set; }

        [XmlIgnore]
        public bool sample_rateSpecified { get; set; }

        [XmlAttribute]
        public int channels { get; set; }

        [XmlIgnore]
        public bool channelsSpecified { get; set; }

        [XmlAttribute]
        public string r_frame_rate { get; set; }

        [XmlAttribute]
        public string avg_frame_rate { get; set; }

        [XmlAttribute]
        public int bit_rate { get; set; }

        [XmlIgnore]
        public bool bit_rateSpecified { get; set; }
    }
}
