/*
 * Describes, as serializable data, a request to save resume data for a slide referenced through a
 * bwValueRef, which alone decides equality and hashing.
 */
using System;
using Zaldaren.Bridgewater.Player.Objects;
using Newtonsoft.Json;

namespace Zaldaren.Bridgewater.Player.Actions.Resume
{
    /// <summary>
    /// Action: Save resume data
    /// </summary>
    public sealed class bwActSaveResumeData
        : bwAction
    {
        
        public bwActSaveResumeData() { }
        /// <summary>
        /// Tags the slide reference with the given value type, eValueType.str by default.
        /// </summary>
        public bwActSaveResumeData(string strSlideRef, eValueType vtType = eValueType.str)
        {
            m_oSlideRef = new bwValueRef(vtType, strSlideRef);
        }


        public const string XML_NODE_NAME = "save_resume_data";

        /// <summary>
        /// The positional JsonProperty argument sets the property name, so JSON also uses
        /// "slideref", matching the XML element name.
        /// </summary>
        [System.Xml.Serialization.XmlElement("slideref")]
        [JsonPropertyAttribute("slideref")]
        public bwValueRef SlideRef
        {
            get { return m_oSlideRef; }
            set { m_oSlideRef = value; }
        }
        private bwValueRef m_oSlideRef = null;

        public override bool Equals(object obj)
        {
            var act = obj as bwActSaveResumeData;
            if (act == null)
                return false;
            return this.SlideRef == act.SlideRef;
        }
        public override int GetHashCode()
        {
            return this.SlideRef.GetHashCode();
        }

    }
}
