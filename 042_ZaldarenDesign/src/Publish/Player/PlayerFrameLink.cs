/*
 * Models one link in a player frame: an id, text that can vary by language, an alignment, a
 * position index, a checked flag and a collection of triggers run when the link is clicked. The
 * link hosts its own triggers, so each way of building it (new, copy, binary deserialization, XML
 * reading) has to leave the trigger collection pointing back at this instance. State moves by
 * three routes: ISerializable for binary data and for undo snapshots through Save and Restore,
 * ReadXml and WriteXml for the XML form, and ObjectCloner for copies.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Zaldaren.Bridgewater.Player;
using Zaldaren.Bridgewater.Player.Events.Object;
using Zaldaren.Collections;
using Zaldaren.Design.Localization.Properties;
using Zaldaren.Design.Properties;
using Zaldaren.Design.Triggers;
using Zaldaren.History;
using Zaldaren.Model;
using Zaldaren.Player;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Text.Forms;
using Zaldaren.Text.Xml;
using Zaldaren.Translation;
using Zaldaren.Undo;
using Zaldaren.Windows.Forms.Spelling;
using Action = Zaldaren.Design.Triggers.Action;

namespace Zaldaren.Design.Publish.Player
{
    using Resources = Zaldaren.Design.Properties.Resources;

    [XmlRoot("link")]
    [Serializable]
    public sealed class PlayerFrameLink : IXmlSerializable, 
                                          IHistoryData, 
                                          ISerializable,
                                          ITriggerProvider, 
                                          ITrigger, 
                                          IDeserializationCallback,
                                          ICloneable,
                                          IGenericTextBlockClient
    {
        /// <summary>
        /// Keys for binary and history data; renaming one breaks matching with data written under
        /// the old key. The checked key here is "_checked", while the XML form uses "checked".
        /// </summary>
        private static class SerializationConstants
        {
            public const string Id = "id";
            public const string Link = "link";
            public const string Triggers = "triggers";
            public const string Alignment = "alignment";
            public const string Checked = "_checked";
            public const string Index = "index";
            public const string LocalizedLink = "localizedLink";
        }

        /// <summary>
        /// Names for the XML form; the link text itself goes into the "value" attribute.
        /// </summary>
        private static class XmlSerializationConstants
        {
            public const string Id = "id";
            public const string Link = "value";
            public const string Alignment = "alignment";
            public const string Index = "index";
            public const string Checked = "checked";
            public const string Triggers = "triggers";
            public const string Trigger = "trigger";
            public const string LocalizedLink = "localizedLink";
            public const string LocalizedString = "LocalizedString";
        }

        [XmlAttribute("id")]
        public string Id
        {
            get { return id; }
            set { id = value; }
        }

        [XmlAttribute("value")]
        public string XmlLink
        {
            get { return link; }
            set { link = value; }
        }

        [XmlIgnore]
        public string Link
        {
            // Looks the text up in LocalizedLinkString for the current project's languages, with
            // the raw link as base value; with no open project the languages argument is null. The
            // setter passes the backing field by ref so the localized store can update it.
            get { return LocalizedLinkString[ProjectProvider.Current?.Languages, link]; }
            set { LocalizedLinkString.Set(ProjectProvider.Current?.Languages, value, ref link); }
        }

        [XmlElement("localizedLink")]
        public LocalizedString LocalizedLinkString
        {
            // Created on first read so callers never see null, but until then the field stays
            // null, which WriteXml checks to skip the localized element.
            get => localizedLinkString ?? (localizedLinkString = new());
            set => localizedLinkString = value;
        }

        private LocalizedString localizedLinkString;

        public string GetLinkForLanguage(ILanguage language)
        {
            // Needs an open project: unlike Link, a null ProjectProvider.Current throws here.
            var languages = ProjectProvider.Current!.Languages;
            return LocalizedLinkString.Get(languages, language, link);
        }

        [XmlAttribute("alignment")]
        public string Alignment
        {
            get { return alignment; }
            set { alignment = value; }
        }

        [XmlAttribute("index")]
        public int Index
        {
            get { return index; }
            set { index = value; }
        }

        [XmlAttribute("checked")]
        public bool Checked
        {
            get { return _checked; }
            set { _checked = value; }
        }

        [XmlIgnore]
        public bool IgnoreSlideLock
        {
            get { return true; }
        }

        [XmlIgnore]
        public ITriggerBase[] TriggersList
        {
            // Gives null if triggers is null, otherwise a new array holding only the ITriggerBase
            // items.
            get
            {
                ITriggerCollection triggerCollection = triggers;
                return triggerCollection?.OfType<ITriggerBase>().ToArray();
            }
            set
            {
                // Replaces the whole collection with a new one owned by this link and points each
                // trigger back at this link before adding it; a null value throws in the loop.
                triggers = new TriggerCollection(this);
                foreach (var t in value)
                {
                    t.ITrigger = this;
                }
                triggers.AddRange(value);
            }
        }

        [XmlIgnore]
        public ITriggerCollection Triggers => triggers;

        private ITriggerCollection triggers;

        public void Publish(bwEvtCustomObject evtLink, IPlayerService service, bwContent content)
        {
            // Triggers are published in collection order, with the content passed both as the
            // content and as the context argument.
            foreach (ITriggerBase t in Triggers)
            {
                TriggerPublish.PublishActions(evtLink, service, content, t, content, "_current", false, false, null, null);
            }
        }

        /// <summary>
        /// Always empty; the block identity lives in the separate guid field used by
        /// IGenericTextBlockClient.
        /// </summary>
        public Guid Guid => Guid.Empty;

        public override string ToString()
        {
            return Link;
        }

        private string id = string.Empty;
        private string link = string.Empty;
        private string alignment = string.Empty;
        /// <summary>
        /// -1 is the unset index; ReadXml uses the same default when the attribute is absent.
        /// </summary>
        private int index = -1;
        /// <summary>
        /// Links start checked; ReadXml also treats a missing checked attribute as true.
        /// </summary>
        private bool _checked = true;
        private Guid guid = Guid.Empty;

        public PlayerFrameLink()
        {
            // Each new link gets a unique key, which also serves as the id of its click event.
            id = CommonUtils.GetUniqueKey();
            triggers = new TriggerCollection(this);
        }

        /// <summary>
        /// The copy keeps the same id, so its click event key matches the original's; guid is not
        /// copied, so the copy makes its own block guid on first use.
        /// </summary>
        public PlayerFrameLink(PlayerFrameLink other, CopyOptions copyOptions)
        {
            id = other.id;
            link = other.link;
            triggers = ObjectCloner.CloneMember(other.triggers, copyOptions);
            alignment = other.alignment;
            _checked = other._checked;
            index = other.index;
            localizedLinkString = ObjectCloner.CloneMember(other.localizedLinkString, copyOptions);
            // The cloned collection is re-pointed at this copy as its owner.
            triggers.ITrigger = this;
        }

        /// <summary>
        /// Keeps actions from the common, more and project groups, then drops six that the link
        /// does not offer; order follows TriggerActions.Items and a new list is built on each call.
        /// </summary>
        public List<TriggerAction> GetSupportedActions()
        {
            List<TriggerAction> supportedActions = [];
            foreach (TriggerAction ta in TriggerActions.Items)
            {
                if (ta.ActionGroup == ActionGroup.CommonActions ||
                    ta.ActionGroup == ActionGroup.MoreActions ||
                    ta.ActionGroup == ActionGroup.ProjectActions)
                {
                    if (ta.Action != Action.adjustVar &&
                        ta.Action != Action.showSubSlide &&
                        ta.Action != Action.hideSubSlide &&
                        ta.Action != Action.ResumeTimeline &&
                        ta.Action != Action.PauseTimeline &&
                        ta.Action != Action.restartProject)
                    {
                        supportedActions.Add(ta);
                    }
                }
            }
            return supportedActions;
        }

        #region ISerializable

        /// <summary>
        /// Does not set the trigger owner; OnDeserialization does that later.
        /// </summary>
        private PlayerFrameLink(SerializationInfo info, StreamingContext context)
        {
            SetObjectData(info, context);
        }

        /// <summary>
        /// guid is not written, so a restored link keeps or regenerates its block guid on its own.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue(SerializationConstants.Id, id);
            info.AddValue(SerializationConstants.Index, index);
            info.AddValue(SerializationConstants.Link, link);
            info.AddValue(SerializationConstants.Triggers, triggers);
            info.AddValue(SerializationConstants.Alignment, alignment);
            info.AddValue(SerializationConstants.Checked, _checked);
            info.AddValue(SerializationConstants.LocalizedLink, localizedLinkString);
        }

        public IHistoryState Save()
        {
            // The snapshot is taken through GetObjectData, so it holds the same fields as binary
            // data.
            return HistoryState.FromISerializable(this);
        }

        /// <summary>
        /// Reads the snapshot back into this same instance rather than building a new link.
        /// </summary>
        public void Restore(IHistoryState state)
        {
            StreamingContext context = new StreamingContext(StreamingContextStates.Other, state);
            SetObjectData(state.Info, context);
        }

        /// <summary>
        /// The last four reads pass the current value as a default, so data without them leaves
        /// alignment, checked and index unchanged; the localized text defaults to null instead.
        /// </summary>
        public void SetObjectData(SerializationInfo info, StreamingContext context)
        {
            id = Serialization.GetString(info, SerializationConstants.Id, id);
            link = Serialization.GetString(info, SerializationConstants.Link, link);
            triggers = (ITriggerCollection)Serialization.GetValue(info, SerializationConstants.Triggers, typeof(ITriggerCollection));
            alignment = Serialization.TryGetString(info, SerializationConstants.Alignment, alignment);
            _checked = Serialization.TryGetBoolean(info, SerializationConstants.Checked, _checked);
            index = Serialization.TryGetInt32(info, SerializationConstants.Index, index);
            localizedLinkString = Serialization.TryGetValue(info, SerializationConstants.LocalizedLink, (LocalizedString)null);
        }

        #endregion

        #region ITriggerProvider implementation

        ITrigger ITriggerProvider.Owner => this;
        int ITriggerProvider.Version => 1;
        string ITriggerProvider.TriggerGroupName(ITriggerBase trigger)
        {
            return string.Empty;
        }
        void ITriggerProvider.NotifyTriggerChange()
        {
        }
        string ITriggerProvider.Name => Link;
        ITriggerCollection ITriggerProvider.Triggers => Triggers;
        IShapeCollection ITriggerProvider.Shapes => null;
        List<IShape> ITriggerProvider.GetAvailableShapes()
        {
            return null;
        }
        bool ITriggerProvider.CanHaveTriggers => true;
        IProject ITriggerProvider.Project => ProjectProvider.Current;
        bool ITriggerProvider.SupportsEvent(string eventId)
        {
            return true;
        }
        public bool UseDefaultTriggerEvent => false;
        string ITriggerProvider.DefaultTriggerEvent => "OnClick";

        #endregion

        #region Implementation of ITrigger

        /// <summary>
        /// Restores the owner back-reference that the deserialization constructor leaves unset.
        /// </summary>
        void IDeserializationCallback.OnDeserialization(object sender)
        {
            triggers.ITrigger = this;
        }

        ISlide ITrigger.RootSlide => null;
        /// <summary>
        /// A key is produced only when the context is bwContent, as the target's absolute key
        /// within it; any other context gives an empty string.
        /// </summary>
        string ITrigger.GetRelativeKey(ICollectionItem oTarget, object context)
        {
            if (context is bwContent global)
            {
                return oTarget.GetAbsoluteKey(global);
            }
            return string.Empty;
        }
        string ITrigger.GetAbsoluteKey(object context)
        {
            return string.Empty;
        }

        void ITrigger.HighlightShape(IShape shape)
        {
        }

        void ITrigger.HighlightShapes(IEnumerable<IShape> shapes)
        {
        }

        bool ITrigger.AssignsValueToVariable => false;
        string ITrigger.Name => Link;
        string ITrigger.DisplayName => Link;
        string ITrigger.TypeName => "Frame link";

        void ITrigger.Change(bool value)
        {
        }

        void ITrigger.AddHistory(string text)
        {
        }

        IUndoManager ITrigger.UndoManager => ProjectProvider.Current!.UndoManager;

        IProject ITrigger.Project => ProjectProvider.Current;
        IShapeCollection ITrigger.Shapes => null;
        IAssets ITrigger.Assets => ProjectProvider.Current!.Assets;
        ITriggerCollection ITrigger.Triggers => Triggers;

        /// <summary>
        /// One custom event, whose id is the link Id; ITrigger.SupportsEvent accepts only that id,
        /// whereas the ITriggerProvider version accepts any.
        /// </summary>
        List<TriggerEvent> ITrigger.GetCustomEvents()
        {
            return
            [
                new TriggerEvent(Id, Resources.ClickEvent)
            ];
        }
        bool ITrigger.SupportsEvent(string eventId)
        {
            return eventId == Id;
        }
        List<IShape> ITrigger.GetAvailableShapes()
        {
            return null;
        }
        bool ITrigger.Edit()
        {
            return false;
        }
        List<TriggerAction> ITrigger.SupportedActions()
        {
            return GetSupportedActions();
        }
        bool ITrigger.Pause => false;
        bool ITrigger.ImmediateAction => true;
        List<Guid> ITrigger.SpecialVariableGuids()
        {
            return null;
        }
        string ITrigger.DefaultTriggerEvent => "OnClick";

        #endregion

        public object Clone()
        {
            return ObjectCloner.Clone(this, null, CopyOptions.Clone);
        }

        #region Implementation of IGenericTextBlockClient

        Guid IGenericTextBlockClient.BlockGuid
        {
            get
            {
                if (guid == Guid.Empty)
                {
                    // Created lazily and kept for this instance's lifetime; it is not saved in
                    // binary or XML data, so a reloaded link gets a fresh one.
                    guid = Guid.NewGuid();
                }
                return guid;
            }
        }

        string IGenericTextBlockClient.SpellingLink
        {
            get { return string.Empty; }
        }

        void IGenericTextBlockClient.SpellingLinkClicked(SpellingLinkClickedEventArgs e)
        {
        }

        IUndoManager IGenericTextBlockClient.UndoManager
        {
            get { return ProjectFile.Current.UndoManager; }
        }

        #endregion

        public XmlSchema GetSchema()
        {
            return null;
        }

        /// <summary>
        /// Expects the link element with its attributes, then optionally a triggers element of
        /// trigger children and a localizedLink element, then the closing link tag.
        /// </summary>
        public void ReadXml(XmlReader reader)
        {
            id = reader.GetAttribute(XmlSerializationConstants.Id);
            link = reader.GetAttribute(XmlSerializationConstants.Link);
            alignment = reader.GetAttribute(XmlSerializationConstants.Alignment);
            index = reader.GetAttributeAsInt(XmlSerializationConstants.Index) ?? -1;
            // A missing attribute means true; the check ignores case, so "True" counts as true
            // while "1" or "yes" give false.
            _checked = (reader.GetAttribute(XmlSerializationConstants.Checked) ?? "true").ToLower() == "true";
            reader.Read();
            if (reader.IsStartElement(XmlSerializationConstants.Triggers))
            {
                List<ITriggerBase> list = [];
                // Read before ReadStartElement: an empty <triggers/> has no end tag, so
                // ReadEndElement must be skipped for it.
                bool triggersEmpty = reader.IsEmptyElement;
                reader.ReadStartElement(XmlSerializationConstants.Triggers);
                while (reader.IsStartElement(XmlSerializationConstants.Trigger))
                {
                    // Every trigger is read as Trigger, whatever type wrote it.
                    XmlSerializer serializer = new XmlSerializer(typeof(Trigger));
                    list.Add((ITriggerBase)serializer.Deserialize(reader));
                }
                if (!triggersEmpty)
                {
                    reader.ReadEndElement();
                }
                // Without a triggers element this setter is not run and the constructor's empty
                // collection stays.
                TriggersList = list.ToArray();
            }
            if (reader.IsStartElement(XmlSerializationConstants.LocalizedLink))
            {
                // An empty <localizedLink/> is just stepped over, leaving the field as it was.
                if (reader.IsEmptyElement)
                {
                    reader.Read();
                }
                else
                {
                    reader.ReadStartElement();
                    localizedLinkString = PlayerLocalizedStringXmlSerializer.Deserialize(reader);
                    reader.ReadEndElement();
                }
            }
            // Consumes the closing link tag so the reader ends after this element.
            reader.ReadEndElement();
        }

        public void WriteXml(XmlWriter writer)
        {
            // A language-aware writer selects one language: with a writer set to French, value
            // gets the French text and the localizedLink element is left out; a plain writer
            // stores the raw link plus all localized data.
            var textLanguageWriter = writer as XmlTextLanguageWriter;
            var language = textLanguageWriter?.Language;
            writer.WriteAttribute(XmlSerializationConstants.Id, id);
            writer.WriteAttribute(XmlSerializationConstants.Link, language == null ? link : GetLinkForLanguage(language));
            writer.WriteAttribute(XmlSerializationConstants.Alignment, alignment);
            writer.WriteAttribute(XmlSerializationConstants.Index, index);
            writer.WriteAttribute(XmlSerializationConstants.Checked, XmlConvert.ToString(_checked));
            // The triggers element is always written, empty when there are none; each trigger uses
            // a serializer for its runtime type.
            writer.WriteStartElement(XmlSerializationConstants.Triggers);
            foreach (ITriggerBase t in TriggersList)
            {
                XmlSerializer serializer = new XmlSerializer(t.GetType());
                serializer.Serialize(writer, t);
            }
            writer.WriteEndElement();
            // Checks the field, not the property, so a never-touched localized string is not
            // created just to be written.
            if (language == null && localizedLinkString != null)
            {
                writer.WriteStartElement(XmlSerializationConstants.LocalizedLink);
                PlayerLocalizedStringXmlSerializer.Serialize(writer, localizedLinkString, XmlSerializationConstants.LocalizedString);
                writer.WriteEndElement();
            }
        }
    }
}
