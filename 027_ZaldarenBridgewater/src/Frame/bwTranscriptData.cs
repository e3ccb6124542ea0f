/*
 * Collects one transcript per slide and serialises them inside a "slidetranscripts" wrapper.
 * Adding a transcript builds the list on first use and passes only the HTML5 text through
 * Html5FontHelper; the nested-item interface exposes the same list together with its property
 * name.
 */
using System.Collections.Generic;
using Zaldaren.Bridgewater;
using Zaldaren.Bridgewater.Player;

using Newtonsoft.Json;
using System.Xml.Serialization;
using Zaldaren.Bridgewater.Serialization.Json;

namespace Zaldaren.Bridgewater.Frame
{
    public sealed class bwTranscriptData : bwInfiniteLifetimeMarshalByRefObject, INestedItemParent
    {
        public const string XML_NODE_NAME = "transcript_data";

        private List<bwSlideTranscript> m_lSlideTranscripts;


        public bwTranscriptData()
            : base()
        {
        }


        public void AddTranscript(string strSlideId, string swfFilePath, string pngFilePath, string strFlashText, string strHtml5Text, bool bSlideBank, eLinkType linkType, Zaldaren.Bridgewater.Player.Vector.bwPathRef pathRef)
        {
            // The list stays null until the first AddTranscript, so SlideTranscripts can be null
            // on a new object.
            if (m_lSlideTranscripts == null)
            {
                m_lSlideTranscripts = new List<bwSlideTranscript>();
            }

            // Flash text, paths and link data are stored as passed; only the HTML5 text is
            // rewritten by AnnotateHtml5FontNames before it is stored.
            bwSlideTranscript oSlideTranscript = new bwSlideTranscript(
                strSlideId,
                swfFilePath,
                pngFilePath,
                strFlashText,
                Html5FontHelper.AnnotateHtml5FontNames(strHtml5Text),
                bSlideBank,
                linkType,
                pathRef);

            m_lSlideTranscripts.Add(oSlideTranscript);
        }

        // slide transcripts
        [XmlArray("slidetranscripts")]
        [XmlArrayItem(typeof(bwSlideTranscript), ElementName = "slidetranscript")]
        [JsonSuppressKindField]
        public List<bwSlideTranscript> SlideTranscripts
        {
            get { return m_lSlideTranscripts; }
            set { m_lSlideTranscripts = value; }
        }

        [XmlIgnore]
        object INestedItemParent.NestedItem => SlideTranscripts;

        /// <summary>
        /// nameof keeps the reported name in step if the property is renamed.
        /// </summary>
        [XmlIgnore]
        string INestedItemParent.NestedItemPropertyName => nameof(SlideTranscripts);
    }
}
