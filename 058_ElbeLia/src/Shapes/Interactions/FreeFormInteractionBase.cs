/*
 * Implements a free-form interaction whose choices are not shapes it owns but links to existing
 * slide shapes, each link held by ShapeGuid in the choices list. Whenever Slide is set, the raw
 * list is filtered through ValidateChoices. Hook subscribes to the slide's ShapeRemoved after
 * Initialize, OnSlidePasted, UpdateAfterCopy and OnDeserializationComplete, and UnHook drops it on
 * dispose, so removing a linked shape raises OnChoiceRemoved. ApplySelectedGlow gives choice
 * shapes a "Selected" state with the stored glow type. The choices, the glow type and the isnew
 * flag persist through cloning, XML and legacy serialization; on publish, valid choices can be
 * wrapped in a shuffle group.
 */
using Zaldaren;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Zaldaren.Bridgewater.Player.Accessibility;
using Zaldaren.Bridgewater.Player.Actions;
using Zaldaren.Bridgewater.Player.Actions.Object;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Bridgewater.Player.Objects.StageObjects;
using Zaldaren.Bridgewater.Player.Quizzing;
using Zaldaren.Collections;
using Zaldaren.Collections.Generic;
using Zaldaren.Design;
using Zaldaren.Design.Document;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Controls;
using Zaldaren.Design.Shapes.Simple.Buttons;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Enums;
using Zaldaren.Globalization;
using Zaldaren.Model;
using Zaldaren.Player;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Text;
using Zaldaren.Timeline.Model;
using Zaldaren.Undo;
using Resources = ElbeLia.Properties.CaptureResources.Resources;

namespace ElbeLia.Shapes.Interactions {

    [System.Serializable]
    public abstract class FreeFormInteractionBase : InteractionBase, IFreeFormInteractionBaseShape, IXElementCreator {

        /// <summary>
        /// Raw choice list. Entries are usually IInteractionFreeFormChoice links to a shape by
        /// ShapeGuid, but other providers, such as shapes read back from XML, can sit here too; the
        /// public Choices property returns a filtered copy whenever Slide is set.
        /// </summary>
        protected List<IScoringDataProvider> choices;
        /// <summary>
        /// Glow type written onto the default shape of each "Selected" state that ApplySelectedGlow
        /// creates; it is copied in the clone constructor and persisted in both XML and legacy
        /// data.
        /// </summary>
        private GlowType selectedglowtype = GlowType.Default;
        /// <summary>
        /// Starts true for a fresh instance and is carried unchanged through cloning, XML and
        /// legacy serialization; IsNew exposes it read/write.
        /// </summary>
        private bool isnew = true;

        #region Constructors

        protected FreeFormInteractionBase() {
            NotifyChange();
            this.choices = new List<IScoringDataProvider>();
        }

        #region Clone Constructor

        /// <summary>
        /// The choices are cloned through ObjectCloner, then InitializeAfterClone points every
        /// free-form choice in the new list back at this instance as its Interaction.
        /// </summary>
        protected FreeFormInteractionBase(FreeFormInteractionBase other, CopyOptions copyOptions)
            : base(other, copyOptions) {
            //clone any members
            this.choices = ObjectCloner.CloneMember<List<IScoringDataProvider>>(other.choices, copyOptions, null);
            this.isnew = other.isnew;
            this.selectedglowtype = other.selectedglowtype;
            //call any code to finish off initialization
            InitializeAfterClone();
        }

        #endregion

        #region XML Deserialization Constructor

        protected FreeFormInteractionBase(XElement xelement, IXContext context)
            : base(xelement, context) {
        }

        #region Visual Studio Legacy Serialization Constructor

        protected FreeFormInteractionBase(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context) {
        }

        #endregion

        #endregion

        #endregion

        #region Initialization

        /// <summary>
        /// Subscribing here requires Slide to be set by base.Initialize first; Hook does nothing
        /// when Slide is null.
        /// </summary>
        public override void Initialize(ISlideBase slide) {
            base.Initialize(slide);
            Hook();
        }

        public override void OnSlidePasted(bool isImport) {
            base.OnSlidePasted(isImport);
            Hook();
        }

        #region CopyFrom

        public override void UpdateAfterCopy() {
            base.UpdateAfterCopy();
            this.NotifyChange();
            Hook();
        }

        #endregion

        #endregion

        #region Defaults

        /// <summary>
        /// New free-form interactions start with shuffling off.
        /// </summary>
        protected override void ApplyDefaults(Story story) {
            base.ApplyDefaults(story);
            this.Shuffle = false;
        }

        #endregion
        #region Event Management

        /// <summary>
        /// Only subscribes when Slide is non-null, so it must run after the slide is assigned, as
        /// in Initialize, OnSlidePasted, UpdateAfterCopy and OnDeserializationComplete.
        /// </summary>
        void Hook() {
            if (Slide != null)
                Slide.ShapeRemoved += Slide_ShapeRemoved;
        }

        void UnHook() {
            if (Slide != null)
                Slide.ShapeRemoved -= Slide_ShapeRemoved;
        }

        void Slide_ShapeRemoved(object sender, ShapeEventArgs e) {
            OnShapeRemoved(e);
        }

        /// <summary>
        /// For each removed shape, gathers the free-form choices whose ShapeGuid matches it and
        /// whose GUID no longer resolves in Shapes, so a GUID that still finds a shape keeps its
        /// choice. All matches go out in one OnChoiceRemoved call: removing two linked shapes at
        /// once yields one event carrying two choices, and none fires when nothing matched.
        /// </summary>
        protected virtual void OnShapeRemoved(ShapeEventArgs e) {
            var removedchoices = new List<IScoringDataProvider>();
            // look for choices associated with the shapes
            foreach (var shape in e.Shapes) {
                foreach (var choice in this.choices) {
                    var ffc = choice as IInteractionFreeFormChoice;
                    if (ffc != null && ffc.ShapeGuid == shape.Guid &&
                        Shapes.GetShape(ffc.ShapeGuid) == null) {
                        removedchoices.Add(ffc);
                    }
                }
            }
            if (removedchoices.Count > 0) {
                this.OnChoiceRemoved(new InteractionChoiceEventArgs(removedchoices));
            }
        }

        #endregion

        #region Choices Management

        /// <summary>
        /// Left empty: free-form choices are existing slide shapes, and the interaction does not
        /// resize or reposition them.
        /// </summary>
        protected override void EnsureChoicesFit() {
            //noop
        }

        protected override void LayoutChoices(Zaldaren.Design.IShape movedShape) {
            //noop
        }

        #endregion

        #region Paste

        /// <summary>
        /// Any set of shapes may be pasted onto this interaction.
        /// </summary>
        public override bool CanPaste(System.Collections.Generic.IReadOnlyList<IShape> shapes) {
            return true;
        }

        #endregion

        #region Choosing Shapes and Shape Validation

        /// <summary>
        /// Candidate choice shapes are top-level, visual slide shapes that are not sounds, web
        /// objects, SWF shapes, mouse cursors, scrollable controls or markers. Because IsNonVisual
        /// here always returns true, this interaction is excluded as well.
        /// </summary>
        public List<IShape> GetValidChoiceShapes() {
            return Shapes.FindAll(shape =>
                !(shape is ISound) &&
                !(shape is IWebObjectShape) &&
                !(shape is ISwfBaseShape) &&
                !(shape is IMouseCursorShape) &&
                !(shape is IScrollableControl) &&
                !(shape is IMarkerShape) &&
                !shape.IsGrouped &&
                !shape.IsNonVisual);
        }

        /// <summary>
        /// At least two candidate shapes are needed; with zero or one valid shape the slide is
        /// reported as unable to host the interaction.
        /// </summary>
        public virtual bool SlideSupportsInteraction { get { return GetValidChoiceShapes().Count > 1; } }

        public virtual string RequirementsForSupportMessage {
            get { return Resources.RequirementsForSupportMessage; }
        }

        #region EditableOnInsert (Suppress Shape Chooser)

        /// <summary>
        /// return false so Shape Picker does not appear after insert
        /// </summary>
        public override bool EditableOnInsert {
            get { return false; }
        }

        #endregion

        /// <summary>
        /// A shape counts as interactive when a free-form choice links to its Guid or when a
        /// clickable-area choice equals it; free-form choices with another Guid are skipped without
        /// testing the clickable-area path.
        /// </summary>
        public override bool ShapeIsInteractive(IShape shape) {
            foreach (var choice in Choices) {
                var freeFormChoice = choice as IInteractionFreeFormChoice;
                if (freeFormChoice != null) {
                    if (shape.Guid != freeFormChoice.ShapeGuid)
                        continue;

                    return true;
                }

                var drawing = choice as IClickableArea;
                if (drawing != null && drawing.Equals(shape)) {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// The base placeholder layout is applied only when IsFreeForm is overridden to false.
        /// </summary>
        public override void ApplyLayout(PlaceholderType type) {
            if (!IsFreeForm)
                base.ApplyLayout(type);
        }

        public override void SetLocationRelativeToTitle(ITextBox titleBox, bool initialPlacement) {
            //noop
        }

        /// <summary>
        /// Free-form choices are resolved through Slide.GetShape, and links whose shape is gone are
        /// dropped. Non-free-form choices that are themselves shapes are added directly, which is
        /// how nested shapes inside groups are reached. The result is ordered by
        /// VerticalChoiceComparer.
        /// </summary>
        public override List<IShape> ChoiceShapes {
            get {
                var shapes = new List<IShape>();

                foreach (var choice in Choices) {
                    var freeFormChoice = choice as IInteractionFreeFormChoice;
                    if (freeFormChoice != null) {
                        var shape = Slide.GetShape(freeFormChoice.ShapeGuid);
                        if (shape != null)
                            shapes.Add(shape);
                    }
                    else {
                        // for Free Match interactions there are no IInteractionFreeFormChoice entries for shape/match pairs
                        // which requires choice object to be used to identify a nested shape within a group
                        var drawing = choice as IShape;
                        if (drawing != null)
                            shapes.Add(drawing);
                    }
                }

                shapes.Sort(new VerticalChoiceComparer());
                return shapes;
            }
        }

        #endregion

        #region Adding Choices and Shape Management

        #region LayerType

        /// <summary>
        /// FreeFormInteractionLayer is never visible, selectable or movable, so the interaction
        /// itself never appears as an editable object on the slide.
        /// </summary>
        protected override Type LayerType {
            get { return typeof(FreeFormInteractionLayer); }
        } 

        #endregion

        #region ShowAddButton

        public override bool ShowAddButton {
            get { return false; }
        }

        #endregion

        #region ShowInTimeline

        /// <summary>
        /// The getter always reports false, but the setter still stores the value in the base.
        /// </summary>
        public override bool ShowInTimeline {
            get { return false; }
            set { base.ShowInTimeline = value; }
        }

        #endregion

        #region IsNonVisual

        public override bool IsNonVisual {
            get {
                return true;
            }
        } 

        #endregion

        #region DefaultName

        protected override string DefaultName {
            get { return Resources.FreeForm; }
        }

        #endregion

        #region InteractionTypeId

        protected override string InteractionTypeId {
            // Fixed identifier string, replaced by subclasses such as the pick-many type.
            get { return "Free Form"; }
        }

        #endregion

        #region TitleText

        /// <summary>
        /// Writes are ignored while IsFreeForm is true; reads still return the base title.
        /// </summary>
        public override string TitleText {
            get { return base.TitleText; }
            set {
                if (!IsFreeForm)
                    base.TitleText = value;
            }
        }

        #endregion

        #region IsFreeForm


        public virtual bool IsFreeForm {
            get { return true; }
        } 

        #endregion

        /// <summary>
        /// Removes the choice from the base and then from the local list; the Contains check makes
        /// a missing choice a no-op.
        /// </summary>
        protected override void RemoveChoiceInternal(IScoringDataProvider choice) {
            base.RemoveChoiceInternal(choice);
            if (choices.Contains(choice))
                choices.Remove(choice);
        }

        public bool IsNew {
            get {
                return isnew;
            }
            set {
                isnew = value;
            }
        }

        /// <summary>
        /// Runs inside one undo group named by Resources.Glow. A group gets no state of its own;
        /// each child is handled recursively, so nested groups reach every leaf. A leaf that
        /// already has a "Selected" state, or that has no default state, is left untouched.
        /// Otherwise the default state is duplicated as "Selected", reset when it is the default,
        /// and given the stored glow type on its default shape.
        /// </summary>
        public void ApplySelectedGlow(IShape s) {

            using (IUndoGroup group = s.UndoManager.BeginUndoGrouping(Resources.Glow)) {
                group.Add(s);
                var group1 = s as IGroup;
                if (group1 != null) {
                    foreach (var c in ((IShape)group1).Children.AsReadOnly())
                        ApplySelectedGlow(c);

                    return;
                }

                if (s.States.Contains("Selected"))
                    return;

                var targetState = s.States.Default;
                if (targetState == null) 
                    return;

                //it seems odd to Duplicate, then reset right away,
                //but this way we will get shapes with, and the state will inherit, everything
                //else the target state has.
                var state = targetState.ShapeStates.Duplicate("Selected", targetState);
                if (targetState.IsDefault)
                    state.Reset();

                var defaultShape = state.DefaultShape;
                if (defaultShape != null) {
                    defaultShape.Appearance.GlowType = this.selectedglowtype;
                }
            }    
        }

        /// <summary>
        /// A grouped shape is judged by its parent group, recursively, so only the topmost group's
        /// Guid is compared. That Guid matches when it equals a free-form choice's ShapeGuid or
        /// MatchShapeGuid.
        /// </summary>
        bool IsChoice(IShape shape) {
            var group = shape.Parent as IGroup;
            if (group != null) {
                return IsChoice(group); // return true only if parent is a choice
            }

            foreach (var choice in ((IScoringDataProvider[])this.Choices.ToArray()).ToList()) {
                var freeFormChoice = choice as IInteractionFreeFormChoice;
                if (freeFormChoice != null) {
                    if (freeFormChoice.ShapeGuid == shape.Guid ||
                        freeFormChoice.MatchShapeGuid == shape.Guid) {
                        return true;
                    }
                }
            }

            return false;
        }
        #endregion

        #region Choice Management

        /// <summary>
        /// Without a slide the raw field itself is returned, so changes to the returned list change
        /// the stored choices; with a slide it is a new validated list, and changes to it are not
        /// kept.
        /// </summary>
        public override IList<IScoringDataProvider> Choices {
            get {
                if (Slide == null)
                    return this.choices;
                return this.ValidateChoices(this.choices);
            }
        }

        protected virtual bool AllowNullShapeChoices => false;

        /// <summary>
        /// Keeps list order and every non-free-form choice, and checks each free-form choice
        /// against Shapes. The first link to a shape wins and later duplicates are dropped; a link
        /// to a missing shape survives only when AllowNullShapeChoices is true. Example: [A→s1,
        /// B→s1, C→missing, D not free-form] gives [A, D].
        /// </summary>
        protected virtual List<IScoringDataProvider> ValidateChoices(List<IScoringDataProvider> choices) {
            var validChoices = new List<IScoringDataProvider>(choices.Count);
            var shapeGuids = new List<IShape>();

            foreach (var choice in choices) {
                var validChoice = true;
                //Check that the choice exists and doesn't exist multiple times
                if (choice is IInteractionFreeFormChoice freeFormChoice) {
                    var freeFormShape = Shapes.GetShape(freeFormChoice.ShapeGuid);
                    if (freeFormShape != null) {
                        if (!shapeGuids.Contains(freeFormShape))
                            shapeGuids.Add(freeFormShape);
                        else
                            validChoice = false;
                    }
                    else {
                        validChoice = AllowNullShapeChoices;
                    }
                }

                if (validChoice)
                    validChoices.Add(choice);
            }

            return validChoices;
        }

        /// <summary>
        /// initializeAction is not used; the new choice is linked to this interaction and appended
        /// with no shape assigned yet.
        /// </summary>
        protected override IScoringDataProvider AddChoiceInternal(Action<IShape> initializeAction = null) {
            var freeFormChoice = new InteractionFreeFormChoice(this);
            choices.Add(freeFormChoice);
            return freeFormChoice;
        }

        #endregion

        #region UpdateGuids

        /// <summary>
        /// The GUID remap goes to every raw free-form choice, including ones the Choices filter
        /// would hide, so their shape links can follow shapes whose GUIDs change.
        /// </summary>
        public override void UpdateGuids(GuidChangedEventArgs e) {
            base.UpdateGuids(e);

            foreach (var choice in this.choices) {
                var ffc = choice as IInteractionFreeFormChoice;
                if (ffc != null)
                    ffc.UpdateGuids(e);
            }
        }

        #endregion

        #region Publish Stage

        /// <summary>
        /// Publishing needs at least one choice that survives validation.
        /// </summary>
        protected virtual bool PublishInteraction {
            get { return Choices.Count > 0; }
        }

        /// <summary>
        /// Before the slide is produced, radio-button and check-box choice shapes support review
        /// only when their scoring data marks them correct.
        /// </summary>
        protected override void OnGettingSlide() {
            base.OnGettingSlide();
            foreach (var choice in Choices) {
                var ffc = choice as IInteractionFreeFormChoice;
                if (ffc != null) {
                    var shape = Slide.GetShape(ffc.ShapeGuid);
                    if (shape is IRadioButtonShape || shape is ICheckBoxShape)
                        shape.SupportsReview = ffc.GetScoringDataInstance().Correct;
                }
            }
        }

        /// <summary>
        /// The same rule as OnGettingSlide: only a radio-button or check-box shape linked to a
        /// correct choice gets a review-mode action, and any other shape gets none.
        /// </summary>
        protected override bool ShouldAddReviewModeAction(IShape shape) {
            if (shape is IRadioButtonShape || shape is ICheckBoxShape) {
                foreach (var choice in Choices) {
                    var ffc = choice as IInteractionFreeFormChoice;
                    if (ffc != null && ffc.ShapeGuid == shape.Guid) {
                        return ffc.GetScoringDataInstance().Correct;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Returns null, so no player interaction is emitted, when PublishInteraction is false.
        /// </summary>
        public override bwInteraction GetInteractionObject(IPlayerService service, bwSlide slide, bwStageObject stageObj) {
            if (!PublishInteraction)
                return null;

            return base.GetInteractionObject(service, slide, stageObj);
        }

        /// <summary>
        /// The base call still runs, but null is returned, so the interaction adds no stage object
        /// of its own.
        /// </summary>
        public override bwStageObject GetStageObject(IPlayerService service, bwSlideBase slidebase) {
            base.GetStageObject(service, slidebase);
            return null;
        }

        /// <summary>
        /// The shuffle group is built only when shuffling is both supported and turned on.
        /// </summary>
        protected override void OnSlideBaseWrite(bwSlideBase slideBase) {
            base.OnSlideBaseWrite(slideBase);

            if (SupportsShuffle && Shuffle) {
                AddShapesToShuffleGroup(slideBase);
            }
        }

        /// <summary>
        /// The default empty list leaves AddShapesToShuffleGroup with nothing to do; subclasses can
        /// return GetDefaultShuffleShapes or their own list.
        /// </summary>
        protected virtual List<IShape> GetShuffleShapes() => new List<IShape>();

        /// <summary>
        /// The foreach casts each entry to IInteractionFreeFormChoice, so every entry in Choices
        /// must be a free-form choice. Links whose shape is gone are skipped.
        /// </summary>
        protected List<IShape> GetDefaultShuffleShapes() {
            var shapesToShuffleAmongstThemselves = new List<IShape>(); //default if no overrides are in place
            foreach (IInteractionFreeFormChoice choice in Choices) {
                var shape = Slide.GetShape(choice.ShapeGuid);
                if (shape != null) 
                    shapesToShuffleAmongstThemselves.Add(shape);
            }

            return shapesToShuffleAmongstThemselves;
        }

        /// <summary>
        /// Finds the first choice in validated order that links to the shape's Guid, or null.
        /// </summary>
        IInteractionFreeFormChoice GetChoiceFromShape(IShape shape) =>
            this.Choices.ToList<IScoringDataProvider>().OfType<IInteractionFreeFormChoice>()
                    .FirstOrDefault(ffc => ffc.ShapeGuid == shape.Guid);

        #region Helper methods

        /// <summary>
        /// Needs at least two shapes. A new shuffling bwShuffleGroup is appended to the slide's
        /// objects, and each listed shape's stage object is moved from the top-level collection
        /// into the group. Shapes without a top-level stage object are skipped. A choice with
        /// scoring data whose IncludeInShuffle is false gets ShuffleLock, so it stays in the group
        /// but is marked locked.
        /// </summary>
        protected void AddShapesToShuffleGroup(bwSlideBase slideBase) {
            var shapesToShuffleAmongstThemselves = GetShuffleShapes();
            if (shapesToShuffleAmongstThemselves.Count > 1) {
                var shuffleGroup = new bwShuffleGroup();
                shuffleGroup.Shuffle = true;
                slideBase.Objects.Add(shuffleGroup);
                foreach (var shape in shapesToShuffleAmongstThemselves) {
                    var stageObj = slideBase.FindObject(shape.UniqueKey);
                    if (stageObj != null && slideBase.Objects.Objects.Contains(stageObj)) {
                        //these shapes are already in the collection of objecst so we can get them from there
                        slideBase.Objects.Objects.Remove(stageObj);
                        shuffleGroup.AddObject(stageObj);

                        var ffc = GetChoiceFromShape(shape);
                        if (ffc != null && ffc.HasScoringData && !ffc.GetScoringDataInstance().IncludeInShuffle) {
                            stageObj.ShuffleLock = true;
                        }
                    }
                }
            }
        }

        #endregion
        #endregion

        /// <summary>
        /// A free-form choice maps to the shape its ShapeGuid resolves to in Shapes, which may be
        /// null; other choices use the base lookup.
        /// </summary>
        protected override IShape GetChoiceShape(IScoringDataProvider choice) {
            var interactionFreeFormChoice = choice as IInteractionFreeFormChoice;
            if (interactionFreeFormChoice != null)
                return Shapes.GetShape(interactionFreeFormChoice.ShapeGuid);
            return base.GetChoiceShape(choice);
        }

        #region XML Serialization
        /// <summary>
        /// Writes the raw choices field rather than the validated Choices, each item as its own
        /// element under "choices"; when the field is null the ?. yields null, and XElement.Add
        /// skips it.
        /// </summary>
        public override XElement CreateXElement(IXWriter writer) {
            XElement xelement = base.CreateXElement(writer);

            xelement.Add(
                new XAttribute("new", isnew),
                EnumValue.ToXAttribute("glowType", selectedglowtype),
                this.choices?.CreateXElement("choices", item => item.CreateXElement(writer)));

            return xelement;
        }

        /// <summary>
        /// The explicit bool cast needs the "new" attribute to be present. When no "choices"
        /// element exists, the field is set to null rather than an empty list.
        /// </summary>
        public override void ReadXElement(XElement xelement, IXContext context) {
            base.ReadXElement(xelement, context);

            this.isnew = (bool)xelement.Attribute("new");
            this.selectedglowtype = xelement.Attribute<Zaldaren.Enums.GlowType>("glowType");
            this.choices = xelement.HasElement("choices") ? xelement.Element("choices").ToList<Zaldaren.Design.IScoringDataProvider>(item => CreateScoringDataProvider(item, context)) : null;
        }

        /// <summary>
        /// Elements named intrFreeChoice become free-form choice links. Anything else is built as a
        /// shape, through the streaming context when there is one and otherwise through the class
        /// factory, and is kept only if it implements IScoringDataProvider; otherwise the as-cast
        /// gives null.
        /// </summary>
        private IScoringDataProvider CreateScoringDataProvider(XElement xelement, IXContext context) {
            if (xelement.Name.LocalName == "intrFreeChoice")
                return new InteractionFreeFormChoice(xelement,context);
            else
                return (context is Zaldaren.Design.Document.IXStreamingContext streamingContext
                    ? streamingContext.CreateShape(xelement)
                    : Zaldaren.Design.Instances.ClassFactory?.CreateShape(xelement, context)) as IScoringDataProvider;
        }
        /// <summary>
        /// Defaults to the validated Choices, so legacy saves outside undo drop duplicate and
        /// missing-shape links.
        /// </summary>
        public virtual IList<IScoringDataProvider> ChoicesToPersist {
            get { return this.Choices; }
        }

        #endregion

        #region Visual Studio Legacy Serialization

        /// <summary>
        /// During undo/redo, or with no undo manager, the raw list is written so restoring brings
        /// back exactly the stored entries; otherwise ChoicesToPersist decides what is saved.
        /// </summary>
        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) {

            base.GetObjectData(info, context);

            if (UndoManager == null || UndoManager.IsUndoingOrRedoing)
                info.AddValue("choices", this.choices);
            else {
                info.AddValue("choices", ChoicesToPersist);
            }
            info.AddValue("isnew", this.isnew);
            info.AddValue("selectedglowtype", this.selectedglowtype);
        }

        /// <summary>
        /// Relinks each free-form choice to this instance before raising the change notification.
        /// </summary>
        public override void OnDeserialization(object sender) {
            base.OnDeserialization(sender);
            InitializeAfterClone();
            NotifyChange();
        }

        /// <summary>
        /// Sets Interaction on every free-form entry in the raw list; other entries are left alone.
        /// </summary>
        private void InitializeAfterClone() {
            foreach (var choice in choices.OfType<IInteractionFreeFormChoice>()) {
                choice.Interaction = this;
            }
        }

        public override void OnDeserializationComplete(object sender) {
            base.OnDeserializationComplete(sender);
            Hook();
        }

        /// <summary>
        /// Each legacy entry goes to the base first; the first key matched here ("choices", then
        /// "selectedglowtype", then "isnew") consumes it and returns true, and unknown keys return
        /// false.
        /// </summary>
        protected override bool SetObjectData(System.Runtime.Serialization.SerializationEntry entry, System.Runtime.Serialization.IFormatterConverter c, System.Runtime.Serialization.StreamingContext context) {
            if (base.SetObjectData(entry, c, context))
                return true;

            Object value;

            if ((value = Zaldaren.Runtime.Serialization.Serialization.GetValue(entry, "choices")) != null) {
                this.choices = (List<IScoringDataProvider>)value;
                return true;
            }

            if ((value = Zaldaren.Runtime.Serialization.Serialization.GetValue(entry, "selectedglowtype")) != null) {
                this.selectedglowtype = (GlowType)value;
                return true;
            }

            if (Zaldaren.Runtime.Serialization.Serialization.GetBoolean(entry, c, "isnew", ref this.isnew))
                return true;

            return false;
        }

        #endregion

        #region Cleanup

        /// <summary>
        /// Detaches from the slide's ShapeRemoved event after base cleanup.
        /// </summary>
        protected override void DisposeManagedResources() {
            base.DisposeManagedResources();

            UnHook();
        }

        #endregion
    }

}
