/*
 * Navigation action that holds a quiz reference, a completed-slide reference and two status
 * filters, and adds an action entry to the slide map keyed by the quiz reference's value. The two
 * filters share the external name status_filter but split by format: StatusFilter is read and
 * written only as JSON, and FlashStatusFilter only as XML. Equals compares all four values, while
 * GetHashCode uses just the two references.
 */
using System;
using Zaldaren.Bridgewater.Common;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Bridgewater.Player.SlideMap;
using Newtonsoft.Json;
using System.Xml.Serialization;

namespace Zaldaren.Bridgewater.Player.Actions.Navigation
{

	public sealed class bwActNextViewedSlide : bwActNavigation  
	{
        public const string XML_NODE_NAME = "nextviewedslide";
        private bwValueRef m_oQuizRef;
        private bwValueRef m_oCompletedSlideRef;
        private string m_strStatusFilter;
        private string m_strFlashStatusFilter;

		public bwActNextViewedSlide()
            : base()
		{
		}

        /// <summary>
        /// Filters default to empty strings here but stay null through the parameterless
        /// constructor, and Equals treats null and empty as different.
        /// </summary>
        public bwActNextViewedSlide(string strQuizId,
                                    string strCompletedSlideId,
                                    string strStatusFilter = "",
                                    string strFlashStatusFilter = "",
                                    eValueType vtQuizType = eValueType.str,
                                    eValueType vtCompletedSlideType = eValueType.str) 
		{
            m_oQuizRef = new bwValueRef(vtQuizType, strQuizId);
            m_oCompletedSlideRef = new bwValueRef(vtCompletedSlideType, strCompletedSlideId);
			m_strStatusFilter = strStatusFilter;
            m_strFlashStatusFilter = strFlashStatusFilter;
		}

        /// <summary>
        /// Has no JsonProperty attribute, so its JSON name comes from the serializer's default
        /// naming.
        /// </summary>
        [XmlElement("quizref")]
        public bwValueRef QuizRef
        {
            get { return m_oQuizRef; }
            set { m_oQuizRef = value; }
        }

        [XmlElement("completed_slide_ref")]
        [JsonProperty(PropertyName = "completed_slide_ref")]
        public bwValueRef CompletedSlideRef
        {
            get { return m_oCompletedSlideRef; }
            set { m_oCompletedSlideRef = value; }
        }
        
        [XmlIgnore]
        [JsonProperty(PropertyName = "status_filter")]
		public string StatusFilter
		{
			get {return m_strStatusFilter;}
			set {m_strStatusFilter = value;}
		}

        [XmlElement("status_filter")]
        [JsonIgnore]
        public string FlashStatusFilter
        {
            get { return m_strFlashStatusFilter; }
            set { m_strFlashStatusFilter = value; }
        }

        public override bool Equals(object obj)
        {
            var objOther = obj as bwActNextViewedSlide;
            if (objOther == null)
                return false;

            var bEqual = ((QuizRef == objOther.QuizRef) &&
                            (CompletedSlideRef == objOther.CompletedSlideRef) &&
                            (StatusFilter == objOther.StatusFilter) &&
                            (FlashStatusFilter == objOther.FlashStatusFilter));

            return bEqual;
        }

        public override int GetHashCode()
        {
            // Leaving out the filters keeps hashing consistent, because objects that Equals calls
            // equal always have equal references.
            return (QuizRef.GetHashCode() ^ CompletedSlideRef.GetHashCode());
        }

        public override void AddSlideMapLink(bwSlideMapRef slideRef, string absolutePath)
        {
            base.AddSlideMapLink(slideRef, absolutePath);
            // QuizRef must be set, since its Value is read here.
            slideRef.AddSlideLink(new bwSlideMapLink(XML_NODE_NAME, eSlideMapLinkType.action, QuizRef.Value));
        }
    }

}
