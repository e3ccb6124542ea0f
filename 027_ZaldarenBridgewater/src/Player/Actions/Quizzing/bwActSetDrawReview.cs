/*
 * Describes, as serializable data, a switch that turns review mode on or off for a drawing
 * interaction chosen by DrawId.
 */
namespace Zaldaren.Bridgewater.Player.Actions.Quizzing
{
    /// <summary>
    /// Action: Enables or disables review mode for a drawing interaction.
    /// </summary>
    public sealed class bwActSetDrawReview
        : bwAction
    {
        /// <summary>
        /// There is no explicit constructor, so instances come from the implicit parameterless one
        /// and are filled through the property setters. Equality is not overridden.
        /// </summary>
        public const string XML_NODE_NAME = "setdrawreview";

        [System.Xml.Serialization.XmlAttribute("drawid")]
        [Newtonsoft.Json.JsonPropertyAttribute(PropertyName = "drawid")]
        public string DrawId
        {
            get { return m_strDrawId; }
            set { m_strDrawId = value; }
        }
        private string m_strDrawId = "";

        [System.Xml.Serialization.XmlAttribute("review")]
        [Newtonsoft.Json.JsonPropertyAttribute(PropertyName = "review")]
        public bool ReviewMode
        {
            get { return m_bReviewMode; }
            set { m_bReviewMode = value; }
        }
        /// <summary>
        /// Starts false, so review mode stays off unless set.
        /// </summary>
        private bool m_bReviewMode = false;
    }
}
