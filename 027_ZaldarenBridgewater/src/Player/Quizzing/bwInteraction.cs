/*
 * Describes one quiz interaction: its ids and LMS text, type, maximum points, tracking, survey and
 * skip flags, the lists of choices, statements and answers, and a response definition. Choices and
 * statements are bwInteractionData items added through AddChoice and AddStatement, which create
 * each list on first use, so those lists and Answers stay null until something is added or
 * assigned. GetDataId and GetAbsoluteDataId build dotted paths from the interaction id to one of
 * its items, while the LMS text lookups turn an id into its text. XmlSerializer reads and writes
 * it as an interaction element, and Json.NET serializes it as well.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Newtonsoft.Json;

namespace Zaldaren.Bridgewater.Player.Quizzing
{
    /// <summary>
    /// With DataContract on the class, Json.NET serializes only members that carry JsonProperty or
    /// DataMember, so FullId and ParentSlideID stay out of JSON.
    /// </summary>
    [DataContract]
    [XmlRoot("interaction")]
    public sealed class bwInteraction : bwInfiniteLifetimeMarshalByRefObject
    {
        public const string XML_NODE_NAME = "interaction";

        private string m_strId = "";
        private string m_strLMSId = "";
        private string m_strLMSText = "";
        private eInteractionType m_eType;
        private int m_nMaxPoints;
        private bool m_bTracked;
        private bool m_bSkipEnabled;
        private bool m_bSurvey;
        private List<bwInteractionData> m_lChoices;
        private List<bwInteractionData> m_lStatements;
        private List<bwAnswer> m_lAnswers;
        private bwResponseDefinition m_oResponseDefinition;
        private bool m_bAOInclude = false;

        public bwInteraction()
        {
            // Created here so ResponseDefinition is not null after construction; when deserialized
            // XML lacks a response_definition element, this empty instance remains.
            m_oResponseDefinition = new bwResponseDefinition();
        }

        public bwInteraction(
            string strId,
            string strLMSId,
            string strLMSText,
            eInteractionType eType,
            int nMaxPoints,
            bool bTracked,
            bool bSurvey) : this()
        {
            m_strId = strId;
            m_strLMSId = strLMSId;
            m_eType = eType;
            m_nMaxPoints = nMaxPoints;
            m_bTracked = bTracked;
            m_bSurvey = bSurvey;
            m_strLMSText = strLMSText;
        }

        public void AddChoice(bwInteractionData oChoice)
        {
            if (m_lChoices == null)
            {
                m_lChoices = new List<bwInteractionData>();
            }
            m_lChoices.Add(oChoice);
        }

        public void AddChoice(string strId, string strLMSText)
        {
            AddChoice(new bwInteractionData(strId, strLMSText));
        }

        /// <summary>
        /// Matches Id by ordinal string equality and returns the first hit, or null when no choice
        /// matches or no choice was ever added.
        /// </summary>
        public bwInteractionData FindChoice(string strId)
        {
            bwInteractionData result = null;
            if (m_lChoices != null)
            {
                result = m_lChoices.Find(delegate (bwInteractionData choice)
                {
                    return ((choice.Id == strId));
                });
            }
            return result;
        }

        /// <summary>
        /// Compares items with == against the passed object rather than comparing Id values.
        /// </summary>
        public bwInteractionData FindChoice(bwInteractionData data)
        {
            bwInteractionData result = null;
            if (m_lChoices != null)
            {
                result = m_lChoices.Find(delegate (bwInteractionData objData)
                {
                    return (objData == data);
                });
            }
            return result;
        }

        public void AddStatement(bwInteractionData oStatement)
        {
            if (m_lStatements == null)
            {
                m_lStatements = new List<bwInteractionData>();
            }
            m_lStatements.Add(oStatement);
        }

        public void AddStatement(string strId, string strLMSText)
        {
            AddStatement(new bwInteractionData(strId, strLMSText));
        }

        /// <summary>
        /// Same == match as FindChoice(bwInteractionData), applied to the statements list.
        /// </summary>
        public bwInteractionData FindStatement(bwInteractionData data)
        {
            bwInteractionData result = null;
            if (m_lStatements != null)
            {
                result = m_lStatements.Find(delegate (bwInteractionData objData)
                {
                    return (objData == data);
                });
            }
            return result;
        }

        public void AddAnswer(bwAnswer oAnswer)
        {
            if (m_lAnswers == null)
            {
                m_lAnswers = new List<bwAnswer>();
            }
            m_lAnswers.Add(oAnswer);
        }

        /// <summary>
        /// Prefixes the relative path from GetDataId with the interaction id: for interaction "q1"
        /// and a choice with Id "a" the result is "q1.choices.a". An object found in neither list
        /// yields "" instead of a dangling "q1.".
        /// </summary>
        public string GetAbsoluteDataId(bwInteractionData objData)
        {
            string strResult = "";
            string strDataId = "";

            strDataId = GetDataId(objData);
            if (strDataId != "")
            {
                strResult = m_strId + "." + strDataId;
            }
            return strResult;
        }

        /// <summary>
        /// Choices are searched before statements, so an object held in both lists reports a
        /// choices path; the lookup uses the object itself, but the path uses its Id.
        /// </summary>
        public string GetDataId(bwInteractionData objData)
        {
            string strResult = "";
            if (FindChoice(objData) != null)
            {
                strResult = "choices." + objData.Id;
            }
            else if (FindStatement(objData) != null)
            {
                strResult = "statements." + objData.Id;
            }
            return strResult;
        }

        /// <summary>
        /// Returns the prefix shared by every choice path, for example "q1.choices" for interaction
        /// "q1".
        /// </summary>
        public string GetChoicesId()
        {
            return (m_strId + ".choices");
        }

        public string GetStatementsId()
        {
            return (m_strId + ".statements");
        }

        public string GetChoiceLmsText(string choiceId)
        {
            // Returns string.Empty both when there are no choices and when no choice has this id,
            // using an ordinal, case-sensitive comparison.
            if (Choices == null) { return string.Empty; }
            var choice = Choices.Find(item => item.Id.Equals(choiceId, StringComparison.Ordinal));
            return choice == null ? string.Empty : choice.LMSText;
        }

        public string GetStatementLmsText(string statementId)
        {
            // Mirrors GetChoiceLmsText over the statements list.
            if (Statements == null) { return string.Empty; }
            var statement = Statements.Find(item => item.Id.Equals(statementId, StringComparison.Ordinal));
            return statement == null ? string.Empty : statement.LMSText;
        }

        /// <summary>
        /// Not written to XML; with ParentSlideID "s3" and Id "q1" it gives "s3.q1", and a null
        /// ParentSlideID yields ".q1" because concatenation treats null as empty.
        /// </summary>
        [XmlIgnore]
        public string FullId
        {
            get { return this.ParentSlideID + "." + this.Id; }
        }

        [XmlAttribute("id")]
        [JsonProperty]
        public string Id
        {
            get { return m_strId; }
            set { m_strId = value; }
        }

        [XmlAttribute("lmsid")]
        [JsonProperty]
        public string LMSId
        {
            get { return m_strLMSId; }
            set { m_strLMSId = value; }
        }

        [XmlAttribute("lmstext")]
        [JsonProperty(PropertyName = "lmstext")]
        public string LMSText
        {
            get { return m_strLMSText; }
            set { m_strLMSText = value; }
        }

        [XmlAttribute("type")]
        [JsonProperty]
        public eInteractionType Type
        {
            get { return m_eType; }
            set { m_eType = value; }
        }

        [XmlAttribute("maxpoints")]
        [JsonProperty(PropertyName = "maxpoints")]
        public int MaxPoints
        {
            get { return m_nMaxPoints; }
            set { m_nMaxPoints = value; }
        }

        [XmlAttribute("aoinclude")]
        [JsonProperty(PropertyName = "aoinclude")]
        public bool AOInclude
        {
            get { return m_bAOInclude; }
            set { m_bAOInclude = value; }
        }

        [XmlAttribute("istracked")]
        [JsonProperty(PropertyName = "istracked")]
        public bool IsTracked
        {
            get { return m_bTracked; }
            set { m_bTracked = value; }
        }

        [XmlAttribute("issurvey")]
        [JsonProperty(PropertyName = "issurvey")]
        public bool IsSurvey
        {
            get { return m_bSurvey; }
            set { m_bSurvey = value; }
        }

        [XmlAttribute("skipenabled")]
        [JsonProperty(PropertyName = "skipenabled")]
        public bool SkipEnabled
        {
            get { return m_bSkipEnabled; }
            set { m_bSkipEnabled = value; }
        }

        [XmlArray("choices")]
        [XmlArrayItem(typeof(bwInteractionData), ElementName = "choice")]
        [JsonProperty]
        public List<bwInteractionData> Choices
        {
            get { return m_lChoices; }
            set { m_lChoices = value; }
        }

        /// <summary>
        /// XmlSerializer and Json.NET both call this ShouldSerialize method, so a null or empty
        /// Statements list is left out of the output rather than written as an empty statements
        /// element.
        /// </summary>
        public bool ShouldSerializeStatements()
        {
            return m_lStatements != null && m_lStatements.Count > 0;
        }

        [XmlArray("statements")]
        [XmlArrayItem(typeof(bwInteractionData), ElementName = "statement")]
        [JsonProperty]
        public List<bwInteractionData> Statements
        {
            get { return m_lStatements; }
            set { m_lStatements = value; }
        }

        [XmlElement("response_definition")]
        [JsonProperty]
        public bwResponseDefinition ResponseDefinition
        {
            get { return m_oResponseDefinition; }
            set { m_oResponseDefinition = value; }
        }

        [XmlArray("answers")]
        [XmlArrayItem(typeof(bwAnswer), ElementName = "answer")]
        [JsonProperty]
        public List<bwAnswer> Answers
        {
            get { return m_lAnswers; }
            set { m_lAnswers = value; }
        }

        /// <summary>
        /// Not serialized to XML; within this type only FullId reads it.
        /// </summary>
        [XmlIgnore]
        public string ParentSlideID { get; set; }
    }
}
