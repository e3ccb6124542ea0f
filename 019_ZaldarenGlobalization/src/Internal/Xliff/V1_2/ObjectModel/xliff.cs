#pragma warning disable 1591

// The XLIFF 1.2 document classes that the exporter and importer use (xliff, file, trans-unit,
// source, target and their inline and grouping elements), written from their callers in the form of
// g, group and mrk beside them: read and written with XmlSerializer.
namespace Zaldaren.Globalization.Internal.Xliff.V1_2.ObjectModel {

    /// <remarks/>
    [System.Serializable()]
    [System.ComponentModel.DesignerCategory("code")]
    [System.Xml.Serialization.XmlType(AnonymousType=true, Namespace="urn:oasis:names:tc:xliff:document:1.2")]
    [System.Xml.Serialization.XmlRoot(Namespace="urn:oasis:names:tc:xliff:document:1.2", IsNullable=false)]
    public partial class xliff {

        /// <remarks/>
        [System.Xml.Serialization.XmlElement("file")]
        public @file[] file { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttribute()]
        public AttrType_Version version { get; set; }
    }

    /// <remarks/>
    [System.Serializable()]
    [System.ComponentModel.DesignerCategory("code")]
    [System.Xml.Serialization.XmlType(AnonymousType=true, Namespace="urn:oasis:names:tc:xliff:document:1.2")]
    [System.Xml.Serialization.XmlRoot(Namespace="urn:oasis:names:tc:xliff:document:1.2", IsNullable=false)]
    public partial class @file {

        /// <remarks/>
        [System.Xml.Serialization.XmlArray("body")]
        [System.Xml.Serialization.XmlArrayItem("bin-unit", typeof(binunit), IsNullable=false)]
        [System.Xml.Serialization.XmlArrayItem("group", typeof(group), IsNullable=false)]
        [System.Xml.Serialization.XmlArrayItem("trans-unit", typeof(transunit), IsNullable=false)]
        public object[] body { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttribute()]
        public string original { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttribute("source-language")]
        public string sourcelanguage { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttribute()]
        public string datatype { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttribute("target-language")]
        public string targetlanguage { get; set; }
    }

    /// <remarks/>
    [System.Serializable()]
    [System.ComponentModel.DesignerCategory("code")]
    [System.Xml.Serialization.XmlType("trans-unit", AnonymousType=true, Namespace="urn:oasis:names:tc:xliff:document:1.2")]
    [System.Xml.Serialization.XmlRoot("trans-unit", Namespace="urn:oasis:names:tc:xliff:document:1.2", IsNullable=false)]
    public partial class transunit {

        /// <remarks/>
        public source source { get; set; }

        /// <remarks/>
        public target target { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlElement("note")]
        public note[] note { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttribute()]
        public string id { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttribute()]
        public string datatype { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttribute(Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://www.w3.org/XML/1998/namespace")]
        public string space { get; set; }

        /// <summary>True when the unit has a target with any content.</summary>
        [System.Xml.Serialization.XmlIgnore()]
        public bool HasTargetItems => target?.Items != null && target.Items.Length > 0;
    }

    /// <remarks/>
    [System.Serializable()]
    [System.ComponentModel.DesignerCategory("code")]
    [System.Xml.Serialization.XmlType(AnonymousType=true, Namespace="urn:oasis:names:tc:xliff:document:1.2")]
    public partial class source {

        /// <remarks/>
        [System.Xml.Serialization.XmlElement("bpt", typeof(bpt))]
        [System.Xml.Serialization.XmlElement("bx", typeof(bx))]
        [System.Xml.Serialization.XmlElement("ept", typeof(ept))]
        [System.Xml.Serialization.XmlElement("ex", typeof(ex))]
        [System.Xml.Serialization.XmlElement("g", typeof(g))]
        [System.Xml.Serialization.XmlElement("it", typeof(it))]
        [System.Xml.Serialization.XmlElement("mrk", typeof(mrk))]
        [System.Xml.Serialization.XmlElement("ph", typeof(ph))]
        [System.Xml.Serialization.XmlElement("x", typeof(x))]
        [System.Xml.Serialization.XmlText(typeof(string))]
        public object[] Items { get; set; }
    }

    /// <remarks/>
    [System.Serializable()]
    [System.ComponentModel.DesignerCategory("code")]
    [System.Xml.Serialization.XmlType(AnonymousType=true, Namespace="urn:oasis:names:tc:xliff:document:1.2")]
    public partial class target {

        /// <remarks/>
        [System.Xml.Serialization.XmlElement("bpt", typeof(bpt))]
        [System.Xml.Serialization.XmlElement("bx", typeof(bx))]
        [System.Xml.Serialization.XmlElement("ept", typeof(ept))]
        [System.Xml.Serialization.XmlElement("ex", typeof(ex))]
        [System.Xml.Serialization.XmlElement("g", typeof(g))]
        [System.Xml.Serialization.XmlElement("it", typeof(it))]
        [System.Xml.Serialization.XmlElement("mrk", typeof(mrk))]
        [System.Xml.Serialization.XmlElement("ph", typeof(ph))]
        [System.Xml.Serialization.XmlElement("x", typeof(x))]
        [System.Xml.Serialization.XmlText(typeof(string))]
        public object[] Items { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttribute()]
        public string state { get; set; }
    }

    /// <remarks/>
    [System.Serializable()]
    [System.ComponentModel.DesignerCategory("code")]
    [System.Xml.Serialization.XmlType(AnonymousType=true, Namespace="urn:oasis:names:tc:xliff:document:1.2")]
    public partial class note {

        /// <remarks/>
        [System.Xml.Serialization.XmlText()]
        public string Value { get; set; }
    }

    /// <summary>A native code's begin (bpt), end (ept), isolated (it) or placeholder (ph): its text is the code.</summary>
    [System.Serializable()]
    [System.ComponentModel.DesignerCategory("code")]
    [System.Xml.Serialization.XmlType(Namespace="urn:oasis:names:tc:xliff:document:1.2")]
    public abstract class NativeCode {

        /// <remarks/>
        [System.Xml.Serialization.XmlText()]
        public string[] Text { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttribute()]
        public string id { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttribute()]
        public string ctype { get; set; }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlType(AnonymousType=true, Namespace="urn:oasis:names:tc:xliff:document:1.2")]
    public partial class bpt : NativeCode { }

    /// <remarks/>
    [System.Xml.Serialization.XmlType(AnonymousType=true, Namespace="urn:oasis:names:tc:xliff:document:1.2")]
    public partial class ept : NativeCode { }

    /// <remarks/>
    [System.Xml.Serialization.XmlType(AnonymousType=true, Namespace="urn:oasis:names:tc:xliff:document:1.2")]
    public partial class ph : NativeCode { }

    /// <remarks/>
    [System.Xml.Serialization.XmlType(AnonymousType=true, Namespace="urn:oasis:names:tc:xliff:document:1.2")]
    public partial class it : NativeCode {

        /// <remarks/>
        [System.Xml.Serialization.XmlAttribute()]
        public AttrType_Position pos { get; set; }
    }

    /// <summary>An empty inline code: a placeholder (x), a begin (bx) or an end (ex).</summary>
    [System.Serializable()]
    [System.ComponentModel.DesignerCategory("code")]
    [System.Xml.Serialization.XmlType(Namespace="urn:oasis:names:tc:xliff:document:1.2")]
    public abstract class EmptyCode {

        /// <remarks/>
        [System.Xml.Serialization.XmlAttribute()]
        public string id { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttribute()]
        public string ctype { get; set; }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlType(AnonymousType=true, Namespace="urn:oasis:names:tc:xliff:document:1.2")]
    public partial class x : EmptyCode { }

    /// <remarks/>
    [System.Xml.Serialization.XmlType(AnonymousType=true, Namespace="urn:oasis:names:tc:xliff:document:1.2")]
    public partial class bx : EmptyCode { }

    /// <remarks/>
    [System.Xml.Serialization.XmlType(AnonymousType=true, Namespace="urn:oasis:names:tc:xliff:document:1.2")]
    public partial class ex : EmptyCode { }

    /// <remarks/>
    [System.Serializable()]
    [System.ComponentModel.DesignerCategory("code")]
    [System.Xml.Serialization.XmlType("bin-unit", AnonymousType=true, Namespace="urn:oasis:names:tc:xliff:document:1.2")]
    public partial class binunit {

        /// <remarks/>
        [System.Xml.Serialization.XmlAttribute()]
        public string id { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttribute("mime-type")]
        public string mimetype { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlAnyElement()]
        public System.Xml.XmlElement[] Any { get; set; }
    }

    /// <remarks/>
    [System.Serializable()]
    [System.ComponentModel.DesignerCategory("code")]
    [System.Xml.Serialization.XmlType("context-group", AnonymousType=true, Namespace="urn:oasis:names:tc:xliff:document:1.2")]
    public partial class contextgroup {

        /// <remarks/>
        [System.Xml.Serialization.XmlAttribute()]
        public string name { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlAnyElement()]
        public System.Xml.XmlElement[] Any { get; set; }
    }

    /// <remarks/>
    [System.Serializable()]
    [System.ComponentModel.DesignerCategory("code")]
    [System.Xml.Serialization.XmlType("count-group", AnonymousType=true, Namespace="urn:oasis:names:tc:xliff:document:1.2")]
    public partial class countgroup {

        /// <remarks/>
        [System.Xml.Serialization.XmlAttribute()]
        public string name { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlAnyElement()]
        public System.Xml.XmlElement[] Any { get; set; }
    }
}

#pragma warning restore 1591
