using System.Xml.Serialization;

namespace Zaldaren.DataModel.Enums
{
    /// <summary>
    /// Enum representing the mode of quiz results.
    /// </summary>
    public enum QuizResultsMode
    {
        /// <summary>
        /// Show questions in the quiz results.
        /// </summary>
        [XmlEnum("qstn")]
        Questions,

        /// <summary>
        /// Show results slides in the quiz results.
        /// </summary>
        [XmlEnum("rslt")]
        ResultsSlides
    }
}
