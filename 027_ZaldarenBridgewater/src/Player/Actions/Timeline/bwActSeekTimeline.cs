/*
 * Serializable action record describing a seek on a target: a bwValueRef target, an integer
 * Position, a UseRelativeTime flag and a VariableGuid string. Two constructors cover two forms, a
 * fixed position or a variable GUID with the position left at 0. The private constants supply both
 * the XML and the JSON names, so each name is written once. Equals and GetHashCode cover all four
 * values.
 */
using Zaldaren.Bridgewater.Player.Objects;
using Newtonsoft.Json;
using System.Xml.Serialization;

namespace Zaldaren.Bridgewater.Player.Actions.Timeline
{
    public sealed class bwActSeekTimeline : bwAction
    {
        public const string XML_NODE_NAME = ("seek_timeline");
        /// <summary>
        /// These are constants because attribute arguments must be compile-time constants;
        /// VariableGuid uses the same name for its XML attribute and its JSON property.
        /// </summary>
        private const string VariableGuidAttributeName = "variableGuid";
        private const string ObjectRefXmlAttributeName = "objref";
        private const string ObjectRefJsonPropertyName = "objRef";
        private const string PositionAttributeName = "position";
        private const string UseRelativeTimeAttributeName = "useRelativeTime";

        private bwValueRef objRef = null;
        private int position;
        /// <summary>
        /// Starts as empty rather than null, so a position-based seek can compare and hash its GUID
        /// without a null check.
        /// </summary>
        private string variableGuid = string.Empty;

        [XmlElement(ObjectRefXmlAttributeName)]
        [JsonProperty(PropertyName = ObjectRefJsonPropertyName)]
        public bwValueRef ObjectRef
        {
            get => this.objRef;
            set => this.objRef = value;
        }
        
        [XmlAttribute(PositionAttributeName)]
        public int Position
        {
            get => this.position;
            set => this.position = value;
        }

        [XmlAttribute(VariableGuidAttributeName)]
        [JsonProperty(PropertyName = VariableGuidAttributeName)]
        public string VariableGuid
        {
            get => this.variableGuid;
            set => this.variableGuid = value;
        }

        /// <summary>
        /// Settable so that the serializers can restore it.
        /// </summary>
        [XmlAttribute(UseRelativeTimeAttributeName)]
        public bool UseRelativeTime { get; set; }

        public bwActSeekTimeline() { } // for serializer

        /// <summary>
        /// Chains to the position constructor with position 0 before storing the GUID, so both
        /// forms share the objRef and UseRelativeTime setup.
        /// </summary>
        public bwActSeekTimeline(
            eValueType type,
            string strObjectRef,
            string variableGuid,
            bool useRelativeTime
        ) : this(type, strObjectRef, 0, useRelativeTime)
        {
            this.variableGuid = variableGuid;
        }

        public bwActSeekTimeline(
            eValueType type,
            string strObjectRef,
            int nPosition,
            bool useRelativeTime
        )
        {
            this.objRef = new bwValueRef(type, strObjectRef);
            this.position = nPosition;
            this.UseRelativeTime = useRelativeTime;
        }

        public override bool Equals(object obj)
        {
            if (obj is bwActSeekTimeline oOther)
            {
                return (
                    this.ObjectRef == oOther.ObjectRef
                    && this.Position == oOther.Position
                    && this.UseRelativeTime == oOther.UseRelativeTime
                    && this.VariableGuid == oOther.VariableGuid
                );
            }
            return false;
        }

        /// <summary>
        /// Combines the four hashes with XOR. An int hashes to itself and a bool to 1 or 0, so
        /// Position 4 with true and Position 5 with false both give the partial value 5. Such
        /// collisions are allowed, and Equals still tells the two apart.
        /// </summary>
        public override int GetHashCode()
        {
            return (
                this.ObjectRef.GetHashCode() 
                ^  this.Position.GetHashCode()
                ^  this.UseRelativeTime.GetHashCode()
                ^  this.VariableGuid.GetHashCode()
            );
        }
    }
}
