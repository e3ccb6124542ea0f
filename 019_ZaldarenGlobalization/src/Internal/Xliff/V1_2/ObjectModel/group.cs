#pragma warning disable 1591

namespace Zaldaren.Globalization.Internal.Xliff.V1_2.ObjectModel
{
    using System.Xml.Serialization;


    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="urn:oasis:names:tc:xliff:document:1.2")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="urn:oasis:names:tc:xliff:document:1.2", IsNullable=false)]
    public class group {
        
        private contextgroup[] contextgroupField;
        
        private countgroup[] countgroupField;
        
        private note[] noteField;
        
        private System.Xml.XmlElement[] anyField;
        
        private object[] itemsField;
        
        private string idField;
        
        private string datatypeField;
        
        private string spaceField;
        
        private string restypeField;
        
        private string resnameField;
        
        private string extradataField;
        
        private string extypeField;
        
        private string helpidField;
        
        private string menuField;
        
        private string menuoptionField;
        
        private string menunameField;
        
        private string coordField;
        
        private string fontField;
        
        private string cssstyleField;
        
        private string styleField;
        
        private string exstyleField;
        
        private AttrType_YesNo translateField;
        
        private string reformatField;
        
        private string sizeunitField;
        
        private string maxwidthField;
        
        private string minwidthField;
        
        private string maxheightField;
        
        private string minheightField;
        
        private string maxbytesField;
        
        private string minbytesField;
        
        private string charclassField;
        
        private AttrType_YesNo mergedtransField;

        private System.Xml.XmlAttribute[] anyAttrField;
        
        public group() {
            this.translateField = AttrType_YesNo.yes;
            this.reformatField = "yes";
            this.sizeunitField = "pixel";
            this.mergedtransField = AttrType_YesNo.no;
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("context-group")]
        public contextgroup[] contextgroup {
            get {
                return this.contextgroupField;
            }
            set {
                this.contextgroupField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("count-group")]
        public countgroup[] countgroup {
            get {
                return this.countgroupField;
            }
            set {
                this.countgroupField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("note")]
        public note[] note {
            get {
                return this.noteField;
            }
            set {
                this.noteField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAnyElementAttribute()]
        public System.Xml.XmlElement[] Any {
            get {
                return this.anyField;
            }
            set {
                this.anyField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("bin-unit", typeof(binunit))]
        [System.Xml.Serialization.XmlElementAttribute("group", typeof(group))]
        [System.Xml.Serialization.XmlElementAttribute("trans-unit", typeof(transunit))]
        public object[] Items {
            get {
                return this.itemsField;
            }
            set {
                this.itemsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string datatype {
            get {
                return this.datatypeField;
            }
            set {
                this.datatypeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://www.w3.org/XML/1998/namespace")]
        public string space {
            get {
                return this.spaceField;
            }
            set {
                this.spaceField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string restype {
            get {
                return this.restypeField;
            }
            set {
                this.restypeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string resname {
            get {
                return this.resnameField;
            }
            set {
                this.resnameField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string extradata {
            get {
                return this.extradataField;
            }
            set {
                this.extradataField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string extype {
            get {
                return this.extypeField;
            }
            set {
                this.extypeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute("help-id", DataType="NMTOKEN")]
        public string helpid {
            get {
                return this.helpidField;
            }
            set {
                this.helpidField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string menu {
            get {
                return this.menuField;
            }
            set {
                this.menuField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute("menu-option")]
        public string menuoption {
            get {
                return this.menuoptionField;
            }
            set {
                this.menuoptionField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute("menu-name")]
        public string menuname {
            get {
                return this.menunameField;
            }
            set {
                this.menunameField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string coord {
            get {
                return this.coordField;
            }
            set {
                this.coordField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string font {
            get {
                return this.fontField;
            }
            set {
                this.fontField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute("css-style")]
        public string cssstyle {
            get {
                return this.cssstyleField;
            }
            set {
                this.cssstyleField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="NMTOKEN")]
        public string style {
            get {
                return this.styleField;
            }
            set {
                this.styleField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="NMTOKEN")]
        public string exstyle {
            get {
                return this.exstyleField;
            }
            set {
                this.exstyleField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(AttrType_YesNo.yes)]
        public AttrType_YesNo translate {
            get {
                return this.translateField;
            }
            set {
                this.translateField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("yes")]
        public string reformat {
            get {
                return this.reformatField;
            }
            set {
                this.reformatField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute("size-unit")]
        [System.ComponentModel.DefaultValueAttribute("pixel")]
        public string sizeunit {
            get {
                return this.sizeunitField;
            }
            set {
                this.sizeunitField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="NMTOKEN")]
        public string maxwidth {
            get {
                return this.maxwidthField;
            }
            set {
                this.maxwidthField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="NMTOKEN")]
        public string minwidth {
            get {
                return this.minwidthField;
            }
            set {
                this.minwidthField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="NMTOKEN")]
        public string maxheight {
            get {
                return this.maxheightField;
            }
            set {
                this.maxheightField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="NMTOKEN")]
        public string minheight {
            get {
                return this.minheightField;
            }
            set {
                this.minheightField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="NMTOKEN")]
        public string maxbytes {
            get {
                return this.maxbytesField;
            }
            set {
                this.maxbytesField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="NMTOKEN")]
        public string minbytes {
            get {
                return this.minbytesField;
            }
            set {
                this.minbytesField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string charclass {
            get {
                return this.charclassField;
            }
            set {
                this.charclassField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute("merged-trans")]
        [System.ComponentModel.DefaultValueAttribute(AttrType_YesNo.no)]
        public AttrType_YesNo mergedtrans {
            get {
                return this.mergedtransField;
            }
            set {
                this.mergedtransField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAnyAttributeAttribute()]
        public System.Xml.XmlAttribute[] AnyAttr {
            get {
                return this.anyAttrField;
            }
            set {
                this.anyAttrField = value;
            }
        }
    }
}
