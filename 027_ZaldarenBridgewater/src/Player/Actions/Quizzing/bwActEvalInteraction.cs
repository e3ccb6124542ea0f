/*
 * Describes, as serializable data, a request to evaluate one interaction named by its id, stored
 * under "id" in both XML and JSON.
 */
using System;
using Zaldaren.Bridgewater.Player.Objects;
using Newtonsoft.Json;

namespace Zaldaren.Bridgewater.Player.Actions.Quizzing
{
    /// <summary>
    /// Action: Evaluates an interaction
    /// </summary>
    public sealed class bwActEvalInteraction
        : bwAction
    {
        public bwActEvalInteraction() { }
        public bwActEvalInteraction(string strInteractionId)
        {
            m_strInteractionId = strInteractionId;
        }

        public const string XML_NODE_NAME = "eval_interaction";

        [System.Xml.Serialization.XmlAttribute("id")]
        [JsonPropertyAttribute(PropertyName = "id")]
        public string InteractionId
        {
            get { return m_strInteractionId; }
            set { m_strInteractionId = value; }
        }
        private string m_strInteractionId = "";

        public override bool Equals(object obj)
        {
            var act = obj as bwActEvalInteraction;
            if (act == null || act.GetType() != obj.GetType())
                return false;
            // Two actions are equal when their ids match as ordinal strings. The id starts as an
            // empty string, so a default instance can still be hashed.
            return this.InteractionId == act.InteractionId;
        }
        public override int GetHashCode()
        {
            return this.InteractionId.GetHashCode();
        }
    }
}
