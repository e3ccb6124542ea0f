namespace Zaldaren.Bridgewater.Player.Actions.Resume
{
    /// <summary>
    /// Action: Add object resume data
    /// </summary>
    public sealed class bwActStoreObjectResume
        : bwAction
    {
        /// <summary>
        /// Parameterless constructor for deserialization. Both ids default to empty strings.
        /// </summary>
        public bwActStoreObjectResume() { }
        public bwActStoreObjectResume(string strObjectId, string strVariableId)
        {
            m_strObjectId = strObjectId;
            m_strVariableId = strVariableId;
        }

        public const string XML_NODE_NAME = "store_resume_data";

        /// <summary>
        /// Id of the object whose state needs to be stored into the resume data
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
        /// Id of the variable, inside the object, whose state needs to be stored inside the resume data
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
        /// Equality compares ObjectId and VariableId, so two stores for different
        /// variables of the same object compare unequal.
        /// </summary>
        public override bool Equals(object obj)
        {
            var act = obj as bwActStoreObjectResume;
            if (act == null || act.GetType() != obj.GetType())
                return false;
            return this.ObjectId == act.ObjectId && this.VariableId == act.VariableId;
        }
        /// <summary>
        /// Hashes ObjectId alone to match Equals. ObjectId must be non-null.
        /// </summary>
        public override int GetHashCode()
        {
            return this.ObjectId.GetHashCode();
        }

    }
}
