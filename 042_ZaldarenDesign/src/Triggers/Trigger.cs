namespace Zaldaren.Design.Triggers
{
    using Zaldaren;
    using Zaldaren.Collections;
    using Zaldaren.Collections.Generic;
    using Zaldaren.Design.Publish;
    using Zaldaren.Design.Shapes;
    using Zaldaren.Design.Shapes.MotionPaths;
    using Zaldaren.Design.Triggers.UI;
    using Zaldaren.Enums;
    using Zaldaren.Globalization;
    using Zaldaren.History;
    using Zaldaren.Model;
    using Zaldaren.ProjectVisitor;
    using Zaldaren.Resources;
    using Zaldaren.Runtime;
    using Zaldaren.Runtime.InteropServices;
    using Zaldaren.Runtime.Serialization;
    using Zaldaren.Timeline.Model;
    using Zaldaren.Translation;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Linq;
    using System.Reactive;
    using System.Reflection;
    using System.Text;
    using System.Windows.Forms;
    using System.Xml.Linq;
    using System.Xml.Serialization;
    using System.Runtime.Serialization;

    /// <summary>
    /// Trigger is the editable trigger record. It is serialized through XmlSerializer attributes,
    /// ISerializable and the XElement overrides, and it reports variables, assets, identifiers and
    /// translation units to the project visitors through the interfaces it implements.
    /// </summary>
    [Serializable]
    [XmlRoot("trigger")]
    public class Trigger : HistoryCollectionItem, ITriggerBase, IDeepCloneable, IVariableReferenced, ITranslationItemsProvider, IAssetUser, IAssetConsumer, IManifestFeatureData, ITranslationNode, IProjectNode, IIdentifierOwner, IRepairableTranslationNode
    {
        /// <summary>
        /// Element name returned by the XName override below, so the base XElement writer emits
        /// this trigger under the short name "trig".
        /// </summary>
        public const string LocalName = "trig";

        /// <summary>
        /// Row height in pixels that DrawTrigger returns without drawing anything when the trigger
        /// has no owning ITrigger.
        /// </summary>
        public const int ItemDefaultHeight = 28;

        /// <summary>
        /// The string constant converts implicitly to an XName, so no namespace is attached to the
        /// element name.
        /// </summary>
        protected override XName XName => LocalName;

        /// <summary>
        /// Fallback owner that the ITrigger getter uses only when neither OwnerData nor Owner is
        /// set; the setter writes only this field.
        /// </summary>
        private ITrigger itrigger = null;

        /// <summary>
        /// The conditions this trigger has
        /// </summary>
        protected TriggerConditionCollection conditions;


        /// <summary>
        /// Empty constructor
        /// </summary>
        public Trigger()
            : this(string.Empty, TriggerType.User)
        {
        }

        /// <summary>
        /// Constructor, this trigger object is an abstraction of trigger objects used in Slides
        /// </summary>
        /// <param name="name">Name of the trigger.</param>
        /// <param name="triggertype">The triggertype.</param>
        public Trigger(string name, TriggerType triggertype)
            : this(name, triggertype, Guid.Empty)
        {
        }


        /// <summary>
        /// Constructor, this trigger object is an abstraction of trigger objects used in Slides
        /// </summary>
        /// <param name="name">Name of the trigger.</param>
        /// <param name="triggertype">The triggertype.</param>
        public Trigger(string name, TriggerType triggertype, Guid guid)
            : this(name, triggertype, guid, TriggerGroup.None)
        {
        }

        /// <summary>
        /// The trigger from this project
        /// </summary>
        [SerializationTestIgnore]
        private Guid copiedtriggerguid = Guid.Empty;

        /// <summary>
        /// Flags value tested bitwise by CanEditOfDataType, for example with keypresskeys; the
        /// default 'all' lets every part be edited.
        /// </summary>
        private TriggerAllowEditOfData alloweditofdata = TriggerAllowEditOfData.all;
        /// <summary>
        /// Raw stored name. It may stay empty, in which case the Name getter builds a numbered
        /// label instead, while CreateXElement and GetObjectData write this raw value.
        /// </summary>
        private string name = string.Empty;
        /// <summary>
        /// Project used only while ITrigger resolves to null; once an owner exists, Project comes
        /// from that owner.
        /// </summary>
        private IProject project;

        /// <summary>
        /// The type of trigger
        /// </summary>
        protected TriggerType triggertype = TriggerType.User;

        /// <summary>
        /// Lazily filled cache behind NotSet, so the Unassigned resource is read once per instance.
        /// </summary>
        private string notsetString = string.Empty;

        /// <summary>
        /// Constructor that takes another Trigger object as a parameter and makes a copy
        /// </summary>
        /// <param name="other">The other.</param>
        public Trigger(Trigger other, CopyOptions copyOptions)
            : base(other, copyOptions)
        {
            // Copy constructor: name, type, edit flags and group are plain values, while data,
            // conditions and GenerationData go through ObjectCloner with the caller's copyOptions.
            name = other.name;
            data = ObjectCloner.CloneMember(other.data, copyOptions);
            triggertype = other.triggertype;
            conditions = ObjectCloner.CloneMember(other.conditions, copyOptions);
            alloweditofdata = other.alloweditofdata;
            this.triggerGroup = other.triggerGroup;
            // The source's current owner guid is recorded, not its stored copiedtriggerguid, so a
            // copy remembers which ITrigger the original belonged to at copy time; an unowned
            // source gives Guid.Empty.
            this.copiedtriggerguid = other.ITrigger?.Guid ?? Guid.Empty;
            this.GenerationData = ObjectCloner.CloneMember(other.GenerationData, copyOptions);

            // The cloned conditions and data are pointed back at this new trigger so that their
            // Trigger property does not keep whatever cloning produced; OnDeserialization performs
            // the same relinking for binary loads.
            if (conditions is not null)
            {
                conditions.Trigger = this;
            }

            if (data is not null)
            {
                data.Trigger = this;
            }
        }

        /// <summary>
        /// Constructor, this trigger object is an abstraction of trigger objects used in Slides
        /// </summary>
        /// <param name="name">Name of the trigger.</param>
        /// <param name="triggertype">The triggertype.</param>
        /// <param name="triggerGroupParam">The trigger group</param>
        public Trigger(string name, TriggerType triggertype, Guid guid, TriggerGroup triggerGroupParam)
        {
            // Main constructor that the shorter overloads chain to; Name goes through its setter
            // and stores the given string unchanged, even when it is empty.
            this.triggertype = triggertype;
            this.Name = name;
            // A fresh TriggerData is created already linked back to this trigger, so Data is never
            // null after construction.
            data = new TriggerData() { Trigger = this };
            this.triggerGroup = triggerGroupParam;

            // An empty guid leaves the Guid property untouched, so the parameterless and
            // two-argument constructors keep whatever Guid the base object already has.
            if (guid != Guid.Empty)
            {
                this.Guid = guid;
            }

            // The conditions collection is handed this trigger when it is created; it starts
            // empty, so IsFinalAssessmentSubmitTrigger can hold on a new submit trigger.
            conditions = new TriggerConditionCollection(this);
        }

        /// <summary>
        /// Releases managed resources.
        /// </summary>
        protected override void DisposeManagedResources()
        {
            // Base disposal runs first, then the conditions are disposed and the field is nulled;
            // afterwards Conditions returns null, while ConditionsListAttribute and ConditionsList
            // still return empty arrays because they guard on null.
            base.DisposeManagedResources();
            if (conditions is not null)
            {
                conditions.Dispose();
                conditions = null;
            }
        }

        /// <summary>
        /// The trigger from this project
        /// </summary>
        [XmlIgnore]
        public Guid CopiedITriggerGuid
        {
            // Not part of the XmlSerializer output; it is persisted as the "copiedG" attribute by
            // CreateXElement and as "copiedtriggerguid" by GetObjectData, and PrepareForCopy fills
            // it.
            get
            {
                return copiedtriggerguid;
            }

            set
            {
                copiedtriggerguid = value;
            }
        }

        /// <summary>
        /// The Trigger from this project
        /// </summary>
        [XmlIgnore]
        public ITrigger ITrigger
        {
            // Owner resolution order: an else trigger (OwnerData set) asks the trigger that owns
            // that data, which may recurse further up; otherwise the Owner is cast to
            // ITriggerCollection, which throws InvalidCastException if the owner is of another
            // type; only a fully detached trigger returns the stored field.
            get
            {
                if (OwnerData is not null)
                {
                    return OwnerData.Trigger?.ITrigger;
                }
                else if (Owner is not null)
                {
                    return ((ITriggerCollection)Owner).ITrigger;
                }

                return itrigger;
            }

            set
            {
                // Only the detached fallback is changed; while OwnerData or Owner is set, the
                // value written here is ignored by the getter.
                itrigger = value;
            }
        }

        /// <summary>
        /// Gets or sets the project.
        /// </summary>
        /// <value>
        /// The project.
        /// </value>
        [XmlIgnore]
        public IProject Project
        {
            get
            {
                // The owner's project wins over the stored one; the stored field matters only for
                // a detached trigger, such as one being built before it is added to a collection.
                if (this.ITrigger is null)
                {
                    return project;
                }

                return this.ITrigger.Project;
            }

            set
            {
                project = value;
            }
        }

        /// <summary>
        /// Gets the assets.
        /// </summary>
        /// <value>
        /// The assets.
        /// </value>
        [XmlIgnore]
        public IAssets Assets
        {
            get
            {
                // Returns null instead of throwing when no project can be resolved; AssetName
                // below dereferences the result without checking it.
                if (Project is null)
                {
                    return null;
                }

                return Project.Assets;
            }
        }

        /// <summary>
        /// Gets the variables.
        /// </summary>
        /// <value>
        /// The variables.
        /// </value>
        [XmlIgnore]
        public IVariables Variables
        {
            get
            {
                // Falls back to the global ProjectFile.Current when this trigger has no project,
                // and returns null only when both are missing; VariablesReferenced,
                // CurrentActionPropertyName and CurrentActionValue1 call Find on the result
                // directly and so need one of them to exist.
                if (Project is not null)
                {
                    return Project.Variables;
                }

                if (ProjectFile.Current is null)
                {
                    return null;
                }

                return ProjectFile.Current.Variables;
            }
        }

        /// <summary>
        /// Gets the shapes.
        /// </summary>
        /// <value>
        /// The shapes.
        /// </value>
        [XmlIgnore]
        public IShapeCollection Shapes
        {
            get
            {
                // Without an owner, the shapes of the slide or layer currently open in
                // ProjectProvider are used, so the result depends on editor state and not only on
                // this trigger.
                if (ITrigger is not null)
                {
                    return ITrigger.Shapes;
                }

                if (ProjectProvider.CurrentSlideBase == null)
                {
                    return null;
                }

                return ProjectProvider.CurrentSlideBase.Shapes;
            }
        }

        /// <summary>
        /// Gets the branch list.
        /// </summary>
        /// <value>
        /// The branch list.
        /// </value>
        [XmlIgnore]
        public IBranchList BranchList
        {
            get
            {
                // The project itself is the root of the branch tree that BranchItems walks
                // recursively to turn slide and scene guids into names.
                return Project;
            }
        }


        public void Change()
        {
            // Throws NullReferenceException when no project can be resolved; callers must run it
            // only on triggers attached to a project.
            this.Project.NotifyTriggerChanged(this);
        }

        /// <summary>
        /// Gets the variables referenced.
        /// </summary>
        /// <value>
        /// The variables referenced.
        /// </value>
        [XmlIgnore]
        public ArrayList VariablesReferenced
        {
            get
            {
                // Collects distinct variable names, the adjust-variable target first and then each
                // condition's first variable in list order. IndexOf on the ArrayList removes
                // duplicates, so a trigger that sets Score and tests Score in two conditions
                // yields the single entry "Score". Second variables of variable-to-variable
                // conditions are not included.
                ArrayList varnames = new ArrayList();
                if (Data.Action == Action.adjustVar)
                {
                    var var = Variables.Find(Data.VariableGuid);
                    if (var is not null)
                    {
                        if (varnames.IndexOf(var.Name) == -1)
                        {
                            varnames.Add(var.Name);
                        }
                    }
                }

                foreach (var conditionItem in Conditions)
                {
                    if (conditionItem.VariableGuid != Guid.Empty)
                    {
                        var var = this.Variables.Find(conditionItem.VariableGuid);
                        if (var is not null)
                        {
                            if (varnames.IndexOf(var.Name) == -1)
                            {
                                varnames.Add(var.Name);
                            }
                        }
                    }
                }

                return varnames;
            }
        }

        [XmlIgnore]
        public bool ReferencesShape
        {
            get
            {
                // The action list plus the "OnClicksOutSide" event string are the cases treated as
                // depending on a shape; the comparisons are ordinal and case-sensitive.
                return Data.Action == Action.Move || Data.Action == Action.changeShapeState || Data.Action == Action.pauseMedia ||
                    Data.Action == Action.playMedia || Data.Action == Action.stopMedia || Data.OnStringEvent == "OnClicksOutSide";
            }
        }

        [XmlAttribute("alloweditofdata")]
        public TriggerAllowEditOfData AllowEditOfData
        {
            get
            {
                // Serialized by XmlSerializer as the "alloweditofdata" attribute and by
                // CreateXElement as "edit".
                return alloweditofdata;
            }
            set
            {
                alloweditofdata = value;
            }
        }

        /// <summary>
        /// ReplaceAsset is an empty IAssetUser member; this trigger swaps no asset references.
        /// </summary>
        public void ReplaceAsset(IReplacementAssetInfo replacementAssetInfo)
        {
        }

        public void AddAssetReference(IAssetUsageCalculator calculator)
        {
            // Registers the guid of the current action target, as chosen by GetActionGuid. For a
            // play-sound action that is the sound guid; for an action without a target it is
            // Guid.Empty.
            calculator.AddReference(this, CurrentActionGuid);
        }

        [XmlIgnore]
        public ITriggerConditions Conditions
        {
            get
            {
                // Returns the live collection, not a copy; it is null after disposal.
                return conditions;
            }
        }

        /// <summary>
        /// The conditions this trigger has
        /// </summary>
        [XmlArray("conditions")]
        [XmlArrayItem(typeof(TriggerConditionItem), ElementName = "triggerconditionitem")]
        public TriggerConditionItem[] ConditionsListAttribute
        {
            get
            {
                // This is the XmlSerializer view. The getter keeps only items that are concrete
                // TriggerConditionItem instances, and the setter replaces the whole collection
                // with a new one owned by this trigger, so earlier condition objects are dropped
                // rather than merged.
                List<TriggerConditionItem> list = new List<TriggerConditionItem>();

                if (conditions is not null)
                {
                    list.AddRange(conditions.OfType<TriggerConditionItem>());
                }

                return list.ToArray();
            }

            set
            {
                conditions = new TriggerConditionCollection(this);
                conditions.AddRange(value);
            }
        }

        [XmlIgnore]
        public ITriggerConditionItem[] ConditionsList
        {
            get
            {
                // Same snapshot-and-replace pattern as ConditionsListAttribute, but typed to the
                // interface with no filtering, so every condition is returned.
                List<ITriggerConditionItem> list = new List<ITriggerConditionItem>();

                if (conditions is not null)
                {
                    list.AddRange(conditions);
                }

                return list.ToArray();
            }

            set
            {
                conditions = new TriggerConditionCollection(this);
                conditions.AddRange(value);
            }
        }

        /// <summary>
        /// Ignored by XmlSerializer but written by GenerationDataManager in CreateXElement and
        /// stored as "generationData" by GetObjectData when it is non-null.
        /// </summary>
        [XmlIgnore]
        public IGenerationData GenerationData { get; set; }

        [XmlAttribute("name")]
        public string Name
        {
            get
            {
                // An empty or null stored name yields the localized TriggerX format with Index +
                // 1, so the first trigger in its collection shows number 1. The stored field stays
                // empty, so the label changes if the trigger moves.
                if (string.IsNullOrEmpty(name))
                {
                    return string.Format(Design.Properties.Resources.TriggerX, this.Index + 1);
                }

                return name;
            }

            set
            {
                name = value;
            }
        }

        /// <summary>
        /// Group tag; it is copied, serialized as "group" in every format and can be set by the
        /// four-argument constructor.
        /// </summary>
        private TriggerGroup triggerGroup = TriggerGroup.None;
        /// <summary>
        /// Gets or sets the group.
        /// </summary>
        /// <value>
        /// The group.
        /// </value>
        [XmlAttribute("group")]
        public TriggerGroup Group
        {
            get
            {
                return triggerGroup;
            }
            set
            {
                triggerGroup = value;
            }
        }

        /// <summary>
        /// Held as the interface; the XmlSerializer-facing DataAttribute exposes it as TriggerData.
        /// </summary>
        private ITriggerData data = null;
        /// <summary>
        /// Gets or sets the data element that is handled by the user input form
        /// </summary>
        /// <value>The data.</value>
        [XmlElement("triggerdata")]
        public TriggerData DataAttribute
        {
            get
            {
                // The 'as' cast returns null when data holds an ITriggerData that is not a
                // TriggerData, so XmlSerializer then writes no triggerdata element.
                return data as TriggerData;
            }
            set
            {
                // Only the field is assigned; the data's Trigger back-reference is not set here,
                // unlike the constructors and SetObjectData.
                data = value;
            }
        }

        /// <summary>
        /// Gets or sets the data element that is handled by the user input form
        /// </summary>
        /// <value>The data.</value>
        [XmlIgnore]
        public ITriggerData Data
        {
            get
            {
                return data;
            }
            set
            {
                // Like DataAttribute, this swaps the field without linking the new data's Trigger
                // to this trigger.
                data = value;
            }
        }
        
        /// <summary>
        /// Gets or sets the type of the trigger.
        /// </summary>
        /// <value>The type of the trigger.</value>
        [XmlAttribute("triggertype")]
        public TriggerType TriggerType
        {
            get
            {
                return triggertype;
            }
            set
            {
                triggertype = value;
            }
        }

        /// <summary>
        /// No field is set in this body; field initializers still run, while data and conditions
        /// stay null unless ReadXElement fills them.
        /// </summary>
        public Trigger(XElement xelement, IXContext context) : base(xelement, context)
        {
        }

        public override XElement CreateXElement(IXWriter writer)
        {
            // When writing for a specific language, the trigger is left out entirely (null is
            // returned) if any AND-joined language condition names a different language. For
            // example, with writer language "fr" and an AND condition whose Value1 is "de",
            // nothing is written. OR-joined language conditions never exclude the trigger.
            if (writer.Language is not null && Conditions.Any(condition => condition.TriggerConditionDataType == TriggerConditionDataType.Language && condition.Value1 != writer.Language.Name && condition.AndOr == TriggerANDOR.And))
            {
                return null;
            }

            // Base attributes come first, then this class's short names: name, type, edit, group,
            // a "data" child and a "condLst" child. Both data and conditions must be non-null
            // here, so a disposed trigger cannot be written.
            var element = base.CreateXElement(writer);
            element.Add(new XAttribute(XName.Get("name"), name));
            element.Add(EnumValue.ToXAttribute(XName.Get("type"), triggertype));
            element.Add(EnumValue.ToXAttribute(XName.Get("edit"), alloweditofdata));
            element.Add(EnumValue.ToXAttribute(XName.Get("group"), triggerGroup));
            element.Add(data.CreateXElement(writer, XName.Get("data")));
            element.Add(conditions.CreateXElement(writer, XName.Get("condLst")));
            // "copiedG" records the owner at write time, taken from the live ITrigger rather than
            // the stored copiedtriggerguid; a detached trigger writes no attribute, and
            // ReadXElement then restores Guid.Empty.
            if(this.ITrigger is not null)
            {
                element.Add(new XAttribute(XName.Get("copiedG"), this.ITrigger.Guid));
            }

            // GenerationData is written last; the manager is given the possibly null value.
            GenerationDataManager.WriteXElement(writer, element, GenerationData);

            return element;
        }

        public override void ReadXElement(XElement xelement, IXContext context)
        {
            // Base state is read first. The explicit string conversion of a missing "name"
            // attribute yields null, which the Name getter treats the same way as an empty name.
            base.ReadXElement(xelement, context);
            this.name = (string)xelement.Attribute(XName.Get("name"));
            this.triggertype = xelement.Attribute<TriggerType>(XName.Get("type"));
            this.alloweditofdata = xelement.Attribute<TriggerAllowEditOfData>(XName.Get("edit"));
            this.triggerGroup = xelement.Attribute<TriggerGroup>(XName.Get("group"));
            // Data and conditions are rebuilt from their child elements through their XContext
            // constructors rather than being updated in place.
            this.data = new TriggerData(xelement.Element(XName.Get("data")), context);
            this.conditions = new TriggerConditionCollection(xelement.Element(XName.Get("condLst")), context);

            // "copiedG" is optional; without it the field is reset to Guid.Empty, so an earlier
            // value does not survive a reload.
            if (xelement.HasAttribute(XName.Get("copiedG")))
            {
                this.copiedtriggerguid = (Guid)xelement.Attribute(XName.Get("copiedG"));
            }
            else
            {
                this.copiedtriggerguid = Guid.Empty;
            }
            GenerationData = GenerationDataManager.ReadXElement(xelement, context);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Trigger"/> class.
        /// </summary>
        /// <param name="info">The <see cref="T:System.Runtime.Serialization.SerializationInfo"/> to populate with data.</param>
        /// <param name="context">The destination (see <see cref="T:System.Runtime.Serialization.StreamingContext"/>) for this serialization.</param>
        protected Trigger(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// Populates a <see cref="T:System.Runtime.Serialization.SerializationInfo"/> with the data needed to serialize the target object.
        /// </summary>
        /// <param name="info">The <see cref="T:System.Runtime.Serialization.SerializationInfo"/> to populate with data.</param>
        /// <param name="context">The destination (see <see cref="T:System.Runtime.Serialization.StreamingContext"/>) for this serialization.</param>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Writes the ISerializable form that SetObjectData reads back entry by entry. As in
            // CreateXElement, the copied guid comes from the current owner, and "generationData"
            // is added only when it is present, which SetObjectData tolerates.
            base.GetObjectData(info, context);
            info.AddValue("name", name);
            info.AddValue("data", data);
            info.AddValue("triggertype", triggertype);
            info.AddValue("conditions", conditions);
            info.AddValue("alloweditofdata", alloweditofdata);
            info.AddValue("group", triggerGroup);
            info.AddValue("copiedtriggerguid", this.ITrigger is not null ? this.ITrigger.Guid : Guid.Empty);
            if (GenerationData is not null)
            {
                info.AddValue("generationData", GenerationData);
            }
        }

        public bool ShouldTranslate
        {
            get
            {
                // Subclasses can turn translation off entirely by overriding CanTranslate.
                if (!CanTranslate)
                {
                    return false;

                }

                // Data is cast to ITranslationUnitIdentity without a check, which throws
                // InvalidCastException if the data type does not implement it; otherwise the
                // result is true when the data or at least one condition has text to translate.
                return ((ITranslationUnitIdentity)Data).ShouldBeTranslated || Conditions.Any(condition => condition.ShouldTranslate);
            }
        }

        /// <summary>
        /// Virtual opt-out hook that ShouldTranslate consults first.
        /// </summary>
        public virtual bool CanTranslate => true;

        public bool HasLightBoxCondition
        {
            get
            {
                // True when at least one condition tests the window type, which
                // AddConditionDescription renders as "lightboxed" or "inside the player frame".
                return Conditions.Any(condition => condition.TriggerConditionDataType == TriggerConditionDataType.WindowType);
            }
        }
        
        public bool IsHideStateChange
        {
            get
            {
                // Only an exact, case-sensitive "Hidden" state on a change-state action counts;
                // setting any other state returns false.
                if (IsAction(Action.changeShapeState) && Data.StateName == "Hidden")
                {
                    return true;
                }

                return false;
            }
        }

        
        


        public bool IsNavigation
        {
            get
            {
                // The fixed list of actions counts as navigation, as does any action whose
                // registered TriggerAction has Navigates set. The final && binds tighter than the
                // ||s, so a missing registry entry adds nothing rather than throwing.
                var triggerAction = TriggerActions.FindByAction(Data.Action);
                return IsAction(Action.jumpToSlide)
                    || IsAction(Action.jumpToScene)
                    || IsAction(Action.CloseWindow)
                    || IsAction(Action.hideSubSlide)
                    || IsAction(Action.showSubSlide)
                    || IsAction(Action.LightboxSlide)
                    || IsAction(Action.ResumeTimeline)
                    || IsAction(Action.PauseTimeline)
                    || triggerAction is not null && triggerAction.Navigates;
            }
        }



        public bool IsJump
        {
            get
            {
                // Only slide and scene jumps; lightbox and layer actions are not jumps here even
                // though IsNavigation includes them.
                return IsAction(Action.jumpToSlide) || IsAction(Action.jumpToScene);
            }
        }

        /// <summary>
        /// An else trigger is recognized solely by having OwnerData, the data object of the trigger
        /// it belongs to.
        /// </summary>
        public bool IsElseActionTrigger => OwnerData is not null;


        public bool IsAction(Action action)
        {
            // Compares the action of this trigger's own Data; Data must be non-null.
            return Data.Action == action;
        }

        public bool HasClickEvent
        {
            get
            {
                // Event names are matched as exact, case-sensitive strings; "OnRightClick" and
                // "OnMouseHover" are not click events by this test.
                return Data.OnStringEvent == "OnClick"
                    || Data.OnStringEvent == "OnDoubleClick"
                    || Data.OnStringEvent == "OnNextButtonClick"
                    || Data.OnStringEvent == "OnClickFailure";
            }
        }

        public bool HasUserInput
        {
            get
            {
                // User input means one of the click events above or a key press.
                return HasClickEvent || Data.OnStringEvent == "OnKeyPress";
            }
        }

        /// <summary>
        /// Message payload type holding the changed trigger in a read-only property.
        /// </summary>
        public static class Messages
        {
            public sealed class Changed
            {
                public ITriggerBase Trigger { get;}
                public Changed(ITriggerBase trigger) 
                { 
                    Trigger = trigger;
                }
            }
        }

        public override void MakeDirty()
        {
            // Dirtiness spreads upward: the base item first, then the owning ITrigger through
            // Change(false), then the project through MakeDirty(false); each step is skipped when
            // that owner cannot be resolved.
            base.MakeDirty();

            if (ITrigger is not null)
            {
                ITrigger.Change(false);
            }

            if (Project is not null)
            {
                Project.MakeDirty(false);
            }
        }

        public void RenameVariable(IVariable variable, string oldName)
        {
            // Runs only when the xAPI statement data mentions the old variable name. The trigger
            // is added to the undo group before AdvancedJson is rewritten, so undo can restore the
            // earlier template. Project and its UndoManager must be present.
            if (XApiHelper.ContainsVariable(Data.XApiStatementData, oldName))
            {
                using (var change = Project.UndoManager.BeginUndoGrouping(Properties.Resources.DeleteVariable))
                {
                    change.Add(this);
                    
                    //migrate the advanced json template model
                    var apiJsonTemplate = new XApiJsonTemplate(Data.XApiStatementData.AdvancedJson);
                    // The template object rewrites the references and returns a new template,
                    // whose text replaces AdvancedJson when the undo group closes.
                    var advancedJsonTemplate = apiJsonTemplate.RenameVariable(variable, oldName);
                    Data.XApiStatementData.AdvancedJson = advancedJsonTemplate.Template;                   
                }
            }
        }

        public void AddVariable(IVariable  @var)
        {
            // Adds the variable to the resolved variable set and then notifies listeners; with no
            // project and no current project file, nothing happens and no error is raised.
            if(Variables is not null)
            {								
                Variables.Add(@var);
                Variables.NotifyVariableChanged(@var);
            }
           
        }
       
        public Guid LinksToGuid()
        {
            // Unlike GetActionGuid, a slide jump returns JumpToSlideGuid whatever its subtype, so
            // a "next slide" jump may still report a stale specific slide guid.
            if (Data.Action == Action.jumpToSlide)
            {
                return Data.JumpToSlideGuid;
            }
            if (Data.Action == Action.LightboxSlide)
            {
                return Data.LightBoxSlideGuid;
            }
            else if (Data.Action == Action.jumpToScene)
            {
                return Data.JumpToSceneGuid;
            }
            return Guid.Empty;
        }



        public string CurrentActionPropertyName
        {
            get
            {
                // Maps the target variable's type to the name of the ITriggerData property that
                // holds its value: Boolean gives "BoolValue" and Number gives "DoubleValue".
                // String variables, other types and an unknown variable all give "VariableValue1".
                var var = Variables.Find(Data.VariableGuid);
                if (var is not null)
                {
                    switch (var.VariableDataType)
                    {
                        case VariableDataType.Boolean:
                            return "BoolValue";

                        case VariableDataType.Number:
                            return "DoubleValue";
                    }
                }

                return "VariableValue1";
            }
        }

        [XmlIgnore]
        public string CurrentActionValue1
        {
            get
            {
                // The getter formats the value by variable type. A Boolean is lower-cased, and an
                // empty one is shown as the lower-cased localized True. A Number uses F2, so 3.5
                // becomes "3.50" with the current culture's separator. Anything else uses
                // VariableValue1, or NotSet when that is empty.
                var var = Variables.Find(Data.VariableGuid);
                if (var is not null)
                {
                    switch (var.VariableDataType)
                    {
                        case VariableDataType.Boolean:
                            var res = Data.BoolValue.ToLowerInvariant();
                            return res.Length == 0 ? Zaldaren.Resources.Properties.Resources.BooleanTrue.ToLowerInvariant() : res;

                        case VariableDataType.Number:
                            return Data.DoubleValue.ToString("F2");
                    }
                }

                if (!string.IsNullOrEmpty(Data.VariableValue1))
                {
                    return Data.VariableValue1;
                }
                return NotSet;
            }
            set
            {
                // The setter routes the text by variable type and then always stores the raw text
                // in VariableValue1 as well. float.TryParse uses the current culture, and a failed
                // parse stores 0, so "abc" gives DoubleValue 0 and VariableValue1 "abc".
                if (Data.VariableGuid != Guid.Empty)
                {
                    var var = Variables.Find(Data.VariableGuid);
                    if (var is not null)
                    {
                        switch (var.VariableDataType)
                        {
                            case VariableDataType.Boolean:
                                Data.BoolValue = value;
                                break;

                            case VariableDataType.Number:
                                float dblvalue;
                                float.TryParse(value, out dblvalue);
                                Data.DoubleValue = dblvalue;
                                break;
                        }
                    }
                }

                Data.VariableValue1 = value;
            }
        }

        [XmlIgnore]
        public Guid CurrentActionGuid
        {
            get
            {
                // Reads the target guid of the current action through GetActionGuid.
                return GetActionGuid(Data);
            }
            set
            {
                // Writes through SetActionGuid, which for slide, lightbox and scene targets also
                // notifies the project of the link change.
                SetActionGuid(Data, value);
            }
        }

        public Guid GetActionGuid(ITriggerData triggerData)
        {
            // Maps each action to the ITriggerData field that holds its target. A slide jump
            // reports its guid only for the Specific subtype, so JumpToNext yields Guid.Empty.
            // SeekTimeline reads from SeekTimelineData, which must be non-null. Actions not listed
            // return Guid.Empty.
            switch (triggerData.Action)
            {
                case Action.jumpToSlide:
                    return (triggerData.ActionSubType != ActionSubType.Specific) ? Guid.Empty : triggerData.JumpToSlideGuid;

                case Action.LightboxSlide:
                    return triggerData.LightBoxSlideGuid;

                case Action.jumpToScene:
                    return triggerData.JumpToSceneGuid;

                case Action.showSubSlide:
                    return triggerData.ShowSubSlideGuid;

                case Action.hideSubSlide:
                    return triggerData.HideSubSlideGuid;

                case Action.ResumeTimeline:
                    return triggerData.ResumeTimelineGuid;

                case Action.SeekTimeline:
                    return triggerData.SeekTimelineData.Target;

                case Action.PauseTimeline:
                    return triggerData.PauseTimelineGuid;

                case Action.changeShapeState:
                    return triggerData.SetShapeStateGuid;

                case Action.playMedia:
                    // Any subtype other than media is read as audio. For example,
                    // ActionSubType.MediaSound returns PlaySoundGuid.
                    return triggerData.ActionSubType != ActionSubType.MediaVideo ? triggerData.PlaySoundGuid : triggerData.PlayVideoGuid;

                case Action.stopMedia:
                    // As with playMedia, only MediaVideo reads the video field; every other
                    // subtype reads the sound field.
                    return triggerData.ActionSubType != ActionSubType.MediaVideo ? triggerData.StopSoundGuid : triggerData.StopVideoGuid;

                case Action.pauseMedia:
                    return triggerData.ActionSubType != ActionSubType.MediaVideo ? triggerData.PauseSoundGuid : triggerData.PauseVideoGuid;

                case Action.submitInteraction:
                    return triggerData.SubmitInteractionGuid;

                case Action.adjustVar:
                    return triggerData.VariableGuid;

                case Action.Move:
                    return triggerData.MoveShapeGuid;

                default:
                    return Guid.Empty;
            }
        }

        
        public void SetActionGuid(ITriggerData triggerData, Guid guid)
        {
            // Mirror of GetActionGuid. Slide, lightbox and scene targets additionally call
            // NotifyTriggerLinkToChanged, so those three require a resolvable Project; the other
            // targets are assigned silently.
            switch (triggerData.Action)
            {
                case Action.jumpToSlide:
                    triggerData.JumpToSlideGuid = guid;
                    Project.NotifyTriggerLinkToChanged(this);
                    break;

                case Action.LightboxSlide:
                    triggerData.LightBoxSlideGuid = guid;
                    Project.NotifyTriggerLinkToChanged(this);
                    break;

                case Action.jumpToScene:
                    triggerData.JumpToSceneGuid = guid;
                    Project.NotifyTriggerLinkToChanged(this);
                    break;

                case Action.showSubSlide:
                    triggerData.ShowSubSlideGuid = guid;
                    break;

                case Action.hideSubSlide:
                    triggerData.HideSubSlideGuid = guid;
                    break;

                case Action.ResumeTimeline:
                    triggerData.ResumeTimelineGuid = guid;
                    break;

                case Action.SeekTimeline:
                    triggerData.SeekTimelineData.Target = guid;
                    break;

                case Action.changeShapeState:
                    triggerData.SetShapeStateGuid = guid;
                    break;

                case Action.Move:
                    triggerData.MoveShapeGuid = guid;
                    break;

                case Action.playMedia:
                    // Media targets are stored only when the subtype is exactly MediaSound or
                    // MediaVideo; with any other subtype the guid is not stored anywhere.
                    if (triggerData.ActionSubType == ActionSubType.MediaSound)
                    {
                        triggerData.PlaySoundGuid = guid;
                    }
                    else if (triggerData.ActionSubType == ActionSubType.MediaVideo)
                    {
                        triggerData.PlayVideoGuid = guid;
                    }

                    break;

                case Action.pauseMedia:
                    if (triggerData.ActionSubType == ActionSubType.MediaSound)
                    {
                        triggerData.PauseSoundGuid = guid;
                    }
                    else if (triggerData.ActionSubType == ActionSubType.MediaVideo)
                    {
                        triggerData.PauseVideoGuid = guid;
                    }

                    break;

                case Action.stopMedia:
                    if (triggerData.ActionSubType == ActionSubType.MediaSound)
                    {
                        triggerData.StopSoundGuid = guid;
                    }
                    else if (triggerData.ActionSubType == ActionSubType.MediaVideo)
                    {
                        triggerData.StopVideoGuid = guid;
                    }

                    break;

                case Action.submitInteraction:
                    triggerData.SubmitInteractionGuid = guid;
                    break;

                // These actions, and any action not listed, leave the data unchanged; for
                // adjustVar this means setting CurrentActionGuid does not change VariableGuid,
                // even though the getter returns it.
                case Action.CloseWindow:
                case Action.Emphasize:
                case Action.SetFocus:
                case Action.restartProject:
                case Action.exitProject:
                case Action.CompleteCourse:
                case Action.adjustVar:
                case Action.PauseTimeline:
                    break;
            }
        }

        public bool HasShape(IShape shape)
        {
            // Only state-change, play-media and move actions are checked. For any other action the
            // guid stays Empty, so the result is false unless the shape's own Guid is Empty.
            Guid guid = Guid.Empty;
            switch (Data.Action) 
            {
                case Action.changeShapeState:
                    guid = Data.SetShapeStateGuid;
                    break;

                case Action.playMedia:
                    // Here any subtype other than MediaSound reads the video guid, the reverse
                    // default of GetActionGuid, which reads the sound guid for any subtype other
                    // than MediaVideo.
                    guid = Data.ActionSubType == ActionSubType.MediaSound ? Data.PlaySoundGuid : Data.PlayVideoGuid;
                    break;

                case Action.Move:
                    guid = Data.MoveShapeGuid;
                    break;
            }
            
            return guid == shape.Guid;
        }

        /// <summary>
        /// Returns a string of the data element that is being discribes in the list view.
        /// </summary>
        /// <returns>the human readable type</returns>
        public string EventDescription()
        {
            // Uses the event name stored in this trigger's own data.
            return EventDescription(Data.OnStringEvent);
        }

        /// <summary>
        /// Returns a string of the data element that is being discribes in the list view
        /// </summary>
        /// <param name="eventname">The event name.</param>
        /// <returns>the human readable type</returns>
        public string EventDescription(string eventname)
        {
            // The built-in text comes first. When looking that result up as an event name finds
            // nothing and an owner exists, the owner's custom events are searched by ordinal id,
            // and the first match is shown through the "when X" format using its DisplayName.
            // Otherwise the built-in text is returned unchanged.
            string res = TriggerEvents.EventDescription(eventname);
            if (TriggerEvents.FindEventByName(res) is null && ITrigger is not null)
            {
                var customEvents = this.ITrigger.GetCustomEvents();
                if (customEvents is not null)
                {
                    foreach (var ce in customEvents)
                    {
                        if (string.Equals(ce.Id, eventname, StringComparison.Ordinal))
                        {
                            return string.Format(Properties.Resources.TriggerEventWhenX, ce.DisplayName);
                        }
                    }
                }

            }
            return res;
        }

        /// <summary>
        /// Used when a trigger is displayed inline in a sentence in the project panel trigger
        /// edit pane header.  Example:
        /// 		
        /// <code>When the player loads</code>
        /// 		
        /// where the text "When the player arrives" is used inline and could be translated.
        /// </summary>
        /// <returns>the human readable type</returns>
        public string InlineString()
        {
            // Resolves the inline phrase through the action registry for this trigger's action.
            return TriggerActions.InlineString(Data.Action);
        }

        public static string InlineString(TriggerAction action)
        {
            // Throws NullReferenceException for a null action, unlike ActionDescription, which
            // maps null to Unassigned.
            return action.InlineString;
        }

        /// <summary>
        /// Gets the action description.
        /// </summary>
        /// <returns>the action description</returns>
        public string ActionDescription()
        {
            // A missing registry entry reaches the null branch below and reads as Unassigned.
            return ActionDescription(TriggerActions.FindByAction(Data.Action));
        }

        public static string ActionDescription(TriggerAction action)
        {
            if (action is null)
            {
                // Unregistered actions read as Unassigned instead of throwing.
                return Properties.Resources.Unassigned;
            }

            return action.Description;
        }

        public static ActionGroup ActionGroup(TriggerAction action)
        {
            // Requires a non-null action, as InlineString does.
            return action.ActionGroup;
        }


        public string WindowDescription(ITriggerData triggerdata)
        {
            // The action test uses this trigger's own Data, while the browser options come from
            // the triggerdata argument. The result is empty unless the action is open-URL and
            // options exist, and it is lower-cased so that it fits inside a sentence.
            string result = string.Empty;
            if (Data.Action == Action.jumpToFileUrl)
            {
                result = triggerdata.HasOpenOptions() ? WindowDescription(triggerdata.OpenOptions.Action) : result;
            }

            return result.ToLowerInvariant();
        }

        public string WindowDescription(BrowserWindowType window)
        {
            // Localized description of the enum value through CommonUtils.
            return CommonUtils.GetLocalizedDescription(window);
        }

        public string OperatorDescription(Operators _operator)
        {
            // Localized description of the operator; OperatorName below gives the phrase form used
            // in the condition sentences.
            return CommonUtils.GetLocalizedDescription(_operator);
        }

        public string OperatorName(Operators _operator)
        {
            // The operator text that AddConditionDescription draws as the clickable operator link.
            return OperatorsInfo.GetName(_operator);
        }

        public static string OperatorDescriptionShort(Operators _operator)
        {
            // The operator's symbol from OperatorsInfo.
            return OperatorsInfo.GetSymbol(_operator);
        }

        /// <summary>
        /// Maps ILanguage.Name (culture code) to the language’s display name for UI.
        /// </summary>
        public string GetLanguageConditionDisplayName(string languageName)
        {
            // An empty code, a missing project or language list, and a code that does not match
            // any language with ordinal, case-sensitive comparison all fall back to Unassigned;
            // AddConditionDescription relies on that exact text to choose the unassigned color.
            if (string.IsNullOrEmpty(languageName))
            {
                return Design.Properties.Resources.Unassigned;
            }

            return Project?.Languages?.FirstOrDefault(l => string.Equals(l.Name, languageName, StringComparison.Ordinal))?.DisplayNativeName
                ?? Design.Properties.Resources.Unassigned;
        }

        public string VariableTypeDescription(VariableDataType vartype)
        {
            // Reads the DescriptionAttribute on the enum field, and returns the plain name when
            // there is none. GetField returns null for an undefined value such as
            // (VariableDataType)99, and the following call then throws, so only defined values are
            // accepted.
            var da = (DescriptionAttribute[])vartype.GetType().GetField(vartype.ToString()).GetCustomAttributes(typeof(DescriptionAttribute), false);
            if (da.Length == 0)
            {
                return vartype.ToString();
            }

            return da[0].Description;
        }

        public string SceneName(Guid sceneGuid)
        {
            // An empty guid or a project without scenes gives an empty string; otherwise every
            // scene from GetAllScenes is scanned and the first one with a matching guid supplies
            // its display name.
            if (sceneGuid == Guid.Empty || this.Project?.Scenes is null)
            {
                return string.Empty;
            }

            var scenes = this.Project.GetAllScenes();
            foreach (IScene scene in scenes)
            {
                if (scene.Guid == sceneGuid)
                {
                    return scene.DisplayName;
                }
            }

            return string.Empty;
        }

        public string SlideName(Guid slideGuid)
        {
            // Scans the slides of every scene in order; the cost grows with the number of scenes
            // times slides, and an unknown guid gives an empty string.
            if (slideGuid == Guid.Empty || this.Project?.Scenes is null)
            {
                return string.Empty;
            }

            foreach (IScene scene in this.Project.GetAllScenes())
            {
                foreach (ISlide slide in scene.Slides)
                {
                    if (slide.Guid == slideGuid)
                    {
                        return slide.DisplayName;
                    }
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Gets the slide or sub slide name.
        /// </summary>
        /// <param name="guid">The GUID.</param>
        /// <returns></returns>
        public string SlideBaseName(Guid guid)
        {
            // The display name of the matching layer or base slide, or an empty string when
            // GetSlideBase finds neither.
            return GetSlideBase(guid)?.DisplayName ?? string.Empty;
        }

        public ISlideBase GetSlideBase(Guid guid)
        {
            // The search covers only the slide that holds this trigger's shapes. If that container
            // is a slide, its layers are used; if it is a layer, the layer's owner collection is
            // cast to ISubSlides. A matching layer is returned before the base slide is checked,
            // and slides elsewhere in the project are never found.
            if (Shapes is not null && Shapes.Slide is not null)
            {
                ISubSlides subSlides = null;
                if (Shapes.Slide is ISlide slide)
                {
                    subSlides = slide.SubSlides;
                }
                else if (Shapes.Slide is ISubSlide subSlide)
                {
                    subSlides = (ISubSlides)subSlide.Owner;
                }

                if (subSlides is not null)
                {
                    foreach (ISubSlide subslide in subSlides.Where(subSlide => subSlide.Guid == guid))
                    {
                        return subslide;
                    }

                    if (subSlides.Slide.Guid == guid)
                    {
                        return subSlides.Slide;
                    }
                }
            }
            return null;
        }

        public string SubSlideName(Guid guid)
        {
            // Same container lookup as GetSlideBase but limited to layers, so the base slide's own
            // guid gives an empty string.
            if (Shapes is not null && Shapes.Slide is not null)
            {
                ISubSlides subSlides = null;
                if (Shapes.Slide is ISlide slide)
                {
                    subSlides = slide.SubSlides;
                }
                else if (Shapes.Slide is ISubSlide subSlide)
                {
                    subSlides = (ISubSlides)subSlide.Owner;
                }

                if (subSlides is not null)
                {
                    foreach (ISubSlide subslide in subSlides)
                    {
                        if (subslide.Guid == guid)
                        {
                            return subslide.DisplayName;
                        }
                    }
                }
            }

            return string.Empty;
        }

        public bool IsPreCheckSubmitTrigger(IQuiz parentQuiz)
        {
            // The local name hides the field. The method is true only for a quiz-submit trigger
            // with exactly one condition, which must be a variable-to-variable test that the
            // quiz's score points are greater than its pass points; parentQuiz must be non-null.
            var conditions = this.conditions.AsReadOnly();
            if (conditions.Count != 1)
            {
                return false;
            }

            if (!IsSubmitTrigger())
            {
                return false;
            }

            var conditionItem = conditions[0];
            return conditionItem._Operator == Operators.GreaterThan
                && conditionItem.VariableGuid == parentQuiz.ScorePointsGuid
                && conditionItem.Variable2Guid == parentQuiz.PassPointsGuid
                && conditionItem.TriggerConditionDataType == TriggerConditionDataType.VariableVariable;
        }

        public bool IsFinalAssessmentSubmitTrigger()
        {
            // A submit trigger with no conditions; a new submit trigger therefore qualifies until
            // a condition is added.
            return IsSubmitTrigger() && Conditions.Count == 0;
        }

        public bool IsSubmitTrigger()
        {
            // Submit triggers are identified by the SubmitQuizSL action alone; conditions are
            // ignored here.
            return Data.Action == Action.SubmitQuizSL;
        }
        #region HTML

        private string GetDisplayName(string displayName, string shapeName)
        {
            // The names are compared ignoring case, so DisplayName "Button 1" with Name "button 1"
            // gives "Button 1", while Name "Next" gives: Button 1 - "Next".
            if (string.Equals(displayName, shapeName, StringComparison.OrdinalIgnoreCase))
            {
                return displayName;
            }

            return $"{displayName} - \"{shapeName}\"";
        }

        public string ShapeName(Guid guid)
        {
            // Unknown shapes give an empty string; found ones have their line breaks removed so
            // that the name stays on one drawn line.
            var shape = FindShape(guid);
            if (shape is null)
            {
                return string.Empty;
            }

            return NormalizeString(GetDisplayName(shape.DisplayName, shape.Name));
        }

        public IShape FindShape(Guid guid)
        {
            // The shape is searched in order: the trigger's shapes, the root slide's shapes, each
            // layer of the root slide, the shapes of the slide holding this trigger's shapes, the
            // current slide in ProjectProvider, then that slide's layers. The first hit wins; with
            // nothing found and no current slide, the result is null.
            var slide = Shapes?.Slide?.RootSlide;
            IShape shape = Shapes?.GetShape(guid);
            if (shape is null)
            {
                shape = slide?.Shapes?.GetShape(guid);

                if (shape is null)
                {
                    // When the root slide is null, the null-conditional operator skips the whole
                    // Select/FirstOrDefault chain and the result is null.
                    shape = slide?.SubSlides.Select(subSlide => subSlide.Shapes.GetShape(guid)).FirstOrDefault(shape => shape is not null);
                    if (shape is null)
                    {
                        shape = Shapes?.Slide?.Shapes?.GetShape(guid);
                        if (shape is null)
                        {
                            shape = ProjectProvider.CurrentSlide?.Shapes?.GetShape(guid);
                            if (shape is null)
                            {
                                var currentSlide = ProjectProvider.CurrentSlide;
                                if (currentSlide is null)
                                {
                                    return null;
                                }
                                shape = currentSlide.SubSlides.Select(subSlide => subSlide.Shapes.GetShape(guid)).FirstOrDefault(shape => shape is not null);
                            }
                        }
                    }
                }
            }

            return shape;
        }

        private string BranchItemName(Guid guid)
        {
            // An empty guid reads as NotSet, but a guid missing from the branch tree gives an
            // empty string, which TriggerOpenDescription then turns into NotSet.
            if (guid == Guid.Empty)
            {
                return NotSet;
            }

            string res = string.Empty;
            BranchItems(BranchList, guid, ref res);

            return res;
        }

        private void BranchItems(IBranchList branchList, Guid guid, ref string res)
        {
            // The tree is walked depth first. Each IBranchItem is itself searched as a branch
            // list, and non-item entries are skipped. A match returns from the current level only,
            // so the parent loop goes on through the remaining siblings.
            if (branchList is null || branchList.List is null)
            {
                return;
            }

            foreach (var anode in branchList.List)
            {
                if (anode is not IBranchItem)
                {
                    continue;
                }

                IBranchItem node = (IBranchItem)anode;

                if (node.Guid == guid)
                {
                    res = node.DisplayName;

                    // replace carriage return with empty string for scenes
                    res = res.Replace("\n", " ", StringComparison.Ordinal);
                    return;
                }
                else
                {
                    BranchItems(node, guid, ref res);
                }
            }
        }

        /// <summary>
        /// Returns the name of the asset, for describing in the panel
        /// </summary>
        /// <param name="guid">The GUID.</param>
        /// <returns>
        /// the human readable name
        /// </returns>
        public string AssetName(Guid guid)
        {
            // Assets is dereferenced directly, so a resolvable project is required; an unknown
            // asset guid gives an empty string.
            IAsset asset = this.Assets.FindAsset(guid);
            if (asset is null)
            {
                return string.Empty;
            }

            return asset.DisplayName;
        }


        /// <summary>
        /// Returns the name of the variable referenced by the GUID
        /// </summary>
        /// <param name="guid">The GUID.</param>
        /// <returns>
        /// the human readable name
        /// </returns>
        public string VariableName(Guid guid)
        {
            // Names are looked up in the global ProjectFile.Current rather than in this trigger's
            // project. An empty guid, or a missing project file or variable set, reads as NotSet.
            if (guid == Guid.Empty)
            {
                return NotSet;
            }

            if (ProjectFile.Current is not null && ProjectFile.Current.Variables is not null)
            {
                return ProjectFile.Current.Variables.GetVariableName(guid);
            }

            return NotSet;
        }

        public VariableDataType GetVariableDataType(Guid guid)
        {
            // Defaults to String when no project file or variable set is open, so conditions are
            // then drawn with the string layout.
            if (ProjectFile.Current is not null && ProjectFile.Current.Variables is not null)
            {
                return ProjectFile.Current.Variables.GetVariableDataType(guid);
            }

            return VariableDataType.String;
        }


        private string FindCustomItemName(TriggerAction act, ITriggerData triggerData)
        {
            // The custom action's chosen item is found by guid among the registry entry's items;
            // CustomActionData must be non-null, and no match reads as NotSet.
            foreach (IObjectComboBoxItem item in act.Items)
            {
                if (item.Guid == triggerData.CustomActionData.Guid)
                {
                    return item.DisplayName;
                }
            }
            return NotSet;
        }

        public virtual string TriggerOpenDescription()
        {
            // Builds the object part of the sentence, such as the slide, shape or URL that the
            // action targets. An unregistered action or an action without an object gives an empty
            // string, and a custom action gives its chosen item name. For the other actions, an
            // empty result is turned into NotSet at the end, which DrawTrigger tests for.
            ITriggerData triggerData = Data;
            string s = string.Empty;
            var act = TriggerActions.FindByAction(triggerData.Action);
            if (act is null)
            {
                return s;
            }

            if (!act.IsOpenAction)
            {
                return s;
            }

            if (act.IsCustomAction)
            {
                var res = FindCustomItemName(act, triggerData);
                return res;
            }

            switch (triggerData.Action)
            {
                case Action.noAction:
                    return s;

                case Action.jumpToSlide:
                    switch (triggerData.ActionSubType)
                    {
                        // Relative jumps get fixed localized words instead of a slide name; Repeat
                        // deliberately shows nothing.
                        case ActionSubType.JumpToPrevious:
                            return Zaldaren.Resources.Properties.Resources.PreviousSlide;

                        case ActionSubType.JumpToNext:
                            return Zaldaren.Resources.Properties.Resources.NextSlide;

                        case ActionSubType.Repeat:
                            return string.Empty;

                        default:
                            s = BranchItemName(triggerData.JumpToSlideGuid);
                            break;
                    }

                    break;

                case Action.LightboxSlide:
                    switch (triggerData.ActionSubType)
                    {
                        case ActionSubType.JumpToPrevious:
                            return Zaldaren.Resources.Properties.Resources.PreviousSlide;

                        case ActionSubType.JumpToNext:
                            return Zaldaren.Resources.Properties.Resources.NextSlide;

                        case ActionSubType.Repeat:
                            return string.Empty;

                        default:
                            s = BranchItemName(triggerData.LightBoxSlideGuid);
                            break;
                    }

                    break;

                case Action.jumpToScene:
                    // Here the field data is read instead of the local triggerData, but it is the
                    // same object, because Data returns that field.
                    switch (data.ActionSubType)
                    {
                        case ActionSubType.JumpToPrevious:
                            return Design.Properties.Resources.PreviousScene;

                        case ActionSubType.JumpToNext:
                            return Design.Properties.Resources.NextScene;

                        case ActionSubType.Repeat:
                            return string.Empty;

                        default:
                            s = BranchItemName(triggerData.JumpToSceneGuid);
                            break;
                    }

                    break;

                case Action.changeShapeState:
                    // When the frame state guid belongs to a player control, the player button's
                    // description is shown in place of a shape name; otherwise the target shape's
                    // name is shown.
                    s = TriggerPlayerControls.IsPlayerControlGuid(triggerData.FrameStateGuid)
                        ? TriggerPlayerControls.GetPlayerButtonInlineDescription(ProjectProvider.CurrentSlide, triggerData.FrameStateGuid)
                        : ShapeName(triggerData.SetShapeStateGuid);
                    break;

                case Action.showSubSlide:
                    s = SubSlideName(triggerData.ShowSubSlideGuid);
                    break;

                case Action.hideSubSlide:
                    if (triggerData.ActionSubType == ActionSubType.Me)
                    {
                        // The Me subtype refers to the layer that holds the trigger, so a fixed
                        // phrase is used instead of a lookup.
                        return Properties.Resources.ThisLayerSimple;
                    }

                    s = SubSlideName(triggerData.HideSubSlideGuid);
                    break;

                case Action.ResumeTimeline:
                    if (triggerData.ActionSubType == ActionSubType.Me)
                    {
                        // The Me subtype describes the timeline of the slide that holds the
                        // trigger. GetDescriptionForTimelineOnSlide throws ArgumentNullException
                        // when Shapes or its Slide is null.
                        return GetDescriptionForTimelineOnSlide(Shapes?.Slide);
                    }

                    s = SlideBaseName(triggerData.ResumeTimelineGuid);
                    break;

                case Action.PauseTimeline:
                    if (triggerData.ActionSubType == ActionSubType.Me)
                    {
                        return GetDescriptionForTimelineOnSlide(Shapes?.Slide);
                    }

                    s = SlideBaseName(triggerData.PauseTimelineGuid);
                    break;

                case Action.SeekTimeline:
                    // Seek targets have their own description builder, which receives the whole
                    // trigger; its result skips the NotSet substitution below.
                    return SeekTriggerLegacyDescriptionBuilder.Get(this);

                case Action.playMedia:
                    s = ShapeName(triggerData.ActionSubType == ActionSubType.MediaVideo ? triggerData.PlayVideoGuid : triggerData.PlaySoundGuid);
                    break;

                case Action.pauseMedia:
                    s = ShapeName(triggerData.ActionSubType == ActionSubType.MediaVideo ? triggerData.PauseVideoGuid : triggerData.PauseSoundGuid);
                    break;

                case Action.stopMedia:
                    s = ShapeName(triggerData.ActionSubType == ActionSubType.MediaVideo ? triggerData.StopVideoGuid : triggerData.StopSoundGuid);
                    break;

                case Action.jumpToFileUrl:
                    s = triggerData.Open;
                    break;

                case Action.sendEmail:
                    s = triggerData.Email;
                    break;

                case Action.executeJavaScript:
                    s = triggerData.JavaScript;
                    break;

                case Action.adjustVar:
                    s = VariableName(triggerData.VariableGuid);
                    break;

                case Action.Move:
                    s = ShapeName(triggerData.MoveShapeGuid);
                    break;

                case Action.submitInteraction:
                    s = ShapeName(triggerData.SubmitInteractionGuid);
                    break;

                case Action.PrintSlide:
                    // Print targets are "this slide", "current slide", or a named slide looked up
                    // across all scenes.
                    s = triggerData.ActionSubType == ActionSubType.Me ? Properties.Resources.this_slide
                        : triggerData.ActionSubType == ActionSubType.CurrentSlide ? Properties.Resources.CurrentSlide
                        : SlideName(triggerData.PrintSlideGuid);
                    break;

                case Action.CloseWindow:
                case Action.restartProject:
                case Action.exitProject:
                case Action.CompleteCourse:
                    // Actions without an object return an empty string rather than NotSet, so
                    // DrawTrigger draws no object part and no hyperlink for them.
                    return string.Empty;
            }

            if (string.IsNullOrEmpty(s))
            {
                s = NotSet;
            }

            return s;
        }

        /// <summary>
        /// Editing is allowed when any bit of the requested flag is present, so AllowEditOfData
        /// 'all' permits keypresskeys; a null trigger permits nothing.
        /// </summary>
        private static bool CanEditOfDataType(ITriggerBase trigger, TriggerAllowEditOfData data)
        {
            if (trigger is null)
            {
                return false;
            }

            return (trigger.AllowEditOfData & data) > 0;
        }

        protected string NotSet
        {
            get
            {
                // The Unassigned resource is cached on first use for this instance, so a UI
                // culture change later does not refresh it on an existing trigger.
                if (string.IsNullOrEmpty(notsetString))
                {
                    notsetString = Design.Properties.Resources.Unassigned;
                }

                return notsetString;
            }
        }
        #endregion

        /// <summary>
        /// Link styling comes only from the font and color the caller passes; the call otherwise
        /// matches plain text drawing and is likewise skipped for a null Graphics.
        /// </summary>
        private static void DrawLink(Graphics graphics, string text, Font linkFont, Point drawPoint, Color linkColor)
        {
            DrawText(graphics, text, linkFont, drawPoint, linkColor);
        }

        /// <summary>
        /// Set when this trigger is an else trigger; it points at the data of the trigger that owns
        /// it, and ITrigger and GetVariablesUsed resolve through it.
        /// </summary>
        internal ITriggerData OwnerData { get; set; }

        /// <summary>
        /// Extra pixels added between wrapped lines, on top of the measured text height.
        /// </summary>
        const int LineSpacing = 1;

        /*
         * X  <----18px----->
         * 		When the player	
         * 		arrives on slide 1, jump to 
         * 		slide 2 and stay on the current scene.
         * 		[IF ALL] [any_event_name]
         * 		[1st condition if any]
         * 		[AND/OR]
         * 		[2nd condition if any]
         * 		[...]
         * 		[AND/OR]
         * 		[nth condition if any]
         * 		[ELSE]
         * 		[else2 trigger text]
         * 
         */
        const int TriggerOverflowCount = 4;
        /// <summary>
        /// TriggerOverflowCount caps how many names or conditions are listed before "..." is shown.
        /// TriggerIndentWidth is the left indent applied to every wrapped or following line.
        /// </summary>
        const int TriggerIndentWidth = 18;

        /// <summary>
        /// Draw the trigger logic
        /// </summary>
        internal int DrawTrigger(TriggerControlItem item, Graphics g, Rectangle textrect, bool isSelected, StringBuilder stringBuilder, Color linkColor, Color foreColor, Font font, Font linkFont, MeasureTextCache textSizeCache = null)
        {
            // Returns the bottom Y of the drawn text, which is the item height when textrect.Y is
            // 0. With a null Graphics nothing is painted and no hyperlinks are recorded, but the
            // builder still receives the sentence. Nothing is produced when no current project
            // exists.
            if (ProjectProvider.Current is null)
            {
                return 0;
            }

            // Selected rows draw unassigned parts in the link color instead of the theme's
            // unassigned color.
            var unassignedColor = isSelected ? linkColor : Zaldaren.Windows.Forms.Metro.MetroTheme.ColorTable.TriggerLinkUnassignedColor;

            bool drawing = g is not null;
            if (drawing && item is not null && item.HyperLinks is not null)
            {
                // Hyperlinks are cleared only on a painting pass, so a measure-only pass keeps the
                // clickable areas from the previous paint.
                item.HyperLinks.Clear();
            }

            TriggerHyperLinkCollection hyperlinks = item?.HyperLinks;
            // The sentence describes the item's trigger, which may differ from this instance. A
            // few lookups still read this instance: Data in the navigation event check, ITrigger
            // in the Assignment branch, and NotSet.
            ITriggerBase trigger = item is null ? this : item.Trigger;

            // A trigger with no owner is not laid out at all; only the default row height is
            // returned.
            if (trigger?.ITrigger is null)
            {
                return ItemDefaultHeight;
            }

            textSizeCache = textSizeCache ?? new MeasureTextCache();

            // Layout starts 1 px inside the rectangle; pt advances to the right through
            // IncrementPoint and moves down through CheckTextRect or explicit line breaks.
            var pt = new Point(textrect.X + 1, textrect.Y);
            Size sz = Size.Empty;
            string text = string.Empty;
            string openDescription = string.Empty;

            if (trigger.Data.Action == Action.adjustVar)
            {
                // text starts as the operator's name and is drawn as the first word of the
                // sentence in the Addition, Subtraction, Multiplication and Division layouts.
                text = OperatorsInfo.GetName(trigger.Data.VariableOperator);

                string varname = trigger.VariableName(trigger.Data.VariableGuid);
                string variable1Name = string.Empty;
                if (trigger.Data.UseVariable1)
                {
                    // The right-hand variable name is resolved only when the value comes from
                    // another variable; ProjectFile.Current must be non-null here.
                    IVariable v = ProjectFile.Current.Variables != null ? ProjectFile.Current.Variables.Find(trigger.Data.Variable1Guid) : null;
                    if (v != null)
                    {
                        variable1Name = v.Name;
                    }
                }
                // The non-short-circuit & means both sides are always evaluated. The unassigned
                // layout is used only when painting and the target variable is missing from the
                // current project, so Description always takes the layout below.
                if (ProjectProvider.Current.Variables.Find(trigger.Data.VariableGuid) == null & drawing)
                {
                    if (string.IsNullOrEmpty(varname))
                    {
                        varname = NotSet;
                    }

                    switch (trigger.Data.VariableOperator)
                    {
                        case Operators.Addition:
                        case Operators.Subtraction:

                            sz = textSizeCache.MeasureText(text, font);
                            DrawText(g, text, font, pt, foreColor);
                            AppendTextToStringBuilder(stringBuilder, text);
                            IncrementPoint(ref pt, sz);
                            // The right-hand side is either the constant, formatted as F2, or the
                            // "the value of" phrase; in this branch the right-hand variable's name
                            // is not drawn.
                            text = !trigger.Data.UseVariable1 ? trigger.Data.DoubleValue.ToString("F2") : Properties.Resources.TriggerTheValueOf;
                            if (trigger.Data.UseVariable1)
                            {
                                if (string.IsNullOrEmpty(variable1Name))
                                {
                                    sz = textSizeCache.MeasureText(text, linkFont);
                                    DrawLink(g, text, linkFont, pt, unassignedColor);
                                }
                            }
                            else
                            {
                                sz = textSizeCache.MeasureText(text, linkFont);
                                DrawLink(g, text, linkFont, pt, linkColor);
                                AddHyperlink(hyperlinks, new TriggerDoubleHyperlink(trigger, "DoubleValue", LinkRectangle(textrect, pt, sz), text));
                            }

                            AppendTextToStringBuilder(stringBuilder, text);
                            IncrementPoint(ref pt, sz);

                            // A missing target name gets "to" or "from" followed by a separately
                            // colored NotSet; otherwise the formatted "to X" or "from X" phrase is
                            // used.
                            if (string.IsNullOrEmpty(varname) || varname == NotSet)
                            {
                                text = trigger.Data.VariableOperator == Operators.Addition ? Properties.Resources.ToSimple : Properties.Resources.FromSimple;
                                sz = textSizeCache.MeasureText(text, font);
                                DrawText(g, text, font, pt, foreColor);
                                AppendTextToStringBuilder(stringBuilder, text);
                                IncrementPoint(ref pt, sz);

                                sz = textSizeCache.MeasureText(NotSet, font);
                                DrawText(g, NotSet, font, pt, unassignedColor);
                            }
                            else
                            {
                                text = trigger.Data.VariableOperator == Operators.Addition ? string.Format(Properties.Resources.TriggerVarToX, varname) : string.Format(Properties.Resources.TriggerVarFromX, varname);
                                sz = textSizeCache.MeasureText(text, font);
                                DrawText(g, text, font, pt, foreColor);
                            }

                            AppendTextToStringBuilder(stringBuilder, text);
                            IncrementPoint(ref pt, sz);
                            break;

                        case Operators.Multiplication:
                        case Operators.Division:
                            // Multiplication and division in the unassigned case are delegated to
                            // a helper that moves sz and pt through its ref parameters.
                            text = OperatorsMultiplication(g, textrect, stringBuilder, linkColor, foreColor, font, linkFont, textSizeCache, text, varname, trigger, hyperlinks, ref sz, ref pt);
                            break;

                        case Operators.Assignment:
                            text = OperatorsAssignment(g, textrect, stringBuilder, foreColor, font, linkFont, textSizeCache, text, varname, unassignedColor, hyperlinks, trigger, ref sz, ref pt);
                            break;

                        case Operators.NOTAssignment:
                            text = OperatorsNotAssignment(g, textrect, stringBuilder, foreColor, font, linkFont, textSizeCache, text, varname, unassignedColor, hyperlinks, trigger, ref sz, ref pt);
                            break;
                    }
                }
                else
                {
                    // Normal layout for an existing variable, or for any measure-only pass.
                    switch (trigger.Data.VariableOperator)
                    {
                        case Operators.Addition:
                        case Operators.Subtraction:

                            sz = textSizeCache.MeasureText(text, font);
                            DrawText(g, text, font, pt, foreColor);
                            AppendTextToStringBuilder(stringBuilder, text);
                            IncrementPoint(ref pt, sz);

                            if (trigger.Data.UseRandom)
                            {
                                // A random value replaces the constant and is drawn as plain text,
                                // so it gets no hyperlink.
                                text = GetRandomNumberString(trigger.Data);
                                sz = textSizeCache.MeasureText(text, font);
                                if (drawing)
                                {
                                    DrawText(g, text, font, pt, foreColor);
                                }
                            }
                            else
                            {
                                // A variable operand is drawn as plain text; only a constant is
                                // drawn as an editable DoubleValue link.
                                text = !trigger.Data.UseVariable1 ? trigger.Data.DoubleValue.ToString("F2") : variable1Name;
                                sz = textSizeCache.MeasureText(text, linkFont);
                                if (drawing)
                                {
                                    if (trigger.Data.UseVariable1)
                                    {
                                        DrawText(g, text, font, pt, foreColor);
                                    }
                                    else
                                    {
                                        DrawLink(g, text, linkFont, pt, linkColor);
                                        AddHyperlink(hyperlinks, new TriggerDoubleHyperlink(trigger, "DoubleValue", LinkRectangle(textrect, pt, sz), text));
                                    }
                                }
                            }

                            AppendTextToStringBuilder(stringBuilder, text);
                            IncrementPoint(ref pt, sz);

                            // The sentence ends with the target variable in the "to X" form for
                            // addition or the "from X" form for subtraction.
                            text = trigger.Data.VariableOperator == Operators.Addition ? string.Format(Properties.Resources.TriggerVarToX, varname) : string.Format(Properties.Resources.TriggerVarFromX, varname);
                            sz = textSizeCache.MeasureText(text, font);
                            DrawText(g, text, font, pt, foreColor);
                            AppendTextToStringBuilder(stringBuilder, text);
                            IncrementPoint(ref pt, sz);
                            break;

                        case Operators.Multiplication:
                        case Operators.Division:
                            // The operator word already in text is extended with the "X by" part,
                            // so this becomes one piece of plain text.
                            text += string.Format(Properties.Resources.TriggerMultiDivXby, varname);
                            sz = textSizeCache.MeasureText(text, font);
                            DrawText(g, text, font, pt, foreColor);
                            AppendTextToStringBuilder(stringBuilder, text);
                            IncrementPoint(ref pt, sz);
                            if (trigger.Data.UseRandom)
                            {
                                text = GetRandomNumberString(trigger.Data);
                                sz = textSizeCache.MeasureText(text, font);
                                if (drawing)
                                {
                                    DrawText(g, text, font, pt, foreColor);
                                }
                            }
                            else
                            {
                                // An empty right-hand variable name falls back to the constant as
                                // a DoubleValue link; otherwise the variable name becomes a
                                // Variable1Guid link.
                                if (string.IsNullOrEmpty(variable1Name))
                                {
                                    text = trigger.Data.DoubleValue.ToString("F2");
                                    sz = textSizeCache.MeasureText(text, linkFont);
                                    if (drawing)
                                    {
                                        DrawLink(g, text, linkFont, pt, linkColor);
                                        AddHyperlink(hyperlinks, new TriggerDoubleHyperlink(trigger, "DoubleValue", LinkRectangle(textrect, pt, sz), text));
                                    }
                                }
                                else
                                {
                                    text = variable1Name;
                                    sz = textSizeCache.MeasureText(text, linkFont);
                                    if (drawing)
                                    {
                                        DrawLink(g, text, linkFont, pt, linkColor);
                                        AddHyperlink(hyperlinks, new TriggerVariableHyperlink(trigger, "Variable1Guid", LinkRectangle(textrect, pt, sz), text));
                                    }
                                }

                                // The operand is measured again with the link font so that the
                                // next piece starts after it.
                                sz = textSizeCache.MeasureText(text, linkFont);
                            }

                            AppendTextToStringBuilder(stringBuilder, text);
                            IncrementPoint(ref pt, sz);
                            break;

                        case Operators.NOTAssignment:
                            text = string.Format(Properties.Resources.TriggerToggleVariableX, varname);
                            sz = textSizeCache.MeasureText(text, font);
                            DrawText(g, text, font, pt, foreColor);
                            AppendTextToStringBuilder(stringBuilder, text);
                            IncrementPoint(ref pt, sz);
                            break;

                        case Operators.Assignment:
                            text = string.Format(Properties.Resources.TriggerSetVarXEqualTo, varname);
                            // When the owner assigns a typed value (AssignsValueToVariable) and no
                            // variable operand is used, the wording changes to "equal to the typed
                            // value" and no value part follows.
                            if (this.ITrigger is not null && this.ITrigger.AssignsValueToVariable && !trigger.Data.UseVariable1)
                            {
                                text = string.Format(Design.Properties.Resources.SetVarXEqualtToTheTypedValue, varname);
                            }

                            sz = textSizeCache.MeasureText(text, font);
                            DrawText(g, text, font, pt, foreColor);
                            AppendTextToStringBuilder(stringBuilder, text);
                            IncrementPoint(ref pt, sz);
                            // The layout stops after the prefix in two cases: the typed-value
                            // case, or a non-assigning owner with no target variable chosen.
                            if ((this.ITrigger is not null && this.ITrigger.AssignsValueToVariable && !trigger.Data.UseVariable1) || (!this.ITrigger.AssignsValueToVariable && trigger.Data.VariableGuid == Guid.Empty))
                            {
                                break;
                            }

                            // The value part depends on the target variable's type, or shows the
                            // right-hand variable's name when UseVariable1 is set; a missing
                            // right-hand variable is shown as NotSet in the unassigned color.
                            var variable = ProjectFile.Current.Variables != null ? ProjectFile.Current.Variables.Find(trigger.Data.VariableGuid) : null;
                            if (variable is not null)
                            {
                                if (trigger.Data.UseVariable1)
                                {
                                    IVariable v = ProjectFile.Current.Variables != null ? ProjectFile.Current.Variables.Find(trigger.Data.Variable1Guid) : null;
                                    if (v != null)
                                    {
                                        text = string.Format(Properties.Resources.TriggerTheValueOfX, v.Name);
                                        DrawText(g, text, font, pt, foreColor);
                                    }
                                    else
                                    {
                                        text = NotSet;
                                        DrawLink(g, text, linkFont, pt, unassignedColor);
                                    }
                                }
                                else
                                {
                                    switch (variable.VariableDataType)
                                    {
                                        case VariableDataType.Boolean:
                                            // An empty boolean value is shown as localized True.
                                            // The value becomes a clickable link only when the
                                            // action is supported, and is otherwise plain text.
                                            text = BooleanInfo.BooleanValueToLocalizedString(trigger.Data.BoolValue);
                                            if (string.IsNullOrEmpty(text))
                                            {
                                                text = BooleanInfo.ToLocalizedString(true);
                                            }
                                            var actvalid = UI.TriggersManager.IsTriggerActionSupported(trigger.Data);
                                            var font1 = actvalid ? linkFont : font;
                                            var color1 = actvalid ? linkColor : foreColor;
                                            sz = textSizeCache.MeasureText(text, font1);
                                            if (drawing)
                                            {
                                                DrawText(g, text, font1, pt, color1);
                                                if (actvalid)
                                                {
                                                    AddHyperlink(hyperlinks, new TriggerBooleanHyperlink(trigger, "BoolValue", LinkRectangle(textrect, pt, sz), text));
                                                }
                                            }

                                            break;

                                        case VariableDataType.Number:
                                            // Random ranges are shown as plain text; constants are
                                            // shown as F2 DoubleValue links.
                                            if (trigger.Data.UseRandom)
                                            {
                                                text = GetRandomNumberString(trigger.Data);
                                                sz = textSizeCache.MeasureText(text, font);
                                                if (drawing)
                                                {
                                                    DrawText(g, text, font, pt, foreColor);
                                                }
                                            }
                                            else
                                            {
                                                text = trigger.Data.DoubleValue.ToString("F2");
                                                sz = textSizeCache.MeasureText(text, linkFont);
                                                if (drawing)
                                                {
                                                    DrawLink(g, text, linkFont, pt, linkColor);
                                                    AddHyperlink(hyperlinks, new TriggerDoubleHyperlink(trigger, "DoubleValue", LinkRectangle(textrect, pt, sz), text));
                                                }
                                            }

                                            break;

                                        case VariableDataType.String:
                                            // String values are shown only when the owner does not
                                            // assign a typed value; an empty value reads as the
                                            // Blank resource but is still a VariableValue1 link.
                                            if (this.ITrigger is not null && !this.ITrigger.AssignsValueToVariable)
                                            {
                                                text = trigger.Data.VariableValue1;
                                                var color = linkColor;
                                                if (string.IsNullOrEmpty(text))
                                                {
                                                    text = Properties.Resources.TriggerBlank;
                                                }

                                                sz = textSizeCache.MeasureText(text, linkFont);
                                                if (drawing)
                                                {
                                                    DrawLink(g, text, linkFont, pt, color);
                                                    AddHyperlink(hyperlinks, new TriggerTextHyperlink(trigger, "VariableValue1", LinkRectangle(textrect, pt, sz), text));
                                                }
                                            }
                                            break;
                                    }
                                }
                            }

                            AppendTextToStringBuilder(stringBuilder, text);
                            IncrementPoint(ref pt, sz);
                            break;
                    }
                }
            }
            else
            {
                // All other actions are described as an inline verb phrase followed by the object
                // part from TriggerOpenDescription.
                string inline = string.Empty;
                if (trigger.Data.Action == Action.showSubSlide)
                {
                    // The two named show-layer triggers get a success or failure prefix, matched
                    // by their exact names.
                    if (string.Equals(trigger.Name, "ShortAnswerCorrectTrigger", StringComparison.Ordinal))
                    {
                        inline = Properties.Resources.TriggerOnSuccess;
                    }
                    else if (string.Equals(trigger.Name, "ShortAnswerInCorrectTrigger", StringComparison.Ordinal))
                    {
                        inline = Properties.Resources.TriggerOnFailure;
                    }
                }

                // A seek by relative time uses the plain "Jump" word instead of the action's
                // inline phrase.
                bool isRelativeTimeSeek = trigger.Data.Action == Action.SeekTimeline && trigger.Data.SeekTimelineData.UseRelativeTime;
                text = inline + (isRelativeTimeSeek ? Properties.Resources.Jump : trigger.InlineString());

                openDescription = trigger.TriggerOpenDescription();
                // With an unset object, the verb switches to the action's full description, while
                // the object part still reads NotSet and is later drawn in the unassigned color.
                if (string.Equals(openDescription, NotSet, StringComparison.Ordinal))
                {
                    text = inline + trigger.ActionDescription();
                }

                sz = textSizeCache.MeasureText(text, font);
                DrawText(g, text, font, pt, foreColor);
                AppendTextToStringBuilder(stringBuilder, text);
                IncrementPoint(ref pt, sz);
            }

            bool res;

            if (openDescription.Length > 0)
            {
                // Shape state changes, seeks and prints draw their object as plain text; all other
                // objects are drawn as links.
                res = trigger.Data.Action == Action.changeShapeState || trigger.Data.Action == Action.SeekTimeline || trigger.Data.Action == Action.PrintSlide;
                // The object is shortened to the remaining width before it is measured. For
                // example, a long URL starting at pt.X 200 in a 300 px row is cut 6 characters at
                // a time and ends in "...".
                openDescription = LimitString(openDescription, res ? font : linkFont, pt.X, textrect, textSizeCache);
                sz = textSizeCache.MeasureText(openDescription, res ? font : linkFont);
                if (drawing)
                {
                    if (res)
                    {
                        var color = string.Equals(openDescription, NotSet, StringComparison.Ordinal) ? unassignedColor : foreColor;
                        // The rectangle's width is textrect.Width minus pt.X, and the flags clip
                        // the text to a single line with a word ellipsis.
                        DrawText(g, openDescription, font, new Rectangle(pt.X, pt.Y, textrect.Width - pt.X, sz.Height), color, TextFormatFlags.WordEllipsis | TextFormatFlags.SingleLine);
                    }
                    else
                    {
                        var color = string.Equals(openDescription, NotSet, StringComparison.Ordinal) ? unassignedColor : linkColor;
                        DrawLink(g, openDescription, linkFont, pt, color);
                    }
                }

                AppendTextToStringBuilder(stringBuilder, openDescription);
                // Wraps pt to the next line when this piece overflowed, before the hyperlink
                // rectangles below are computed from pt.
                CheckTextRect(textrect, stringBuilder, ref pt, sz);

                if (drawing)
                {
                    // Each action binds its link to the ITriggerData property that an edit should
                    // change. Relative slide, lightbox and scene jumps bind to "Action" instead of
                    // the guid property.
                    switch (trigger.Data.Action)
                    {
                        // No object link is recorded for a state change; its state name gets a
                        // link further down.
                        case Action.changeShapeState:
                            break;

                        case Action.jumpToSlide:
                            res = (trigger.Data.ActionSubType == ActionSubType.JumpToPrevious || trigger.Data.ActionSubType == ActionSubType.JumpToNext);
                            AddHyperlink(hyperlinks, new TriggerSlideGuidHyperlink(trigger, res ? "Action" : "JumpToSlideGuid", LinkRectangle(textrect, pt, sz), openDescription));
                            break;

                        case Action.LightboxSlide:
                            res = trigger.Data.ActionSubType == ActionSubType.JumpToPrevious
                                    || trigger.Data.ActionSubType == ActionSubType.JumpToNext;
                            AddHyperlink(hyperlinks, new TriggerLightBoxSlideGuidHyperlink(trigger, res ? "Action" : "LightBoxSlideGuid", LinkRectangle(textrect, pt, sz), openDescription));
                            break;

                        case Action.jumpToScene:
                            res = (trigger.Data.ActionSubType == ActionSubType.JumpToPrevious || trigger.Data.ActionSubType == ActionSubType.JumpToNext);
                            AddHyperlink(hyperlinks, new TriggerSceneGuidHyperlink(trigger, res ? "Action" : "JumpToSceneGuid", LinkRectangle(textrect, pt, sz), openDescription));
                            break;

                        case Action.showSubSlide:
                            AddHyperlink(hyperlinks, new TriggerSubSlideGuidHyperlink(trigger, "ShowSubSlideGuid", LinkRectangle(textrect, pt, sz), openDescription));
                            break;

                        case Action.hideSubSlide:
                            AddHyperlink(hyperlinks, new TriggerSubSlideGuidHyperlink(trigger, "HideSubSlideGuid", LinkRectangle(textrect, pt, sz), openDescription));
                            break;

                        case Action.ResumeTimeline:
                            AddHyperlink(hyperlinks, new TriggerSlideBaseGuidHyperlink(trigger, "ResumeTimelineGuid", LinkRectangle(textrect, pt, sz), openDescription));
                            break;

                        case Action.PauseTimeline:
                            AddHyperlink(hyperlinks, new TriggerSlideBaseGuidHyperlink(trigger, "PauseTimelineGuid", LinkRectangle(textrect, pt, sz), openDescription));
                            break;

                        case Action.playMedia:
                            if (trigger.Data.ActionSubType == ActionSubType.MediaSound)
                            {
                                AddHyperlink(hyperlinks, new TriggerSoundGuidHyperlink(trigger, "PlaySoundGuid", LinkRectangle(textrect, pt, sz), openDescription));
                            }
                            else if (trigger.Data.ActionSubType == ActionSubType.MediaVideo)
                            {
                                AddHyperlink(hyperlinks, new TriggerVideoGuidHyperlink(trigger, "PlayVideoGuid", LinkRectangle(textrect, pt, sz), openDescription));
                            }
                            else
                            {
                                // A media action whose subtype is neither sound nor video gets a
                                // generic media link with an empty property name.
                                AddHyperlink(hyperlinks, new TriggerMediaGuidHyperlink(trigger, string.Empty, LinkRectangle(textrect, pt, sz), openDescription));
                            }

                            break;

                        case Action.pauseMedia:
                            if (trigger.Data.ActionSubType == ActionSubType.MediaSound)
                            {
                                AddHyperlink(hyperlinks, new TriggerSoundGuidHyperlink(trigger, "PauseSoundGuid", LinkRectangle(textrect, pt, sz), openDescription));
                            }
                            else if (trigger.Data.ActionSubType == ActionSubType.MediaVideo)
                            {
                                AddHyperlink(hyperlinks, new TriggerVideoGuidHyperlink(trigger, "PauseVideoGuid", LinkRectangle(textrect, pt, sz), openDescription));
                            }
                            else
                            {
                                AddHyperlink(hyperlinks, new TriggerMediaGuidHyperlink(trigger, string.Empty, LinkRectangle(textrect, pt, sz), openDescription));
                            }

                            break;

                        case Action.stopMedia:
                            if (trigger.Data.ActionSubType == ActionSubType.MediaSound)
                            {
                                AddHyperlink(hyperlinks, new TriggerSoundGuidHyperlink(trigger, "StopSoundGuid", LinkRectangle(textrect, pt, sz), openDescription));
                            }
                            else if (trigger.Data.ActionSubType == ActionSubType.MediaVideo)
                            {
                                AddHyperlink(hyperlinks, new TriggerVideoGuidHyperlink(trigger, "StopVideoGuid", LinkRectangle(textrect, pt, sz), openDescription));
                            }
                            else
                            {
                                AddHyperlink(hyperlinks, new TriggerMediaGuidHyperlink(trigger, string.Empty, LinkRectangle(textrect, pt, sz), openDescription));
                            }

                            break;

                        case Action.submitInteraction:
                            AddHyperlink(hyperlinks, new TriggerInteractionHyperlink(trigger, "SubmitInteractionGuid", LinkRectangle(textrect, pt, sz), openDescription));
                            break;

                        case Action.sendEmail:
                            AddHyperlink(hyperlinks, new TriggerEmailHyperlink(trigger, "Email", LinkRectangle(textrect, pt, sz), openDescription));
                            break;

                        case Action.jumpToFileUrl:
                            AddHyperlink(hyperlinks, new TriggerOpenHyperlink(trigger, "Open", LinkRectangle(textrect, pt, sz), openDescription));
                            break;

                        case Action.Move:
                            AddHyperlink(hyperlinks, new TriggerShapeGuidHyperlink(trigger, "MoveShapeGuid", LinkRectangle(textrect, pt, sz), openDescription));
                            break;

                        default:
                            // Other actions go to the virtual hook, which does nothing in this
                            // class.
                            AddCustomHyperlink(hyperlinks, LinkRectangle(textrect, pt, sz), openDescription);
                            break;
                    }
                }

                IncrementPoint(ref pt, sz);
            }

            if (trigger.Data.Action == Action.changeShapeState)
            {
                // Assignment reads as "to <state>" with the state as a link; toggling reads as
                // "toggle <state>" in plain text.
                res = trigger.Data.SetStateOperator == StateOperators.Assignment;
                text = res ? Properties.Resources.ToSimple : Properties.Resources.ToggleSimple;
                sz = textSizeCache.MeasureText(text, font);
                CheckTextRect(textrect, stringBuilder, ref pt, sz);
                DrawText(g, text, font, pt, foreColor);
                AppendTextToStringBuilder(stringBuilder, text);
                IncrementPoint(ref pt, sz);
                var shape = FindShape(trigger.Data.SetShapeStateGuid);
                var name = new ShapeStateName(trigger.Data.SetShapeStateName);
                text = name.LocalName;
                // A state name counts as valid when it is Hidden or Normal or appears in the found
                // shape's states. An unknown state on a found shape is replaced by InvalidState in
                // the unassigned color; if the shape is not found, the name is accepted unchecked.
                if (shape is not null && !name.IsState("Hidden") && !name.IsState("Normal") && !shape.States.Contains(name.Name))
                {
                    text = string.Empty;
                }

                var color = res ? linkColor : foreColor;
                if (string.IsNullOrEmpty(text))
                {
                    text = Properties.Resources.InvalidState;
                    color = unassignedColor;
                }

                sz = textSizeCache.MeasureText(text, linkFont);
                // The link rectangle's width is set to the measured width of the state name.
                int x = sz.Width;
                CheckTextRect(textrect, stringBuilder, ref pt, sz);
                if (drawing)
                {
                    if (res)
                    {
                        DrawLink(g, text, linkFont, pt, color);
                        var rct = LinkRectangle(textrect, pt, sz);
                        rct.Width = x;
                        AddHyperlink(hyperlinks, new TriggerStateNameHyperlink(trigger, "SetShapeStateName", rct, text));
                    }
                    else
                    {
                        DrawText(g, text, font, pt, color);
                    }
                }

                AppendTextToStringBuilder(stringBuilder, text);
                IncrementPoint(ref pt, sz);
            }

            if (trigger.Data.Action == Action.Move)
            {
                text = Properties.Resources.TriggerMoveOn;
                sz = textSizeCache.MeasureText(text, font);
                DrawText(g, text, font, pt, foreColor);
                AppendTextToStringBuilder(stringBuilder, text);
                IncrementPoint(ref pt, sz);
                // The motion path name is looked up among the target shape's paths by guid; a
                // missing shape or path shows Unassigned in the unassigned color, but is still a
                // link.
                var shape = FindShape(trigger.Data.MoveShapeGuid);
                text = string.Empty;
                if (shape is not null)
                {
                    foreach (var path in shape.Animations.MotionPaths)
                    {
                        if (path.Guid == trigger.Data.MotionPathGuid)
                        {
                            text = path.Name;
                            break;
                        }
                    }
                }

                var color = linkColor;
                if (string.IsNullOrEmpty(text))
                {
                    text = Properties.Resources.Unassigned;
                    color = unassignedColor;
                }

                sz = textSizeCache.MeasureText(text, linkFont);
                CheckTextRect(textrect, stringBuilder, ref pt, sz);
                if (drawing)
                {
                    DrawLink(g, text, linkFont, pt, color);
                    AddHyperlink(hyperlinks, new TriggerMotionPathGuidHyperlink(trigger, "MotionPathGuid", LinkRectangle(textrect, pt, sz), text));
                }

                AppendTextToStringBuilder(stringBuilder, text);
                IncrementPoint(ref pt, sz);
            }

            // The event line starts below the action line, indented by TriggerIndentWidth.
            pt.Y = pt.Y + sz.Height + LineSpacing;
            pt.X = textrect.X + TriggerIndentWidth;

            /*********THIS IS THE WHEN ARRIVES ON SCREEN *************/
            text = trigger.EventDescription();
            // Next and previous navigation triggers replace the event text according to the button
            // and gesture flags, with a combined case when both flags are set; any other flag
            // value keeps the EventDescription text. These checks use this instance's Data, not
            // trigger.Data.
            if (NavigationTriggerRules.HasNextFrameActionGuid(Data) && NavigationTriggerRules.IsNextTrigger(Data))
            {
                
                switch (Data.NavigationState)
                {
                    case NavigationState.Button:
                        text = Properties.Resources.WhenTheUserClicksTheNextButton;
                        break;

                    case NavigationState.Gesture:
                        text = Properties.Resources.WhenTheUserSwipesNext;
                        break;

                    case NavigationState.Button | NavigationState.Gesture:
                        text = Properties.Resources.WhenTheUserClicksTheNextButtonOrSwipesNext;
                        break;
                }
            }
            else if (NavigationTriggerRules.HasPreviousFrameActionGuid(Data) && NavigationTriggerRules.IsPreviousTrigger(Data))
            {
                switch (Data.NavigationState)
                {
                    case NavigationState.Button:
                        text = Properties.Resources.WhenTheUserClicksThePreviousButton;
                        break;
                    case NavigationState.Gesture:
                        text = Properties.Resources.WhenTheUserSwipesPrevious;
                        break;
                    case NavigationState.Button | NavigationState.Gesture:
                        text = Properties.Resources.WhenTheUserClicksThePreviousButtonOrSwipesPrevious;
                        break;
                }
            }
            else if (trigger.Data.OnStringEvent == "OnClick" || trigger.Data.OnStringEvent == "OnDoubleClick" || trigger.Data.OnStringEvent == "OnRightClick" || trigger.Data.OnStringEvent == "OnMouseHover")
            {
                // Click-like events on hyperlink triggers append the link text, and a player
                // button description is appended when the frame action guid names one.
                if (trigger is IHyperLinkTrigger hyperLinkTrigger)
                {
                    text = text + " " + string.Format(Properties.Resources.TriggerHyperlinkTextX, hyperLinkTrigger.LinkText);
                }

                var desc = TriggerPlayerControls.GetPlayerButtonInlineDescription(trigger.Data.FrameActionGuid);
                if (!string.IsNullOrEmpty(desc))
                {
                    text = text + " " + desc;
                }
            }
            else if (trigger.Data.OnStringEvent == "OnTimelineEvent")
            {
                // Timeline events read as a seconds phrase, and are replaced by the cue point's id
                // when the owner is a slide base and CuePoint is positive and resolves to a
                // marker.
                text = string.Format(Properties.Resources.TimelineSecondsTriggerDisplayName, trigger.Data.TimeSeconds);
                if (trigger.ITrigger is ISlideBase slide && trigger.Data.CuePoint > 0)
                {
                    var cusPoint = slide.GetMarker(trigger.Data.CuePoint);
                    if (cusPoint is not null)
                    {
                        text = string.Format(Properties.Resources.TimelineCuePointTriggerDisplayName, cusPoint.Id);
                    }
                }
            }
            else if (trigger.Data.OnStringEvent == "OnAnimationComplete")
            {
                // The event text is a format string with one placeholder. The guid made from 1
                // fills it with the entrance text and the guid made from 2 with the exit text; any
                // other guid is looked up as a motion path on the owning shape. With no shape
                // owner or an empty guid, the unknown text is used.
                if (trigger.ITrigger is IShape shape
                    && trigger.Data.AnimationGuid != Guid.Empty)
                {
                    if (trigger.Data.AnimationGuid == CommonUtils.IntToGuid(1))
                    {
                        text = string.Format(text, Properties.Resources.AnimationCompleteEntrance);
                    }
                    else if (trigger.Data.AnimationGuid == CommonUtils.IntToGuid(2))
                    {
                        text = string.Format(text, Properties.Resources.AnimationCompleteExit);
                    }
                    else
                    {
                        var path = shape.Animations.MotionPaths.FirstOrDefault(path => path.Guid == trigger.Data.AnimationGuid);
                        text = string.Format(text, path == null ? Properties.Resources.AnimationCompleteMotionPath : path.Name);
                    }
                }
                else
                {
                    text = string.Format(text, Properties.Resources.AnimationCompleteUnknown);
                }
            }
            else if (trigger.Data.OnStringEvent == "OnDrop" || trigger.Data.OnStringEvent == "OnHover" || trigger.Data.OnStringEvent == "OnClicksOutSide" || trigger.Data.OnStringEvent == "OnIntersect" || trigger.Data.OnStringEvent == "OnStopIntersect")
            {
                // Each object-list event reads its own guid list; a null or empty list leaves
                // guids null, which leads to the NotSet layout below.
                List<Guid> guids = null;
                if (trigger.Data.OnStringEvent == "OnDrop")
                {
                    if (trigger.Data.DropObjectGuids is not null
                        && trigger.Data.DropObjectGuids.Count > 0)
                    {
                        guids = trigger.Data.DropObjectGuids;
                    }
                }

                if (trigger.Data.OnStringEvent == "OnIntersect")
                {
                    if (trigger.Data.IntersectObjectGuids is not null
                        && trigger.Data.IntersectObjectGuids.Count > 0)
                    {
                        guids = trigger.Data.IntersectObjectGuids;
                    }
                }

                if (trigger.Data.OnStringEvent == "OnStopIntersect")
                {
                    if (trigger.Data.StopIntersectObjectGuids is not null
                        && trigger.Data.StopIntersectObjectGuids.Count > 0)
                    {
                        guids = trigger.Data.StopIntersectObjectGuids;
                    }
                }

                if (trigger.Data.OnStringEvent == "OnHover")
                {
                    if (trigger.Data.HoverObjectGuids is not null
                        && trigger.Data.HoverObjectGuids.Count > 0)
                    {
                        guids = trigger.Data.HoverObjectGuids;
                    }
                }

                if (trigger.Data.OnStringEvent == "OnClicksOutSide")
                {
                    if (trigger.Data.ClickOutSideObjectGuids is not null
                        && trigger.Data.ClickOutSideObjectGuids.Count > 0)
                    {
                        guids = trigger.Data.ClickOutSideObjectGuids;
                    }
                }

                if (guids is not null && guids.Count > 0)
                {
                    int cnt = 0;
                    sz = textSizeCache.MeasureText(text, font);
                    DrawText(g, text, font, pt, foreColor);
                    AppendTextToStringBuilder(stringBuilder, text);
                    IncrementPoint(ref pt, sz);
                    // Found shapes are listed with "or" after every position except the last guid;
                    // guids with no shape are skipped and do not advance cnt. With six found
                    // shapes, the first four names are drawn and the fifth is drawn as "..."
                    // before the loop stops.
                    foreach (var guid in guids)
                    {
                        text = string.Empty;
                        var shape = trigger.FindShape(guid);
                        if (shape is not null)
                        {
                            text += NormalizeString(GetDisplayName(shape.DisplayName, shape.Name));
                            if (cnt != guids.Count - 1)
                            {
                                text = text + " " + Properties.Resources.TriggerOr;
                            }

                            if (cnt >= TriggerOverflowCount)
                            {
                                text = "...";
                            }

                            sz = textSizeCache.MeasureText(text, font);
                            CheckTextRect(textrect, stringBuilder, ref pt, sz);
                            DrawText(g, text, font, new Rectangle(pt.X, pt.Y, textrect.Width - pt.X, sz.Height), foreColor, TextFormatFlags.WordEllipsis | TextFormatFlags.SingleLine);
                            AppendTextToStringBuilder(stringBuilder, text);
                            IncrementPoint(ref pt, sz);
                            if (cnt >= TriggerOverflowCount)
                            {
                                break;
                            }

                            cnt++;
                        }
                    }

                    // The list ends the builder's line, and pt moves once more by the last piece's
                    // width.
                    stringBuilder?.AppendLine();
                    IncrementPoint(ref pt, sz);
                }
                else
                {
                    // With no objects chosen, the event text is followed by NotSet in the
                    // unassigned color.
                    sz = textSizeCache.MeasureText(text, font);
                    DrawText(g, text, font, pt, foreColor);
                    AppendTextToStringBuilder(stringBuilder, text);
                    IncrementPoint(ref pt, sz);

                    text = NotSet;
                    sz = textSizeCache.MeasureText(text, font);
                    DrawText(g, text, font, pt, unassignedColor);
                    AppendTextToStringBuilder(stringBuilder, text);
                    IncrementPoint(ref pt, sz);
                }
            }

            // Events not drawn as object lists or as a variable change get their text on one
            // clipped line. When painting, the ellipsis flags clip it; when only measuring, the
            // text is shortened by hand.
            if (trigger.Data.OnStringEvent != "OnDrop" && trigger.Data.OnStringEvent != "OnHover" && trigger.Data.OnStringEvent != "OnIntersect"
                && trigger.Data.OnStringEvent != "OnStopIntersect" && trigger.Data.OnStringEvent != "OnVariableValueChange" && trigger.Data.OnStringEvent != "OnClicksOutSide")
            {
                sz = textSizeCache.MeasureText(text, font);
                if (drawing)
                {
                    DrawText(g, text, font, new Rectangle(pt.X, pt.Y, textrect.Width - pt.X, sz.Height), foreColor, TextFormatFlags.WordEllipsis | TextFormatFlags.SingleLine);
                }
                else
                {
                    // Characters are removed one at a time until the text fits, then 4 more are
                    // cut and "..." is added. For example, if 20 characters fit, the result is 16
                    // characters plus "...". Single-character text is never shortened.
                    int subtractCount = 0;
                    if (text.Length > 1)
                    {
                        while (sz.Width + pt.X > textrect.Width && text.Length - 1 > 0)
                        {
                            // remove a char out of the string until it is the proper width, then slap the ellipsis on
                            text = text.Remove(text.Length - 1, 1);
                            sz = textSizeCache.MeasureText(text, font);
                            subtractCount++;
                        }
                    }

                    if (subtractCount > 0)
                    {
                        if (text.Length - 4 > 0)
                        {
                            text = text.Remove(text.Length - 4, 4);
                        }

                        text += "...";
                    }
                }

                // The event text gets its own line in the builder, indented with two spaces.
                DoubleAppend(stringBuilder, text);
                IncrementPoint(ref pt, sz);
            }

            if (trigger.Data.OnStringEvent == "OnVariableValueChange")
            {
                sz = textSizeCache.MeasureText(Properties.Resources.TriggerWhen, font);
                DrawText(g, Properties.Resources.TriggerWhen, font, pt, foreColor);
                stringBuilder?.Append(Properties.Resources.TriggerWhen + " ");
                IncrementPoint(ref pt, sz);
                // The watched variable is shown as a VariableChangeGuid link even when unset; an
                // unset variable uses the plain font and the unassigned color.
                var vardesc = trigger.VariableName(trigger.Data.VariableChangeGuid);
                if (vardesc.Length == 0)
                {
                    vardesc = NotSet;
                    sz = textSizeCache.MeasureText(vardesc, font);
                    if (drawing)
                    {
                        DrawText(g, vardesc, font, pt, unassignedColor);
                        AddHyperlink(hyperlinks, new TriggerVariableHyperlink(trigger, "VariableChangeGuid", LinkRectangle(textrect, pt, sz), vardesc));
                    }
                }
                else
                {
                    sz = textSizeCache.MeasureText(vardesc, linkFont);
                    if (drawing)
                    {
                        DrawLink(g, vardesc, linkFont, pt, linkColor);
                        AddHyperlink(hyperlinks, new TriggerVariableHyperlink(trigger, "VariableChangeGuid", LinkRectangle(textrect, pt, sz), vardesc));
                    }
                }

                AppendTextToStringBuilder(stringBuilder, vardesc);
                IncrementPoint(ref pt, sz);

                sz = textSizeCache.MeasureText(Properties.Resources.TriggerChanges, font);
                DrawText(g, Properties.Resources.TriggerChanges, font, pt, foreColor);
                stringBuilder?.Append(Properties.Resources.TriggerChanges + " ");
                IncrementPoint(ref pt, sz);
            }

            if (trigger.Data.OnStringEvent == "OnKeyPress")
            {
                // Empty key text, or text that equals NotSet, uses the unassigned color. The keys
                // are drawn with link styling only when key editing is allowed, and they become
                // clickable only on a selected row.
                text = UI.TriggerOnKeyPressTextBox.KeysToString(trigger.Data.OnKeyPressData);
                var color = linkColor;
                if (string.IsNullOrEmpty(text))
                {
                    text = NotSet;
                    color = unassignedColor;
                }
                else if (string.Equals(text, NotSet, StringComparison.Ordinal))
                {
                    color = unassignedColor;
                }

                var hf = CanEditOfDataType(trigger, TriggerAllowEditOfData.keypresskeys);
                sz = textSizeCache.MeasureText(text, hf ? linkFont : font);
                if (isSelected && drawing && hf)
                {
                    AddHyperlink(hyperlinks, new TriggerKeyPressHyperlink(trigger, LinkRectangle(textrect, pt, sz), text));
                }

                if (drawing)
                {
                    DrawLink(g, text, hf ? linkFont : font, pt, hf ? color : foreColor);
                }

                AppendTextToStringBuilder(stringBuilder, text);
                IncrementPoint(ref pt, sz);
                text = Properties.Resources.TriggerKey;
                sz = textSizeCache.MeasureText(text, font);
                DrawText(g, text, font, pt, foreColor);
                AppendTextToStringBuilder(stringBuilder, text);
            }

            if (trigger.Data.OnStringEvent == "OnStateChange")
            {
                // j counts every guid and l counts only guids whose shape is found. Names longer
                // than 15 characters are cut to 15 plus "...". When the fourth found shape is not
                // at the last guid, "..." is drawn and the loop stops.
                var j = 0;
                var l = 0;
                foreach (var guid in trigger.Data.StatesObjectsGuids)
                {
                    j++;
                    IShape shape = trigger.FindShape(guid);
                    if (shape is not null)
                    {
                        l++;
                        text = NormalizeString(GetDisplayName(shape.DisplayName, shape.Name));
                        if (text.Length > 15)
                        {
                            text = text.Remove(15, text.Length - 15);
                            text += "...";
                        }

                        if (l >= TriggerOverflowCount && j != trigger.Data.StatesObjectsGuids.Count)
                        {
                            text = "...";
                            sz = textSizeCache.MeasureText(text, linkFont);
                            CheckTextRect(textrect, stringBuilder, ref pt, sz);
                            DrawText(g, text, font, new Rectangle(pt.X, pt.Y, sz.Width, sz.Height), foreColor, TextFormatFlags.EndEllipsis);
                            stringBuilder?.AppendLine();
                            IncrementPoint(ref pt, sz);
                            break;
                        }

                        if (j != trigger.Data.StatesObjectsGuids.Count)
                        {
                            // Names are joined with "or" for include-any-of and with "and"
                            // otherwise; the last guid's name gets no joiner.
                            text = text + " " + (trigger.Data.StateInclude == TriggerWizardInclude.includeAnyOf ? Properties.Resources.TriggerOr : Properties.Resources.TriggerAnd);
                        }

                        sz = textSizeCache.MeasureText(text, font);
                        CheckTextRect(textrect, stringBuilder, ref pt, sz);
                        DrawText(g, text, font, pt, foreColor);
                        DoubleAppend(stringBuilder, text);
                        IncrementPoint(ref pt, sz);
                    }
                }

                if (trigger.Data.StatesObjectsGuids.Count > 0)
                {
                    var areNot = trigger.Data.StatesAreNot;
                    if (trigger.Data.StateInclude == TriggerWizardInclude.includeAll)
                    {
                        // For include-all, IsAre and IsAreNot are swapped before they are passed
                        // to TriggerWizardAreNotInfo.Description, together with a singular flag
                        // when there is exactly one object.
                        areNot = areNot == TriggerWizardAreNot.IsAre ? TriggerWizardAreNot.IsAreNot : TriggerWizardAreNot.IsAre;
                    }

                    text = TriggerWizardAreNotInfo.Description(areNot, trigger.Data.StatesObjectsGuids.Count == 1, false);
                    sz = textSizeCache.MeasureText(text, font);
                    CheckTextRect(textrect, stringBuilder, ref pt, sz);
                    DrawText(g, text, font, pt, foreColor);
                    DoubleAppend(stringBuilder, text);
                    IncrementPoint(ref pt, sz);

                    CheckTextRect(textrect, stringBuilder, ref pt, sz);
                    // The state name is drawn as a StateName link through its localized form.
                    text = new ShapeStateName(trigger.Data.StateName).LocalName;
                    sz = textSizeCache.MeasureText(text, linkFont);
                    if (drawing)
                    {
                        DrawLink(g, text, linkFont, pt, linkColor);
                        AddHyperlink(hyperlinks, new TriggerStateObjectsNameHyperlink(trigger, "StateName", LinkRectangle(textrect, pt, sz), text));
                    }

                    DoubleAppend(stringBuilder, text);
                    IncrementPoint(ref pt, sz);
                }
            }

            // Moves down by the last measured height before the conditions are laid out.
            pt.Y = pt.Y + sz.Height;
            AddConditionDescription(trigger, g, ref pt, textrect, isSelected, drawing, font, linkColor, foreColor, linkFont, stringBuilder, hyperlinks, textSizeCache);

            // 3 px of bottom padding are added; the returned value is this final Y.
            pt.Y += 3;
            return pt.Y;
        }

        private string GetRandomNumberString(ITriggerData triggerData)
        {
            // Formats the configured minimum and maximum into the localized "random number
            // between" phrase.
            return string.Format(Properties.Resources.RandomNumberBetweenXandY, triggerData.RandomMin, triggerData.RandomMax);
        }

        private string OperatorsMultiplication(Graphics g, Rectangle textrect, StringBuilder stringBuilder, Color linkColor, Color foreColor, Font font, Font linkFont,
                MeasureTextCache textSizeCache, string txt, string varname, ITriggerBase trigger, TriggerHyperLinkCollection hyperlinks, ref Size size, ref Point pt)
        {
            // Extends the operator word with the "multiply X by" part, draws it as one piece, then
            // draws the constant as a DoubleValue link; the returned value is the last text drawn.
            txt += string.Format(Properties.Resources.TriggerMultiplyXBy, varname);
            size = textSizeCache.MeasureText(txt, font);
            DrawText(g, txt, font, pt, foreColor);
            AppendTextToStringBuilder(stringBuilder, txt);
            IncrementPoint(ref pt, size);

            // draw DoubleValue
            txt = trigger.Data.DoubleValue.ToString("F2");
            size = textSizeCache.MeasureText(txt, linkFont);
            DrawLink(g, txt, linkFont, pt, linkColor);
            AddHyperlink(hyperlinks, new TriggerDoubleHyperlink(trigger, "DoubleValue", LinkRectangle(textrect, pt, size), txt));

            AppendTextToStringBuilder(stringBuilder, txt);
            IncrementPoint(ref pt, size);

            return txt;
        }

        /// <summary>
        /// Used only by the unassigned-variable layout: "toggle" followed by the variable name,
        /// drawn in the unassigned color as a VariableGuid link.
        /// </summary>
        private string OperatorsNotAssignment(Graphics g, Rectangle textrect, StringBuilder stringBuilder, Color foreColor, Font font, Font linkFont,
            MeasureTextCache textSizeCache, string txt, string varname, Color unassignedColor, TriggerHyperLinkCollection hyperlinks, ITriggerBase trigger, ref Size size, ref Point pt)
        {
            // draw "toggle"
            txt = Properties.Resources.TriggerMathToggle;
            size = textSizeCache.MeasureText(txt, font);
            DrawText(g, txt, font, pt, foreColor);
            AppendTextToStringBuilder(stringBuilder, txt);
            IncrementPoint(ref pt, size);

            // draw variable name
            txt = varname;
            size = textSizeCache.MeasureText(txt, linkFont);
            DrawLink(g, txt, linkFont, pt, unassignedColor);
            AddHyperlink(hyperlinks, new TriggerVariableHyperlink(trigger, "VariableGuid", LinkRectangle(textrect, pt, size), txt));

            AppendTextToStringBuilder(stringBuilder, txt);
            IncrementPoint(ref pt, size);

            return txt;
        }

        /// <summary>
        /// Used only by the unassigned-variable layout: "set", then the variable name as an
        /// unassigned VariableGuid link, then the "to value" phrase as plain text.
        /// </summary>
        private string OperatorsAssignment(Graphics g, Rectangle textrect, StringBuilder stringBuilder, Color foreColor, Font font, Font linkFont,
            MeasureTextCache textSizeCache, string txt, string varname, Color unassignedColor, TriggerHyperLinkCollection hyperlinks, ITriggerBase trigger, ref Size size, ref Point pt)
        {
            // draw "set var"
            txt = Properties.Resources.TriggerSetVar;
            size = textSizeCache.MeasureText(txt, font);
            DrawText(g, txt, font, pt, foreColor);
            AppendTextToStringBuilder(stringBuilder, txt);
            IncrementPoint(ref pt, size);

            // draw variable name
            txt = varname;
            size = textSizeCache.MeasureText(txt, linkFont);
            DrawLink(g, txt, linkFont, pt, unassignedColor);
            AddHyperlink(hyperlinks, new TriggerVariableHyperlink(trigger, "VariableGuid", LinkRectangle(textrect, pt, size), txt));
            AppendTextToStringBuilder(stringBuilder, txt);
            IncrementPoint(ref pt, size);

            // draw "to"
            txt = Properties.Resources.TriggerSetVarEqToValue;
            size = textSizeCache.MeasureText(txt, font);
            DrawText(g, txt, font, pt, foreColor);

            AppendTextToStringBuilder(stringBuilder, txt);
            IncrementPoint(ref pt, size);

            return txt;
        }



        /// <summary>
        /// Starts a new builder line indented by two spaces and adds a trailing space; it does
        /// nothing for a null builder.
        /// </summary>
        private static void DoubleAppend(StringBuilder text, string txt)
        {
            if (text is not null)
            {
                text.AppendLine();
                text.Append("  ");
                text.Append(txt);
                text.Append(" ");
            }
        }

        /// <summary>
        /// Compares pt.X plus the piece width against textrect.Width, not Right. For example, width
        /// 300, pt.X 250 and a 60 px piece give 310, which is at least 300, so pt moves to X + 18
        /// and down by the piece height plus LineSpacing, and the builder gets a line break.
        /// </summary>
        private static void CheckTextRect(Rectangle textrect, StringBuilder stringBuilder, ref Point pt, Size size)
        {
            if (pt.X + size.Width >= textrect.Width)
            {
                pt.X = textrect.X + TriggerIndentWidth;
                pt.Y = pt.Y + size.Height + LineSpacing;
                stringBuilder?.AppendLine();
            }
        }

        private static void IncrementPoint(ref Point pt, Size size)
        {
            // Each piece overlaps 3 px of the previous measured width, so pt.X 10 with width 40
            // becomes 47; Y never changes here.
            pt.X = pt.X + size.Width - 3;
        }

        protected static void AddHyperlink(TriggerHyperLinkCollection hyperLinkCollection, TriggerHyperlink triggerHyperlink)
        {
            // A null collection, as in measure-only passes or items without hyperlinks, makes this
            // a no-op.
            hyperLinkCollection?.Add(triggerHyperlink);
        }

        /// <summary>
        /// Virtual hook that receives the object link for actions not handled in DrawTrigger's
        /// switch; this class records nothing.
        /// </summary>
        protected virtual void AddCustomHyperlink(TriggerHyperLinkCollection hyperlinks, Rectangle rect, string text)
        {
        }

        private static void DrawText(Graphics g, string value, Font font, Rectangle rectangle, Color lcolor, TextFormatFlags textFormatFlags)
        {
            // A null Graphics makes drawing a no-op; this is what lets DrawTrigger run as a
            // measure-only pass for Description.
            if (g is not null)
            {
                gdi32.DrawText(g, value, font, rectangle, lcolor, textFormatFlags);
            }
        }

        private static void DrawText(Graphics g, string txt, Font font, Point pt, Color foreColor)
        {
            if (g is not null)
            {
                gdi32.DrawText(g, txt, font, pt, foreColor, 0);
            }
        }


        private static void AppendTextToStringBuilder(StringBuilder stringBuilder, string txt)
        {
            // Every piece is followed by one space, so the builder holds words separated by
            // spaces.
            if (stringBuilder is not null)
            {
                stringBuilder.Append(txt);
                stringBuilder.Append(" ");
            }
        }

        private static string LimitString(string value, Font font, int currentX, Rectangle textrect, MeasureTextCache textSizeCache)
        {
            // A value that already fits is returned unchanged. Otherwise 6 characters are cut per
            // step until "value..." fits or 6 or fewer characters remain. For example, a
            // 20-character string that must lose 8 characters' width ends as 8 characters plus
            // "...".
            var sz = textSizeCache.MeasureText(value, font);
            if (currentX + sz.Width > textrect.Width)
            {
                while (currentX + sz.Width >= textrect.Width && value.Length > 6)
                {
                    value = value.Substring(0, value.Length - 6);
                    sz = textSizeCache.MeasureText(value + "...", font);
                }

                return value + "...";
            }

            return value;
        }

        private static Rectangle LinkRectangle(Rectangle textrect, Point pt, Size size)
        {
            // X stays absolute while Y is made relative to textrect.Y, so hyperlink rectangles are
            // in the item's own vertical coordinates.
            return new Rectangle(pt.X, pt.Y - textrect.Y, size.Width, size.Height);
        }

        private void AddConditionDescription(ITriggerBase trigger, Graphics g, ref Point pt, Rectangle textrect, bool isSelected, bool drawing, Font font, Color linkColor, Color foreColor, Font linkFont, StringBuilder stringBuilder, TriggerHyperLinkCollection hyperlinks, MeasureTextCache textSizeCache)
        {
            Size sz = Size.Empty;
            int k = 0;
            // Same rule as in DrawTrigger: selected rows use the link color for unassigned parts.
            var unassignedColor = isSelected ? linkColor : Zaldaren.Windows.Forms.Metro.MetroTheme.ColorTable.TriggerLinkUnassignedColor;
            if (trigger.Conditions.Count > 0)
            {
                pt.X = textrect.X + TriggerIndentWidth;
                // sz is still empty here, so this only adds LineSpacing below the event line.
                pt.Y = pt.Y + sz.Height + LineSpacing;
                var conditions = trigger.Conditions.ToArray();
                for (int i = 0; i < conditions.Length; i++)
                {
                    k = k + 1;
                    // k is incremented before the test, so the first three conditions are drawn
                    // and the fourth shows "..." instead; the ellipsis gets only a line break in
                    // the builder, not the dots.
                    if (k >= TriggerOverflowCount)
                    {
                        string text = "...";
                        sz = textSizeCache.MeasureText(text, linkFont);
                        pt.X = textrect.X + TriggerIndentWidth;
                        pt.Y = pt.Y + sz.Height + LineSpacing;
                        stringBuilder?.AppendLine();
                        DrawText(g, text, font, new Rectangle(pt.X, pt.Y, sz.Width, sz.Height), foreColor, TextFormatFlags.EndEllipsis);
                        break;
                    }

                    var cond = conditions[i];
                    string txt = string.Empty;
                    string andOr = string.Empty;

                    // draw "If"
                    if (i == 0)
                    {
                        // The first condition is introduced by "If"; each later condition starts a
                        // new indented line with an And/Or link that edits that condition's AndOr.
                        txt = Properties.Resources.TriggerIf;
                        sz = textSizeCache.MeasureText(txt, linkFont);
                        DrawText(g, txt, font, pt, foreColor);

                        AppendTextToStringBuilder(stringBuilder, txt);
                        IncrementPoint(ref pt, sz);
                    }

                    // draw AND/OR semaphore
                    if (i > 0)
                    {
                        andOr = cond.AndOr == TriggerANDOR.And ? Properties.Resources.TriggerAnd : Properties.Resources.TriggerOr;
                        pt.X = textrect.X + TriggerIndentWidth;
                        pt.Y = pt.Y + sz.Height + LineSpacing;
                    }

                    if (andOr.Length > 0)
                    {
                        txt = andOr;
                        sz = textSizeCache.MeasureText(txt, linkFont);
                        if (drawing)
                        {
                            DrawLink(g, txt, linkFont, pt, linkColor);
                            AddHyperlink(hyperlinks, new TriggerAndOrHyperlink(trigger, cond, LinkRectangle(textrect, pt, sz), txt));
                        }

                        AppendTextToStringBuilder(stringBuilder, txt);
                        IncrementPoint(ref pt, sz);
                    }

                    if (cond.UsingVariable)
                    {
                        string varname = trigger.VariableName(cond.VariableGuid);
                        string value = cond.Value1;
                        var vardatatype = trigger.GetVariableDataType(cond.VariableGuid);

                        // An unresolved variable reads as Unassigned and is appended to the
                        // builder only while painting.
                        if (string.IsNullOrEmpty(varname))
                        {
                            varname = Properties.Resources.Unassigned;
                            sz = textSizeCache.MeasureText(varname, linkFont);
                            if (drawing)
                            {
                                DrawText(g, varname, font, pt, unassignedColor);
                                AppendTextToStringBuilder(stringBuilder, varname);
                            }

                            IncrementPoint(ref pt, sz);
                        }
                        else
                        {
                            txt = varname;
                            sz = textSizeCache.MeasureText(txt, font);
                            // Variable names are capped at 100 px and clipped with an end
                            // ellipsis.
                            sz.Width = Math.Min(sz.Width, 100);

                            // see if we have to continue drawing on the next line
                            CheckTextRect(textrect, stringBuilder, ref pt, sz);
                            DrawText(g, txt, font, new Rectangle(pt.X, pt.Y, sz.Width, sz.Height), foreColor, TextFormatFlags.EndEllipsis);
                            AppendTextToStringBuilder(stringBuilder, varname);
                            IncrementPoint(ref pt, sz);
                        }

                        txt = Properties.Resources.Is;
                        sz = textSizeCache.MeasureText(txt, font);

                        // see if we have to continue drawing on the next line
                        CheckTextRect(textrect, stringBuilder, ref pt, sz);
                        DrawText(g, txt, font, pt, foreColor);
                        AppendTextToStringBuilder(stringBuilder, txt);
                        IncrementPoint(ref pt, sz);
                        // The operator is drawn as a link bound to the condition's _Operator and
                        // its variable guid.
                        txt = trigger.OperatorName(cond._Operator);
                        sz = textSizeCache.MeasureText(txt, linkFont);
                        CheckTextRect(textrect, stringBuilder, ref pt, sz);
                        if (drawing)
                        {
                            DrawLink(g, txt, linkFont, pt, linkColor);
                            AddHyperlink(hyperlinks, new TriggerOperatorHyperlink(trigger, cond, "_Operator", cond.VariableGuid, LinkRectangle(textrect, pt, sz), txt));
                        }

                        AppendTextToStringBuilder(stringBuilder, txt);
                        IncrementPoint(ref pt, sz);
                        // The right-hand variable of a variable-to-variable condition is drawn as
                        // plain clipped text; NotSet is drawn in the unassigned color.
                        if (cond.TriggerConditionDataType == TriggerConditionDataType.VariableVariable)
                        {
                            txt = VariableName(cond.Variable2Guid);
                            var color = foreColor;
                            if (string.IsNullOrEmpty(txt))
                            {
                                txt = NotSet;
                                color = unassignedColor;
                            }

                            sz = textSizeCache.MeasureText(txt, font);

                            // see if we have to continue drawing on the next line
                            CheckTextRect(textrect, stringBuilder, ref pt, sz);
                            DrawText(g, txt, font, new Rectangle(pt.X, pt.Y, sz.Width, sz.Height), color, TextFormatFlags.EndEllipsis);
                            AppendTextToStringBuilder(stringBuilder, txt);
                            IncrementPoint(ref pt, sz);
                        }

                        if (cond.TriggerConditionDataType == TriggerConditionDataType.VariableValue)
                        {
                            // Between conditions show two F2 links, FloatValue1 and FloatValue2,
                            // joined by "and". Every other operator shows one value chosen by the
                            // variable's type.
                            if (cond._Operator == Operators.Between)
                            {
                                // draw float1
                                txt = cond.FloatValue1.ToString("F2");
                                sz = textSizeCache.MeasureText(txt, linkFont);

                                // see if we have to continue drawing on the next line
                                CheckTextRect(textrect, stringBuilder, ref pt, sz);
                                if (drawing)
                                {
                                    DrawLink(g, txt, linkFont, pt, linkColor);
                                    AddHyperlink(hyperlinks, new TriggerDoubleHyperlink(trigger, cond, "FloatValue1", LinkRectangle(textrect, pt, sz), txt));
                                }

                                AppendTextToStringBuilder(stringBuilder, txt);
                                IncrementPoint(ref pt, sz);

                                // draw "and"
                                txt = Properties.Resources.TriggerAnd;
                                sz = textSizeCache.MeasureText(txt, font);

                                // see if we have to continue drawing on the next line
                                CheckTextRect(textrect, stringBuilder, ref pt, sz);
                                DrawText(g, txt, font, pt, foreColor);
                                AppendTextToStringBuilder(stringBuilder, txt);
                                IncrementPoint(ref pt, sz);

                                // draw float2
                                txt = cond.FloatValue2.ToString("F2");
                                sz = textSizeCache.MeasureText(txt, linkFont);

                                // see if we have to continue drawing on the next line
                                CheckTextRect(textrect, stringBuilder, ref pt, sz);
                                if (drawing)
                                {
                                    DrawLink(g, txt, linkFont, pt, linkColor);
                                    AddHyperlink(hyperlinks, new TriggerDoubleHyperlink(trigger, cond, "FloatValue2", LinkRectangle(textrect, pt, sz), txt));
                                }

                                AppendTextToStringBuilder(stringBuilder, txt);
                                IncrementPoint(ref pt, sz);
                            }
                            else if (vardatatype == VariableDataType.Boolean)
                            {
                                // draw boolvalue
                                txt = BooleanInfo.BooleanValueToLocalizedString(cond.BoolValue);
                                sz = textSizeCache.MeasureText(txt, linkFont);

                                // see if we have to continue drawing on the next line
                                CheckTextRect(textrect, stringBuilder, ref pt, sz);
                                if (drawing)
                                {
                                    DrawLink(g, txt, linkFont, pt, linkColor);
                                    AddHyperlink(hyperlinks, new TriggerBooleanHyperlink(trigger, cond, "BoolValue", LinkRectangle(textrect, pt, sz), txt));
                                }

                                AppendTextToStringBuilder(stringBuilder, txt);
                                IncrementPoint(ref pt, sz);
                            }
                            else if (vardatatype == VariableDataType.Number)
                            {
                                // draw float1
                                txt = cond.FloatValue1.ToString("F2");
                                sz = textSizeCache.MeasureText(txt, linkFont);

                                // see if we have to continue drawing on the next line
                                CheckTextRect(textrect, stringBuilder, ref pt, sz);
                                if (drawing)
                                {
                                    DrawLink(g, txt, linkFont, pt, linkColor);
                                    AddHyperlink(hyperlinks, new TriggerDoubleHyperlink(trigger, cond, "FloatValue1", LinkRectangle(textrect, pt, sz), txt));
                                }

                                AppendTextToStringBuilder(stringBuilder, txt);
                                IncrementPoint(ref pt, sz);
                            }
                            else if (vardatatype == VariableDataType.String)
                            {
                                // draw value1
                                txt = value.Length == 0 ? Properties.Resources.TriggerBlank : value;
                                sz = textSizeCache.MeasureText(txt, linkFont);

                                // see if we have to continue drawing on the next line
                                CheckTextRect(textrect, stringBuilder, ref pt, sz);
                                if (drawing)
                                {
                                    DrawLink(g, txt, linkFont, pt, linkColor);
                                    AddHyperlink(hyperlinks, new TriggerTextHyperlink(trigger, cond, "Value1", LinkRectangle(textrect, pt, sz), txt));
                                }

                                AppendTextToStringBuilder(stringBuilder, txt);
                                IncrementPoint(ref pt, sz);
                            }
                        }
                    }

                    if (cond.TriggerConditionDataType == TriggerConditionDataType.ShapeState)
                    {
                        txt = trigger.ShapeName(cond.ShapeGuid);
                        if (!string.IsNullOrEmpty(txt))
                        {
                            // Shape names longer than 20 characters are cut to 20 plus "..."
                            // before they are placed into the "state is" format.
                            if (txt.Length > 20)
                            {
                                txt = txt.Remove(20, txt.Length - 20);
                                txt += "...";
                            }

                            txt = string.Format(Properties.Resources.TriggerSStateIsX, txt);
                            sz = textSizeCache.MeasureText(txt, font);

                            // see if we have to continue drawing on the next line
                            CheckTextRect(textrect, stringBuilder, ref pt, sz);
                            DrawText(g, txt, font, pt, foreColor);
                        }
                        else
                        {
                            // A shape condition without a resolvable shape reads as NotSet in the
                            // unassigned color, followed by the plain "state is" phrase.
                            txt = NotSet;
                            sz = textSizeCache.MeasureText(txt, font);

                            // see if we have to continue drawing on the next line
                            CheckTextRect(textrect, stringBuilder, ref pt, sz);
                            DrawText(g, txt, font, pt, unassignedColor);

                            AppendTextToStringBuilder(stringBuilder, txt);
                            IncrementPoint(ref pt, sz);
                            txt = Properties.Resources.TriggerStateIs;
                            sz = textSizeCache.MeasureText(txt, font);

                            // see if we have to continue drawing on the next line
                            CheckTextRect(textrect, stringBuilder, ref pt, sz);
                            DrawText(g, txt, font, pt, foreColor);
                        }

                        AppendTextToStringBuilder(stringBuilder, txt);
                        IncrementPoint(ref pt, sz);

                        // The state operator and the state name are each a link; an empty state
                        // name reads as NotSet.
                        txt = trigger.OperatorName(cond.ShapeStateOperator);
                        sz = textSizeCache.MeasureText(txt, linkFont);
                        CheckTextRect(textrect, stringBuilder, ref pt, sz);
                        if (drawing)
                        {
                            DrawLink(g, txt, linkFont, pt, linkColor);
                            AddHyperlink(hyperlinks, new TriggerOperatorHyperlink(trigger, cond, "ShapeStateOperator", cond.ShapeGuid, LinkRectangle(textrect, pt, sz), txt));
                        }

                        AppendTextToStringBuilder(stringBuilder, txt);
                        IncrementPoint(ref pt, sz);
                        txt = !string.IsNullOrEmpty(cond.ShapeStateName) ? cond.ShapeStateLocalName : NotSet;
                        sz = textSizeCache.MeasureText(txt, linkFont);
                        CheckTextRect(textrect, stringBuilder, ref pt, sz);
                        if (drawing)
                        {
                            DrawLink(g, txt, linkFont, pt, linkColor);
                            AddHyperlink(hyperlinks, new TriggerStateNameHyperlink(trigger, cond, "ShapeStateName", LinkRectangle(textrect, pt, sz), txt));
                        }

                        AppendTextToStringBuilder(stringBuilder, txt);
                        IncrementPoint(ref pt, sz);
                    }

                    if (cond.TriggerConditionDataType == TriggerConditionDataType.WindowType)
                    {
                        // Window-type conditions are fixed phrases with no link.
                        txt = cond.LightBoxed ? Properties.Resources.TriggerThisSlideIsLightBoxed : Properties.Resources.TriggerSlideIsInsidePlayerFrame;
                        sz = textSizeCache.MeasureText(txt, font);

                        // see if we have to continue drawing on the next line
                        CheckTextRect(textrect, stringBuilder, ref pt, sz);
                        DrawText(g, txt, font, pt, foreColor);
                        AppendTextToStringBuilder(stringBuilder, txt);
                        IncrementPoint(ref pt, sz);
                    }

                    if (cond.TriggerConditionDataType == TriggerConditionDataType.Language)
                    {
                        txt = Design.Properties.Resources.TriggerTheLanguage;
                        sz = textSizeCache.MeasureText(txt, font);

                        // see if we have to continue drawing on the next line
                        CheckTextRect(textrect, stringBuilder, ref pt, sz);
                        DrawText(g, txt, font, pt, foreColor);
                        AppendTextToStringBuilder(stringBuilder, txt);
                        IncrementPoint(ref pt, sz);

                        // Only Inequality reads as "is not"; every other operator reads as "is".
                        txt = cond._Operator == Operators.Inequality ? Design.Properties.Resources.IsNot : Design.Properties.Resources.Is;
                        sz = textSizeCache.MeasureText(txt, font);

                        // see if we have to continue drawing on the next line
                        CheckTextRect(textrect, stringBuilder, ref pt, sz);
                        DrawText(g, txt, font, pt, foreColor);
                        AppendTextToStringBuilder(stringBuilder, txt);
                        IncrementPoint(ref pt, sz);

                        // GetLanguageConditionDisplayName falls back to Unassigned, and that exact
                        // text switches the color to unassigned.
                        txt = trigger.GetLanguageConditionDisplayName(cond.Value1);
                        sz = textSizeCache.MeasureText(txt, font);

                        // see if we have to continue drawing on the next line
                        CheckTextRect(textrect, stringBuilder, ref pt, sz);
                        DrawText(g, txt, font, pt, string.Equals(txt, Design.Properties.Resources.Unassigned, StringComparison.Ordinal) ? unassignedColor : foreColor);
                        AppendTextToStringBuilder(stringBuilder, txt);
                        IncrementPoint(ref pt, sz);
                    }
                }

                // The else trigger is mentioned only when conditions exist, because this code sits
                // inside the condition block. It is indented by 36 px and shows only the first
                // line of the else trigger's own Description, which runs its own full layout.
                if (trigger.Data.ElseTrigger is not null)
                {
                    pt.X = textrect.X + 36;
                    pt.Y = pt.Y + sz.Height + LineSpacing;
                    var triggerTextAsCoded = trigger.Data.ElseTrigger.Description;
                    var triggerTextyExplaination = triggerTextAsCoded.Contains(Environment.NewLine, StringComparison.Ordinal) ? triggerTextAsCoded.Substring(0, triggerTextAsCoded.IndexOf(Environment.NewLine, StringComparison.Ordinal)) : triggerTextAsCoded;
                    string txt = string.Format(Design.Properties.Resources.LegacyPanelElseTriggerFormatString, triggerTextyExplaination);
                    sz = textSizeCache.MeasureText(txt, font);

                    // see if we have to continue drawing on the next line
                    CheckTextRect(textrect, stringBuilder, ref pt, sz);
                    stringBuilder?.AppendLine();
                    DrawText(g, txt, font, pt, foreColor);
                    AppendTextToStringBuilder(stringBuilder, txt);
                    IncrementPoint(ref pt, sz);
                }

                // Moves once more by the last measured width after the condition list.
                IncrementPoint(ref pt, sz);
            }

            // Without conditions sz is empty and Y does not move, so DrawTrigger's padding alone
            // follows the event line.
            pt.Y = pt.Y + sz.Height;
        }

        private static string NormalizeString(string value)
        {
            // Line breaks are removed rather than replaced, so "Line1\r\nLine2" becomes
            // "Line1Line2"; BranchItems, by contrast, turns "\n" into a space.
            return value.Replace("\r\n", string.Empty, StringComparison.Ordinal).Replace("\r", string.Empty, StringComparison.Ordinal).Replace("\n", string.Empty, StringComparison.Ordinal);
        }

        public string Description
        {
            get
            {
                // Runs DrawTrigger with no Graphics and no item, so nothing is painted and no
                // hyperlinks are recorded. The fixed 300 by 500 rectangle and an 8.25 px font
                // decide where the builder's line breaks fall.
                StringBuilder builder = new StringBuilder();
                using (var font = new Zaldaren.Drawing.DeviceIndependentFont(Zaldaren.Windows.Forms.Metro.MetroTheme.SymbolsFontname, 8.25f, FontStyle.Regular, GraphicsUnit.Pixel, 1, null, true))
                {
                    DrawTrigger(null, null, new Rectangle(0, 0, 300, 500), false, builder, Zaldaren.Drawing.ZaldarenColors.LinkColor, Color.Black, font, font, null);
                }
                return builder.ToString();
            }
        }

        public override void OnDeserialization(object sender)
        {
            // After binary deserialization, data and conditions are linked back to this trigger.
            // SetObjectData links data but not conditions, so the conditions depend on this step.
            base.OnDeserialization(sender);

            if (conditions is not null)
            {
                conditions.Trigger = this;
            }

            if (data is not null)
            {
                data.Trigger = this;
            }
        }

        public override void Restore(IHistoryState state)
        {
            // After an undo or redo restores state, a trigger that sits in a collection tells the
            // project its link target may have changed; Project must then be resolvable.
            base.Restore(state);

            if (Owner is not null)
            {
                Project.NotifyTriggerLinkToChanged(this);
            }
        }

        protected override bool SetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
        {
            // Entries are offered one at a time, and true means consumed. Base entries are checked
            // first, then the names written by GetObjectData.
            if (base.SetObjectData(entry, c, context))
            {
                return true;
            }

            if (Zaldaren.Runtime.Serialization.Serialization.GetString(entry, c, "name", ref name))
            {
                return true;
            }

            object val;
            if ((val = Zaldaren.Runtime.Serialization.Serialization.GetValue(entry, "alloweditofdata")) is not null)
            {
                alloweditofdata = (TriggerAllowEditOfData)val;
                return true;
            }

            if ((val = Zaldaren.Runtime.Serialization.Serialization.GetValue(entry, "data")) is not null)
            {
                // The value is cast to the concrete TriggerData and linked to this trigger at
                // once.
                data = (TriggerData)val;
                data.Trigger = this;
                return true;
            }

            if ((val = Zaldaren.Runtime.Serialization.Serialization.GetValue(entry, "triggertype")) is not null)
            {
                triggertype = (TriggerType)val;
                return true;
            }

            if ((val = Zaldaren.Runtime.Serialization.Serialization.GetValue(entry, "conditions")) is not null)
            {
                // Conditions are stored as they are and linked in OnDeserialization.
                conditions = (TriggerConditionCollection)val;
                return true;
            }

            if ((val = Zaldaren.Runtime.Serialization.Serialization.GetValue(entry, "group")) is not null)
            {
                triggerGroup = (TriggerGroup)val;
                return true;
            }

            if ((val = Zaldaren.Runtime.Serialization.Serialization.GetValue(entry, "copiedtriggerguid")) is not null)
            {
                copiedtriggerguid = (Guid)val;
                return true;
            }

            // "generationData" appears only when GetObjectData had a value, so an older or smaller
            // stream leaves GenerationData unset.
            if (Zaldaren.Runtime.Serialization.Serialization.GetValue(entry, "generationData", out IGenerationData extra))
            {
                GenerationData = extra;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Clones through ObjectCloner with CopyOptions.None and skips the guid and type reset that
        /// Clone applies.
        /// </summary>
        public object DeepClone() => ObjectCloner.Clone(this, null, CopyOptions.None);

        public override object Clone()
        {
            // A clone gets a fresh Guid and always becomes a User trigger, whatever type the
            // source had.
            var result = (ITriggerBase)(base.Clone());
            result.Guid = Guid.NewGuid();
            result.TriggerType = TriggerType.User;
            return result;
        }

        public void PrepareForCopy()
        {
            // Records the current owner's guid before a copy; a detached trigger stores
            // Guid.Empty.
            CopiedITriggerGuid = this.ITrigger?.Guid ?? Guid.Empty;
        }

        public List<VariableReferenceItem> GetVariablesUsed()
        {
            var res = new List<VariableReferenceItem>();
            // References from an else trigger are attributed to the trigger that owns it, so usage
            // lists point at the visible trigger.
            var triggerBase = !IsElseActionTrigger ? this : OwnerData.Trigger;

            // The adjust-variable target and, when UseVariable1 is set, the right-hand variable
            // are reported under their property names. Unlike VariablesReferenced, duplicates are
            // kept.
            if (Data.Action == Action.adjustVar)
            {
                if (Data.VariableGuid != Guid.Empty)
                {
                    res.Add(new VariableReferenceItem(Data.VariableGuid, this.ITrigger?.Guid ?? Guid.Empty, Name, triggerBase, "VariableGuid"));
                }

                if (data.UseVariable1 && Data.Variable1Guid != Guid.Empty)
                {
                    res.Add(new VariableReferenceItem(Data.Variable1Guid, this.ITrigger?.Guid ?? Guid.Empty, Name, triggerBase, "Variable1Guid"));
                }
            }

            if (Data.OnStringEvent == "OnVariableValueChange")
            {
                if (Data.VariableChangeGuid != Guid.Empty)
                {
                    res.Add(new VariableReferenceItem(Data.VariableChangeGuid, this.ITrigger?.Guid ?? Guid.Empty, Name, triggerBase, "VariableChangeGuid"));
                }
            }

            // Only advanced xAPI statements and JavaScript actions scan their text for variables,
            // through helper classes.
            if (Data.Action == Action.SendXApiStatement && Data.XApiStatementData?.StatementType == XApiStatementType.Advanced)
            {
                res.AddRange(XApiHelper.GetVariablesUsed(this, triggerBase));
            }

            if (Data.Action == Action.executeJavaScript)
            {
                res.AddRange(JavaScriptVariableReferences.GetVariablesUsed(this, triggerBase));
            }

            foreach (var condition in Conditions)
            {
                // Each condition reports its first variable, except shape-state conditions, and
                // its second variable when it compares two variables; these references point at
                // the condition itself.
                if (condition.TriggerConditionDataType != TriggerConditionDataType.ShapeState && condition.VariableGuid != Guid.Empty)
                {
                    res.Add(new VariableReferenceItem(condition.VariableGuid, this.ITrigger?.Guid ?? Guid.Empty, condition.Trigger.Name, condition, "VariableGuid"));
                }

                if (condition.TriggerConditionDataType == TriggerConditionDataType.VariableVariable && condition.Variable2Guid != Guid.Empty)
                {
                    res.Add(new VariableReferenceItem(condition.Variable2Guid, this.ITrigger?.Guid ?? Guid.Empty, condition.Trigger.Name, condition, "Variable2Guid"));
                }
            }

            if (Data.ElseTrigger is not null)
            {
                // The else trigger's references are added by recursion, and are attributed to this
                // trigger by the else trigger's own triggerBase lookup.
                res.AddRange(Data.ElseTrigger.GetVariablesUsed());
            }

            return res;
        }

        [XmlAttribute("HasCustomEditor")]
        public virtual bool HasCustomEditor
        {
            get
            {
                // Always false here; the empty setter lets XmlSerializer read the attribute
                // without changing anything.
                return false;
            }
            set
            {
            }
        }
        [XmlIgnore]
        public string DragDropId { get; set; }

        public bool IsDropTarget(Guid guid)
        {
            // Requires DropObjectGuids to be non-null for "OnDrop" triggers.
            return Data.OnStringEvent == "OnDrop" && Data.DropObjectGuids.Any(g => g == guid);
        }

        public bool CompareData(ITriggerData data)
        {
            // A null argument never matches; otherwise every public property of this data's
            // runtime type is compared.
            return data != null && ComparePropertyInfo(Data.GetType().GetProperties(), Data, data);
        }

        public void NotifyVariableRefChanged(IVariable variable)
        {
            Variables?.NotifyVariableChanged(variable);
        }

        /// <summary>
        /// A property is treated as equal when both values are null or when only the other value is
        /// null; only a null here against a non-null value returns false. Non-null pairs are
        /// compared as ToString text ignoring case, with special rules for a few property kinds.
        /// </summary>
        private bool ComparePropertyInfo(PropertyInfo[] propertyInfos, object thisdata, object newdata)
        {
            if (propertyInfos is null)
            {
                return false;
            }

            foreach (var info in propertyInfos)
            {
                var thatdata = info.GetValue(thisdata, null);
                var nudata = info.GetValue(newdata, null);

                if (thatdata is null && nudata is not null)
                {
                    return false;
                }

                if (thatdata is not null && nudata is not null)
                {
                    // CustomActionData and OpenOptions are compared property by property through
                    // recursion, using this trigger's data field for this side.
                    if (info.Name == "CustomActionData")
                    {
                        PropertyInfo[] pInfo = typeof(CustomActionData).GetProperties();
                        if (!ComparePropertyInfo(pInfo, data.CustomActionData, ((ITriggerData)newdata).CustomActionData))
                        {
                            return false;
                        }
                    }
                    else if (info.Name == "OpenOptions")
                    {
                        PropertyInfo[] pInfo = typeof(BrowserOptions).GetProperties();
                        if (!ComparePropertyInfo(pInfo, data.OpenOptions, ((ITriggerData)newdata).OpenOptions))
                        {
                            return false;
                        }
                    }
                    else if (info.PropertyType.Name.Contains("List", StringComparison.Ordinal))
                    {
                        StringBuilder thata = new StringBuilder();
                        if (thatdata is not IEnumerable that)
                        { 
                            return false;
                        }

                        if (nudata is not IEnumerable nu)
                        {
                            return false;
                        }

                        foreach (object item in that)
                        {
                            thata.Append(item);
                        }

                        StringBuilder nubuilder = new StringBuilder();
                        foreach (object item in nu)
                        {
                            nubuilder.Append(item);
                        }

                        if (!string.Equals(thata.ToString(), nubuilder.ToString(), StringComparison.OrdinalIgnoreCase))
                        {
                            return false;
                        }
                    }
                    else if (info.Name == nameof(TriggerData.SeekTimelineData))
                    {
                        // Seek data is compared with its own Equals rather than by text.
                        ITargetTimeData thatSeekData = ((ITriggerData)thisdata).SeekTimelineData;
                        ITargetTimeData newSeekData = ((ITriggerData)newdata).SeekTimelineData;

                        if (!thatSeekData.Equals(newSeekData))
                        {
                            return false;
                        }
                    }
                    else if (!string.Equals(thatdata.ToString(), nudata.ToString(), StringComparison.OrdinalIgnoreCase))
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Virtual hook for subclasses that add custom edit controls; this class supplies none.
        /// </summary>
        public virtual List<Control> GetCustomDataControls()
        {
            return null;
        }

        /// <summary>
        /// Virtual hook called when editing ends; this class does nothing with it.
        /// </summary>
        public virtual void EditComplete(bool update, ITriggerData data)
        {
        }

        /// <summary>
        /// The CanChange properties are virtual permissions, all true in this class; subclasses
        /// return false to lock the provider, action, operator or event.
        /// </summary>
        public virtual bool CanChangeProvider
        {
            get
            {
                return true;
            }
        }

        public virtual bool CanChangeAction
        {
            get
            {
                return true;
            }
        }

        public virtual bool CanChangeOperator
        {
            get
            {
                return true;
            }
        }

        public virtual bool CanChangeOnStringEvent
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Virtual hook before deletion; nothing happens in this class.
        /// </summary>
        public virtual void BeforeDeleteTrigger()
        {
        }

        /// <summary>
        /// Virtual hook for a wizard control; null here means there is no custom wizard page.
        /// </summary>
        public virtual TriggerWizardUserControl UserControl
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Virtual cleanup hook paired with UserControl; nothing to release in this class.
        /// </summary>
        public virtual void DisposeUserControls()
        {
        }

        public bool VisitedStateReferencedByStateObject(Guid guid)
        {
            // True only when the trigger watches the exact "Visited" state and the guid is one of
            // its state objects.
            return Data.StateName == "Visited" && Data.StatesObjectsGuids.Any(objguid => objguid == guid);
        }

        IEnumerable<ITranslationTextUnit> ITranslationItemsProvider.GetTranslationTextItemsForTarget(TranslationTarget target, ILanguage language)
        {
            // Yields lazily: conditions with text come first in list order, then the trigger's own
            // data, then the else trigger's data, each only when it should be translated.
            foreach (var condition in Conditions.Where(condition => condition.ShouldTranslate).Cast<ITranslationTextUnit>())
            {
                yield return condition;
            }

            if (Data is ITranslationTextUnit dataTranslationTextUnit && dataTranslationTextUnit.ShouldBeTranslated)
            {
                yield return dataTranslationTextUnit;
            }

            if (Data?.ElseTrigger?.Data is ITranslationTextUnit elseTranslationTextUnit
                && elseTranslationTextUnit.ShouldBeTranslated)
            {
                yield return elseTranslationTextUnit;
            }
        }

        /// <summary>
        /// Passes the data's feature-name set straight through; Data must be non-null.
        /// </summary>
        public System.Collections.Generic.ISet<string> ManifestFeatureNames => Data.ManifestFeatureNames;

        public void CheckConditionShapeStates()
        {
            // Each condition checks its own shape state references.
            foreach (var condition in Conditions)
            {
                condition.CheckShapeStates();
            }
        }

        /// <summary>
        /// As an asset consumer the trigger has no name or index path of its own and claims no
        /// scene or slide; its slide comes from the owner when that owner is an
        /// IAssetConsumerSlide.
        /// </summary>
        string IAssetConsumer.ConsumerName => string.Empty;
        IndexPath IAssetConsumer.IndexPath => IndexPath.Empty;

        IAssetConsumerSlide IAssetConsumer.ConsumerSlide => ITrigger as IAssetConsumerSlide;

        bool IAssetConsumer.IsContainedWithinScene(object scene)
        {
            return false;
        }

        bool IAssetConsumer.IsContainedWithinSlide(object slide)
        {
            return false;
        }

        void IAssetConsumer.Navigate()
        {
            // Navigation opens the owning slide or selects the owning shape; any other owner type
            // does nothing.
            if (ITrigger is ISlideBase slideBase)
            {
                ProjectNavigator.ShowSlide(slideBase, true, false);
            }
            else if (ITrigger is IShape shape)
            {
                ProjectNavigator.ShowShape(shape, true);
            }
        }

        /// <summary>
        /// Union removes duplicate guid and owner pairs that appear in both the data and the
        /// conditions; missing conditions contribute nothing.
        /// </summary>
        IEnumerable<(Guid, IIdentifierOwner)> IIdentifierOwner.Guids => ((IIdentifierOwner)Data).Guids.Union(((IIdentifierOwner)Conditions)?.Guids ?? Array.Empty<(Guid, IIdentifierOwner)>());

        /// <summary>
        /// The trigger's Guids live in its data and its conditions, which swap them.
        /// </summary>
        void IIdentifierOwner.ReplaceGuidFast(Guid oldGuid, Guid newGuid)
        {
            // The data is updated before the conditions; both calls are skipped when null.
            Data?.ReplaceGuidFast(oldGuid, newGuid);
            Conditions?.ReplaceGuidFast(oldGuid, newGuid);
        }

        public IEnumerable<IProjectNode> GetNodes()
        {
            // Same order and filter as the translation items: conditions, then data, then the else
            // trigger's data. The data cast throws if it is not an ITranslationUnitIdentity.
            foreach (var node in Conditions.Where(condition => condition.ShouldTranslate).OfType<IProjectNode>())
            {
                yield return node;
            }

            if (((ITranslationUnitIdentity)Data).ShouldBeTranslated)
            {
                yield return Data;
            }

            if (Data?.ElseTrigger?.Data is ITranslationUnitIdentity visitor && visitor.ShouldBeTranslated)
            {
                yield return Data.ElseTrigger.Data;
            }
        }

        /// <summary>
        /// The translation node id is simply the trigger's Guid.
        /// </summary>
        public Guid TranslationNodeGuid => Guid;

        public string PreviewId { get; set; }

        public void TryRepairingId()
        {
            // Repairs through the owning collection when one exists; a detached trigger only
            // changes its own Guid.
            TryRepairingId(this, this.Owner as ITriggerCollection);
        }

        public static void TryRepairingId(ITriggerBase trigger, ITriggerCollection triggerCollection)
        {
            // Guids in TriggerGuidConstants.SpecialGuids are kept. Any other trigger gets a new
            // random Guid, and the old and new values are passed to the collection's UpdateGuids.
            if (TriggerGuidConstants.SpecialGuids.Contains(trigger.Guid))
            {
                return;
            }

            var oldGuid = trigger.Guid;
            var newGuid = Guid.NewGuid();
            trigger.Guid = newGuid;

            triggerCollection?.UpdateGuids(new GuidChangedEventArgs(oldGuid, newGuid));
        }

        internal static string GetDescriptionForTimelineOnSlide(ISlideBase slide)
        {
            if (slide is null)
            {
                throw new ArgumentNullException(nameof(slide));
            }

            // isMasterSlide is evaluated before the layer test, so slide.MasterSlide must be
            // non-null whenever the first three terms are false. A slide counts as master when it
            // is a master slide or layout, or when it or its master has the "Feedback" role.
            bool isMasterSlide = slide is IMasterSlide || slide is ILayout || slide.Role == "Feedback" || slide.MasterSlide.Role == "Feedback";
            if (slide is ISubSlide)
            {
                // Layers are matched first and always read "this layer", even when the master test
                // would also hold.
                return Properties.Resources.ThisLayer;
            }
            else if (!isMasterSlide)
            {
                return Properties.Resources.ThisSlide;
            }
            else
            {
                return Properties.Resources.ThisMasterSlide;
            }
        }
    }
}
