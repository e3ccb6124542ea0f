/*
 * Holds the settings of one xAPI statement, kept in an XApiStatementDataModel: statement type,
 * target type, target identifier or custom target, verb, and advanced JSON with its display name.
 * Property setters route edits through RegisterUndo. Save and Restore snapshot and reapply the
 * object through its ISerializable form. ReadXml and WriteXml mirror each other as attributes on
 * one element. Old data is read by LegacySetObjectData through the setters, and the single target
 * identifier is exposed for remapping through IIdentifierOwner and ReplaceGuidFast.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Zaldaren.DataModel;
using Zaldaren.DataModel.Enums;
using Zaldaren.DataModel.Triggers;
using Zaldaren.Design.Triggers;
using Zaldaren.History;
using Zaldaren.Model;
using Zaldaren.Undo;
using Zaldaren.DataModel.SimpleTypes;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Text.Xml;

namespace Zaldaren.Design.DataModel.Triggers
{
    [Serializable]
    [XmlRoot("xApiStatementData")]
    public sealed class XApiStatementData : ModelItem<XApiStatementDataModel>,
        IXApiStatementData,
        IHistoryData,
        ISerializable,
        IIdentifierOwner,
        IXmlSerializable
    {
        /// <summary>
        /// The model value is converted through the unqualified XApiStatementType and then cast to
        /// the Zaldaren.Enums type, and the setter reverses that conversion; TargetType and Verb
        /// follow the same pattern.
        /// </summary>
        public Zaldaren.Enums.XApiStatementType StatementType
        {
            get => (Zaldaren.Enums.XApiStatementType)(XApiStatementType)Model.StatementType;
            set => this.RegisterUndo(() => Model.StatementType, (XApiStatementType)value,
                nameof(StatementType));
        }

        public Zaldaren.Enums.XApiTargetType TargetType
        {
            get => (Zaldaren.Enums.XApiTargetType)(XApiTargetType)Model.TargetType;
            set => this.RegisterUndo(() => Model.TargetType, (XApiTargetType)value,
                nameof(TargetType));
        }

        public Guid TargetGuid
        {
            get => (Guid)Model.TargetGuid;
            set => this.RegisterUndo(() => Model.TargetGuid, value,
                nameof(TargetGuid));
        }

        /// <summary>
        /// CustomTarget, AdvancedJson and AdvancedDisplayName are plain strings returned as stored,
        /// with no parsing or validation here.
        /// </summary>
        public string CustomTarget
        {
            get => (string)Model.CustomTarget;
            set => this.RegisterUndo(() => Model.CustomTarget, value,
                nameof(CustomTarget));
        }

        public Zaldaren.Enums.XApiVerb Verb
        {
            get => (Zaldaren.Enums.XApiVerb)(XApiVerb)Model.Verb;
            set => this.RegisterUndo(() => Model.Verb, (XApiVerb)value,
                nameof(Verb));
        }

        public string AdvancedJson
        {
            get => (string)Model.AdvancedJson;
            set => this.RegisterUndo(() => Model.AdvancedJson, value,
                nameof(AdvancedJson));
        }

        public string AdvancedDisplayName
        {
            get => (string)Model.AdvancedDisplayName;
            set => this.RegisterUndo(() => Model.AdvancedDisplayName, value,
                nameof(AdvancedDisplayName));
        }

        #region Constructors

        public XApiStatementData()
        {
        }

        public XApiStatementData(XApiStatementDataModel model) : base(model)
        {
        }

        private XApiStatementData(
            SerializationInfo info,
            StreamingContext context) : base(info, context)
        {
        }

        #endregion

        #region History

        public IHistoryState Save()
        {
            // Snapshots this object through its ISerializable implementation for later use by
            // Restore.
            return HistoryState.FromISerializable(this, true, false);
        }

        public void Restore(IHistoryState state)
        {
            // The saved state travels as the StreamingContext's additional object with the Other
            // state, and its SerializationInfo is handed to the base SetObjectData.
            var context = new StreamingContext(StreamingContextStates.Other,
                state);
            base.SetObjectData(state.Info, context);
        }

        protected override void LegacySetObjectData(SerializationInfo info,
            StreamingContext context)
        {
            // Each value is assigned through its property setter, so legacy loading also passes
            // through RegisterUndo. Every read passes the current value as its second argument,
            // except TargetGuid, which passes Guid.Empty.
            StatementType = info.GetValue(SerializationConstants.StatementType,
                StatementType);
            TargetType = info.GetValue(SerializationConstants.TargetType,
                TargetType);
            TargetGuid = info.GetValue(SerializationConstants.TargetGuid,
                Guid.Empty);
            CustomTarget = info.GetString(SerializationConstants.CustomTarget,
                CustomTarget);
            Verb = info.GetValue(SerializationConstants.Verb, Verb);
            AdvancedJson = info.GetValue(SerializationConstants.AdvancedJson,
                AdvancedJson);
            AdvancedDisplayName = info.GetValue(SerializationConstants.AdvancedDisplayName,
                AdvancedDisplayName);
        }

        #endregion

        #region Helper Methods

        public void ReplaceGuidFast(Guid oldGuid, Guid newGuid)
        {
            // Only an exact match is replaced, and it goes through the setter, so the swap passes
            // through RegisterUndo like any other edit; other identifiers are left alone.
            if (this.TargetGuid == oldGuid)
            {
                TargetGuid = newGuid;
            }
        }

        #endregion

        #region IIdentifierOwner

        IEnumerable<(Guid guid, IIdentifierOwner owner)> IIdentifierOwner.Guids
        {
            // Exactly one pair is yielded, the current TargetGuid with this object as owner,
            // whatever the target type is.
            get { yield return (TargetGuid, this); }
        }

        #endregion

        #region IXmlSerializable

        public XmlSchema GetSchema()
        {
            // No schema is supplied.
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            // Reads set the model fields directly, bypassing RegisterUndo, and use the same
            // attribute names that WriteXml produces.
            Model.StatementType = reader.GetAttributeAsEnum<XApiStatementType>("StatementType");
            Model.TargetType = reader.GetAttributeAsEnum<XApiTargetType>("TargetType");
            Model.TargetGuid = reader.GetAttributeAsGuid("TargetGuid");
            Model.CustomTarget = reader.GetAttribute("CustomTarget");
            Model.Verb = reader.GetAttributeAsEnum<XApiVerb>("Verb");
            Model.AdvancedJson = reader.GetAttribute("AdvancedJson");
            Model.AdvancedDisplayName = reader.GetAttribute("AdvancedDisplayName");
            // Skip moves the reader past this element and any content it holds, leaving it at the
            // next node for the caller.
            reader.Skip();
        }

        public void WriteXml(XmlWriter writer)
        {
            // Only attributes are written, matching what ReadXml reads back; the caller opens and
            // closes the element itself.
            writer.WriteAttribute("StatementType", Model.StatementType);
            writer.WriteAttribute("TargetType", Model.TargetType);
            writer.WriteAttribute("TargetGuid", Model.TargetGuid);
            writer.WriteAttribute("CustomTarget", Model.CustomTarget);
            writer.WriteAttribute("Verb", Model.Verb);
            writer.WriteAttribute("AdvancedJson", Model.AdvancedJson);
            writer.WriteAttribute("AdvancedDisplayName", Model.AdvancedDisplayName);
        }

        #endregion
        
        #region Legacy Serialization Constants

        /// <summary>
        /// Key names used by LegacySetObjectData; they are the same strings as the XML attribute
        /// names.
        /// </summary>
        static class SerializationConstants
        {
            internal const string StatementType = "StatementType";
            internal const string TargetType = "TargetType";
            internal const string TargetGuid = "TargetGuid";
            internal const string CustomTarget = "CustomTarget";
            internal const string Verb = "Verb";
            internal const string AdvancedJson = "AdvancedJson";
            internal const string AdvancedDisplayName = "AdvancedDisplayName";
        }

        #endregion
    }
}
