/*
 * Holds one named state made of a list of actions and an optional list of click references. Each
 * click reference is a string value ref that wraps an object id. The actions list exists from
 * construction, but the click list is created only by the first AddHotArea call.
 */
using Zaldaren.Bridgewater.Player.Actions;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Zaldaren.Bridgewater.Player.Objects.StageObjects
{
    public sealed class bwActionState : bwInfiniteLifetimeMarshalByRefObject
    {
        public const string XML_NODE_NAME = "state";

        public bwActionState()
        {
            m_lActions = new bwActionList();
        }

        public bwActionState(string strName) : this()
        {
            m_strName = strName;
        }

        public void AddAction(bwAction actAction)
        {
            m_lActions.Add(actAction);
        }

        public void AddHotArea(string strId)
        {
            // A state that never receives a hot area keeps HotAreas null.
            if (m_lHotAreas == null)
            {
                m_lHotAreas = new List<bwValueRef>();
            }

            m_lHotAreas.Add(new bwValueRef(eValueType.str, strId));
        }

        [XmlAttribute("name")]
        public string Name
        {
            get { return m_strName; }
            set { m_strName = value; }
        }

        [XmlElement("actions")]
        public bwActionList Actions
        {
            get { return m_lActions; }
            set { m_lActions = value; }
        }

        /// <summary>
        /// Written as a clickdef element with one objref element per entry, and JSON uses the same
        /// clickdef name.
        /// </summary>
        [XmlArray("clickdef")]
        [XmlArrayItem(typeof(bwValueRef), ElementName = "objref")]
        [JsonProperty(PropertyName = "clickdef")]
        public List<bwValueRef> HotAreas
        {
            get { return m_lHotAreas; }
            set { m_lHotAreas = value; }
        }

        List<bwValueRef> m_lHotAreas;
        bwActionList m_lActions;
        string m_strName = "";
    }
}
