namespace Zaldaren.Video.Encoder.FFProbe.Xml
{
    using System;
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Xml.Serialization;

    [Serializable]
    [GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [DebuggerStepThrough()]
    [DesignerCategoryAttribute("code")]
    [XmlTypeAttribute(Namespace = "http://www.ffmpeg.org/schema/ffprobe")]
    public class errorType
    {
        private int codeField;

        private string stringField;

        [XmlAttributeAttribute()]
        public int code
        {
            get
            {
                return this.codeField;
            }
            set
            {
                this.codeField = value;
            }
        }

        [XmlAttributeAttribute()]
        public string @string
        {
            get
            {
                return this.stringField;
            }
            set
            {
                this.stringField = value;
            }
        }
    }
}
