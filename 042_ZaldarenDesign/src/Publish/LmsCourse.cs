/*
 * Exposes a quiz's reporting data as course settings. Most properties pass straight through to the
 * wrapped quiz and are excluded from XML serialization. Version, duration and the AICC launch URL
 * are stored here and serialized as the ver, duration and url elements. The quiz must be set
 * before any pass-through property is used; the parameterless constructor, which XML serialization
 * needs, leaves it null.
 */
using System;
using System.Xml.Serialization;
using Zaldaren.Model;
using Zaldaren.Translation;

namespace Zaldaren.Design.Publish
{
    /// <summary>
    /// Gets or sets properties specific to a course in AICC or SCORM format
    /// </summary>
    public sealed class LmsCourse
    {
        public LmsCourse()
        {
        }

        public LmsCourse(IQuizData quiz)
        {
            this.quiz = quiz;
        }

        internal IQuizData quiz;

        /// <summary>
        /// This property is read-only; the quiz can only be supplied through the constructor or the
        /// internal field.
        /// </summary>
        [XmlIgnore]
        public IQuizData Quiz => this.quiz;

        [XmlIgnore]
        public string Title
        {
            get { return this.quiz.ReportingName; }
            set { this.quiz.ReportingName = value; }
        }

        [XmlIgnore]
        public string Description
        {
            get { return this.quiz.Description; }
            set { this.quiz.Description = value; }
        }

        [XmlIgnore]
        public ICourseIds Identifiers
        {
            get { return this.quiz.CourseIds; }
        }

        [XmlIgnore]
        public ICourseIds XApiActivityIds
        {
            get { return this.quiz.XApiActivityIds; }
        }

        private string version = "1";
        [XmlElement("ver")]
        public string Version
        {
            get
            {
                return this.version;
            }
            set
            {
                this.version = value;
            }
        }

        private string duration = "";
        [XmlElement("duration")]
        public string Duration
        {
            get
            {
                // With no stored duration and a quiz time limit, the limit in milliseconds is
                // returned as a TimeSpan string; for example, 90000 gives "00:01:30".
                if (string.IsNullOrEmpty(this.duration) && this.quiz.HasTimeLimit)
                {
                    return TimeSpan.FromMilliseconds(this.quiz.TimeLimit).ToString();
                }

                return this.duration;
            }
            set
            {
                // Without a quiz, the value is stored as given.
                if (this.quiz != null)
                {
                    // do not save the duration if it was saved as 
                    // the exact same time limit as the quiz because
                    // it will override the current quiz time limit
                    if (value == TimeSpan.FromMilliseconds(this.quiz.TimeLimit).ToString())
                    {
                        value = string.Empty;
                    }
                }

                this.duration = value;
            }
        }

        [XmlIgnore]
        public string Keywords
        {
            get { return this.quiz.Keywords; }
            set { this.quiz.Keywords = value; }
        }

        [XmlIgnore]
        public string Creator
        {
            get { return this.quiz.Creator; }
            set { this.quiz.Creator = value; }
        }

        /// <summary>
        /// The default launch URL formats the AiccUrl resource with the "PublishContent" stock
        /// string; a deserialized url value replaces it.
        /// </summary>
        private string aiccLaunchUrl
            = string.Format(Zaldaren.Resources.Properties.Resources.AiccUrl, Zaldaren.Resources.StockResources.GetString("PublishContent"));

        [XmlElement("url")]
        public string AiccLaunchUrl
        {
            get
            {
                return this.aiccLaunchUrl;
            }
            set
            {
                this.aiccLaunchUrl = value;
            }
        }

        [XmlIgnore]
        public string TinCanLaunchUrl
        {
            get
            {
                return this.quiz.TinCanLaunchUrl;
            }
            set
            {
                this.quiz.TinCanLaunchUrl = value;
            }
        }

        [XmlIgnore]
        public string TinCanLanguage
        {
            get
            {
                return this.quiz.TinCanLanguage;
            }
            set
            {
                this.quiz.TinCanLanguage = value;
            }
        }

        [XmlIgnore]
        public string Cmi5LaunchUrl
        {
            get
            {
                return this.quiz.Cmi5LaunchUrl;
            }
            set
            {
                this.quiz.Cmi5LaunchUrl = value;
            }
        }

        [XmlIgnore]
        public ICourseIds Cmi5CourseIris
        {
            get
            {
                return this.quiz.Cmi5CourseIris;
            }
        }

        [XmlIgnore]
        public ICourseIds Cmi5AssignableUnitIris
        {
            get
            {
                return this.quiz.Cmi5AssignableUnitIris;
            }
        }

        /// <summary>
        /// The per-language title comes from the quiz, whereas Title is the quiz's reporting name
        /// with no language.
        /// </summary>
        public string GetTitleForLanguage(ILanguage language)
        {
            return this.quiz.ReportingNameForLanguage(language);
        }
    }
}
