namespace Zaldaren.Bridgewater.Player.Actions.Resume
{
    /// <summary>
    /// Action: Restores a stored object's state from the player's resume data
    /// </summary>
    public sealed class bwActRestoreObjectResumeState
        : bwAction
    {
        /// <summary>
        /// Parameterless constructor for XML and JSON deserialization. Properties keep their field
        /// defaults until the serializer sets them.
        /// </summary>
        public bwActRestoreObjectResumeState() { }
        public bwActRestoreObjectResumeState(string strObjectId, string strVariableId, bool bLimited = false)
        {
            m_strObjectId = strObjectId;
            m_strVariableId = strVariableId;
            m_bLimited = bLimited;
        }

        /// <summary>
        /// Element name this action is read from and written to in XML.
        /// </summary>
        public const string XML_NODE_NAME = "restore_resume_state";

        /// <summary>
        /// Id of the object whose state needs to be restored
        /// </summary>
        [System.Xml.Serialization.XmlAttribute("objref")]
        [Newtonsoft.Json.JsonPropertyAttribute(PropertyName = "objRef")]
        public string ObjectId
        {
            get { return m_strObjectId; }
            set { m_strObjectId = value; }
        }
        private string m_strObjectId = "";

        /// <summary>
        /// Id of the variable, inside the object, whose state needs to be restored
        /// </summary>
        [System.Xml.Serialization.XmlAttribute("varref")]
        [Newtonsoft.Json.JsonPropertyAttribute(PropertyName = "varref")]
        public string VariableId
        {
            get { return m_strVariableId; }
            set { m_strVariableId = value; }
        }
        private string m_strVariableId = "";

        /// <summary>
        /// Flag indicating which resume state are allowed to be restored: limited (true) or all (false)
        /// </summary>
        [System.Xml.Serialization.XmlAttribute("limited")]
        public bool Limited
        {
            get { return m_bLimited; }
            set { m_bLimited = value; }
        }
        private bool m_bLimited = false;

        

        /// <summary>
        /// Equality compares only ObjectId. Two actions for the same object but different
        /// VariableId or Limited count as equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            var act = obj as bwActRestoreObjectResumeState;
            if (act == null || act.GetType() != obj.GetType())
                return false;
            return this.ObjectId == act.ObjectId;
        }
        /// <summary>
        /// Hashes ObjectId alone, which keeps it consistent with Equals. ObjectId must be non-null
        /// here.
        /// </summary>
        public override int GetHashCode()
        {
            return this.ObjectId.GetHashCode();
        }
        
    }
}
