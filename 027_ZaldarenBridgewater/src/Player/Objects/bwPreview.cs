/*
 * Holds an enabled flag and a list of id and text strings, serialized as XML under the preview
 * element; AddString creates the list on first use.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using Zaldaren.Bridgewater.Common;

namespace Zaldaren.Bridgewater.Player.Objects
{
    public sealed class bwPreview : bwInfiniteLifetimeMarshalByRefObject
    {
        public bwPreview()
        {
        }

        #region Member Variables

        /// <summary>
        /// Null until the first AddString call or a set through ActionGroups, which exposes this
        /// string list.
        /// </summary>
        private List<bwString> m_lStrings;
        /// <summary>
        /// Starts as true, so the preview stays enabled when the enabled attribute is absent.
        /// </summary>
        private bool m_bEnabled = true;

        #endregion

        #region Public Methods

        public void AddString(string strId, string strText)
        {
            if (m_lStrings == null) 
                m_lStrings = new List<bwString>();
            var oStr = new bwString {Id = strId, Text = strText};
            // No check for a repeated id; each call appends another entry.
            m_lStrings.Add(oStr);
        }

        #endregion

        #region Public Static Data

        public const string XML_NODE_NAME = "preview";

        /// <summary>
        /// Gets or sets the enabled.
        /// </summary>
        /// <value>The enabled.</value>
        [XmlAttribute("enabled")]
        public bool Enabled
        {
            get { return m_bEnabled; }
            set { m_bEnabled = value; }
        }

        /// <summary>
        /// Gets or sets the preview strings.
        /// </summary>
        /// <value>The preview strings.</value>
        [XmlArray("strings")]
        [XmlArrayItem(typeof(bwString), ElementName = "string")]
        public List<bwString> ActionGroups
        {
            get { return m_lStrings; }
            set { m_lStrings = value; }
        }

        #endregion
    }
}
