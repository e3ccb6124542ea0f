using System;
using Newtonsoft.Json;

namespace Zaldaren.Bridgewater.Player.Actions.Preview
{
    /// <summary>
    /// Action: Notifies the presenter about a slides or a publishing preview request
    /// </summary>
    public sealed class bwActNotifyPreview
        : bwAction
    {
        /// <summary>
        /// Default class constructor
        /// </summary>
        public bwActNotifyPreview() { }

        /// <summary>
        /// Class constructor
        /// </summary>
        /// <param name="strMessage">A message to pass through to the presenter</param>
        /// <param name="strData">Data to pass through to the presenter</param>
        public bwActNotifyPreview(string strMessage, string strData)
        {
            // Both strings are passed through to the presenter as they are.
            m_strMessage = strMessage;
            m_strData = strData;
        }

        public const string XML_NODE_NAME = "notify_preview";

        /// <summary>
        /// Message to be send to the presenter
        /// </summary>
        [System.Xml.Serialization.XmlAttribute("message")]
        public string Message
        {
            get { return m_strMessage; }
            set { m_strMessage = value; }
        }
        private string m_strMessage = "";

        /// <summary>
        /// Data to be send to the presenter
        /// </summary>
        [System.Xml.Serialization.XmlAttribute("data")]
        public string Data
        {
            get { return m_strData; }
            set { m_strData = value; }
        }
        private string m_strData = "";

        public override bool Equals(object obj)
        {
            var act = obj as bwActNotifyPreview;
            if (act == null)
                return false;
            // Both message and data must match.
            return this.Message == act.Message && this.Data == act.Data;
        }
        public override int GetHashCode()
        {
            // Message and Data must be non-null for hashing.
            return this.Message.GetHashCode() ^ this.Data.GetHashCode();
        }

    }
}
