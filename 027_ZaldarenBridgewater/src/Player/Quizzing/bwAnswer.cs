/*
 * Holds one scored answer of an interaction: an id, a point value, a status that defaults to
 * incorrect, an optional evaluate block of statements and an optional list of actions. AddAction
 * creates the action list lazily, so Actions stays null until the first action is added or a list
 * is assigned. XmlSerializer maps the fields to the answer element's id, points and status
 * attributes and to its evaluate and actions child elements.
 */
using System.Xml.Serialization;
using Zaldaren.Bridgewater.Player.Actions;

namespace Zaldaren.Bridgewater.Player.Quizzing
{
    public sealed class bwAnswer : bwInfiniteLifetimeMarshalByRefObject, Zaldaren.Bridgewater.Player.Events.IActionList
    {
        public const string XML_NODE_NAME = "answer";

        private string m_strId = "";
        private int m_nPoints;
        private eStatusType m_eStatus = eStatusType.incorrect;
        /// <summary>
        /// Null until AddAction runs or the Actions setter assigns a list, and the setter may also
        /// put it back to null.
        /// </summary>
        private bwActionList m_lActions;
        private bwEvaluate m_oEvaluate;

        public bwAnswer() { }

        public bwAnswer(string strId, int nPoints, eStatusType eStatus)
        {
            m_strId = strId;
            m_nPoints = nPoints;
            m_eStatus = eStatus;
        }

        public void AddAction(bwAction actAction)
        {
            if (m_lActions == null)
            {
                m_lActions = new bwActionList();
            }
            m_lActions.Add(actAction);
        }

        public void AddUserAction(bwAction actAction)
        {
            actAction.UserDefined = true;
            AddAction(actAction);
        }

        public bool ContainsUserAction(bwAction action)
        {
            // Returns false rather than throwing when no action was ever added.
            if (m_lActions == null) { return false; }
            return m_lActions.Actions.Contains(action);
        }

        [XmlAttribute("id")]
        public string Id
        {
            get { return m_strId; }
            set { m_strId = value; }
        }

        [XmlAttribute("points")]
        public int Points
        {
            get { return m_nPoints; }
            set { m_nPoints = value; }
        }

        [XmlAttribute("status")]
        public eStatusType Status
        {
            get { return m_eStatus; }
            set { m_eStatus = value; }
        }

        [XmlElement("evaluate")]
        public bwEvaluate Evaluate
        {
            get { return m_oEvaluate; }
            set { m_oEvaluate = value; }
        }

        [XmlElement("actions")]
        public bwActionList Actions
        {
            get { return m_lActions; }
            set { m_lActions = value; }
        }
    }
}
