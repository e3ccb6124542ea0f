/*
 * Holds a slide's notes transcript in two text forms, Flash and HTML5, with optional notes SWF and
 * PNG paths and an optional path reference. The constructor sets UsePngNotesHtml5 once, from the
 * text and PNG arguments. PathLib and PathIndex read and write through a bwPathRef that the first
 * set of either one creates. The ShouldSerialize methods leave both out until that reference
 * exists. XML writes FlashText as the element content, while the HTML5 text reaches JSON only
 * through Content.
 */
using Zaldaren.Bridgewater.Player.Vector;
using System;
using System.Xml.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Zaldaren.Bridgewater.Frame
{
    public sealed class bwSlideTranscript : bwInfiniteLifetimeMarshalByRefObject
    {
        public const string XML_NODE_NAME = "slidetranscript";

        /// <summary>
        /// Set only by the constructor or the setter, and never recomputed when the texts or PNG
        /// path change later. It is also XML-ignored, so deserialized objects have it false.
        /// </summary>
        private bool m_usePngNotesHtml5;
        private bool m_bSlideBank;
        private string m_strSlideId = "";
        private eLinkType m_eType;
        private string m_strFlashText = "";
        private string m_strHtml5Text = "";
        private string m_strNoteSwf = "";
        private string m_strNotesPng = "";
        /// <summary>
        /// Null means no path reference. The PathLib and PathIndex getters then return null and 0.
        /// </summary>
        private bwPathRef m_pathRef;

        public bwSlideTranscript()
        {
        }

        public bwSlideTranscript(string strSlideId, string swfFilePath, string pngFilePath, string strFlashText, string strHtlm5Text, bool bSlideBank = false, eLinkType eType = eLinkType.Slide, bwPathRef pathRef = null)
        {
            m_strSlideId = strSlideId;
            m_bSlideBank = bSlideBank;
            m_strNoteSwf = swfFilePath;
            m_strNotesPng = pngFilePath;
            // True only when there is no HTML5 text but there is a PNG path. For example, an empty
            // HTML5 text with PNG path "a.png" gives true. Any HTML5 text, or no PNG path, gives
            // false.
            m_usePngNotesHtml5 = (string.IsNullOrEmpty(strHtlm5Text) && !string.IsNullOrEmpty(pngFilePath));
            m_strFlashText = strFlashText;
            m_strHtml5Text = strHtlm5Text;
            m_eType = eType;
            m_pathRef = pathRef;
        }

        [XmlAttribute("slideid")]
        public string SlideId
        {
            set { m_strSlideId = value; }
            get { return m_strSlideId; }
        }

        [XmlAttribute("slidebank")]
        public bool SlideBank
        {
            set { m_bSlideBank = value; }
            get { return m_bSlideBank; }
        }

        /// <summary>
        /// Read-only alias of Text. It has no JsonIgnore, so it is how the HTML5 text reaches JSON,
        /// while XmlIgnore keeps it out of XML.
        /// </summary>
        [XmlIgnore]
        public string Content => Text;

        [XmlAttribute("type")]
        [JsonIgnore]
        public eLinkType Type
        {
            set { m_eType = value; }
            get { return m_eType; }
        }

        /// <summary>
        /// Written only to XML.
        /// </summary>
        [XmlAttribute("noteswf")]
        [JsonIgnore]
        public string NoteSwf
        {
            set { m_strNoteSwf = value; }
            get { return m_strNoteSwf; }
        }

        [XmlAttribute("notespng")]
        public string NotesPng
        {
            set { m_strNotesPng = value; }
            get { return m_strNotesPng; }
        }

        [XmlAttribute("usepngnoteshtml5")]
        [XmlIgnore]
        public bool UsePngNotesHtml5
        {
            set { m_usePngNotesHtml5 = value; }
            get { return m_usePngNotesHtml5; }
        }

        [XmlAttribute("pathlib")]
        public string PathLib {
            set {
                // Setting either PathLib or PathIndex creates the reference, so reading either
                // attribute back from XML makes both serialize afterwards.
                if (m_pathRef == null) {
                    m_pathRef = new bwPathRef();
                }
                m_pathRef.PathLibId = value;
            }
            get {
                return m_pathRef?.PathLibId;
            }
        }

        [XmlAttribute("pathindex")]
        public int PathIndex
        {
            set
            {
                if (m_pathRef == null) {
                    m_pathRef = new bwPathRef();
                }
                m_pathRef.Index = value;
            }
            get
            {
                // Returns 0 when no reference exists, so an unset index and an index of 0 read the
                // same and only ShouldSerializePathIndex tells them apart.
                return m_pathRef?.Index ?? 0;
            }
        }

        /// <summary>
        /// XmlSerializer and Newtonsoft.Json both call ShouldSerialize methods by this naming
        /// pattern, so the pathlib attribute is written only after a path reference exists.
        /// </summary>
        public bool ShouldSerializePathLib()
        {
            return m_pathRef != null;
        }

        /// <summary>
        /// Same rule for pathindex, which keeps a default 0 from being written for transcripts
        /// without a path.
        /// </summary>
        public bool ShouldSerializePathIndex()
        {
            return m_pathRef != null;
        }

        /// <summary>
        /// XmlIgnore overrides the XmlText mark, so the HTML5 text never goes to XML and FlashText
        /// is the only element content.
        /// </summary>
        [XmlText]
        [XmlIgnore]
        [JsonIgnore]
        public string Text
        {
            set { m_strHtml5Text = value; }
            get { return m_strHtml5Text; }
        }

        /// <summary>
        /// Not JSON-ignored, so JSON writes it under FlashText next to Content.
        /// </summary>
        [XmlText]
        [JsonIgnore]
        public string FlashText
        {
            set { m_strFlashText = value; }
            get { return m_strFlashText; }
        }
    }
}
