using System;

namespace Zaldaren.Bridgewater.Player.Actions.Object
{
    /// <summary>
    /// Action: Closes Web object
    /// </summary>
    public sealed class bwActCloseWebObject
        : bwAction
    {
        
        /// <summary>
        /// Default class constructor
        /// </summary>
        public bwActCloseWebObject() { }

        /// <summary>
        /// The id refers to a web object that was added to the stage.
        /// </summary>
        public bwActCloseWebObject(string strId)
        {
            m_strId = strId;
        }


        public const string XML_NODE_NAME = "close_webobject";

        /// <summary>
        /// Id of the web object getting added to the stage
        /// </summary>
        [System.Xml.Serialization.XmlAttribute("id")]
        public string Id
        {
            get { return m_strId; }
            set { m_strId = value; }
        }
        private string m_strId = "";

        public override bool Equals(object obj)
        {
            var act = obj as bwActCloseWebObject;
            if (act == null)
                return false;

            return this.Id == act.Id;
        }
        public override int GetHashCode()
        {
            // Id must be non-null for hashing.
            return this.Id.GetHashCode();
        }

    } // End class
}
