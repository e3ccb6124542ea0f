namespace Zaldaren.Video.Encoder.FFProbe.Xml
{
    using System;
    using System.Xml.Schema;
    using System.Xml.Serialization;

    /// <summary>
    /// The root of ffprobe's XML output (schema type ffprobeType), with the streams and format
    /// sections the media info reads, or the error when ffprobe could not read the file.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = "http://www.ffmpeg.org/schema/ffprobe")]
    [XmlRoot("ffprobe", Namespace = "http://www.ffmpeg.org/schema/ffprobe", IsNullable = false)]
    public class ffprobeType
    {
        [XmlArray(Form = XmlSchemaForm.Unqualified)]
        [XmlArrayItem("stream", Form = XmlSchemaForm.Unqualified, IsNullable = false)]
        public streamType[] streams { get; set; }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public formatType format { get; set; }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public errorType error { get; set; }
    }
}
