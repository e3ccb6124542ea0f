#pragma warning disable 1591

namespace Zaldaren.Globalization.Internal.Xliff.V1_2.ObjectModel {
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="urn:oasis:names:tc:xliff:document:1.2")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="urn:oasis:names:tc:xliff:document:1.2", IsNullable=false)]
    public partial class g : ICollapsibleElement {
        
        private object[] itemsField;
        
        private string ctypeField;
        
        private AttrType_YesNo cloneField;
        
        private string idField;
        
        private string xidField;
        
        private string equivtextField;
        
        private System.Xml.XmlAttribute[] anyAttrField;
        
        public g() {
            this.cloneField = AttrType_YesNo.yes;
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("bpt", typeof(bpt))]
        [System.Xml.Serialization.XmlElementAttribute("bx", typeof(bx))]
        [System.Xml.Serialization.XmlElementAttribute("ept", typeof(ept))]
        [System.Xml.Serialization.XmlElementAttribute("ex", typeof(ex))]
        [System.Xml.Serialization.XmlElementAttribute("g", typeof(g))]
        [System.Xml.Serialization.XmlElementAttribute("it", typeof(it))]
        [System.Xml.Serialization.XmlElementAttribute("mrk", typeof(mrk))]
        [System.Xml.Serialization.XmlElementAttribute("ph", typeof(ph))]
        [System.Xml.Serialization.XmlElementAttribute("x", typeof(x))]
        [System.Xml.Serialization.XmlTextAttribute(typeof(string))]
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
        public string ctype {
            get {
                return this.ctypeField;
            }
            set {
                this.ctypeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(AttrType_YesNo.yes)]
        public AttrType_YesNo clone {
            get {
                return this.cloneField;
            }
            set {
                this.cloneField = value;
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
        public string xid {
            get {
                return this.xidField;
            }
            set {
                this.xidField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute("equiv-text")]
        public string equivtext {
            get {
                return this.equivtextField;
            }
            set {
                this.equivtextField = value;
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

#pragma warning restore 1591
