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
    public class chapterType
    {
        private tagType[] tagField;

        private int idField;

        private string time_baseField;

        private int startField;

        private float start_timeField;

        private bool start_timeFieldSpecified;

        private int endField;

        private float end_timeField;

        [XmlElementAttribute("tag", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public tagType[] tag
        {
            get
            {
                return this.tagField;
            }
            set
            {
                this.tagField = value;
            }
        }

        [XmlAttributeAttribute()]
        public int id
        {
            get
            {
                return this.idField;
            }
            set
            {
                this.idField = value;
            }
        }

        [XmlAttributeAttribute()]
        public string time_base
        {
            get
            {
                return this.time_baseField;
            }
            set
            {
                this.time_baseField = value;
            }
        }

        [XmlAttributeAttribute()]
        public int start
        {
            get
            {
                return this.startField;
            }
            set
            {
                this.startField = value;
            }
        }

        [XmlAttributeAttribute()]
        public float start_time
        {
            get
            {
                return this.start_timeField;
            }
            set
            {
                this.start_timeField = value;
            }
        }

        [XmlIgnoreAttribute()]
        public bool start_timeSpecified
        {
            get
            {
                return this.start_timeFieldSpecified;
            }
            set
            {
                this.start_timeFieldSpecified = value;
            }
        }

        [XmlAttributeAttribute()]
        public int end
        {
            get
            {
                return this.endField;
            }
            set
            {
                this.endField = value;
            }
        }

        [XmlAttributeAttribute()]
        public float end_time
        {
            get
            {
                return this.end_timeField;
            }
            set
            {
                this.end_timeField = value;
            }
        }
    }
}
