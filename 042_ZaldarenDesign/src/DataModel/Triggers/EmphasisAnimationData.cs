/*
 * Wraps a model holding two Guids, one for a shape and one for an emphasis animation, and routes
 * every property write through RegisterUndo so that edits can be undone. Save and Restore snapshot
 * and reapply the whole object through its ISerializable data for the history system. ReadXml and
 * WriteXml store both Guids as attributes of a single element, and the IIdentifierOwner members
 * let callers list those Guids or swap one for another.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Zaldaren.DataModel;
using Zaldaren.DataModel.SimpleTypes;
using Zaldaren.DataModel.Triggers;
using Zaldaren.Design.Triggers;
using Zaldaren.History;
using Zaldaren.Model;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Undo;
using Zaldaren.Text.Xml;

// ReSharper disable once CheckNamespace
namespace Zaldaren.Design.DataModel.Triggers
{
    [Schema("emphasisAnimationData")]
    public sealed class EmphasisAnimationData : ModelItem<EmphasisAnimationDataModel>,
        IEmphasisAnimationData,
        IHistoryData,
        ISerializable,
        IIdentifierOwner,
        IXmlSerializable
    {
        public Guid ShapeGuid
        {
            get => Model.ShapeGuid;
            set => this.RegisterUndo(() => Model.ShapeGuid, value);
        }

        public Guid EmphasisAnimationGuid
        {
            get => Model.EmphasisAnimationGuid;
            set => this.RegisterUndo(() => Model.EmphasisAnimationGuid, value);
        }

        /// <summary>
        /// Both pairs name this instance as owner, so a caller that finds either Guid can hand it
        /// back to ReplaceGuidFast.
        /// </summary>
        IEnumerable<(Guid, IIdentifierOwner)> IIdentifierOwner.Guids
        {
            get
            {
                yield return (ShapeGuid, this);
                yield return (EmphasisAnimationGuid, this);
            }
        }

        #region Constructors

        public EmphasisAnimationData()
        {
        }

        public EmphasisAnimationData(EmphasisAnimationDataModel model)
            : base(model)
        {
        }

        private EmphasisAnimationData(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        #endregion

        public IHistoryState Save()
        {
            return HistoryState.FromISerializable(this);
        }

        public void Restore(IHistoryState state)
        {
            // The history state itself travels as the additional context of the StreamingContext,
            // with the state flag set to Other.
            base.SetObjectData(state.Info, new StreamingContext(StreamingContextStates.Other, state));
        }

        public void ReplaceGuidFast(Guid oldGuid, Guid newGuid)
        {
            // The two checks are independent, so if both Guids equal oldGuid both are replaced.
            // Each assignment goes through a setter and is therefore registered with undo.
            if (ShapeGuid == oldGuid)
            {
                ShapeGuid = newGuid;
            }

            if (EmphasisAnimationGuid == oldGuid)
            {
                EmphasisAnimationGuid = newGuid;
            }
        }

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            // Writing to Model directly bypasses RegisterUndo, so loading from XML leaves no undo
            // entries.
            Model.ShapeGuid = reader.GetAttributeAsGuid("ShapeGuid");
            Model.EmphasisAnimationGuid = reader.GetAttributeAsGuid("EmphasisAnimationGuid");
            // Skip moves the reader past the whole element, including any content, so the next
            // read starts after it.
            reader.Skip();
        }

        public void WriteXml(XmlWriter writer)
        {
            // Only attributes are written, which matches ReadXml reading attributes and skipping
            // the rest.
            writer.WriteAttribute("ShapeGuid", Model.ShapeGuid);
            writer.WriteAttribute("EmphasisAnimationGuid", Model.EmphasisAnimationGuid);
        }

        private static class SerializationConstants
        {
            internal const string ShapeGuid = "ShapeGuid";
            internal const string EmphasisAnimationGuid = "EmphasisAnimationGuid";
        }
    }
}
