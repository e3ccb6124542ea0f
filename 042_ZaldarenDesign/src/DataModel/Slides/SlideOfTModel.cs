/*
 * Defines the abstract base for content slides that keep their data on a SlideModel. Properties
 * such as notes, layout type, feedback master, asset guid, layers and navigation data read and
 * write through Model, and lazily built wrappers (layers, resize calculator, navigation data,
 * asset reference) are dropped or refreshed in OnModelChanged. The layout type's player button
 * configuration decides which navigation, previous and submit triggers the slide carries. The
 * slide is the root time manager for its layers, and selecting, adding, duplicating, copying,
 * pasting and deleting layers run inside undo groups and batch operations. Most editing, asset,
 * theme and resize operations act on the base first and then repeat on each layer. For publishing,
 * the slide also stands in as its own player content, scene and outline, and builds its player
 * slide object with layers, triggers and transcript.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Xml.Linq;
using Autofac;
using Zaldaren.Animations;
using Zaldaren.Bridgewater;
using Zaldaren.Bridgewater.Frame;
using Zaldaren.Bridgewater.Meta;
using Zaldaren.Bridgewater.Player;
using Zaldaren.Bridgewater.Player.Actions;
using Zaldaren.Bridgewater.Player.Actions.Frame;
using Zaldaren.Bridgewater.Player.Actions.Navigation;
using Zaldaren.Bridgewater.Player.Actions.Timeline;
using Zaldaren.Bridgewater.Player.Conditions;
using Zaldaren.Bridgewater.Player.Events;
using Zaldaren.Bridgewater.Player.Events.Object.Slide;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Bridgewater.Player.Objects.Media;
using Zaldaren.Bridgewater.Player.Objects.StageObjects;
using Zaldaren.Bridgewater.Player.SlideMap;
using Zaldaren.Bridgewater.Player.Windows;
using Zaldaren.Collections;
using Zaldaren.Collections.Generic;
using Zaldaren.Configuration;
using Zaldaren.Design.Accessibility;
using Zaldaren.Design.DataModel.Clipboard;
using Zaldaren.Design.DataModel.Publish.Player;
using Zaldaren.Design.DataModel.Triggers;
using Zaldaren.Design.Document;
using Zaldaren.Design.ErrorList.Issues;
using Zaldaren.Design.FindReplace;
using Zaldaren.Design.Publish;
using Zaldaren.Design.Publish.Player;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.TabOrder;
using Zaldaren.Design.Triggers;
using Zaldaren.Design.Triggers.Upgrade;
using Zaldaren.Design.UI.SlideLayers;
using Zaldaren.DataModel;
using Zaldaren.DataModel.Collections;
using Zaldaren.DataModel.Design.Slides;
using Zaldaren.DataModel.Design.Publish.Player;
using Zaldaren.DataModel.Enums;
using Zaldaren.DataModel.Triggers;
using Zaldaren.Document.Parts;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Drawing.Theme;
using Zaldaren.Globalization;
using Zaldaren.History;
using Zaldaren.Model;
using Zaldaren.Model.Text;
using Zaldaren.Model.Transitions;
using Zaldaren.Player;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Resources;
using Zaldaren.Timeline.Events;
using Zaldaren.Timeline.Interfaces.Model;
using Zaldaren.Timeline.Model;
using Zaldaren.Translation;
using Zaldaren.Undo;
using Zaldaren.Utility;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Spelling;
using Action = Zaldaren.Design.Triggers.Action;
using SlideModel = Zaldaren.DataModel.Design.Slides.SlideModel;


namespace Zaldaren.Design.DataModel.Slides
{
    /// <summary>
    /// Generic over the concrete slide model; the new() constraint lets TModel be created by the
    /// type, and ShapeContainer supplies the slide's own shapes, triggers and model storage.
    /// </summary>
    [Serializable]
    public abstract class Slide<TModel> : ShapeContainer<TModel>, ISlide
       where TModel : SlideModel, new()
    {
        /// <summary>
        /// Name of Ribbon Batch Operation wrapping the Slide Layer operation when removing an existing Slide Layer.
        /// </summary>
        private const string DeletingSlideManagerBatchName = "Deleting Slide Layer";

        /// <summary>
        /// The minimum duration in ms to publish slide data to mp4.
        /// Ensures Background Slide Media Players consistently play millisecond audio media correctly.
        /// </summary>
        internal const int MinimumMp4PublishTimelineDuration = 50;

        /// <summary>
        /// Player control names tested by HasPlayerBottomButtons through
        /// GetPlayerControlCheckedState; if any one of them is on, the bottom bar is counted as
        /// present. Each name must match one of the ordinal string checks in
        /// GetPlayerControlCheckedState, or it reads as off.
        /// </summary>
        private static readonly IEnumerable<string> BottomBarButtons = new[] { "next", "previous", "volume", "seekbar", "replay", "pauseplay", "submit", "finish", "submitall", "settings", "fullScreenToggle", "playbackSpeedControl" };

        #region Constructors

        protected Slide(TModel model) : base(model)
        {
        }

        /// <summary>
        /// The slides argument is cast to ISlideCollection, so a collection that does not implement
        /// it throws here.
        /// </summary>
        protected Slide(ISlides slides, TModel model) : base((ISlideCollection)slides, model)
        {
        }

        /// <summary>
        /// Deserialization constructor; legacy entries are mapped onto the model by the
        /// LegacySetObjectData overrides further down.
        /// </summary>
        protected Slide(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        #endregion

        #region SlideNavigation Data & Layout

        /// <summary>
        /// <c>True</c> if the <see cref="SlideNavigationData"/> should be serialized to the model, otherwise <c>False</c>.
        /// </summary>
        private static bool SupportsSlideNavigationDataSerialization => ProjectFile.ProjectRules == null || ProjectFile.ProjectRules.SupportsSlideNavigationDataSerialization;

        /// <summary>
        /// The published transcript is the slide's notes text, unchanged; the IPlayerTranscript
        /// members read it from here.
        /// </summary>
        private string Transcript => Note;

        #endregion

        #region State

        /// <summary>
        /// Bit masks handed to the base GetState and SetState for Hidden and Locked.
        /// </summary>
        private const int STATE_HIDDEN = 0x8;
        private const int STATE_LOCKED = 0xC;

        #endregion

        /// <summary>
        /// Master and layout slides start with their time manager visibility locked; ordinary
        /// slides start unlocked.
        /// </summary>
        protected override bool TimeManagerVisibilityLockedDefaultValue => IsMasterSlide;

        /// <summary>
        /// The scene comes from the owning collection; when Slides is not an ISlides the result is
        /// null.
        /// </summary>
        public override IScene Scene => ((ISlideCollection)(Slides as ISlides))?.Scene;

        /// <summary>
        /// Gets the root slide.
        /// </summary>
        /// <value>
        /// The root slide.
        /// </value>
        public override ISlide RootSlide => this;

        /// <summary>
        /// Plain slides are never question bank slides; derived slide kinds can override this.
        /// </summary>
        public virtual bool IsQuestionBankSlide => false;

        #region Properties

        public bool HiddenInToc
        {
            // Read and written straight through the model, so the value travels with the slide's
            // model data.
            get => (bool)Model.HiddenInToc;
            set => Model.HiddenInToc = value;
        }
        
        /// <summary>
        /// Kept only in memory on this object, not on the model.
        /// </summary>
        public bool IsExpanded { get; set; }

        public virtual string LayoutSlideType
        {
            get => Model.LayoutType;
            // There is no equality check: assigning the current value still reruns
            // ApplyPlayerLayoutChange, which re-syncs the next, previous and submit triggers with
            // the layout's button configuration.
            set
            {
                Model.LayoutType = value;
                ApplyPlayerLayoutChange();
            }
        }

        public bool HasAtLeastOneNavigationButton()
        {
            // Each of the three properties falls back to the layout configuration when the slide
            // has no navigation data of its own.
            return HasNextButton || HasPreviousButton || HasSubmitButton;
        }

        public virtual bool HasSubmitButton
        {
            get
            {
                // Without navigation data the layout's configuration decides, and a layout type
                // the configuration dictionary does not know counts as having the button (the ??
                // true).
                if (!this.HasSlideNavigationData) return SlideLayoutHas(configuration => configuration.HasSubmitButton) ?? true;
                return this.SlideNavigationData.SubmitButton;
            }
            set
            {
                // Comparing with the effective value first means assigning what is already in
                // effect does not create navigation data. Example: no data, layout without a
                // submit button; setting false does nothing, while setting true creates the
                // model's navigation data with layout defaults and then stores true.
                if (HasSubmitButton != value)
                {
                    this.SlideNavigationData.SubmitButton = value;
                }
            }
        }

        public virtual bool HasNextButton
        {
            get
            {
                // Same fallback as HasSubmitButton: layout configuration first, and true when the
                // layout type is unknown.
                if (!this.HasSlideNavigationData) return SlideLayoutHas(configuration => configuration.HasNextButton) ?? true;
                return this.SlideNavigationData.NextButton;
            }
            set
            {
                // Only a real change reaches SlideNavigationData, whose first access creates the
                // model's navigation data.
                if (HasNextButton != value)
                {
                    this.SlideNavigationData.NextButton = value;
                }
            }
        }

        public virtual bool HasPreviousButton
        {
            get
            {
                // Same fallback as the other buttons; unknown layout types show the previous
                // button.
                if (!this.HasSlideNavigationData) return SlideLayoutHas(configuration => configuration.HasPreviousButton) ?? true;
                return this.SlideNavigationData.PreviousButton;
            }
            set
            {
                // Only a real change touches SlideNavigationData, so reading or writing the same
                // value leaves the model without navigation data.
                if (HasPreviousButton != value)
                {
                    this.SlideNavigationData.PreviousButton = value;
                }
            }
        }

        public virtual bool HasNextGesture
        {
            get
            {
                // Until the slide has its own navigation data the next gesture follows the
                // effective next button, layout fallback included.
                if (!this.HasSlideNavigationData) return HasNextButton;
                return this.SlideNavigationData.NextGesture;
            }
            set
            {
                // A differing value creates the navigation data if needed and then stores the
                // gesture flag independently of the button.
                if (HasNextGesture != value)
                {
                    this.SlideNavigationData.NextGesture = value;
                }
            }
        }

        public virtual bool HasPreviousGesture
        {
            get
            {
                // Without navigation data the previous gesture mirrors the effective previous
                // button.
                if (!this.HasSlideNavigationData) return HasPreviousButton;
                return this.SlideNavigationData.PreviousGesture;
            }
            set
            {
                if (HasPreviousGesture != value)
                {
                    this.SlideNavigationData.PreviousGesture = value;
                }
            }
        }

        /// <summary>
        /// True when the slide has no navigation data at all or its data is still flagged as using
        /// the default features.
        /// </summary>
        public bool HasDefaultFeatures => !this.HasSlideNavigationData || this.SlideNavigationData.DefaultFeatures;

        public void RemoveSubmitTrigger()
        {
            // Walks backwards so removing an item does not shift the triggers still to be visited;
            // every trigger bound to the submit button frame action is removed and each removal is
            // reported to the project.
            for (int i = Triggers.Count - 1; i >= 0; i--)
            {
                ITriggerBase trigger = Triggers[i];
                if (trigger.Data.FrameActionGuid == TriggerCollection.submitbuttonTriggerGuid)
                {
                    Triggers.Remove(trigger);
                    Project.NotifyTriggerRemoved(trigger);
                }
            }
        }

        public void AddSubmitTrigger()
        {
            // Any trigger with the submitInteraction action counts as present, even one not bound
            // to the submit button, so this adds at most one trigger.
            var triggers = Triggers.FindTriggersByActionType(Action.submitInteraction);
            if (triggers != null && triggers.Count > 0)
            {
                return;
            }

            ITriggerBase newTrigger = CreateSubmitTriggerInstance();
            Triggers.Add(newTrigger);
            Project.NotifyTriggerAdded(newTrigger);
        }

        private void ApplyPlayerLayoutChange()
        {
            // The three checks below run independently for next, previous and submit.
            // SlideLayoutHas returns null for a layout type the configuration does not know, and
            // only an explicit false removes triggers; null takes the add or keep path.
            if (SlideLayoutHas(configuration => configuration.HasNextButton) == false)
            {
                // Reading NavigationTrigger creates and internally adds the navigation trigger
                // when none exists, so Remove always receives an instance and the project is told
                // about it.
                ITriggerBase trigger = this.NavigationTrigger;
                Triggers.Remove(trigger);
                Project.NotifyTriggerRemoved(trigger);
            }
            else
            {
                // IndexOf returns -1 when no trigger has the navigation guid.
                var index = Triggers.IndexOf(TriggerCollection.NavigationTriggerGuid);

                if (index < 0 || index >= Triggers.Count)
                {
                    // When the lookup found nothing, the NavigationTrigger getter creates and
                    // internally adds the trigger, and the project is then told it was added.
                    Project.NotifyTriggerAdded(this.NavigationTrigger);
                }
                if (index != -1)
                {
                    // An existing navigation trigger is re-bound to the next button frame action,
                    // so it answers the layout's next button again.
                    this.NavigationTrigger.Data.FrameActionGuid = TriggerCollection.nextbuttonTriggerGuid;
                }
            }

            if (SlideLayoutHas(configuration => configuration.HasPreviousButton) == false)
            {
                // Backward walk so removals do not skip neighbours; every trigger bound to the
                // previous button frame action goes.
                for (int i = Triggers.Count - 1; i >= 0; i--)
                {
                    if (Triggers[i].Data.FrameActionGuid == TriggerCollection.PrevButtonTriggerGuid)
                    {
                        this.Triggers.Remove(this.Triggers[i]);
                    }
                }
            }
            else
            {
                //check to see if a previous trigger has already been added
                var restartTriggers =
                    this.Triggers.Where(x => x.Data.FrameActionGuid == TriggerCollection.PrevButtonTriggerGuid);
                // A previous trigger is added only when no trigger is bound to the previous button
                // yet, so repeated layout changes do not stack them.
                if (!restartTriggers.Any())
                {
                    ITriggerBase trigger = CreatePreviousTriggerInstance();
                    // CreatePreviousTriggerInstance is overridable and may return null, in which
                    // case nothing is added.
                    if (trigger != null)
                    {
                        Triggers.Add(trigger);
                        Project.NotifyTriggerAdded(trigger);
                    }
                }
            }

            // An unknown layout type (null) adds the submit trigger; only an explicit false
            // removes it.
            if (SlideLayoutHas(configuration => configuration.HasSubmitButton) == false)
            {
                this.RemoveSubmitTrigger();
            }
            else
            {
                this.AddSubmitTrigger();
            }
        }

        private bool? SlideLayoutHas(Predicate<IPlayerButtonConfiguration> configurationPredicate)
        {
            // The button configurations are resolved from the Autofac container on every call and
            // are keyed by layout type name.
            var configurations = Configuration.ContainerFactoryBase.Container.Resolve<IReadOnlyDictionary<String, IPlayerButtonConfiguration>>();

            // Returns the predicate's answer for the slide's layout type, or null when that type
            // has no configuration. Example: a layout type mapped to a configuration whose
            // HasNextButton is false gives false; a type not in the dictionary gives null.
            if (configurations.ContainsKey(this.LayoutSlideType)) return configurationPredicate(configurations[this.LayoutSlideType]);

            return null;
        }

        public virtual Guid GetSubmitActionGuid()
        {
            // Plain slides submit no particular interaction; the value is copied into the submit
            // trigger's SubmitInteractionGuid when that trigger is created.
            return Guid.Empty;
        }

        #endregion

        /// <summary>
        /// Shapes are edited on whatever the timeline service currently has as its time manager,
        /// limited to this slide and its own layers.
        /// </summary>
        public override IShapeManager ActiveShapeManager => GetActiveShapeManagerFromTimeManager(ProjectFile.TimelineService.TimeManager);

        private IShapeManager GetActiveShapeManagerFromTimeManager(ITimeManager timeManager)
        {
            // A null manager, this slide, a layer of another slide and any other manager all
            // resolve to this slide; only one of this slide's own layers is returned as itself.
            switch (timeManager)
            {
                case null:
                    return this;
                case ISlide slide when slide == this:
                    return this;
                case ISubSlide subSlide when HasSubSlides && SubSlides.Contains(subSlide):
                    return subSlide as IShapeManager;
                default:
                    return this;
            }
        }

        /// <summary>
        /// Whether a shape should always be shown.
        /// </summary>
        public override bool ShouldShowShapeConditionally(IShape shape, bwStageObject stageObj)
        {
            return false;
        }

        public INavigationTriggers CreateNavigationTriggersInstance()
        {
            // The factory delegates let NavigationTriggers build navigation, previous and submit
            // triggers on demand over this slide's trigger collection.
            return new NavigationTriggers(Triggers, CreateNavigationTriggerInstance, CreatePreviousTriggerInstance,
                CreateSubmitTriggerInstance);
        }

        protected override ITriggerBase CreateNavigationTriggerInstance()
        {
            // Built with the fixed navigation guid so Triggers.GetTrigger can find it again, in
            // the Navigation group.
            ITriggerBase trigger = TriggerBaseCreator.Create("Navigation",
                TriggerType.SlideLevel, TriggerCollection.NavigationTriggerGuid, TriggerGroup.Navigation, null);

            // Fires on the next button click and jumps to the following slide; JumpToSlideGuid
            // stays empty because the subtype, not a target, chooses the slide.
            trigger.Data.OnStringEvent = "OnNextButtonClick";
            trigger.Data.Action = Action.jumpToSlide;
            trigger.Data.ActionSubType = ActionSubType.JumpToNextSlide;
            trigger.Data.JumpToSlideGuid = Guid.Empty;
            trigger.Data.FrameActionGuid = TriggerCollection.nextbuttonTriggerGuid;
            // Starts shown and enabled.
            trigger.Data.NavigationState = NavigationState.Show | NavigationState.Enable;
            // Clearing the NavigationState bit from the editable data flags keeps the navigation
            // state out of the user's edits.
            trigger.AllowEditOfData &= ~TriggerAllowEditOfData.NavigationState;
            return trigger;
        }

        protected override ITriggerBase CreatePreviousTriggerInstance()
        {
            // The previous button's frame action guid is used both as this trigger's guid and as
            // its FrameActionGuid, which is how ApplyPlayerLayoutChange and HasPrevButtonTrigger
            // find it.
            ITriggerBase trigger = TriggerBaseCreator.Create("Previous",
                TriggerType.SlideLevel, TriggerCollection.PrevButtonTriggerGuid);

            trigger.Data.OnStringEvent = "OnClick";
            trigger.Data.Action = Action.jumpToSlide;
            // Jumps to the preceding slide; no explicit target is stored.
            trigger.Data.ActionSubType = ActionSubType.JumpToPreviousSlide;
            trigger.Data.JumpToSlideGuid = Guid.Empty;
            trigger.Data.FrameActionGuid = TriggerCollection.PrevButtonTriggerGuid;
            trigger.Data.NavigationState = NavigationState.Show | NavigationState.Enable;
            // As with the navigation trigger, its navigation state is not user-editable.
            trigger.AllowEditOfData &= ~TriggerAllowEditOfData.NavigationState;

            return trigger;
        }

        private ITriggerBase CreateSubmitTriggerInstance()
        {
            // Configured through the creator's callback rather than after creation.
            return TriggerBaseCreator.Create("SubmitInteraction", TriggerType.SlideLevel, data => {
                data.OnStringEvent = "OnClick";
                data.Action = Action.submitInteraction;
                data.FrameActionGuid = TriggerCollection.submitbuttonTriggerGuid;
                // Read once here, so a submit trigger keeps the interaction guid it was created
                // with.
                data.SubmitInteractionGuid = GetSubmitActionGuid();
                return;
            });
        }

        public bool HasNextButtonTrigger
        {
            get
            {
                // Found when a trigger carries the navigation guid itself, or when any trigger
                // other than the one with the fake trigger guid is bound to the next button frame
                // action.
                foreach (ITriggerBase trigger in Triggers)
                {
                    if (trigger.Guid == TriggerCollection.NavigationTriggerGuid) return true;
                    if (trigger.Guid != TriggerCollection.fakeTriggerGuid && trigger.Data.FrameActionGuid == TriggerCollection.nextbuttonTriggerGuid) return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Any trigger bound to the previous button frame action counts.
        /// </summary>
        public bool HasPrevButtonTrigger => Triggers.Any(trigger => trigger.Data.FrameActionGuid == TriggerCollection.PrevButtonTriggerGuid);

        /// <summary>
        /// Looks the trigger up without creating it, unlike NavigationTrigger.
        /// </summary>
        public bool HasNavigationTrigger => Triggers.GetTrigger(TriggerCollection.NavigationTriggerGuid) != null;

        public ITriggerBase NavigationTrigger
        {
            get
            {
                // Reading this property can change the trigger collection: when no trigger has the
                // navigation guid, one is created and added.
                var trigger = Triggers.GetTrigger(TriggerCollection.NavigationTriggerGuid);
                if (trigger == null)
                {
                    trigger = CreateNavigationTriggerInstance();
                    if (trigger != null)
                    {
                        // A trigger created here is only shown, without Enable, unlike the
                        // shown-and-enabled state CreateNavigationTriggerInstance sets.
                        trigger.Data.NavigationState = NavigationState.Show;

                        //Because this is done in a get accessor, we do not use the 
                        //protected Triggers collection, we use the InternalAdd directly.
                        Triggers.InternalAdd(trigger, false);
                    }
                }
                return trigger;
            }
        }

        public override bool AssetIsDirty(Guid assetGuid)
        {
            // If this base class is dirty, cascade up. Even though the slide isn't dirty,
            // all derived classes should be checked before base classes which can have early
            // exits for efficiency.
            var result = base.AssetIsDirty(assetGuid);

            // The loop stops at the first dirty layer; the result is true when the base or any
            // layer reports the asset dirty.
            foreach (ISubSlide subslide in SubSlides)
            {
                if (subslide.AssetIsDirty(assetGuid))
                {
                    result = true;
                    break;
                }
            }

            return result;
        }

        public override void UpdateForAsset(Guid assetGuid)
        {
            // The base updates the slide's own content first, then each layer updates its own.
            base.UpdateForAsset(assetGuid);

            SubSlides.ForEach(item => item.UpdateForAsset(assetGuid));
        }

        public override void ReplaceAsset(IReplacementAssetInfo replacementAssetInfo)
        {
            base.ReplaceAsset(replacementAssetInfo);

            // The slide's own asset is replaced only when it points at the old asset; assigning
            // Asset raises AssetChanged.
            if (AssetGuid == replacementAssetInfo.OldAsset.Guid)
            {
                Asset = replacementAssetInfo.NewAsset;
            }

            if (HasSubSlides)
            {
                // Layers replace the asset in their own content after the slide.
                SubSlides.ForEach(subslide => subslide.ReplaceAsset(replacementAssetInfo));
            }
        }

        public override void AddAssetReference(IAssetUsageCalculator calculator)
        {
            base.AddAssetReference(calculator);

            // The slide's own asset guid is recorded as a weak reference alongside what the base
            // records.
            calculator.AddWeakReference(this, AssetGuid);

            if (HasSubSlides)
            {
                // Layers are visited in parallel, so the calculator receives calls from several
                // threads at once.
                Parallel.ForEach(SubSlides, subslide => subslide.AddAssetReference(calculator));
            }
        }

        public override int Version
        {
            get
            {
                // The slide's version includes its layout's, so a layout edit changes the slide's
                // version too. Example: base 5 and layout 3 give 8.
                int total = base.Version;

                // Skipped when there is no layout or the slide is its own layout, which would
                // otherwise add its own version to itself.
                if (Layout != null && !ReferenceEquals(Layout, this)) total += Layout.Version;

                return total;
            }
        }

        /// <summary>
        /// The spell-check block is identified by the slide's own guid.
        /// </summary>
        public Guid BlockGuid => Guid;

        /// <summary>
        /// Link text shown for this slide in spelling results, built from a resource format and the
        /// display name.
        /// </summary>
        public string SpellingLink => string.Format(Properties.Resources.SpellingLinkX, DisplayName);

        public void SpellingLinkClicked(SpellingLinkClickedEventArgs e)
        {
            // Handled by the current project.
            ProjectProvider.Current.SpellingLinkClicked(this, e);
        }

        public string EditPropertiesText => string.Format(Properties.Resources.EditPropertiesTextX, DisplayName);

        public int IndexInProject
        {
            get
            {
                // Zero-based position across the whole project: the slide counts of all earlier
                // scenes plus this slide's index in its own scene. Example: scenes of 4 and 3
                // slides before it and Index 2 give 9. Scene must be set.
                int total = 0;

                for (int i = 0; i < Scene.Index; i++)
                {
                    IScene scene = Project.Scenes[i];
                    total += scene.Slides.Count;
                }

                total += Index;
                return total;
            }
        }

        /// <summary>
        /// The scene's path with this slide's index appended; when the scene is missing or not an
        /// asset consumer the path starts empty.
        /// </summary>
        public override IndexPath IndexPath => ((Scene as IAssetConsumer)?.IndexPath ?? IndexPath.Empty).IndexPathByAddingIndex(Index);

        public override void ConvertRtfTextToDocumentState()
        {
            // Converts the slide's own text first, then each layer's.
            base.ConvertRtfTextToDocumentState();

            if (HasSubSlides)
            {
                foreach (ISubSlide subslide in SubSlides)
                {
                    subslide.ConvertRtfTextToDocumentState();
                }
            }
        }

        /// <summary>
        /// One-based position in the slide's collection; Index 0 gives "Slide1".
        /// </summary>
        public override string LmsId => $"Slide{Index + 1}";

        /// <summary>
        /// Built lazily from Model.SlideLayers; set back to null when the model's layer data is
        /// replaced or on disposal, so the next read rebuilds it.
        /// </summary>
        private SubSlides subslides;

        /// <summary>
        /// Gets the sub slides for this Slide.
        /// </summary>
        public virtual ISubSlides SubSlides => subslides ?? (subslides = new SubSlides(this, Model.SlideLayers));

        /// <summary>
        /// Whether this slide contains any subslides.
        /// </summary>
        public bool HasSubSlides => SubSlides is { Count: > 0 };

        /// <summary>
        /// Follows the ShouldSerialize naming convention: layers are written only when the slide
        /// has at least one.
        /// </summary>
        private bool ShouldSerializeSubSlides()
        {
            return HasSubSlides;
        }

        #region TabOrder

        public override IList<ITabOrderedObjectContainer> GetLayersForTabOrder()
        {
            // The slide's own layers, in collection order, as tab order containers.
            return SubSlides.Cast<ITabOrderedObjectContainer>().ToList();
        }

        public override IList<ITabOrderedObjectContainer> GetLayersOnLayoutForTabOrder()
        {
            // Layers of the layout's master come first, then the layout's own layers. Layout must
            // be set and both it and its master are cast to ISlide.
            var layers = ((ISlide)Layout.MasterSlide).SubSlides.Cast<ITabOrderedObjectContainer>().ToList();
            layers.AddRange(((ISlide)Layout).SubSlides.Cast<ITabOrderedObjectContainer>().ToList());
            return layers;
        }

        #endregion TabOrder

        /// <summary>
        /// The default feedback master slide.
        /// </summary>
        #region DefaultFeeback

        public IMasterSlide DefaultFeedbackMaster
        {
            // Lookup order: the theme master matching the stored guid, then the master of the
            // first layer, then the project's default "Feedback" master.
            get
            {
                // find it in the project
                IMasterSlide master = Theme.MasterSlides.FirstOrDefault(m => m.Guid == Model.DefaultFeedbackMasterGuid);

                if (master == null && HasSubSlides)
                {
                    // use the master of the first subslide
                    master = SubSlides[0].GetMasterSlideInternal();
                }

                // otherwise return the project default one
                return master ?? Project.GetDefaultMasterSlide("Feedback");
            }
            // Stores only the guid; null clears it.
            set => Model.DefaultFeedbackMasterGuid = value?.Guid;
        }

        private Guid? GetDefaultMasterGuidToSerialize()
        {
            // With layers, the first layer's master guid wins over the stored guid; without layers
            // the stored guid is used when it has a value, otherwise null. The persistence
            // participant writes this back to the model in Prepare, before the model is saved.
            Guid? result = HasSubSlides ? SubSlides[0].MasterSlide.Guid : Model.DefaultFeedbackMasterGuid?.HasValue == true ? Model.DefaultFeedbackMasterGuid.Value : null;
            return result;
        }

        #endregion DefaultFeedback

        #region Thumbnail

        /// <summary>
        /// Thumbnail specific.
        /// </summary>
        protected override Size DefaultThumbnailSize => new Size(240, 180);

        /// <summary>
        /// The thumbnail size.
        /// </summary>
        public Size ThumbnailSize
        {
            get
            {
                // Derived from the default 240 by 180 box.
                return CalcThumbnailSize(DefaultThumbnailSize);
            }
        }

        /// <summary>
        /// Calculate thumnail size.
        /// </summary>
        /// <returns></returns>
        public Size CalcThumbnailSize(Size maxSize)
        {
            // Landscape slides keep maxSize's width and derive the height from the slide's ratio;
            // other slides keep the height and derive the width. Example with a 240 by 180 box: a
            // 1280 by 720 slide gives 240 by 135, a 720 by 1280 slide gives 101 by 180 (101.25
            // truncated), a square slide gives 180 by 180.
            var width = (float)maxSize.Width;
            var height = (float)maxSize.Height;
            var size = Size;

            if (size.Width > size.Height)
            {
                height = width * ((float)size.Height / size.Width);
            }
            else
            {
                width = height * ((float)size.Width / size.Height);
            }

            // The int casts truncate rather than round.
            return new Size((int)width, (int)height);
        }

        /// <summary>
        /// A slide is never selected as a shape; Select and Deselect do nothing.
        /// </summary>
        public override bool Selected => false;
        public override void Select(ulong reason) { }
        public override void Deselect(ulong reason) { }

        #endregion

        #region Notes

        public string Note
        {
            // The getter returns Model.Note, while the setter compares and writes its Text.
            get => Model.Note;
            set
            {
                // Unchanged text does nothing; a real change updates the model, raises
                // NotesChanged and marks the slide dirty without the flag MakeDirty(true) passes.
                if (Model.Note.Text != value)
                {
                    this.Model.Note.Text = value;
                    NotifyNotesChanged();
                    MakeDirty(false);
                }
            }
        }

        #endregion

        #region Title/Naming

        /// <summary>
        /// Without a scene the number is just the one-based index, such as "3". With one it is a
        /// resource-formatted scene and slide pair, both one-based, prefixed for question bank
        /// scenes.
        /// </summary>
        public string SlideNumber => this.Scene == null ? (this.Index + 1).ToString() : $"{(Scene is IPlayerSlideBank ? Properties.Resources.QuestionBankSlideNumberPrefix : string.Empty)}{string.Format(Properties.Resources.SceneXSlideX, this.Scene.Index + 1, this.Index + 1)}";

        protected override string GetDisplayName(string displayName)
        {
            // Index -1 means the slide is not in a collection yet, so no number is put in front of
            // the name.
            if (Index == -1)
            {
                return displayName;
            }

            // Otherwise the slide number and a space come before the name.
            return SlideNumber + " " + displayName;
        }

        /// <summary>
        /// Name used when the slide has none of its own.
        /// </summary>
        protected override string DefaultName => Properties.Resources.UntitledSlide;

        #endregion

        #region NavigationTrigger
        public Guid NextGuid
        {
            get
            {
                // Only an existing navigation trigger is consulted; without one the result is
                // Guid.Empty and nothing is created.
                if (HasNavigationTrigger)
                {
                    // With the Action subtype, the target guid depends on the action: a slide for
                    // jumpToSlide, a lightbox slide for LightboxSlide, a scene for jumpToScene.
                    // Other actions give Guid.Empty.
                    if (NavigationTrigger.Data.ActionSubType == ActionSubType.Action)
                    {
                        if (NavigationTrigger.Data.Action == Action.jumpToSlide)
                        {
                            return NavigationTrigger.Data.JumpToSlideGuid;
                        }
                        if (NavigationTrigger.Data.Action == Action.LightboxSlide)
                        {
                            return NavigationTrigger.Data.LightBoxSlideGuid;
                        }
                        if (NavigationTrigger.Data.Action == Action.jumpToScene)
                        {
                            return NavigationTrigger.Data.JumpToSceneGuid;
                        }
                    }
                    else if (NavigationTrigger.Data.ActionSubType == ActionSubType.JumpToNextSlide)
                    {
                        // Next-slide subtype resolves to the following slide in the same
                        // collection. Example: Index 2 of 5 slides gives Slides[3]'s guid; the
                        // last slide gives Guid.Empty.
                        if (this.Slides.Count > this.Index + 1)
                        {
                            return this.Slides[this.Index + 1].Guid;
                        }
                    }
                    else if (NavigationTrigger.Data.ActionSubType == ActionSubType.JumpToPreviousSlide)
                    {
                        // Previous-slide subtype resolves to the slide before this one; the first
                        // slide gives Guid.Empty.
                        if (this.Index - 1 >= 0)
                        {
                            return this.Slides[this.Index - 1].Guid;
                        }
                    }
                }
                return Guid.Empty;
            }

            set
            {
                // Reading NavigationTrigger here creates the trigger when missing; a newly created
                // one has the next-slide subtype, so the assignment then changes nothing else.
                // Only the Action subtype stores a guid.
                if (NavigationTrigger.Data.ActionSubType == ActionSubType.Action)
                {
                    if (NavigationTrigger.Data.Action == Action.jumpToSlide)
                    {
                        // Writes and notifies the project only when the target actually changes;
                        // the same pattern repeats for the lightbox and scene targets.
                        if (NavigationTrigger.Data.JumpToSlideGuid != value)
                        {
                            NavigationTrigger.Data.JumpToSlideGuid = value;
                            this.Project.NotifyTriggerChanged(NavigationTrigger);
                        }
                    }
                    else if (NavigationTrigger.Data.Action == Action.LightboxSlide)
                    {
                        if (NavigationTrigger.Data.LightBoxSlideGuid != value)
                        {
                            NavigationTrigger.Data.LightBoxSlideGuid = value;
                            this.Project.NotifyTriggerChanged(NavigationTrigger);
                        }
                    }
                    else if (NavigationTrigger.Data.Action == Action.jumpToScene)
                    {
                        if (NavigationTrigger.Data.JumpToSceneGuid != value)
                        {
                            NavigationTrigger.Data.JumpToSceneGuid = value;
                            this.Project.NotifyTriggerChanged(NavigationTrigger);
                        }
                    }
                }

            }
        }
        #endregion

        #region Hidden

        public override bool Hidden
        {
            // Both flags live in the base's state bits; these setters do not mark the slide dirty
            // themselves.
            get => GetState(STATE_HIDDEN);
            set => SetState(STATE_HIDDEN, value);
        }

        #endregion

        #region Locked

        public override bool Locked
        {
            get => GetState(STATE_LOCKED);
            set => SetState(STATE_LOCKED, value);
        }

        #endregion

        #region Quality

        /// <summary>
        /// Plain field, not stored on the model; it starts at 100 and the setter accepts any value.
        /// </summary>
        private int quality = 100;

        public int Quality
        {
            get => quality;
            set
            {
                quality = value;
            }
        }

        #endregion

        #region Asset

        private AssetReference AssetReference
        {
            // Created on first use; the delegate reads the asset guid from the model each time it
            // is needed instead of keeping a copy.
            get => assetReference ?? (assetReference = new AssetReference(this, () => Model.AssetGuid));
        }

        public IAsset Asset
        {
            get => AssetReference.Asset;
            set
            {
                // Compared by reference, so AssetChanged is raised only when a different instance
                // is assigned.
                if (!ReferenceEquals(Asset, value))
                {
                    AssetReference.Asset = value;
                    NotifyAssetChanged();
                }
            }
        }

        private System.Guid AssetGuid
        {
            get => AssetReference.AssetGuid;
            // Writing the guid goes to the asset reference, which reads and writes the model
            // through its delegate.
            set => AssetReference.AssetGuid = value;
        }

        /// <summary>
        /// Not serialized; the getter rebuilds it lazily after deserialization.
        /// </summary>
        [NonSerialized]
        private AssetReference assetReference;

        #endregion

        #region Events

        /// <summary>
        /// Static key objects identify each event's handlers in the shared Events list, the same
        /// key for every instance.
        /// </summary>
        private static readonly object EventAssetChanged = new();

        public event EventHandler AssetChanged
        {
            add => Events.AddHandler(EventAssetChanged, value);
            remove => Events.RemoveHandler(EventAssetChanged, value);
        }

        protected virtual void OnAssetChanged(EventArgs e)
        {
            // Raised through the base's FireEvent helper rather than invoked directly like
            // NotesChanged.
            FireEvent(EventAssetChanged, e);
        }

        public void NotifyAssetChanged()
        {
            // Called by the Asset setter after a real change.
            OnAssetChanged(EventArgs.Empty);
        }

        private static readonly object EventNotesChanged = new();

        public event EventHandler NotesChanged
        {
            add => Events.AddHandler(EventNotesChanged, value);
            remove => Events.RemoveHandler(EventNotesChanged, value);
        }

        protected virtual void OnNotesChanged(EventArgs e)
        {
            ((EventHandler)Events[EventNotesChanged])?.Invoke(this, e);
        }

        public void NotifyNotesChanged()
        {
            // Raised by the Note setter, Restore and ReplaceAll after a change.
            OnNotesChanged(EventArgs.Empty);
        }

        private static readonly object EventScroll = new();

        /// <summary>
        /// Stored in the shared Events list under the scroll key.
        /// </summary>
        public event ScrollEventHandler Scroll
        {
            add => Events.AddHandler(EventScroll, value);
            remove => Events.RemoveHandler(EventScroll, value);
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        protected virtual void OnScroll(ScrollEventArgs e)
        {
            ((ScrollEventHandler)Events[EventScroll])?.Invoke(this, e);
        }

        /// <summary>
        /// Used to send notification to the shapes on the slide that they're being pasted.
        /// </summary>
        #region ShapesToNotifyOnPasted

        protected override IEnumerable<INotifySlidePasted> ShapesToNotifyOnPasted => base.ShapesToNotifyOnPasted.Union(this.SubSlides.SelectMany(s => s.Shapes).OfType<INotifySlidePasted>());

        #endregion

        /// <summary>
        /// Used to notify any item on the slide that the containing scene of a slide is being removed.
        /// </summary>
        #region SceneRemoved

        public void NotifySceneRemoved(EventArgs e)
        {
            // Forwards to the virtual hook so slide kinds can react; the base does nothing.
            OnSceneRemoved(e);
        }

        protected virtual void OnSceneRemoved(EventArgs e)
        {
        }

        #endregion

        #endregion

        #region Properties

        /// <summary>
        /// Plain slides default to the content master from the project defaults provider.
        /// </summary>
        public override IMasterSlide DefaultMaster => ProjectProvider.ProjectDefaultsProvider.DefaultContentMaster;

        /// <summary>
        /// Role used by AssignDefaultLayout to pick the project's default master.
        /// </summary>
        public override string MasterRole => "Content";

        /// <summary>
        /// Names the document part WriteXDocument creates for this slide.
        /// </summary>
        public string PartId => Model.PartId;

        /// <summary>
        /// Derived slides can return false to skip WriteXDocument entirely.
        /// </summary>
        public virtual bool ShouldSerialize => true;

        #endregion

        #region Theme Changes

        public override void PerformThemeColorsChanged()
        {
            // The base slide updates first, then each layer, and only then is the theme provider
            // told, with this slide's colors.
            base.PerformThemeColorsChanged();

            if (HasSubSlides)
            {
                foreach (ISubSlide subslide in SubSlides)
                {
                    subslide.PerformThemeColorsChanged();
                }
            }

            ThemesProvider.Current.NotifyThemeColorsChanged(Colors);
        }

        public override void PerformThemeFontsChanged()
        {
            // Same order as for colors: base, layers, then the theme provider with this slide's
            // fonts.
            base.PerformThemeFontsChanged();

            if (HasSubSlides)
            {
                foreach (ISubSlide subslide in SubSlides)
                {
                    subslide.PerformThemeFontsChanged();
                }
            }

            ThemesProvider.Current.NotifyThemeFontsChanged(Fonts);
        }

        #endregion

        protected override string ExportBackground(IPlayerService service, DrawingTheme drawingTheme)
        {
            // The background export carries the service's folders and modes plus this slide's
            // hide-background and lossless settings.
            var args = new ExportBackgroundEventArgs(service, service.ContentFolder, service.ImageContext, service.Scrubbing, service.Previewing, this.HideBackgroundGraphics, this.LosslessBackground, drawingTheme);
            return ExportBackground(args);
        }

        /// <summary>
        /// Wraps the model's resize calculator data on first use; the wrapper is dropped on
        /// disposal and refreshed on model change.
        /// </summary>
        public override IResizeCalculator ResizeCalculator => resizeCalculator ?? (resizeCalculator = new ResizeCalculator(Model.ResizeCalculator));

        /// <summary>
        /// Not serialized; rebuilt from the model after deserialization.
        /// </summary>
        [NonSerialized]
        private ResizeCalculator resizeCalculator;

        public override void Resize(Size oldSize, Size newSize)
        {
            // Every layer is resized between the same two sizes as the base slide.
            base.Resize(oldSize, newSize);

            if (HasSubSlides)
            {
                foreach (ISubSlide subslide in SubSlides)
                {
                    subslide.Resize(oldSize, newSize);
                }
            }
        }

        /// <summary>
        /// Plain slides report no question shapes.
        /// </summary>
        public override bool HasQuestionShapes => false;

        /// <summary>
        /// The layout's shapes count as background only when the slide does not hide background
        /// graphics.
        /// </summary>
        public override bool HasBackgroundShapes => !HideBackgroundGraphics && LayoutHasVisibleShapes;

        /// <summary>
        /// Layout must be set; true when it has visible or background shapes.
        /// </summary>
        public virtual bool LayoutHasVisibleShapes => Layout.HasVisibleShapes || Layout.HasBackgroundShapes;

        protected virtual void OnBackgroundChanged(EventArgs e)
        {
            // Background changes invalidate the cached thumbnail, tell the project, then mark the
            // slide dirty.
            ClearThumbnail(false);
            Project.NotifySlideBackgroundChanged(this);
            MakeDirty();
        }

        public override void UpdateGuids(GuidChangedEventArgs e)
        {
            // Guid changes are applied to the base slide, then to each layer.
            base.UpdateGuids(e);

            if (SubSlides != null)
            {
                foreach (ISubSlide subslide in SubSlides)
                {
                    subslide.UpdateGuids(e);
                }
            }

            // The stored feedback master guid follows the change when it points at the renamed
            // guid.
            if (Model.DefaultFeedbackMasterGuid != null && e.OldGuid == Model.DefaultFeedbackMasterGuid.Value)
            {
                Model.DefaultFeedbackMasterGuid = e.NewGuid;
            }
        }

        protected override void DisposeManagedResources()
        {
            // The layer collection is disposed and cleared so a later read of SubSlides would
            // rebuild it from the model.
            if (subslides != null)
            {
                subslides.Dispose();
                subslides = null;
            }

            // The resize calculator wrapper is dropped after the base has cleaned up.
            base.DisposeManagedResources();
            resizeCalculator = null;
        }

        protected override void AssignDefaultLayout()
        {
            // Needs a theme; the layout becomes the default blank layout of the project's default
            // master for MasterRole. That master must exist.
            if (Theme != null)
            {
                IMasterSlide master = Project.GetDefaultMasterSlide(MasterRole);
                Layout = master.GetDefaultBlankLayout();
            }
        }

        public override void ClearCache()
        {
            base.ClearCache();

            // Layers clear their caches after the base.
            if (HasSubSlides)
            {
                foreach (ISubSlide subslide in SubSlides)
                {
                    subslide.ClearCache();
                }
            }
        }

        #region Autofit

        public override bool UpgradeAutofit()
        {
            bool upgraded = false;

            // Every text box on the base layer, in shape states and on layers is upgraded.
            foreach (ITextBoxBase textBox in GetAllShapesAcrossStatesAndLayers().OfType<ITextBoxBase>())
            {
                // The non-short-circuit |= keeps upgrading every text box after one returns true;
                // the result is true when any was upgraded.
                upgraded |= textBox.UpgradeAutofit();
            }

            return upgraded;
        }

        public override void DowngradeAutofit()
        {
            // Downgrades every text box the same way, across states and layers.
            foreach (ITextBoxBase textBox in GetAllShapesAcrossStatesAndLayers().OfType<ITextBoxBase>())
            {
                textBox.DowngradeAutofit();
            }
        }

        public override void ScaleText(float scale)
        {
            // After the base, each text box found across states and layers is scaled by the same
            // factor.
            base.ScaleText(scale);

            foreach (ITextBoxBase textBox in GetAllShapesAcrossStatesAndLayers().OfType<ITextBoxBase>())
            {
                textBox.ScaleText(scale);
            }
        }

        public IEnumerable<ITextBoxBase> CheckAutofitUpgradable()
        {
            // Lazy iterator: it yields the text boxes that cannot be upgraded, and walks the
            // shapes again each time it is enumerated.
            foreach (ITextBoxBase textBox in GetAllShapesAcrossStatesAndLayers().OfType<ITextBoxBase>())
            {
                if (!textBox.IsAutofitUpgradable)
                {
                    yield return textBox;
                }
            }
        }

        public void MakeUpgradable()
        {
            // Prepares every text box, across states and layers, for an autofit upgrade.
            foreach (ITextBoxBase textBox in GetAllShapesAcrossStatesAndLayers().OfType<ITextBoxBase>())
            {
                textBox.MakeUpgradable();
            }
        }

        public IEnumerable<IShape> GetAllShapesAcrossStatesAndLayers()
        {
            // Base layer shapes come first, each expanded into itself plus its state shapes; then
            // every layer's shapes the same way. The iterator is deferred, so changes to shapes or
            // layers show up on each enumeration.
            foreach (IShape shape in Shapes)
            {
                foreach (IShape stateShape in shape.GetShapeWithStateShapes())
                {
                    yield return stateShape;
                }
            }

            foreach (ISubSlide subslide in SubSlides)
            {
                foreach (IShape shape in subslide.Shapes)
                {
                    foreach (IShape stateShape in shape.GetShapeWithStateShapes())
                    {
                        yield return stateShape;
                    }
                }
            }
        }

        #endregion

        public override IEnumerable<ITriggerBase> GetAllTriggers()
        {
            // A new list on each call: the base's triggers followed by each layer's.
            var triggers = new List<ITriggerBase>(base.GetAllTriggers());
            SubSlides.ForEach(subSlide => triggers.AddRange(subSlide.GetAllTriggers()));
            return triggers;
        }

        public override void Reset()
        {
            // Clearing the colors and scheme drops any slide-specific coloring, and rerunning the
            // colors change pushes the theme's colors through the slide and its layers.
            base.Reset();
            Colors = null;
            ColorScheme = default;
            PerformThemeColorsChanged();
        }

        public override bool CanResetBackground
        {
            get
            {
                // True only when a default fill appearance exists and is a different instance from
                // the current appearance.
                IAppearance appearance = GetDefaultAppearance(Appearance, AppearanceDefault.Fill);
                return appearance != null && !ReferenceEquals(appearance, Appearance);
            }
        }

        public virtual void WriteXDocument(IXWriter writer)
        {
            // Slides that opt out of serialization write no part.
            if (!ShouldSerialize)
            {
                return;
            }

            // A part is written only once per writer; if a part with this PartId already exists,
            // nothing is added.
            if (!((IModelWriter)writer).PartExists(PartId))
            {
                using (IXWriter partWriter = writer.AddNewPart<SlidePart>(PartId))
                {
                    ((IModelWriter)partWriter).Add(CreateXElement(partWriter, null));
                }
            }
        }

        public override void OnModelChanged()
        {
            // After the model is replaced, wrappers that read it are refreshed, and the navigation
            // data wrapper is dropped so the next read wraps the new model's data.
            base.OnModelChanged();
            AssetReference.OnModelChanged();
            subslides?.OnModelChanged();
            resizeCalculator?.OnModelChanged();
            slidenavigationdata = null;
        }

        public void OnImportComplete(object sender)
        {
            // Only the base layer's shapes are told; layer shapes are not visited here.
            if (Shapes != null)
            {
                foreach (IShape shape in Shapes)
                {
                    (shape as IImportComplete)?.OnImportComplete(sender);
                }
            }
        }

        /// <summary>
        /// When the TimeManager is done painting all of the time layers at once this method is called.
        /// Can be used to force a repaint in specific scenarios, like when slides present the question slide and drag in
        /// quiz blocks.
        /// </summary>
        public virtual void OnPaintedEndTimeChanged(int endTime)
        {

        }

        #region AbsoluteKey

        public override string GetAbsoluteKey(object context)
        {
            // Inside a scene the key is the scene's absolute key joined with this slide's unique
            // key by PlayerUtils.BuildPath.
            if (Scene != null)
            {
                return PlayerUtils.BuildPath(Scene.GetAbsoluteKey(context), UniqueKey);
            }

            //if this slide doesn't have a scene, 
            //the unique key is just the slide guid.
            return UniqueKey;
        }

        #endregion

        protected override void AddDefaultTriggers()
        {
            // Begin and EndUpdate bracket the additions, with EndUpdate in finally so the
            // collection leaves update mode even if adding fails.
            if (Triggers != null)
            {
                this.Triggers.BeginUpdate();
                try
                {
                    // Undo registration is off, so default triggers are not recorded as undoable
                    // steps; the null-conditional handles a slide without an undo manager.
                    using (UndoManager?.DisableUndoRegistration())
                    {
                        //only add the navigation trigger if the layout has next buttons.
                        if (this.SlideLayoutHas(configuration => configuration.HasNextButton) != false)
                        {
                            var trigger = CreateNavigationTriggerInstance();
                            if (trigger != null)
                            {
                                // Added with InternalAdd and without a NotifyTriggerAdded call to
                                // the project.
                                Triggers.InternalAdd(trigger, false);
                            }
                        }

                        // Same rule for the previous trigger: only an explicit false in the layout
                        // configuration skips it.
                        if (this.SlideLayoutHas(configuration => configuration.HasPreviousButton) != false)
                        {
                            var trigger = CreatePreviousTriggerInstance();
                            if (trigger != null)
                            {
                                Triggers.InternalAdd(trigger, false);
                            }
                        }
                    }
                }
                finally
                {
                    this.Triggers.EndUpdate();
                }
            }
        }

        #region ProgressNotifications

        /// <summary>
        /// Progress is reported to the project file; overridable for slide kinds.
        /// </summary>
        public virtual void NotifyProgress()
        {
            ProjectFile.NotifyProgress();
        }

        #endregion

        /// <summary>
        /// The parameterless form always passes false.
        /// </summary>
        public override void MakeDirty()
        {
            MakeDirty(false);
        }

        public ISlide GetNextSlide()
        {
            // NextGuid reads only an existing navigation trigger, so a slide without one has no
            // next slide here.
            var nextGuid = this.NextGuid;

            if (nextGuid == System.Guid.Empty)
            {
                return null;
            }

            // The current scene is searched first; Scene must be set.
            var slide = Scene.GetSlide(nextGuid);

            if (slide != null)
            {
                return slide;
            }

            //is it a scene guid?
            IScene scene = Project.GetScene(nextGuid);
            if (scene != null)
            {
                // A scene guid leads to that scene's primary slide.
                return scene.Primary;
            }

            //Really hard to get to this point but if someone copies slides
            //to multiple scenes and moves shapes on the slide they can get the
            //guid out of the scene for the next guid.
            foreach (IScene otherScene in Project.Scenes)
            {
                // The remaining scenes are then searched in project order, skipping the current
                // one.
                if (otherScene != Scene)
                {
                    slide = otherScene.GetSlide(nextGuid);
                    if (slide != null)
                    {
                        return slide;
                    }
                }
            }

            return null;
        }

        public ICollectionItem NextSlide
        {
            // Resolved among this item's children by the same NextGuid.
            get => GetChild(NextGuid);
            set
            {
                // Goes through the NextGuid setter, so it takes effect only when the navigation
                // trigger uses the Action subtype; null stores Guid.Empty.
                if (value != null)
                {
                    NextGuid = value.Guid;
                }
                else
                {
                    NextGuid = System.Guid.Empty;
                }
            }
        }

        #region IIssueSource Members

        /// <summary>
        /// Plain slides are left out of accessibility checks.
        /// </summary>
        public bool ShouldIncludeInAccessibilityChecks => false;

        #endregion

        /// <summary>
        /// Gets additional characters that are unknown to the font file
        /// </summary>
        /// <returns></returns>
        public virtual IList<string> GetAdditionalEmbedChars()
        {
            // Plain slides need no extra characters embedded.
            return null;
        }

        #region Serialization

        protected override void LegacySetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.LegacySetObjectData(info, context);

            // Notes stored as RTF are converted into the editor's document state with a temporary
            // text editor, disposed once the conversion is read.
            if (TextEditor.IsRtf(this.Model.Note.Text))
            {
                using (var editor = new TextEditor(new NotesTextBaseFormat()))
                {
                    editor.LoadRtfOrState(this.Model.Note.Text, null, null);
                    this.Model.Note.Text = editor.Control.Document.State;
                }
            }

            // Progress is reported only when the slide is being read from a file.
            if (context.State == StreamingContextStates.File)
            {
                NotifyProgress();
            }
        }

        protected override bool LegacySetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
        {
            // Returns true once an entry is consumed; the base gets the first chance at every
            // entry.
            if (base.LegacySetObjectData(entry, c, context)) return true;

            if (Serialization.GetSimpleValue(entry, "backgroundTimeManagerVisibility", Model.BackgroundTimeManagerVisibility)) return true;

            object value;
            // Legacy layer objects are turned into XML on the model and the cached wrapper is
            // cleared, so SubSlides rebuilds from that XML on its next read.
            if ((value = Serialization.GetValue(entry, "subslides")) != null)
            {
                Model.SlideLayers = new SlideLayersModel() { InnerElement = ((ISubSlides)value).CreateXElement(EmptyWriter.Empty, "SubSlides") };
                this.subslides = null;
                return true;
            }

            if (Serialization.GetSimpleValue(entry, c, "hiddenInToc", Model.HiddenInToc)) return true;
            if (Serialization.GetSimpleValue(entry, c, "note", Model.Note)) return true;
            if (Serialization.GetSimpleValue(entry, c, "assetguid", Model.AssetGuid)) return true;
            // The legacy resize calculator is converted the same way and its cached wrapper
            // cleared.
            if ((value = Serialization.GetValue(entry, "ResizeCalculator")) != null)
            {
                Model.ResizeCalculator = new ResizeCalculatorModel() { InnerElement = ((IResizeCalculator)value).CreateXElement(EmptyWriter.Empty, "ResizeCalculator") };
                this.resizeCalculator = null;
                return true;
            }

            if (Serialization.GetSimpleValue(entry, c, "layoutslideType", Model.LayoutType)) return true;

            // Navigation data is read only when there are no project rules or the rules allow it;
            // both spellings of the entry name are accepted.
            if (SupportsSlideNavigationDataSerialization)
            {
                if ((value = Serialization.GetValue(entry, "slideNavigationData")) != null)
                {
                    Model.SlideNavigationData = new SlideNavigationDataModel()
                    {
                        InnerElement = ((IXElementCreator)(ISlideNavigationData)value).CreateXElement(EmptyWriter.Empty,
                            nameof(SlideNavigationDataModel))
                    };
                    // Clearing the cache makes SlideNavigationData wrap the newly stored model
                    // data on its next read.
                    this.slidenavigationdata = null;
                    return true;
                }

                if ((value = Serialization.GetValue(entry, "slidenavigationdata")) != null)
                {
                    Model.SlideNavigationData = new SlideNavigationDataModel()
                    {
                        InnerElement = ((IXElementCreator)(ISlideNavigationData)value).CreateXElement(EmptyWriter.Empty,
                            nameof(SlideNavigationDataModel))
                    };
                    this.slidenavigationdata = null;
                    return true;
                }
            }

            if (Serialization.GetSimpleValue(entry, "defaultFeedbackMasterGuid", Model.DefaultFeedbackMasterGuid))
                return true;

            // Entries nobody recognised are reported as not handled.
            return false;
        }


        #endregion Serialization

        public override void Restore(IHistoryState state)
        {
            // The note is captured before restoring so a changed note raises NotesChanged
            // afterwards.
            string before = Note;

            base.Restore(state);

            // If the project's current slide has this slide's guid, the current slide is pointed
            // at this instance.
            if (ProjectProvider.CurrentSlide != null && ProjectProvider.CurrentSlide.Guid.Equals(Guid))
            {
                ProjectProvider.CurrentSlide = this;
            }

            if (Note != before)
            {
                NotifyNotesChanged();
            }
            // Restoring always marks the slide dirty with true.
            MakeDirty(true);
        }

        #region IBranchList

        /// <summary>
        /// The slide's layers act as its branch children; null when there is no layer collection.
        /// </summary>
        System.Collections.IList IBranchList.List => SubSlides?.ToList();

        Guid IBranchItem.Guid => Guid;

        /// <summary>
        /// Branch items show no thumbnail.
        /// </summary>
        Image IBranchItem.Thumbnail => null;

        /// <summary>
        /// The display name of the branch item.
        /// </summary>
        string IBranchItem.DisplayName => DisplayName;

        #endregion

        #region GuidReset

        public override void ResetGuids(ISlideBase slide)
        {
            base.ResetGuids(slide);

            // Works on the slide passed in, not on this instance.
            var s = slide as ISlide;
            if (s != null)
            {
                if (s.SubSlides != null)
                {
                    for (int i = 0; i < s.SubSlides.Count; i++)
                    {
                        // Each layer gets a fresh guid, its own content gets new guids, and then
                        // the layer and the slide both remap references from the old guid to the
                        // new one.
                        var subslide = s.SubSlides[i];
                        var oldGuid = subslide.Guid;
                        var newGuid = Guid.NewGuid();
                        subslide.Guid = newGuid;
                        subslide.ResetGuids(subslide);
                        var args = new GuidChangedEventArgs(oldGuid, newGuid);
                        subslide.UpdateGuids(args);
                        s.UpdateGuids(args);
                    }
                }
            }

            foreach (var trigger in slide.Triggers)
            {
                // Afterwards every trigger of the slide is repaired against the slide's trigger
                // collection.
                Trigger<TriggerModel>.TryRepairingId(trigger, slide.Triggers);
            }
        }

        #endregion

        /// <summary>
        /// Views of plain slides are tracked.
        /// </summary>
        public virtual bool TrackViews => true;

        protected virtual bwAction[] GetSlideCompleteActions(IPlayerService service)
        {
            // Resolved through GetNextSlide, which searches this scene, then scenes, then other
            // scenes.
            var next = GetNextSlide();
            if (next == null)
            {
                // With no resolved next slide, the player is told to move on to its own next
                // slide.
                return new bwAction[] { new bwActTriggerNextSlide() };
            }

            // Otherwise the player goes to and plays the resolved slide, linked as a draw slide
            // when it is one, with the "_current" target.
            return new bwAction[]
                {
                        PlayerUtils.GotoAndPlay(next.Guid, (next is IPlayerSlideDraw ? eSlideMapLinkType.SlideDraw : eSlideMapLinkType.Slide), "_current")
                };
        }

        public virtual bwSlide GetSlideObject(IPlayerService service)
        {
            return GetSlideObject(service, null);
        }

        /// <summary>
        /// A string used during publishing that refers to this slide by the author.
        /// </summary>
        public string PublishString { get; set; }

        public virtual bwSlide GetSlideObject(IPlayerService service, bwISlideContainer slideContainer)
        {
            // CreateSlide sets the common player properties and any transition; the lines below
            // add identity, timeline, events, triggers and transcript.
            var slide = CreateSlide(service);

            slide.Id = this.UniqueKey;
            slide.LMSId = LmsId;
            slide.Title = Name;
            slide.Resume = ShouldResume();

            // The title text is added for font embedding in the player frame's bold font only for
            // real publishing, not while scrubbing.
            if (!service.Scrubbing)
            {
                service.AddTextToEmbed(service.PlayerFrameData.FontName, FontStyle.Bold, slide.Title);
            }

            slide.ScrollEnabled = false;

            var timeline = new bwTimeline();
            int duration = TotalDuration;

            // While scrubbing a layer, the timeline takes that layer's duration instead of the
            // slide's.
            if (service.Scrubbing)
            {
                if (Service.TimeManager is ISubSlide subslide)
                {
                    duration = subslide.TotalDuration;
                }
            }

            // MP4 output never gets a timeline shorter than MinimumMp4PublishTimelineDuration.
            // Example: 20 ms becomes 50 ms, while 2000 ms stays 2000 ms.
            timeline.Duration = service.MP4 ? Math.Max(MinimumMp4PublishTimelineDuration, duration) : duration;

            slide.Timeline = timeline;
            slide.Objects = new bwStageObjectList();
            slide.Events = new List<bwEvent>();
            slide.SlideLayers = new List<bwSlideLayer>();

            // add background image, off stage by default
            PublishSlideBackground(service, slide);

            // The slide start event is created here; later steps such as
            // PublishDisablePrevButtonAction add actions to it.
            var bwEvtSlideStart = new bwEvtSlideStart();
            slide.AddEvent(bwEvtSlideStart);

            if (service.Scrubbing)
            {
                // While scrubbing a layer, the slide starts by showing that layer and making its
                // timeline the active one.
                if (Service.TimeManager is ISubSlide subslide)
                {
                    bwEvtSlideStart.AddAction(
                        new bwActShowSlideLayer(0, 0, 0, subslide.UniqueKey, eValueType.Value,
                            eSlideLayerHideOthersType.never));
                    bwEvtSlideStart.AddAction(new bwActSetActiveTimeline(subslide.UniqueKey, eValueType.Value));
                }
            }
            else
            {
                // In normal publishing, the player frame layout named by PlayerLayoutName is
                // applied before the slide comes in.
                var layoutAction = new bwEvtBeforeSlideIn();
                layoutAction.AddAction(PlayerUtils.GetPlayerFrameAction(PlayerLayoutName));
                slide.AddEvent(layoutAction);
            }

            // Start and complete hooks run before the triggers; in the base they add nothing.
            PublishSlideStartEvent(service, slide.Timeline, slide, Operators.Equals);

            PublishSlideCompleteEvent(service, slide.Timeline, slide);

            PublishTriggers(service, slide, false);

            // Add transcript
            slide.NoteTextData = new TranscriptPublisher(service, Project.PlayerData).GetNoteVectorText(this, service);

            return slide;
        }


        protected bwSlide CreateSlide(IPlayerService playerService)
        {
            // Start time -1, empty group ids, no presenter and the slide itself as Tag; the size
            // is the slide's own size.
            var slide = new bwSlide(DrawingTheme)
            {
                ElapsedTimeMode = eElapsedTimeMode.playbackTime,
                FriendlyName = DisplayName,
                GlobalAudioId = string.Empty,
                HistoryGroupId = string.Empty,
                PresenterRef = new bwPresenterRef("none"),
                StartTime = -1,
                Tag = this,
                TrackViews = true,
                ViewGroupId = string.Empty,
                Width = Size.Width,
                Height = Size.Height
            };

            // The transition is animated onto the player slide except in a stage preview.
            if (HasTransition && !playerService.StagePreview)
            {
                Transition t = Transition.CreateTransition(CommonUtils.GetUniqueKey(), TransitionDuration, this, false);
                var animator = AnimatorFactory.CreateAnimator(t);
                animator.Animate(new AnimatableSlide(slide, Transition));
            }

            return slide;
        }

        /// <summary>
        /// Hook for slide kinds that publish custom variables; empty here.
        /// </summary>
        protected virtual void PublishAddCustomVariables(IPlayerService service, bwSlideBase slide)
        {
        }

        /// <summary>
        /// Hook for slide kinds that add actions at slide start; empty here.
        /// </summary>
        protected virtual void PublishSlideStartEvent(IPlayerService service, IPlayerTimeline timeLine,
            bwSlideBase slide, Operators _operator)
        {
        }

        public virtual void PublishTriggers(IPlayerService service, bwSlide slide, bool excludeShapeTriggers)
        {
            // Events may be null when called from outside GetSlideObject.
            if (slide.Events == null)
            {
                slide.Events = new List<bwEvent>();
            }

            // A distinct layout publishes its triggers first, with the slide's hide-background
            // setting passed as its exclude flag.
            if (this.Layout != null && !ReferenceEquals(Layout, this))
            {
                this.Layout.PublishTriggers(service, slide, this.HideBackgroundGraphics);
            }

            // Then the slide's own triggers, given as a read-only list.
            TriggerPublish.PublishTriggers(service, slide.Events, slide, Triggers.AsReadOnly(), slide, null);

            // Must come last, after GetSlideObject has created the slide start event that it adds
            // to.
            PublishDisablePrevButtonAction(slide);    
        }

        private void PublishDisablePrevButtonAction(bwSlide slide)
        {
            // Looks at triggers from the slide and its layers, the distinct layout, and the
            // master.
            var triggers = new List<ITriggerBase>(GetAllTriggers());

            if (this.Layout != null && !ReferenceEquals(Layout, this))
            {
                triggers.AddRange(this.Layout.GetAllTriggers());
            }

            if (this.MasterSlide != null)
            {
                triggers.AddRange(this.MasterSlide.GetAllTriggers());
            }

            // The previous control is left alone when some previous trigger does more than a plain
            // jump to the previous slide or has conditions, or when some trigger changes the
            // previous button's state.
            bool showPreviousControl =
                triggers.Any(
                    trigger =>
                        NavigationTriggerRules.IsPreviousTrigger(trigger.Data) &&
                        ((trigger.Data.ActionSubType != ActionSubType.JumpToPreviousSlide) ||
                         NavigationTriggerRules.HasConditions(trigger.Conditions))) ||
                triggers.Any(trigger => (trigger.Data.Action == Action.changeShapeState) &&
                                        (trigger.Data.FrameStateGuid == TriggerCollection.PrevButtonTriggerGuid));

            if (showPreviousControl)
            {
                return;
            }

            // Otherwise, at slide start, the player's previous window control is disabled when the
            // player's previous-history property compares equal to false. Example: a slide with
            // only the default, unconditioned Previous trigger gets this action.
            var ifThen = new bwActIfThen(
                new bwCompare(eCompareOp.eq,
                    Variables.HasPrevHistoryVariablePropertyPath,
                    eValueType.property, BridgeWaterValueHelper.GetBooleanString(false), eValueType.Literal));
            ifThen.AddThenAction(new bwActEnableWindowControl("previous", false, true));
            slide
                .FindEvent(typeof (bwEvtSlideStart), true)
                .AddAction(ifThen);
        }

        /// <summary>
        /// Hook for slide kinds that publish a slide complete event; empty here.
        /// </summary>
        protected virtual void PublishSlideCompleteEvent(IPlayerService service, IPlayerTimeline timeLine, bwSlideBase slide)
        {
        }

        #region GetContainerObjects

        public override IList<IPlayerShape> GetShapes(IPlayerService service)
        {
            // The slide's own shapes come first, then the layout's unless background graphics are
            // hidden.
            var list = GetShapesCore(service);

            if (!HideBackgroundGraphics && Layout != null)
            {
                list.AddRange(Layout.GetShapesCore(service));
            }

            return list;
        }

        public virtual List<IPlayerSlideLayer> GetSlideLayersCore(IPlayerService service)
        {
            // Only layers that implement IPlayerSlideLayer are published.
            return SubSlides.OfType<IPlayerSlideLayer>().ToList();
        }

        public virtual IList<IPlayerSlideLayer> GetSlideLayers(IPlayerService service)
        {
            // While scrubbing, only the layer being edited is published; scrubbing the base slide
            // gives null.
            if (service.Scrubbing)
            {
                if (Service.TimeManager is ISubSlide subslide)
                {
                    return new List<ISubSlide>()
                    {
                        subslide
                    }.OfType<IPlayerSlideLayer>().ToList();
                }

                return null;
            }

            // Otherwise this slide's layers come first, then the layout's. Layout must be set
            // here.
            var list = GetSlideLayersCore(service);
            list.AddRange(Layout.GetSlideLayersCore(service));
            return list;
        }

        #endregion

        /// <summary>
        /// The name of the audio playlist to start with this slide.
        /// </summary>
        public String AudioPlaylistName { get; set; }

        /// <summary>
        /// Every plain slide accepts an audio playlist.
        /// </summary>
        public bool SupportsAudioPlaylist => true;

        public override ProgressCounts GetProgressStepCounts(IPlayerServiceState service)
        {
            // A slide counts as one progress step.
            return new()
            {
                SlideCount = 1
            };
        }

        #region AddBlocksToSpellCheck

        public override void AddBlocksToSpellCheck(BlockCollection blocks)
        {
            base.AddBlocksToSpellCheck(blocks);

            // The notes are checked as a text block named "Note", after the base blocks and before
            // the layers' blocks.
            var item = new GenericTextBlock(this, "Note");

            blocks.Add(item);

            foreach (ISubSlide subslide in SubSlides)
            {
                subslide.AddBlocksToSpellCheck(blocks);
            }
        }

        #endregion

        #region IPlayerContent, IPlayerContentProvider

        /// <summary>
        /// The slide stands in as player content for scrubbing, with project-wide settings taken
        /// from the project.
        /// </summary>
        IPlayerContent IPlayerContentProvider.PlayerContent => this;

        PlayerWriterType IPlayerContentProvider.PublishType => PlayerWriterType.Scrubber;

        IPlayerCache IPlayerContentProvider.Cache => Project.PlayerCache;

        IPlayerPublishSettings IPlayerContentProvider.PlayerPublishSettings => Project.PlayerPublishSettings;

        IPlayerFrameData IPlayerContentProvider.PlayerFrameData => Project.PlayerData;

        public RenderingEngineType RenderingEngineType => Project.RenderingEngineType;

        IPlayerContentProgressCountProvider IPlayerContentProvider.
            CreateContentProgressCountProvider(IPlayerService playerService)
        {
            return new DefaultPlayerContentProgressCountProvider(playerService, this);
        }

        #endregion IPlayerContent

        #region IPlayerContentMeta Members

        bwMeta IPlayerContentMeta.GetMetaObject(IPlayerService service, ILanguage language)
        {
            // The project's meta object is narrowed to this one slide: its duration and a view
            // count of 1.
            var meta = (this.Project as IPlayerContentMeta).GetMetaObject(service, language);
            meta.Project.Duration = MetaHelper.DurationToString(TimeSpan.FromMilliseconds(Duration));
            meta.Project.SlideMeta.ViewSlides = (uint)1;
            meta.Project.SlideMeta.SlideCountDescription = SlidesMetadata.FormatDescription((int)meta.Project.SlideMeta.ViewSlides,
                                meta.Project.SlideMeta.Moniker,
                                meta.Project.SlideMeta.MonikerPlural);

            return meta;
        }

        Image IPlayerContentMeta.GetThumbnail()
        {
            // The thumbnail uses the slide's longer side, capped at 940. Example: 1280 by 720
            // gives 940; 720 by 540 gives 720. A fresh guid is passed on every call.
            return ((IThumbnailFactory)this).GetThumbnail(Math.Min(940, Math.Max(Size.Width, Size.Height)), System.Guid.NewGuid()).Image;
        }

        #endregion IPlayerContentMeta Members

        #region IPlayerOutline Members

        IPlayerOutline IPlayerContent.Outline => this;

        #endregion IPlayerOutline Members

        #region IPlayerTranscript, IPlayerSearchProvider

        /// <summary>
        /// The slide publishes a single transcript, its own.
        /// </summary>
        IList<IPlayerTranscript> IPlayerContent.Transcripts => new Slide<TModel>[] { this };

        bool IPlayerTranscript.ShouldPublishNotesAsPng => false;
        
        /// <summary>
        /// The slide is its only search entry.
        /// </summary>
        IList<IPlayerSearch> IPlayerSearchProvider.SearchData => new Slide<TModel>[] {this};

        #endregion

        #region IPlayerServiceProvider Members

        int IPlayerContent.GetPublishFlags(PlayerParts parts)
        {
            return Project.GetPublishFlags(parts);
        }

        /// <summary>
        /// The framed size depends on whether this slide shows bottom buttons, a side bar and title
        /// links.
        /// </summary>
        Size IPlayerContent.SizeWithFrame => Project.GetSizeWithFrame(this.HasPlayerBottomButtons(), this.HasPlayerSideBar(), this.HasPlayerTitleLinks());

        bwContent IPlayerContent.GetContentObject(IPlayerService service)
        {
            return Project.GetContentObject(service, this);
        }

        /// <summary>
        /// Returns any slide bank for this content.
        /// </summary>
        /// <remarks>
        /// Only if this content supports slide banks will it end up in this list.
        /// </remarks>
        IPlayerSlideBank IPlayerContent.GetSlideBank(IPlayerService service)
        {
            // A single slide has no slide bank.
            return null;
        }

        public IPlayerScoring GetScoring(IPlayerService service)
        {
            return Project.GetScoring(service);
        }

        public IList<IPlayerQuiz> GetQuizzes(IPlayerService service)
        {
            return Project.GetQuizzes(service);
        }

        public IList<IPlayerTimer> GetTimers(IPlayerService service)
        {
            return Project.GetTimers(service);
        }

        bwFrame IPlayerContent.GetFrameObject(IPlayerService service, bwContent content)
        {
            return Project.GetFrameObject(service, content);
        }

        bwLanguageFrame IPlayerContent.GetLanguageFrameObject(IPlayerService service, bwContent content, bwFrame frame, ILanguage language)
        {
            return Project.GetLanguageFrameObject(service, content, frame, language);
        }

        /// <summary>
        /// The slide stands in as its own single scene.
        /// </summary>
        public virtual IList<IPlayerScene> GetScenes(IPlayerService service)
        {
            return new Slide<TModel>[] { this };
        }

        public IList<bwWindow> GetWindows(IPlayerService service)
        {
            return Project.GetWindows(service);
        }

        public IList<ILanguage> GetLanguages(IPlayerService service)
        {
            return Project.GetLanguages(service);
        }

        public IList<bwVariable> GetVariables(IPlayerService service)
        {
            return Project.GetVariables(service);
        }

        public IList<bwPlayerVariable> GetPlayerVariables(IPlayerService service)
        {
            return Project.GetPlayerVariables(service);
        }

        IPlayerScene IPlayerContent.GetStartScene => this;

        void IPlayerContent.BeginWrite()
        {
            // Pairs with EndWrite: undo registration stays off while player content is written.
            UndoManager?.DisableUndoRegistration();
        }

        void IPlayerContent.EndWrite(bool cancelled)
        {
            UndoManager.EnableUndoRegistration();
        }

        bool IPlayerContent.UsesSlide(Guid slideGuid)
        {
            // Only this slide's own guid counts as used.
            return slideGuid == Guid;
        }

        public IList<bwActionLink> GetActionLinks(IPlayerService playerService)
        {
            return Project.GetActionLinks(playerService);
        }

        public IList<bwGlobalAudio> GetGlobalAudio(IPlayerService playerService)
        {
            return Project.GetGlobalAudio(playerService);
        }

        public IList<bwBackgroundPlaylist> GetBackgroundAudio(IPlayerService playerService)
        {
            return Project.GetBackgroundAudio(playerService);
        }

        #endregion

        #region IPlayerScene Members

        string IPlayerScene.Id => Scene.UniqueKey;

        IList<IPlayerSlide> IPlayerScene.GetSlides(IPlayerService service)
        {
            return new List<IPlayerSlide> { this };
        }

        IList<IPlayerSlideDraw> IPlayerScene.GetSlideDraws(IPlayerService service)
        {
            // No draw slides are published.
            return new List<IPlayerSlideDraw>();
        }

        bwScene IPlayerScene.GetSceneObject(IPlayerService service)
        {
            // The scene object comes from the slide's real scene.
            return Scene.GetSceneObject(service);
        }

        IPlayerSlide IPlayerScene.GetStartSlide(IPlayerService service)
        {
            return this;
        }

        #endregion IPlayerScene Members

        #region IImageContextProvider Members

        public override IImageContext GetImageContext()
        {
            // The slide serves as its own image context.
            return this;
        }

        #endregion IImageContextProvider Members

        #region Resize

        public override void AddResizeableObjects(IResizeableService service)
        {
            // Layers contribute their resizable objects after the base.
            base.AddResizeableObjects(service);

            if (HasSubSlides)
            {
                foreach (ISubSlide subslide in SubSlides)
                {
                    subslide.AddResizeableObjects(service);
                }
            }
        }

        #endregion Resize

        #region IPlayerOutlineItem

        IList<IPlayerOutlineItem> IPlayerOutline.GetItems(IPlayerService service, bool topLevel, List<Guid> constrainTo)
        {
            // Returns this slide alone, whatever the arguments.
            return new Slide<TModel>[] { this };
        }

        /// <summary>
        /// In a slide bank the id is the slide's own; otherwise the scene's id, a dot, then the
        /// slide's id.
        /// </summary>
        string IPlayerOutlineItem.Id => this.Scene is IPlayerSlideBank ? ((IPlayerSlideBase)this).Id : ((IPlayerScene)Scene).Id + "." + ((IPlayerSlideBase)this).Id;

        bool IPlayerOutlineItem.Expand => false;

        string IPlayerOutlineItem.Text
        {
            get
            {
                string title = string.Empty;

                // The table of contents title wins when there is one; an empty title falls back to
                // Name.
                if (Project.TableOfContents != null)
                {
                    title = Project.TableOfContents.GetSlideTitle(this);
                }

                if (string.IsNullOrEmpty(title))
                {
                    title = Name;
                }

                return title;
            }
        }

        /// <summary>
        /// Plain slides have no outline children.
        /// </summary>
        protected virtual IPlayerOutline GetOutlineSubItems()
        {
            return null;
        }

        IPlayerOutline IPlayerOutlineItem.SubItems => GetOutlineSubItems();

        /// <summary>
        /// Only draw slides show as outline groups.
        /// </summary>
        bool IPlayerOutlineItem.IsGroup => this is IPlayerSlideDraw;

        #endregion IPlayerOutlineItem

        /// <summary>
        /// The slide links to nothing in the player.
        /// </summary>
        public PlayerLinkType PlayerLinkType => PlayerLinkType.DontLink;

        public string PlayerLayoutName
        {
            get
            {
                // Reading SlideNavigationData creates the model's navigation data when it is
                // missing.
                var data = this.SlideNavigationData;
                // When the slide's own settings differ from its layout type's, the layout name is
                // derived from the navigation data.
                if (!Project.PlayerData.LayoutsEqual(LayoutSlideType, data))
                {
                    return Project.PlayerData.GetLayoutNameFromNavData(LayoutSlideType, data);
                }

                // Otherwise the layout type's name is used, and the "Content" layout's name when
                // that is empty.
                string layoutName = Project.PlayerData.GetLayoutNameForSlideType(LayoutSlideType);

                if (string.IsNullOrEmpty(layoutName))
                {
                    return Project.PlayerData.GetLayoutNameForSlideType("Content");
                }
                return layoutName;
            }
        }

        /// <summary>
        /// Review mode uses the same layout unless a slide kind overrides it.
        /// </summary>
        public virtual string ReviewModePlayerLayoutName => PlayerLayoutName;

        /// <summary>
        /// Reading through the interface also creates navigation data on first access.
        /// </summary>
        ISlideNavigationData ISlideNavigationDataProvider.SlideNavigationData => SlideNavigationData;

        /// <summary>
        /// Since a slide can be the reviewable content source in the LMS we need to give a general review navigation date.
        /// </summary>
        /// <remarks>
        /// We need to give it unique context, because general navigation data doesn't allow for Next/Previous buttons, which
        /// are needed in review mode.
        /// </remarks>
        /// <value>
        /// The slide review mode navigation data.
        /// </value>
        ISlideNavigationData ISlideNavigationDataProvider.SlideReviewModeNavigationData => null;

        #region IPlayerTranscript Members

        /// <summary>
        /// Same id scheme as the outline item: slide id in a bank, scene id dot slide id elsewhere.
        /// </summary>
        string IPlayerTranscript.Id => (Scene is IPlayerSlideBank ? ((IPlayerSlideBase)this).Id : ((IPlayerScene)Scene).Id + "." + ((IPlayerSlideBase)this).Id);

        string IPlayerTranscript.Title => Title;

        string IPlayerTranscript.Transcript => this.Transcript;

        string IPlayerTranscript.FormattedTranscript => this.Transcript;

        /// <summary>
        /// Passes the Html5 playercolor that is used when the notes are displayed to the Html5 player.
        /// </summary>
        /// <value>
        /// The color of the player.
        /// </value>
        Color? IPlayerTranscript.Html5TranscriptColor => null;

        /// <summary>
        /// Banked when the scene is a slide bank.
        /// </summary>
        bool IPlayerTranscript.SlideBank => Scene is IPlayerSlideBank;

        string IPlayerTranscript.NotesSwfFilePath => NotesSwfFilePath;

        string IPlayerTranscript.NotesPngFilePath => NotesPngFilePath;

        /// <summary>
        /// Plain slides have no notes files.
        /// </summary>
        protected virtual string NotesSwfFilePath => string.Empty;

        protected virtual string NotesPngFilePath => string.Empty;

        #endregion

        #region IPlayerSearch Members

        /// <summary>
        /// Gets a value indicating whether this <see cref="IPlayerSearch"/> is marked as a bank question.
        /// </summary>
        /// <value>
        /// <c>true</c> if banked; otherwise, <c>false</c>.
        /// </value>
        bool IPlayerSearch.SlideBank => (Scene is IPlayerSlideBank);

        /// <summary>
        /// Same id scheme as the transcript.
        /// </summary>
        string IPlayerSearch.Id => (Scene is IPlayerSlideBank ? ((IPlayerSlideBase)this).Id : ((IPlayerScene)Scene).Id + "." + ((IPlayerSlideBase)this).Id);

        string IPlayerSearch.Title => Title;

        /// <summary>
        /// The layers' search strings come first, then the slide's own from its ISupportsSearching
        /// implementation, all joined with spaces and then cleaned.
        /// </summary>
        public string SearchString => PlayerSearchStringCleaner.Clean(string.Join(" ", SubSlides.OfType<ISupportsSearching>().Select(searching => searching.SearchString).Append(((ISupportsSearching)this).SearchString)));

        #endregion

        public void SplitToNewSlide()
        {
            // Split as one undo step named by the split-timing resource.
            using (IUndoGroup group = UndoManager.BeginUndoGrouping(Properties.Resources.SplitTimingToNewSlide))
            {
                group.Add(this);
                // The clone goes right after this slide.
                ISlide newSlide = (ISlide)Clone();
                Slides.Add(newSlide);
                newSlide.Index = this.Index + 1;
                // The timeline's current time is the split point: this slide's removal starts
                // there, and the clone's covers the time from 0 up to it.
                int offset = ProjectFile.TimelineService.CurrentTime;

                RemoveSelection(offset, newSlide.TotalDuration);
                ((ISlide)newSlide).RemoveSelection(0, offset);
            }
        }

        public virtual void CopyTo(IList<ISlide> list)
        {
            // A plain slide copies just itself; slide kinds can add more.
            list.Add(this);
        }

        /// <summary>
        /// Included in the outline only when the outline control is on.
        /// </summary>
        bool IPlayerSlide.IncludeInOutline => HasPlayerOutLine();

        bwSlide IPlayerSlide.GetSlideObject(IPlayerService service, bwISlideContainer slideContainer)
        {
            return GetSlideObject(service, slideContainer);
        }

        /// <summary>
        /// The player id is the unique key.
        /// </summary>
        string IPlayerSlideBase.Id => UniqueKey;

        IList<IPlayerShape> IPlayerSlideBase.GetShapes(IPlayerService service)
        {
            return GetShapes(service);
        }

        #region Thumbnail

        internal override IThumbnail ThumbnailProvider
        {
            // Created on first read, giving the model a new thumbnail model if it has none.
            get => thumbnailProvider ?? (thumbnailProvider =
                new ModelThumbnailProvider(this, Model.Thumbnail ??= new SlideThumbnailModel()));
            set
            {
                // A different provider replaces and disposes the old one; a model-backed provider
                // also becomes the model's thumbnail, while other providers leave the model's
                // thumbnail as it was.
                if (thumbnailProvider != value)
                {
                    thumbnailProvider?.Dispose();
                    thumbnailProvider = value;

                    if (value is ModelThumbnailProvider provider)
                    {
                        Model.Thumbnail = provider.Model as SlideThumbnailModel;
                    }
                }
            }
        }

        public override void ClearAllThumbnailProviders()
        {
            base.ClearAllThumbnailProviders();
            // Layers clear theirs after the base.
            SubSlides.ForEach(ss => ss.ClearAllThumbnailProviders());
        }

        #endregion Thumbnail

        #region IAssetConsumer

        /// <summary>
        /// Get asset guids being used by the slides
        /// </summary>		
        public override List<Guid> GetAssetGuids()
        {
            var assetGuids = base.GetAssetGuids();

            // The slide's own asset is added only when set; duplicate guids from layers are kept.
            if (AssetGuid != Guid.Empty)
            {
                assetGuids.Add(AssetGuid);
            }

            foreach (ISubSlide subSlide in SubSlides)
            {
                assetGuids.AddRange(subSlide.GetAssetGuids());
            }

            return assetGuids;
        }

        public override void UpdateAsset(Guid oldAssetGuid, IAsset newAsset)
        {
            base.UpdateAsset(oldAssetGuid, newAsset);

            // The slide's own asset is swapped only when it used the old guid; layers update
            // theirs afterwards.
            if (AssetGuid == oldAssetGuid)
            {
                Asset = newAsset;
            }

            foreach (ISubSlide subSlide in SubSlides)
            {
                subSlide.UpdateAsset(oldAssetGuid, newAsset);
            }
        }

        #endregion

        #region IVariableConsumer

        public override List<Guid> GetVariableGuids()
        {
            var variableGuids = base.GetVariableGuids();

            // The base's guids followed by every layer's, duplicates kept.
            foreach (ISubSlide subslide in SubSlides)
            {
                variableGuids.AddRange(subslide.GetVariableGuids());
            }

            return variableGuids;
        }

        public override void UpdateVariable(IVariable oldVariable, IVariable newVariable)
        {
            base.UpdateVariable(oldVariable, newVariable);

            // Each layer receives the same replacement after the base.
            foreach (ISubSlide subslide in SubSlides)
            {
                subslide.UpdateVariable(oldVariable, newVariable);
            }
        }

        public override void RenameVariable(IVariable variable, string oldName, string newName)
        {
            base.RenameVariable(variable, oldName, newName);

            // Each layer renames the variable after the base.
            foreach (ISubSlide subslide in SubSlides)
            {
                subslide.RenameVariable(variable, oldName, newName);
            }
        }

        #endregion

        #region ILayoutConsumer

        public override List<Guid> GetLayoutGuids(IProject project)
        {
            // Layout guids used by the layers are appended to the base's.
            var layoutGuids = base.GetLayoutGuids(project);

            foreach (ISubSlide subslide in SubSlides)
            {
                layoutGuids.AddRange(subslide.GetLayoutGuids(project));
            }

            return layoutGuids;
        }

        public virtual bool HasPlayerBottomButtons()
        {
            // True when any bottom bar control is on for this slide.
            return Slide<TModel>.BottomBarButtons.Any(this.GetPlayerControlCheckedState);
        }

        public bool HasPlayerGlossary()
        {
            return this.GetPlayerControlCheckedState("glossary");
        }

        public bool HasPlayerOutLine()
        {
            return this.GetPlayerControlCheckedState("outline");
        }
        public bool HasPlayerResources()
        {
            return this.GetPlayerControlCheckedState("resources");
        }

        public bool HasPlayerTranscript()
        {
            return this.GetPlayerControlCheckedState("transcript");
        }

        public virtual bool HasPlayerTitleLinks()
        {
            // Title links are needed when an enabled glossary, outline, resources or transcript
            // tab is aligned left or right.
            if (HasPlayerGlossary() && Project.PlayerData.IsLeftOrRightAligned(Project.PlayerData.GetGlossaryAlignment()))
            {
                return true;
            }
            if (HasPlayerOutLine() && Project.PlayerData.IsLeftOrRightAligned(Project.PlayerData.GetOutlineAlignment()))
            {
                return true;
            }
            if (HasPlayerResources() && Project.PlayerData.IsLeftOrRightAligned(Project.PlayerData.GetResourcesAlignment()))
            {
                return true;
            }
            if (HasPlayerTranscript() && Project.PlayerData.IsLeftOrRightAligned(Project.PlayerData.GetTranscriptAlignment()))
            {
                return true;
            }

            // Any checked custom link in the project's player data also counts, whatever this
            // slide's own settings are.
            foreach (var link in Project.PlayerData.Links.Items)
            {
                if (link.Checked)
                {
                    return true;
                }
            }
            return false;
        }

        public virtual bool HasPlayerSideBar()
        {
            // The mirror of HasPlayerTitleLinks: an enabled tab that is not aligned left or right
            // puts it in the side bar.
            if (HasPlayerGlossary() && !Project.PlayerData.IsLeftOrRightAligned(Project.PlayerData.GetGlossaryAlignment()))
            {
                return true;
            }
            if (HasPlayerOutLine() && !Project.PlayerData.IsLeftOrRightAligned(Project.PlayerData.GetOutlineAlignment()))
            {
                return true;
            }
            if (HasPlayerResources() && !Project.PlayerData.IsLeftOrRightAligned(Project.PlayerData.GetResourcesAlignment()))
            {
                return true;
            }
            if (HasPlayerTranscript() && !Project.PlayerData.IsLeftOrRightAligned(Project.PlayerData.GetTranscriptAlignment()))
            {
                return true;
            }
            // A shown logo with an image also needs the side bar.
            if (this.Project.PlayerData.GetShowLogo() && Project.PlayerData.Logo.HasImage)
            {
                return true;
            }

            return false;
        }

        #endregion

        #region SlideNavigationData

        /// <summary>
        /// Checks the model, not the cached wrapper.
        /// </summary>
        public bool HasSlideNavigationData => Model.SlideNavigationData != null;

        /// <summary>
        /// The first read creates model navigation data filled with layout defaults, so even reads
        /// such as PlayerLayoutName and some control checks create it.
        /// </summary>
        [Obsolete("SlideNavigationData has a data-creation side effect and is deprecated for future use. Use the ambient properties such as HasNextButton instead.")]
        public ISlideNavigationData SlideNavigationData => slidenavigationdata ?? (slidenavigationdata = CreateSlideNavigationDataInstance());

        /// <summary>
        /// Should be called after the layout has changed.
        /// </summary>
        protected void SlideLayoutTypeChanged()
        {
            // Dropping both the wrapper and the model data makes the button properties fall back
            // to the new layout's configuration.
            slidenavigationdata = null;
            Model.SlideNavigationData = null;
        }

        /// <summary>
        /// Resets all player control states to defaults for this slide.
        /// </summary>
        public void ResetSlideNavigationData()
        {
            // Reapplies the layout's defaults to the slide's data, creating it if needed, and
            // marks it as using the default features.
            this.ApplyCurrentLayout(this.SlideNavigationData);
            this.SlideNavigationData.DefaultFeatures = true;
        }

        /// <summary>
        /// Wrapper around Model.SlideNavigationData, built by CreateSlideNavigationDataInstance.
        /// </summary>
        private SlideNavigationData slidenavigationdata;

        private SlideNavigationData CreateSlideNavigationDataInstance()
        {
            // Defaults are applied only when the model had no navigation data; stored data is
            // wrapped as it is.
            bool create = this.Model.SlideNavigationData == null;

            if (create)
            {
                this.Model.SlideNavigationData = new SlideNavigationDataModel();
            }

            var result = new SlideNavigationData(this.Model.SlideNavigationData);

            if (create)
            {
                // Undo registration is off because creation can happen inside a property getter.
                using (this.UndoManager.DisableUndoRegistration())
                {
                    //set the default settings.
                    ApplyCurrentLayout(result);
                    result.DefaultFeatures = true;
                }
            }

            return result;
        }

        public bool GetPlayerControlCheckedState(string controlname)
        {
            bool hasprevious = true, hasnext = true, hassubmit = false, hasfinish = false, hassubmitall = false, haslightboxclosebutton = false;

            // Without player data every control reads as off.
            if (Project.PlayerData == null) return false;

            Project.PlayerData.GetButtonStateFromSlideType(ref hasnext, ref hasprevious, ref hassubmit, ref hasfinish, ref hassubmitall, ref haslightboxclosebutton, this.LayoutSlideType);

            // Navigation buttons use the effective button properties with their layout fallback;
            // finish, submit all and the lightbox close button read navigation data, creating it
            // if needed.
            if (string.CompareOrdinal(controlname, "previous") == 0) return HasPreviousButton;
            if (string.CompareOrdinal(controlname, "next") == 0) return HasNextButton;

            if (string.CompareOrdinal(controlname, "submit") == 0) return HasSubmitButton;
            if (string.CompareOrdinal(controlname, "finish") == 0) return SlideNavigationData.FinishButton;
            if (string.CompareOrdinal(controlname, "submitall") == 0) return SlideNavigationData.SubmitAllButton;
            if (string.CompareOrdinal(controlname, "close_btn") == 0) return SlideNavigationData.LightBoxCloseButton;

            // Null is passed for the data when the model has none, so player data decides with the
            // fallback given.
            var data = this.Model.SlideNavigationData == null ? null : SlideNavigationData;

            if (string.CompareOrdinal(controlname, "outline") == 0)
            {
                // Outline and transcript fall back to on while the slide uses default features,
                // and short-circuiting then leaves SlideNavigationData unread.
                return Project.PlayerData.GetControlState(controlname, data, HasDefaultFeatures || SlideNavigationData.MenuTab);
            }
            if (string.CompareOrdinal(controlname, "resources") == 0)
            {
                // Resources and glossary fall back to on only when the slide has its own features
                // and the tab is on.
                return Project.PlayerData.GetControlState(controlname, data, !HasDefaultFeatures && SlideNavigationData.ResourcesTab);
            }
            if (string.CompareOrdinal(controlname, "glossary") == 0)
            {
                return Project.PlayerData.GetControlState(controlname, data, !HasDefaultFeatures && SlideNavigationData.GlossaryTab);
            }
            if (string.CompareOrdinal(controlname, "transcript") == 0)
            {
                return Project.PlayerData.GetControlState(controlname, data, HasDefaultFeatures || SlideNavigationData.NotesTab);
            }

            if (string.CompareOrdinal(controlname, "seekbar") == 0)
            {
                // The seek bar follows the same rule as resources.
                return Project.PlayerData.GetControlState("seekbar", data, !HasDefaultFeatures && SlideNavigationData.SeekBar);
            }
            if (string.CompareOrdinal(controlname, "replay") == 0)
            {
                // Replay and play/pause always pass the slide's navigation data, creating it when
                // missing.
                return Project.PlayerData.GetControlState("replay", SlideNavigationData, SlideNavigationData.ReplayButton);
            }
            if (string.CompareOrdinal(controlname, "pauseplay") == 0)
            {
                return Project.PlayerData.GetControlState("pauseplay", SlideNavigationData, SlideNavigationData.PlayPauseButton);
            }
            if (string.CompareOrdinal(controlname, "volume") == 0)
            {
                // Volume and settings fall back to on; full screen and playback speed to off.
                return Project.PlayerData.GetControlState(controlname, null, true);
            }

            if (string.CompareOrdinal(controlname, "settings") == 0)
            {
                return Project.PlayerData.GetControlState(controlname, null, true);
            }

            if (string.CompareOrdinal(controlname, "fullScreenToggle") == 0)
            {
                return Project.PlayerData.GetControlState(controlname, null, false);
            }

            if (string.CompareOrdinal(controlname, "playbackSpeedControl") == 0)
            {
                return Project.PlayerData.GetControlState(controlname, null, false);
            }

            if (string.CompareOrdinal(controlname, "features") == 0)
            {
                // "features" reports whether the slide uses the default features.
                return HasDefaultFeatures;
            }

            // Names not listed here read as off.
            return false;
        }

        /// <summary>
        /// Resets all player control states to defaults for this slide.
        /// </summary>
        public void ResetPlayerLayout(bool includeNavigationControls = true)
        {
            // With includeNavigationControls false only the tabs and player controls are reset,
            // and the buttons keep their values.
            this.ApplyCurrentLayout(this.SlideNavigationData, includeNavigationControls);
        }

        private void ApplyCurrentLayout(ISlideNavigationData slideNavigationData, bool includeNavigationControls = true)
        {
            // Starting values before the layout type's button states are filled in.
            bool hasprevious = true, hasnext = true, hassubmit = false, hasfinish = false, hassubmitall = false, haslightboxclosebutton = false;

            // Without player data nothing is changed.
            if (Project.PlayerData == null) return;

            Project.PlayerData.GetButtonStateFromSlideType(ref hasprevious, ref hasnext, ref hassubmit, ref hasfinish, ref hassubmitall, ref haslightboxclosebutton, this.LayoutSlideType);

            if (includeNavigationControls)
            {
                // Gestures are set to match their buttons.
                slideNavigationData.PreviousButton = hasprevious;
                slideNavigationData.PreviousGesture = hasprevious;
                slideNavigationData.NextButton = hasnext;
                slideNavigationData.NextGesture = hasnext;
                slideNavigationData.SubmitButton = hassubmit;
                slideNavigationData.FinishButton = hasfinish;
                slideNavigationData.SubmitAllButton = hassubmitall;
            }
            // The tabs and controls take the player's state as it is with no slide data, using the
            // given fallbacks.
            slideNavigationData.MenuTab = Project.PlayerData.GetControlState("outline", null, true);
            slideNavigationData.ResourcesTab = Project.PlayerData.GetControlState("resources", null, true);
            slideNavigationData.GlossaryTab = Project.PlayerData.GetControlState("glossary", null, false);
            slideNavigationData.NotesTab = Project.PlayerData.GetControlState("transcript", null, false);
            slideNavigationData.SeekBar = Project.PlayerData.GetControlState("seekbar", null, false);
            slideNavigationData.ReplayButton = Project.PlayerData.GetControlState("replay", null, false);
            slideNavigationData.PlayPauseButton = Project.PlayerData.GetControlState("pauseplay", null, false);
            slideNavigationData.Logo = Project.PlayerData.GetControlState("logo", null, true);
            // The lightbox close button is always reset, even when the navigation controls are
            // kept.
            slideNavigationData.LightBoxCloseButton = haslightboxclosebutton;
        }

        #endregion

        #region IVariableConsumer

        public override IList<VariableReferenceItem> GetVariablesUsed()
        {
            // The base's references, then every layer's.
            var items = new List<VariableReferenceItem>(base.GetVariablesUsed());

            if (HasSubSlides)
            {
                foreach (ISubSlide subslide in SubSlides)
                {
                    items.AddRange(subslide.GetVariablesUsed());
                }
            }

            return items;
        }
        #endregion

        #region ITriggerBranching

        bool ITriggerBranching.HasBranching(TriggerBranchingType triggerBranchingType)
        {
            if (HasSubSlides)
            {
                // Any layer with branching answers true before the slide's own triggers are
                // checked.
                foreach (ISubSlide subslide in SubSlides)
                {
                    if (((ITriggerBranching)subslide).HasBranching(triggerBranchingType)) return true;
                }
            }

            return this.Triggers.HasBranching(triggerBranchingType);
        }

        #endregion
        protected override void OnDeserializationComplete(IProject project)
        {
            base.OnDeserializationComplete(project);

            // Without a project, the trigger upgrade is skipped.
            if (project == null)
            {
                return;
            }

            // Triggers are upgraded after loading, with the previous trigger factory available for
            // older trigger sets.
            var process = new TriggerCollectionUpgrader(project, this, new TriggerUpgrader(), new StorylineOneTriggerCollectionUpgrader(this.CreatePreviousTriggerInstance));
            process.Upgrade();
        }

        #region Properties

        /// <summary>
        /// Is this a master slide?  Is this a layout?
        /// </summary>
        public bool IsMasterSlide => this is IMasterSlide or ILayout;

        #endregion

        #region IFindReplaceTextProvider

        IFindReplaceTextOperation IFindReplaceTextProvider.Begin()
        {
            // Find and replace on a slide starts its own operation object.
            return new SlideFindReplaceTextOperation(this);
        }

        int IFindReplaceTextProvider.ReplaceAll(string pattern, string replacement, RichTextBoxFinds options)
        {
            // An empty note has nothing to replace.
            if (string.IsNullOrEmpty(Note))
                return 0;

            // Matching runs on the note's plain text; each replacement is applied in an undo group
            // with a history snapshot of this slide, and assigning Note raises NotesChanged and
            // marks the slide dirty.
            return FindReplaceTextHelper.Replace(Note, TextEditor.GetPlainText(Note), pattern, replacement, options, document =>
            {
                using (var group = UndoManager.BeginUndoGrouping(Properties.Resources.Replace))
                {
                    group.Add(new SimpleHistoryData(this));
                    Note = document.State;
                }
            });
        }

        #endregion IFindReplaceTextProvider

        /// <summary>
        /// The slide is its own asset reference data source.
        /// </summary>
        ISlideBase IAssetReferenceDataSource.Slide => this;

        protected override IModelElementPersistenceParticipant CreatePersistenceParticipant()
        {
            // Each slide gets a participant that controls how its model is written.
            return new SlideModelPersistenceParticipant<TModel>(this);
        }

        /// <summary>
        /// Lets every model element and attribute persist, leaves out navigation data when the
        /// project rules do not support it, and refreshes the default feedback master guid just
        /// before writing.
        /// </summary>
        protected class SlideModelPersistenceParticipant<TSlideModel> : IModelElementPersistenceParticipant
            where TSlideModel : TModel, new()
        {
            /// <summary>
            /// The slide whose model is being written.
            /// </summary>
            private Slide<TSlideModel> Slide { get; }

            public virtual bool CanPersist(ModelElement model)
            {
                return true;
            }

            public virtual bool CanPersistAttribute(ModelElement model, ModelAttribute attribute)
            {
                return true;
            }

            public virtual bool CanPersistChildModel(ModelElement model, ModelElement childModel, IModelWriterParticipant writerParticipant)
            {
                // Children other than navigation data always persist.
                return !(childModel is SlideNavigationDataModel) || Slide<TSlideModel>.SupportsSlideNavigationDataSerialization;
            }

            public void Prepare(ModelElement model, IModelWriter writer)
            {
                // Does nothing without a writer.
                if (writer == null) return;

                if (model is SlideModel slideModel)
                {
                    // The model receives the guid chosen by GetDefaultMasterGuidToSerialize, so a
                    // slide with layers saves its first layer's master.
                    slideModel.DefaultFeedbackMasterGuid = this.Slide.GetDefaultMasterGuidToSerialize();
                }
            }

            /// <summary>
            /// Adds nothing beyond the model's own content.
            /// </summary>
            public void AddContent(ModelElement model, XElement element, IModelWriter writer)
            {
            }

            /// <summary>
            /// Adds no manifest features.
            /// </summary>
            public virtual void AddManifestFeatureNames(IModelWriterParticipant writerParticipant)
            {
            }

            public SlideModelPersistenceParticipant(Slide<TSlideModel> slide)
            {
                Slide = slide;
            }
        }

        /// <summary>
        /// In-memory flag, not on the model.
        /// </summary>
        public bool IsFavorite { get; set; }

        bool ISlidePage.IsPinned { get; set; }

        string ISlidePage.DisplayName => DisplayName;

        bool ISlidePage.CanEditName => true;

        event EventHandler ISlidePage.Removed
        {
            add
            {
                // The handler is attached to the slide and to the scene it is in at that moment,
                // so removal of either raises it.
                Removed += value;

                if (Scene != null)
                {
                    Scene.Removed += value;
                }
            }
            remove
            {
                // Detaches from the slide and from the scene it is in when this runs.
                Removed -= value;

                if (Scene != null)
                {
                    Scene.Removed -= value;
                }
            }
        }

        #region ITimeManager

        /// <summary>
        /// The slide controls its own time managers.
        /// </summary>
        public override ITimeManagerController TimeManagerController => this;

        #region Navigation

        /// <summary>
        /// The slide is its own navigation configuration.
        /// </summary>
        INavigationConfiguration ISlide.NavigationConfiguration => this;

        #endregion Navigation

        #region INotifyTimeManagerVisibilityChanged Members

        public event TimeManagerVisibilityChanged TimeManagerVisibilityChanged;

        private void NotifyTimeManagerVisibilityChanged(BackgroundTimeManagerVisibilityState visibility)
        {
            // Raised by the BackgroundTimeManagerVisibility setter.
            OnTimeManagerVisibilityChanged(visibility);
        }

        protected virtual void OnTimeManagerVisibilityChanged(BackgroundTimeManagerVisibilityState visibility)
        {
            // Handlers receive the slide and the new visibility.
            TimeManagerVisibilityChanged?.Invoke(this, visibility);
        }

        #endregion

        #region INotifySelectedTimeManager

        public event TimeManagerChangeHandler SelectedTimeManagerChanged;

        private void NotifySelectedTimeManagerChanged(ITimeManager timeManager, TimeManagerChangeReason reason)
        {
            // Raised by SetSelectedTimeManagers after the selection is stored.
            OnSelectedTimeManagerChanged(timeManager, reason);
        }

        protected virtual void OnSelectedTimeManagerChanged(ITimeManager timeManager, TimeManagerChangeReason reason)
        {
            // Handlers receive the slide, the newly selected manager and the reason.
            SelectedTimeManagerChanged?.Invoke(this, timeManager, reason);
        }
        #endregion

        #region INotifyTimeManagerNameChanged


        /// <summary>
        /// Notification for any subscribers that the <see cref="ITimeManager"/> name has changed.
        /// </summary>
        public event TimeManagerHandler TimeManagerNameChanged;

        /// <summary>
        /// Notifies for the <see cref="ITimeManager"/> consumers/subscribers that the name has changed.
        /// </summary>
        /// <param name="timeManager">The manager.</param>
        public void NotifyTimeManagerNameChanged(ITimeManager timeManager)
        {
            // Called with this slide from OnNameChanged.
            OnTimeManagerNameChanged(timeManager);
        }

        /// <summary>
        /// Notifies for the <see cref="ITimeManager"/> consumers/subscribers that the name has changed.
        /// </summary>
        /// <param name="timeManager">The manager.</param>
        protected virtual void OnTimeManagerNameChanged(ITimeManager timeManager)
        {
            this.TimeManagerNameChanged?.Invoke(this, timeManager);
        }
        #endregion

        #region INotifyTimeManagerAdded
        public event TimeManagerHandler TimeManagerAdded;

        /// <summary>
        /// Notifies for the <see cref="ITimeManager"/> consumers/subscribers that it has been added.
        /// </summary>
        /// <param name="timeManager">The manager added.</param>
        /// <remarks><paramref name="timeManager"/> is raised even if the consumer/subscriber cannot
        /// properly react to this event in the current state.
        /// This is not TEST-CONSISTENT with event names for the sake of legacy interfaces and consumers.</remarks>
        public void NotifyTimeManagerAdded(ITimeManager timeManager)
        {
            OnTimeManagerAdded(timeManager);
        }

        /// <summary>
        /// Notifies for the <see cref="ITimeManager"/> consumers/subscribers that it has been added.
        /// </summary>
        /// <param name="timeManager">The manager added.</param>
        /// <remarks>This is not TEST-CONSISTENT with event names for the sake of legacy interfaces and consumers.</remarks>
        protected virtual void OnTimeManagerAdded(ITimeManager timeManager)
        {
            // Not raised while CanRaiseEvents is false.
            if (this.CanRaiseEvents)
            {
                TimeManagerAdded?.Invoke(this, timeManager);
            }
        }

        #endregion

        #region INotifyTimeManagerRemoved
        public event TimeManagerHandler TimeManagerRemoved;

        /// <summary>
        /// Notifies for the <see cref="ITimeManager"/> consumers/subscribers that it has been removed.
        /// </summary>
        /// <param name="timeManager">The manager removed.</param>
        /// <remarks><paramref name="timeManager"/> is raised even if the consumer/subscriber cannot
        /// properly react to this event in the current state.
        /// This is not TEST-CONSISTENT with event names for the sake of legacy interfaces and consumers.</remarks>
        public void NotifyTimeManagerRemoved(ITimeManager timeManager)
        {
            OnTimeManagerRemoved(timeManager);
        }

        /// <summary>
        /// Notifies for the <see cref="ITimeManager"/> consumers/subscribers that it has been removed.
        /// </summary>
        /// <param name="timeManager">The manager removed.</param>
        /// <remarks>This is not TEST-CONSISTENT with event names for the sake of legacy interfaces and consumers.</remarks>
        protected virtual void OnTimeManagerRemoved(ITimeManager timeManager)
        {
            // Not raised while CanRaiseEvents is false.
            if (this.CanRaiseEvents)
            {
                TimeManagerRemoved?.Invoke(this, timeManager);
            }
        }

        #endregion

        protected override void OnNameChanged(EventArgs e)
        {
            base.OnNameChanged(e);
            // A rename of the slide is also reported as a time manager name change for the slide
            // itself.
            NotifyTimeManagerNameChanged(this);
        }

        #region Manager Lists (Primary, Subslides)
        /// <summary>
        /// Returns a list of <see cref="ITimeManager" />.
        /// </summary>
        public List<ITimeManager> GetTimeManagers()
        {
            var list = new List<ITimeManager>();

            // Layers come first in collection order; the slide itself is always last.
            foreach (ITimeManager subslide in this.SubSlides)
            {
                list.Add(subslide);
            }
            list.Add(this);

            return list;
        }
        #endregion

        #region Manager Finders

        /// <summary>
        /// Returns the <see cref="ITimeManager" /> with the specified <see cref="Guid"/>.
        /// </summary>
        /// <param name="g">The <see cref="Guid"/>.</param>
        public ITimeManager GetTimeManager(Guid g)
        {
            // A linear search over a freshly built list on each call; null when nothing has that
            // guid.
            foreach (ITimeManager tm in GetTimeManagers())
            {
                if (tm.Guid == g)
                {
                    return tm;
                }
            }
            return null;
        }

        #endregion

        #region Selected TimeManager

        /// <summary>
        /// Gets or sets the selected <see cref="ITimeManager" />.
        /// </summary>
        /// <remarks>
        /// Result is undefined if set to <b>null</b>
        /// </remarks>
        public ITimeManager SelectedTimeManager
        {
            get
            {
                // Guid.Empty means the slide itself is selected.
                if (selectedSubSlideGuid == Guid.Empty)
                {
                    return this;
                }
                else
                {

                    // A stored guid that matches no layer, such as the slide's own guid or a
                    // deleted layer's, falls back to the slide.
                    ISubSlide manager = this.SubSlides.Find(item => item.Guid == selectedSubSlideGuid);
                    if (manager == null)
                    {
                        return this;
                    }
                    else
                    {
                        return manager as ITimeManager;
                    }
                }
            }
        }

        /// <summary>
        /// Null until first read or set; not serialized.
        /// </summary>
        [NonSerialized]
        private List<Guid> selectedTimeManagerGuids;

        public IEnumerable<ITimeManager> SelectedTimeManagers
        {
            get
            {
                // The default selection is just the slide.
                if (selectedTimeManagerGuids == null)
                {
                    selectedTimeManagerGuids = new List<Guid> { Guid };
                }

                // Managers are returned in the stored selection order; guids no longer present
                // drop out.
                return GetTimeManagers().Where(timeManager => selectedTimeManagerGuids.Contains(timeManager.Guid))
                            .OrderBy(manager => selectedTimeManagerGuids.IndexOf(manager.Guid));
            }
            // Null is stored as an empty selection.
            private set => selectedTimeManagerGuids = new List<Guid>((value ?? Array.Empty<ITimeManager>()).Select(timeManager => timeManager.Guid));
        }

        /// <summary>
        /// Selected layer guid; Guid.Empty selects the slide.
        /// </summary>
        [NonSerialized]
        [SerializationTestIgnore]
        private Guid selectedSubSlideGuid;

        public void SetSelectedTimeManager(ITimeManager value, TimeManagerChangeReason reason)
        {
            // A single manager becomes a one-item selection.
            SetSelectedTimeManagers(new[] { value }, reason);
        }

        public void SetSelectedTimeManagers(IEnumerable<ITimeManager> timeManagers, TimeManagerChangeReason reason)
        {
            // Materialized once so the sequence is not enumerated twice.
            ITimeManager[] tms = timeManagers as ITimeManager[] ?? timeManagers.ToArray();

            // An empty selection leaves everything as it was.
            if (!tms.Any()) return;

            var firstNewlySelectedTimeManagerGuid = tms.First().Guid;
            // Focus moves only when the first selected manager changes: the old one loses focus,
            // the guid is stored, and the new one gains it. Selecting the slide stores its own
            // guid, which SelectedTimeManager resolves back to the slide.
            if (selectedSubSlideGuid != firstNewlySelectedTimeManagerGuid)
            {
                SelectedTimeManager.Focused = false;
                selectedSubSlideGuid = firstNewlySelectedTimeManagerGuid;
                SelectedTimeManager.Focused = true;
            }

            // The full selection is stored and the event carries the first manager.
            SelectedTimeManagers = tms;
            NotifySelectedTimeManagerChanged(tms.First(), reason);
        }

        #endregion

        #region Slider Visibility

        public BackgroundTimeManagerVisibilityState BackgroundTimeManagerVisibility
        {
            get => (BackgroundTimeManagerVisibilityState)Model.BackgroundTimeManagerVisibility;
            set
            {
                // No equality check: assigning the same value still raises
                // TimeManagerVisibilityChanged.
                Model.BackgroundTimeManagerVisibility = value;
                NotifyTimeManagerVisibilityChanged(value);
            }
        }

        #endregion

        #region Managers Operations
        public ITimeManager NewTimeManager()
        {
            // The undo group snapshots the layer collection before the new layer is made.
            using (IUndoGroup g = UndoManager.BeginUndoGrouping(Properties.Resources.NewSlideLayer))
            {
                g.Add(SubSlides);

                using (new BatchOperation("Adding Slide Layer", Project, true))
                {
                    // The layer is built against this slide's layer collection with an empty layer
                    // model and then selected.
                    SubSlide subslide = new SubSlide(SubSlides, new SlideLayerModel());

                    SetSelectedTimeManager(subslide, TimeManagerChangeReason.Added);

                    return subslide;
                }
            }
        }

        /// <summary>
        /// Slide kinds can forbid duplication; plain slides allow it.
        /// </summary>
        protected virtual bool CanDuplicateTimeManager(ITimeManager timeManager) => true;

        public void DuplicateTimeManagers(IEnumerable<ITimeManager> timeManagers)
        {
            // All duplicates form one undo step; each also opens its own inner group.
            using (UndoManager.BeginUndoGrouping(Properties.Resources.DuplicateSlideLayer))
            {
                timeManagers.ForEach(manager => DuplicateTimeManager(manager));
            }
        }

        public ITimeManager DuplicateTimeManager(ITimeManager timeManager)
        {
            // A refused duplicate returns null without opening an undo group.
            if (!CanDuplicateTimeManager(timeManager))
            {
                return null;
            }

            using (IUndoGroup g = UndoManager.BeginUndoGrouping(Properties.Resources.DuplicateSlideLayer))
            {
                g.Add(SubSlides);

                using (new BatchOperation("Duplicating Slide Layer", Project, true))
                {
                    // The duplicate must be appended at the end, since the last layer is taken as
                    // the new one.
                    timeManager.Duplicate();
                    ISubSlide newSubSlide = SubSlides[SubSlides.Count-1];
                    // Gives the copy a unique name and ID and selects it.
                    SetUniqueSlideLayerName(newSubSlide, timeManager);
                    return newSubSlide as ITimeManager;
                }
            }
        }

        private void SetUniqueSlideLayerName(ISubSlide newSubSlide, ITimeManager copiedSubSlide)
        {
            SubSlideIdGenerator subSlideIdGenerator = new SubSlideIdGenerator();

            // Set unique name

            var originalName = copiedSubSlide.Name.Trim();
            // A name that is already unique is kept as it is.
            var name = originalName;

            if (!subSlideIdGenerator.IsUniqueLayerName(this, newSubSlide as ITimeManager, name))
            {
                // Only modify the original name if it isnt already a copy
                if (!name.EndsWith(Properties.Resources.SpaceDashSpaceCopy, StringComparison.OrdinalIgnoreCase))
                {
                    // Check for things like "test (3)" and remove numbering before " - Copy "
                    if (name.EndsWith(")", StringComparison.OrdinalIgnoreCase))
                    {
                        // Strips a trailing number before adding the copy suffix. Example: "Layer
                        // (3)" walks back over the digits to "(" and cuts the space before it,
                        // leaving "Layer"; that lacks the suffix, so the fallback restores "Layer
                        // (3)", which then gets the suffix. A name that is the suffix followed by
                        // " (2)" keeps the stripped form.
                        var n = name.Length - 2;

                        while (n > 0 && Zaldaren.Windows.Forms.Common.IsNumeric(name[n].ToString()))
                        {
                            n--;
                        }

                        if (n > 0 && name[n] == '(')
                        {
                            name = name.Substring(0, n - 1);
                        }

                        // Fallback if not
                        if (!name.EndsWith(Properties.Resources.SpaceDashSpaceCopy, StringComparison.OrdinalIgnoreCase))
                        {
                            name = copiedSubSlide.Name.Trim();
                        }
                    }

                    // Append " - Copy"
                    if (!name.EndsWith(Properties.Resources.SpaceDashSpaceCopy, StringComparison.OrdinalIgnoreCase))
                    {
                        name = name.Trim() + Properties.Resources.SpaceDashSpaceCopy;
                    }
                }


                // Number it
                var name_copycopy = name;
                // Numbering starts at 2 and rises until the name is unique. Example: if the
                // suffixed name is taken, " (2)" and then " (3)" are tried.
                var m = 2;
                while (!subSlideIdGenerator.IsUniqueLayerName(this, newSubSlide as ITimeManager, name_copycopy))
                {
                    name_copycopy = string.Format(name + " ({0})", m);
                    m++;
                }
                name = name_copycopy;
            }

            // Set unique ID
            ((ISlideBase)newSubSlide).Id = subSlideIdGenerator.GetDefaultIdForLayer(newSubSlide, SubSlides.AsReadOnly());

            // Setting selected timemanager also performs layout which requires ID to generate
            SetSelectedTimeManager(newSubSlide as ITimeManager, TimeManagerChangeReason.Duplicated);

            // Now that its the selected timemanager we can change the name.
            SelectedTimeManager.Name = name;
        }

        void ITimeManager.Duplicate()
        {
            // Duplicating the slide itself makes a new layer on this slide holding copies of its
            // base shapes.
            SubSlide newSubSlide = new SubSlide(SubSlides, new SlideLayerModel());

            //before I copy I need to filter the shapes. Cast them to IShape is list
            var clipboardShapesList = Shapes.Where(s => !(s is IInteraction)).ToList();

            // Interactions are left out, and the shapes go through the clipboard, flagged as a
            // duplicate operation; this replaces what the clipboard held.
            using (ShapeClipboardData csd = new ShapeClipboardData(Project, clipboardShapesList) { IsDuplicateTimeManagerOperation = true })
            {
                ClipboardEx.SetDataObject(csd.GetDataObject(), true);
            }

            // Ensure subslide is filled with the same amount of time
            newSubSlide.TotalDuration = TotalDuration;

            // The layer first gets the slide's total duration, so the pasted shapes' timing fits.
            newSubSlide.Shapes.Paste();
        }

        public void CopyTimeManager(ITimeManager timeManager)
        {
            // A layer is copied to the layer clipboard in its own undo group; the slide itself is
            // copied through its scene's slide collection.
            var subslide = timeManager as ISubSlide;

            if (subslide != null)
            {
                using (IUndoGroup g = UndoManager.BeginUndoGrouping(Properties.Resources.CopySelectedLayer))
                {
                    g.Add(SubSlides);
                    SubSlides.Copy(new[] { subslide });
                }
            }
            else
            {
                var slide = timeManager as ISlide;
                if (slide != null)
                {
                    Scene.Slides.Copy(new[] { slide });
                }
            }
        }

        public void CopySubSlides(IEnumerable<ITimeManager> timeManagers)
        {
            // Only layers are copied; with none the call does nothing.
            var subslides = timeManagers.OfType<ISubSlide>().ToArray();
            if (!subslides.Any()) return;

            using (IUndoGroup g = UndoManager.BeginUndoGrouping(Properties.Resources.CopySelectedLayer))
            {
                g.Add(SubSlides);
                SubSlides.Copy(subslides);
            }
        }

        public void DuplicateSubSlides(IEnumerable<ITimeManager> timeManagers)
        {
            // Only layers are duplicated; with none the call does nothing.
            var subslides = timeManagers.OfType<ISubSlide>().ToArray();
            if (!subslides.Any()) return;

            using (IUndoGroup g = UndoManager.BeginUndoGrouping(Properties.Resources.CopySelectedLayer))
            {
                g.Add(SubSlides);
                SubSlides.Duplicate(subslides);
            }
        }

        public event EventHandler<TypedEventArgs<IEnumerable<ITimeManager>>> TimeManagerPasted;
        private void OnTimeManagerPasted(IEnumerable<ITimeManager> pasted)
        {
            // Handlers receive the layers that PasteTimeManager found to be new.
            TimeManagerPasted?.Invoke(this, new TypedEventArgs<IEnumerable<ITimeManager>>(pasted));
        }

        public bool CanPasteTimeManager
        {
            get
            {
                // Pasting needs a data object holding layers or slides, and is refused on lightbox
                // and reveal layer types.
                IDataObject dataObject = ClipboardEx.GetDataObject();
                if (dataObject == null)
                {
                    return false;
                }

                if (!(dataObject.GetDataPresent(SubSlideClipboardData.DataFormat.Name) || dataObject.GetDataPresent(SlideClipboardData.DataFormat.Name)))
                {
                    return false;
                }

                var type = SlideLayerHelper.GetType(this);
                if (type == SlideLayerType.LightboxSlide ||
                    type == SlideLayerType.Reveal)
                {
                    return false;
                }

                return true;
            }
        }

        public void PasteTimeManager()
        {
            IDataObject data = ClipboardEx.GetDataObject();
            if (data != null)
            {
                // Slide data takes precedence and is pasted into the scene's slides.
                if (data.GetDataPresent(SlideClipboardData.DataFormat.Name))
                {
                    // Slide must be the same type
                    Scene.Slides.Paste(data);
                }
                else
                {
                    using (UndoManager.BeginUndoGrouping(Properties.Resources.Paste))
                    {
                        // Guids present before the paste identify which layers are new afterwards.
                        var existingSlideGuids = new HashSet<Guid>(SubSlides.Select(subSlide => subSlide.Guid));
                        SubSlides.Paste();
                        var pastedSubSlides = SubSlides.Where(subSlide => !existingSlideGuids.Contains(subSlide.Guid)).ToArray();

                        // Only set the name of subslides that were pasted, as they may be existing subslides during a replace operation
                        pastedSubSlides.ForEach(subSlide => SetUniqueSlideLayerName(subSlide, subSlide as ITimeManager));

                        OnTimeManagerPasted(pastedSubSlides.OfType<ITimeManager>());
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// The slide is its own thumbnail factory.
        /// </summary>
        IThumbnailFactory ITimeManager.GetThumbnail()
        {
            return this;
        }

        #region INotifyTimeManagerDeleting

        private static readonly object EventTimeManagerDeleting = new();

        public event TimeManagerCancelEventHandler TimeManagerDeleting
        {
            add => Events.AddHandler(EventTimeManagerDeleting, value);
            remove => Events.RemoveHandler(EventTimeManagerDeleting, value);
        }


        [EditorBrowsable(EditorBrowsableState.Advanced)]
        protected virtual bool OnTimeManagerDeleting(TimeManagerCancelEventArgs e)
        {
            ((TimeManagerCancelEventHandler)Events[EventTimeManagerDeleting])?.Invoke(this, e);

            return e.Cancel;
        }

        internal bool NotifyTimeManagerDeleting(params ITimeManager[] managers)
        {
            // The event args only record whether more than one manager is being deleted.
            return OnTimeManagerDeleting(new TimeManagerCancelEventArgs(managers.Length > 1));
        }

        #endregion

        #region Remove
        public void DeleteTimeManager(ITimeManager timeManager)
        {
            // The slide itself is never deleted.
            if (timeManager == this) return;

            using (IUndoGroup g = UndoManager.BeginUndoGrouping(Properties.Resources.DeleteSlideLayer))
            {
                g.Add(SubSlides);

                using (new BatchOperation(DeletingSlideManagerBatchName, Project, true))
                {
                    this.DeleteTimeManagers(new[] { timeManager });
                }
            }
        }

        public void DeleteTimeManagers(IEnumerable<ITimeManager> timeManagersToDelete)
        {
            // Only layers are deleted; with none the call does nothing.
            var subslidesToDelete = timeManagersToDelete.OfType<ISubSlide>().ToArray();
            if (!subslidesToDelete.Any()) return;

            using (IUndoGroup g = UndoManager.BeginUndoGrouping(Properties.Resources.DeleteSlideLayer))
            {
                g.Add(SubSlides);

                using (new BatchOperation(DeletingSlideManagerBatchName, Project, true))
                {

                    // The first layer's index is read before deleting, to choose the next
                    // selection.
                    int oldItem = subslidesToDelete.First().Index;
                    // A handler that cancels stops the delete before any layer is removed.
                    if (NotifyTimeManagerDeleting(subslidesToDelete.OfType<ITimeManager>().ToArray()))
                    {
                        return;
                    }

                    subslidesToDelete.ForEach(subSlide => subSlide.DeleteTimeManager());

                    // With no layers left the slide is selected; otherwise the layer now at the
                    // first deleted index, clamped to the last one. Example: with layers 0 to 4,
                    // deleting layer 4 selects layer 3, and deleting layer 1 selects the layer
                    // that moved into index 1.
                    if (SubSlides.Count == 0)
                    {
                        SetSelectedTimeManager(this, TimeManagerChangeReason.Removed);
                    }
                    else
                    {
                        SetSelectedTimeManager(SubSlides[Math.Min(oldItem, SubSlides.Count - 1)] as ITimeManager, TimeManagerChangeReason.Removed);
                    }
                }
            }
        }

        #endregion
        #endregion
    }
}
