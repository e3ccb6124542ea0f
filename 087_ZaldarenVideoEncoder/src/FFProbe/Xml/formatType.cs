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
    public class formatType
    {
        private tagType[] tagField;

        private string filenameField;

        private int nb_streamsField;

        private int nb_programsField;

        private string format_nameField;

        private string format_long_nameField;

        private float start_timeField;

        private bool start_timeFieldSpecified;

        private float durationField;

        private bool durationFieldSpecified;

        private long sizeField;

        private bool sizeFieldSpecified;

        private long bit_rateField;

        private bool bit_rateFieldSpecified;

        private int probe_scoreField;

        private bool probe_scoreFieldSpecified;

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
        public string filename
        {
            get
            {
                return this.filenameField;
            }
            set
            {
                this.filenameField = value;
            }
        }

        [XmlAttributeAttribute()]
        public int nb_streams
        {
            get
            {
                return this.nb_streamsField;
            }
            set
            {
                this.nb_streamsField = value;
            }
        }

        [XmlAttributeAttribute()]
        public int nb_programs
        {
            get
            {
                return this.nb_programsField;
            }
            set
            {
                this.nb_programsField = value;
            }
        }

        [XmlAttributeAttribute()]
        public string format_name
        {
            get
            {
                return this.format_nameField;
            }
            set
            {
                this.format_nameField = value;
            }
        }

        [XmlAttributeAttribute()]
        public string format_long_name
        {
            get
            {
                return this.format_long_nameField;
            }
            set
            {
                this.format_long_nameField = value;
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
        public float duration
        {
            get
            {
                return this.durationField;
            }
            set
            {
                this.durationField = value;
            }
        }

        [XmlIgnoreAttribute()]
        public bool durationSpecified
        {
            get
            {
                return this.durationFieldSpecified;
            }
            set
            {
                this.durationFieldSpecified = value;
            }
        }

        [XmlAttributeAttribute()]
        public long size
        {
            get
            {
                return this.sizeField;
            }
            set
            {
                this.sizeField = value;
            }
        }

        [XmlIgnoreAttribute()]
        public bool sizeSpecified
        {
            get
            {
                return this.sizeFieldSpecified;
            }
            set
            {
                this.sizeFieldSpecified = value;
            }
        }

        [XmlAttributeAttribute()]
        public long bit_rate
        {
            get
            {
                return this.bit_rateField;
            }
            set
            {
                this.bit_rateField = value;
            }
        }

        [XmlIgnoreAttribute()]
        public bool bit_rateSpecified
        {
            get
            {
                return this.bit_rateFieldSpecified;
            }
            set
            {
                this.bit_rateFieldSpecified = value;
            }
        }

        [XmlAttributeAttribute()]
        public int probe_score
        {
            get
            {
                return this.probe_scoreField;
            }
            set
            {
                this.probe_scoreField = value;
            }
        }

        [XmlIgnoreAttribute()]
        public bool probe_scoreSpecified
        {
            get
            {
                return this.probe_scoreFieldSpecified;
            }
            set
            {
                this.probe_scoreFieldSpecified = value;
            }
        }
    }
}
