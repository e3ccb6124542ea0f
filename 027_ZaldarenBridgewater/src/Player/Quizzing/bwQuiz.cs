/*
 * Describes a quiz object: its LMS text, survey flag, pass percentage, scoring, review and reset
 * settings, and two reference lists, one to slides and one to other quizzes with weights.
 * AddSlideRef and AddQuizRef create their list on first use and return the reference they stored,
 * so callers can keep configuring it after adding. The ShouldSerialize methods keep empty lists
 * and a false round-up flag out of XmlSerializer and Json.NET output.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using Zaldaren.Bridgewater.Player.Objects;
using Newtonsoft.Json;

namespace Zaldaren.Bridgewater.Player.Quizzing
{
    public sealed class bwQuiz : bwObject
    {
        public const string XML_NODE_NAME = "quiz";

        /// <summary>
        /// Pass threshold in percent; 80 unless the two-argument constructor or the passpercent
        /// attribute sets another value.
        /// </summary>
        private int m_nPassPercent = 80;
        private string m_strLMSText = "";
        private bool m_bSurvey = false;
        /// <summary>
        /// The enum fields have no initializer, so they start at their type's zero value until set
        /// or read from XML.
        /// </summary>
        private eSubmitUnansweredType m_eSubmitUnansweredType;
        private eMaxScoreType m_eMaxScoreType;
        private eReviewType m_eReviewType;
        /// <summary>
        /// Uses the same enum type as the review setting.
        /// </summary>
        private eReviewType m_eResetType;
        private bool m_bRoundUpScorePercent = false;
        private List<bwQuizSlideRef> m_lSlideRefs;
        private List<bwQuizRef> m_lQuizRefs;

        public bwQuiz()
        {
        }

        /// <summary>
        /// The id goes to the bwObject base, and the other settings keep their field defaults.
        /// </summary>
        public bwQuiz(string strId, int nPassPercent)
             :
            base(strId)
        {
            m_nPassPercent = nPassPercent;
        }

        public bwQuizSlideRef AddSlideRef(bwQuizSlideRef refSlide)
        {
            if (m_lSlideRefs == null)
            {
                m_lSlideRefs = new List<bwQuizSlideRef>();
            }
            m_lSlideRefs.Add(refSlide);
            return refSlide;
        }

        /// <summary>
        /// Wraps the id in a new bwQuizSlideRef and returns that same instance after adding it.
        /// </summary>
        public bwQuizSlideRef AddSlideRef(string strSlideId)
        {
            bwQuizSlideRef refSlide = new bwQuizSlideRef(strSlideId);
            return AddSlideRef(refSlide);
        }

        public bwQuizRef AddQuizRef(bwQuizRef refQuiz)
        {
            if (m_lQuizRefs == null)
            {
                m_lQuizRefs = new List<bwQuizRef>();
            }
            m_lQuizRefs.Add(refQuiz);
            return refQuiz;
        }

        /// <summary>
        /// For example, AddQuizRef("final", 25) adds a reference with QuizId "final", Weight 25 and
        /// MustPass false.
        /// </summary>
        public bwQuizRef AddQuizRef(string strQuizId, int nWeight)
        {
            bwQuizRef refQuiz = new bwQuizRef(strQuizId, nWeight);
            return AddQuizRef(refQuiz);
        }

        [XmlAttribute("lmstext")]
        [JsonProperty(PropertyName = "lmstext")]
        public string LMSText
        {
            get { return m_strLMSText; }
            set { m_strLMSText = value; }
        }

        [XmlAttribute("issurvey")]
        [JsonProperty(PropertyName = "issurvey")]
        public bool IsSurvey
        {
            get { return m_bSurvey; }
            set { m_bSurvey = value; }
        }

        /// <summary>
        /// Has no JsonProperty, unlike the neighbouring properties, so Json.NET uses its default
        /// naming for this one.
        /// </summary>
        [XmlAttribute("passpercent")]
        public int PassPercent
        {
            get { return m_nPassPercent; }
            set { m_nPassPercent = value; }
        }

        [XmlAttribute("submitunanswered")]
        [JsonProperty(PropertyName = "submitunanswered")]
        public eSubmitUnansweredType SubmitUnansweredType
        {
            get { return m_eSubmitUnansweredType; }
            set { m_eSubmitUnansweredType = value; }
        }

        [XmlAttribute("scoretype")]
        [JsonProperty(PropertyName = "scoretype")]
        public eMaxScoreType MaxScoreType
        {
            get { return m_eMaxScoreType; }
            set { m_eMaxScoreType = value; }
        }

        [XmlAttribute("reviewtype")]
        [JsonProperty("reviewtype")]
        public eReviewType ReviewType
        {
            get { return m_eReviewType; }
            set { m_eReviewType = value; }
        }

        [XmlAttribute("resettype")]
        [JsonProperty("resettype")]
        public eReviewType ResetType
        {
            get { return m_eResetType; }
            set { m_eResetType = value; }
        }

        /// <summary>
        /// The roundupscorepercent attribute is written only when the flag is true; when it is
        /// absent on read, the field keeps false.
        /// </summary>
        public bool ShouldSerializeRoundUpScorePercent()
        {
            return m_bRoundUpScorePercent;
        }

        [XmlAttribute("roundupscorepercent")]
        [JsonProperty(PropertyName = "roundupscorepercent")]
        public bool RoundUpScorePercent
        {
            get { return m_bRoundUpScorePercent; }
            set { m_bRoundUpScorePercent = value; }
        }

        /// <summary>
        /// A null or empty slide list is left out rather than written as an empty sliderefs
        /// element.
        /// </summary>
        public bool ShouldSerializeSlideRefs()
        {
            return m_lSlideRefs != null && m_lSlideRefs.Count > 0;
        }

        [XmlArray("sliderefs")]
        [JsonProperty(PropertyName = "sliderefs")]
        [XmlArrayItem(typeof(bwQuizSlideRef), ElementName = "slideref")]
        public List<bwQuizSlideRef> SlideRefs
        {
            get { return m_lSlideRefs; }
            set { m_lSlideRefs = value; }
        }

        public bool ShouldSerializeQuizRefs()
        {
            return m_lQuizRefs != null && m_lQuizRefs.Count > 0;
        }

        [XmlArray("quizrefs")]
        [JsonProperty(PropertyName = "quizrefs")]
        [XmlArrayItem(typeof(bwQuizRef), ElementName = "quizref")]
        public List<bwQuizRef> QuizRefs
        {
            get { return m_lQuizRefs; }
            set { m_lQuizRefs = value; }
        }
    }
}
