/*
 * Holds the data for a custom trigger action, a GUID, an enum name, a string and a flag, all
 * stored on a CustomActionDataModel. Every property setter records the change through
 * RegisterUndo. The Guid, StringData and BoolData setters also mark the current project file dirty
 * when the value really changes. Restore and the serialization constructor both call
 * SetObjectData, and LegacySetObjectData refills the model from SerializationInfo keys. The GUID
 * is reported as an identifier through IIdentifierOwner, and ReplaceGuidFast can replace it
 * without undo.
 */
using System;
using System.Collections.Generic;
using Zaldaren.Text;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Zaldaren.DataModel;
using Zaldaren.DataModel.Enums;
using Zaldaren.DataModel.SimpleTypes;
using Zaldaren.DataModel.Triggers;
using Zaldaren.Design;
using Zaldaren.Design.Triggers;
using Zaldaren.Drawing.Theme;
using Zaldaren.History;
using Zaldaren.Model;
using Zaldaren.Runtime;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Undo;

namespace Zaldaren.Design.DataModel.Triggers
{
    [Serializable]
    [XmlRoot("customActionData")]
    public sealed class CustomActionData : ModelItem<CustomActionDataModel>, ICustomActionData, IHistoryData, IIdentifierOwner
    {
        /// <summary>
        /// SerializationConstants
        /// </summary>
        public static class SerializationConstants
        {
            public const string EnumName = "enumName";
            public const string StringData = "stringdata";
            public const string Guid = "guid";
            public const string BoolData = "booldata";
        }

        [XmlAttribute("guid")]
        public Guid Guid
        {
            get { return Model.Guid; }
            set
            {
                // The comparison runs before RegisterUndo writes the model, because afterwards the
                // old and new values would be equal.
                var changed = (Model.Guid != value);
                this.RegisterUndo(() => Model.Guid, value);

                // Dirty marking is skipped when no project file is current.
                if (changed && ProjectFile.Current != null)
                {
                    ProjectFile.Current.MakeDirty(false);
                }
            }
        }

        [XmlAttribute("enumName")]
        public string? EnumName
        {
            get { return Model.EnumName; }
            set
            {
                // Unlike the other setters, this one registers undo but never marks the project
                // dirty.
                this.RegisterUndo(() => Model.EnumName, value);
            }
        }

        [XmlAttribute("stringdata")]
        public string? StringData
        {
            get { return Model.StringData; }
            set
            {
                var changed = (Model.StringData != value);
                this.RegisterUndo(() => Model.StringData, value);

                if (changed && ProjectFile.Current != null)
                {
                    ProjectFile.Current.MakeDirty(false);
                }
            }
        }

        [XmlAttribute("booldata")]
        public bool BoolData
        {
            get { return Model.BoolData; }
            set
            {
                var changed = (Model.BoolData != value);
                this.RegisterUndo(() => Model.BoolData, value);

                if (changed && ProjectFile.Current != null)
                {
                    ProjectFile.Current.MakeDirty(false);
                }
            }
        }

        public bool IsEmpty => Model.IsEmpty;

        public CustomActionData()
        {
        }

        /// <summary>
        /// Writes straight to the model, so building with values records no undo step and marks
        /// nothing dirty.
        /// </summary>
        public CustomActionData(Guid guid, string enumName)
        {
            Model.Guid = guid;
            Model.EnumName = enumName;
        }

        public CustomActionData(CustomActionDataModel model) : base(model)
        {
        }

        private CustomActionData(SerializationInfo info, StreamingContext context)
        {
            SetObjectData(info, context);
        }

        IHistoryState IHistoryData.Save()
        {
            return HistoryState.FromISerializable(this, true, false);
        }

        /// <summary>
        /// Wraps the saved state in a StreamingContext with state Other, then refills the model
        /// from the state's SerializationInfo.
        /// </summary>
        void IHistoryData.Restore(IHistoryState state)
        {
            var innerContext = new StreamingContext(StreamingContextStates.Other, state);
            SetObjectData(state.Info, innerContext);
        }

        /// <summary>
        /// Each read passes the current model value as its fallback, except the GUID, whose
        /// fallback is Guid.Empty.
        /// </summary>
        protected override void LegacySetObjectData(SerializationInfo info, StreamingContext context)
        {
            Model.EnumName = info.GetString(SerializationConstants.EnumName, Model.EnumName);

            Model.StringData = info.GetString(SerializationConstants.StringData, Model.StringData);

            Model.Guid = info.GetValue(SerializationConstants.Guid, Guid.Empty);

            Model.BoolData = info.GetBoolean(SerializationConstants.BoolData, Model.BoolData);
        }

        /// <summary>
        /// Swaps the GUID only when it equals oldGuid, with no undo step and no dirty marking.
        /// </summary>
        public void ReplaceGuidFast(Guid oldGuid, Guid newGuid)
        {
            if (Model.Guid == oldGuid)
            {
                Model.Guid = newGuid;
            }
        }

        /// <summary>
        /// Yields exactly one pair, the model's GUID with this object as owner, even when the GUID
        /// is Guid.Empty.
        /// </summary>
        IEnumerable<(Guid guid, IIdentifierOwner owner)> IIdentifierOwner.Guids
        {
            get
            {
                yield return (Model.Guid, this);
            }
        }
    }
}
