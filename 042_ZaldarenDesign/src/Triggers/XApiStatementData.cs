/*
 * Holds one trigger's xAPI statement settings: statement and target kinds, target GUID, free-text
 * target, verb, and the advanced JSON with its display name. The same seven fields pass through
 * the copy constructor, ISerializable (which also backs undo via Save and Restore), and XML
 * attributes, all keyed by the SerializationConstants names. A new field therefore has to be added
 * to every one of these paths. The target GUID is also exposed for identifier remapping.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml.Linq;
using System.Xml.Serialization;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design.Triggers
{
    [Serializable]
    [XmlRoot("xApiStatementData")]
    public sealed class XApiStatementData : IXApiStatementData, Model.IHistoryData, ISerializable, IIdentifierOwner
    {
        public Enums.XApiStatementType StatementType { get; set; }

        public Enums.XApiTargetType TargetType { get; set; }

        public Guid TargetGuid { get; set; }

        /// <summary>
        /// The string properties start empty rather than null. This matters because CreateXElement
        /// builds an XAttribute from each one, and a null attribute value throws
        /// ArgumentNullException.
        /// </summary>
        public string CustomTarget
        {
            get;
            set;
        } = string.Empty;

        public string AdvancedJson
        {
            get;
            set;
        } = string.Empty;

        public string AdvancedDisplayName
        {
            get;
            set;
        } = string.Empty;

        /// <summary>
        /// New statements default to the Experienced verb.
        /// </summary>
        public Enums.XApiVerb Verb
        {
            get;
            set;
        } = Enums.XApiVerb.Experienced;

        public XApiStatementData()
        { }

        /// <summary>
        /// Copies all seven fields one by one.
        /// </summary>
        public XApiStatementData(XApiStatementData other, CopyOptions copyOptions)
        {
            TargetGuid = other.TargetGuid;
            Verb = other.Verb;
            CustomTarget = other.CustomTarget;
            TargetType = other.TargetType;
            StatementType = other.StatementType;
            AdvancedJson = other.AdvancedJson;
            AdvancedDisplayName = other.AdvancedDisplayName;
        }

        /// <summary>
        /// Deserialization constructor, which fills the fields through SetObjectData.
        /// </summary>
        private XApiStatementData(SerializationInfo info, StreamingContext context) =>
            SetObjectData(info, context);

        public XApiStatementData(XElement xelement, Zaldaren.Runtime.Serialization.IXContext context) => ReadXElement(xelement, context);

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue(SerializationConstants.TargetGuid, TargetGuid);
            info.AddValue(SerializationConstants.Verb, Verb);
            info.AddValue(SerializationConstants.CustomTarget, CustomTarget);
            info.AddValue(SerializationConstants.TargetType, TargetType);
            info.AddValue(SerializationConstants.StatementType, StatementType);
            info.AddValue(SerializationConstants.AdvancedJson, AdvancedJson);
            info.AddValue(SerializationConstants.AdvancedDisplayName, AdvancedDisplayName);
        }

        /// <summary>
        /// TargetGuid is read without a fallback. Each other field passes its current value as the
        /// fallback argument, which during Restore is the value held before the undo.
        /// </summary>
        public void SetObjectData(SerializationInfo info, StreamingContext context)
        {
            TargetGuid = info.GetValue<Guid>(SerializationConstants.TargetGuid);
            Verb = info.GetValue(SerializationConstants.Verb, Verb);
            CustomTarget = info.GetString(SerializationConstants.CustomTarget, CustomTarget);
            TargetType = info.GetValue(SerializationConstants.TargetType, TargetType);
            StatementType = info.GetValue(SerializationConstants.StatementType, StatementType);
            AdvancedJson = info.GetString(SerializationConstants.AdvancedJson, AdvancedJson);
            AdvancedDisplayName = info.GetString(SerializationConstants.AdvancedDisplayName, AdvancedDisplayName);
        }

        /// <summary>
        /// Every field is written as an attribute, with enums by their names and the GUID in its
        /// standard string form.
        /// </summary>
        public XElement CreateXElement(Zaldaren.Runtime.Serialization.IXWriter writer, XName name)
        {
            return new XElement(name,
                new XAttribute(SerializationConstants.TargetGuid, TargetGuid),
                new XAttribute(SerializationConstants.Verb, Verb),
                new XAttribute(SerializationConstants.CustomTarget, CustomTarget),
                new XAttribute(SerializationConstants.TargetType, TargetType),
                new XAttribute(SerializationConstants.StatementType, StatementType),
                new XAttribute(SerializationConstants.AdvancedJson, AdvancedJson),
                new XAttribute(SerializationConstants.AdvancedDisplayName, AdvancedDisplayName));
        }

        /// <summary>
        /// A missing TargetGuid attribute makes the Guid cast throw. Enum attributes are read
        /// through the Attribute&lt;T&gt; extension.
        /// </summary>
        public void ReadXElement(XElement xelement, Zaldaren.Runtime.Serialization.IXContext context)
        {
            // XML reads cast attributes directly; a string field keeps its current value where
            // its attribute is missing.
            TargetGuid = (Guid)xelement.Attribute(SerializationConstants.TargetGuid);
            Verb = xelement.Attribute<Enums.XApiVerb>(SerializationConstants.Verb);
            CustomTarget = (string)xelement.Attribute(SerializationConstants.CustomTarget) ?? CustomTarget;
            TargetType = xelement.Attribute<Enums.XApiTargetType>(SerializationConstants.TargetType);
            StatementType = xelement.Attribute<Enums.XApiStatementType>(SerializationConstants.StatementType);
            AdvancedJson = (string)xelement.Attribute(SerializationConstants.AdvancedJson) ?? AdvancedJson;
            AdvancedDisplayName = (string)xelement.Attribute(SerializationConstants.AdvancedDisplayName) ?? AdvancedDisplayName;
        }

        /// <summary>
        /// Snapshots the fields through GetObjectData. Restore feeds them back through
        /// SetObjectData, so undo covers exactly the fields GetObjectData writes.
        /// </summary>
        public Model.IHistoryState Save()
        {
            return History.HistoryState.FromISerializable(this);
        }

        public void Restore(Model.IHistoryState state)
        {
            // The history state itself travels as the streaming context's additional data.
            var context = new StreamingContext(StreamingContextStates.Other, state);
            SetObjectData(state.Info, context);
        }

        /// <summary>
        /// Only TargetGuid is remapped. GUID text inside AdvancedJson is left as it is.
        /// </summary>
        public void ReplaceGuidFast(Guid oldGuid, Guid newGuid)
        {
            if (TargetGuid == oldGuid)
                TargetGuid = newGuid;
        }

        IEnumerable<(Guid guid, IIdentifierOwner owner)> IIdentifierOwner.Guids
        {
            get
            {
                // Always reports exactly one pair, even when TargetGuid is Guid.Empty.
                yield return (TargetGuid, this);
            }
        }

        /// <summary>
        /// These names key both the binary and XML forms, so renaming one stops existing data from
        /// reading back into that field.
        /// </summary>
        private static class SerializationConstants
        {
            internal const string TargetGuid = "TargetGuid";
            internal const string Verb = "Verb";
            internal const string CustomTarget = "CustomTarget";
            internal const string TargetType = "TargetType";
            internal const string StatementType = "StatementType";
            internal const string AdvancedJson = "AdvancedJson";
            internal const string AdvancedDisplayName = "AdvancedDisplayName";
        }
    }
}
