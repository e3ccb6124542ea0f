using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Collections;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Triggers;
using Zaldaren.Enums;
using Zaldaren.Globalization;
using Zaldaren.Model;
using Zaldaren.Model.Player;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Timeline.Events;
using Zaldaren.Timeline.Interfaces.Model;
using Zaldaren.Timeline.Model;
using Zaldaren.Translation;
using Zaldaren.Utility;
using Zaldaren.Windows.Forms;
using EventArgs = System.EventArgs;

namespace Zaldaren.Design;

/// <summary>
/// A course slide of a scene: the root of its slide layers (SubSlides), with notes, navigation
/// flags and the time manager that is selected for editing.
/// </summary>
[Serializable]
public class Slide : SlideBase, ISlide, INavigationConfiguration, ITimeManagerController, Ai.IAiSlideInput, Player.IPlayerSlide, Player.IPlayerTranscript
{
    #region Member Variables

    private ISubSlides subSlides;

    private string note = string.Empty;

    private bool hasNextButton = true;

    private bool hasNextGesture = true;

    private bool hasPreviousButton = true;

    private bool hasPreviousGesture = true;

    private bool hasSubmitButton;

    private bool hiddenInToc;

    private bool isExpanded;

    private bool isFavorite;

    private string layoutSlideType;

    private ITimeManager? selectedTimeManager;

    private ITimeManager[]? selectedTimeManagers;

    private ITriggerBase? navigationTrigger;

    private IMasterSlide defaultFeedbackMaster;

    private BackgroundTimeManagerVisibilityState backgroundTimeManagerVisibility;

    private IResizeCalculator resizeCalculator = new ResizeCalculator();

    private bool selected;

    private Guid nextGuid;

    private ISlideNavigationData slideNavigationData;

    /// <summary>
    /// Hidden and locked are kept in the slide's state, which its element stores ("state").
    /// </summary>
    private const int STATE_HIDDEN = 0x8;

    private const int STATE_LOCKED = STATE_USER;

    /// <summary>
    /// The bottom bar counts as present when any one of these controls is on. See
    /// HasPlayerBottomButtons.
    /// </summary>
    private static readonly IEnumerable<string> BottomBarButtons = new[] { "next", "previous", "volume", "seekbar", "replay", "pauseplay", "submit", "finish", "submitall", "settings", "fullScreenToggle", "playbackSpeedControl" };

    #endregion

    #region Constructors

    protected Slide()
    {
        subSlides = new SubSlides(this);
    }

    public Slide(ISlideCollection slides) : base(slides)
    {
        subSlides = new SubSlides(this);
    }

    public Slide(Slide other, CopyOptions copyOptions) : base(other, copyOptions)
    {
        note = other.note;
        hasNextButton = other.hasNextButton;
        hasNextGesture = other.hasNextGesture;
        hasPreviousButton = other.hasPreviousButton;
        hasPreviousGesture = other.hasPreviousGesture;
        hasSubmitButton = other.hasSubmitButton;
        hiddenInToc = other.hiddenInToc;
        isExpanded = other.isExpanded;
        isFavorite = other.isFavorite;
        layoutSlideType = other.layoutSlideType;
        defaultFeedbackMaster = other.defaultFeedbackMaster;
        backgroundTimeManagerVisibility = other.backgroundTimeManagerVisibility;
        resizeCalculator = other.resizeCalculator;
        slideNavigationData = other.slideNavigationData == null ? null : Zaldaren.Design.Publish.Player.SlideNavigationData.CopyFrom(other.slideNavigationData);
        subSlides = new SubSlides((SubSlides)other.subSlides, copyOptions);
    }

    public Slide(XElement xelement, IXContext context) : base(xelement, context)
    {
        subSlides ??= new SubSlides(this);
    }

    protected Slide(SerializationInfo info, StreamingContext context) : base(info, context)
    {
        subSlides = new SubSlides(this);
    }

    #endregion

    #region Events

    public event EventHandler NotesChanged;

    public event TimeManagerCancelEventHandler TimeManagerDeleting;

    public event TimeManagerVisibilityChanged TimeManagerVisibilityChanged;

    public event TimeManagerChangeHandler SelectedTimeManagerChanged;

    public event TimeManagerHandler TimeManagerAdded;

    public event TimeManagerHandler TimeManagerRemoved;

    public event TimeManagerHandler TimeManagerNameChanged;

    public event EventHandler<TypedEventArgs<IEnumerable<ITimeManager>>> TimeManagerPasted;

    #endregion

    #region SlideBase

    public override ISlide RootSlide => this;

    public override IResizeCalculator ResizeCalculator => resizeCalculator;

    public override string LmsId => UniqueKey;

    public override IMasterSlide DefaultMaster => Project?.GetDefaultMasterSlide(MasterRole);

    public override string MasterRole => "Slide";

    /// <summary>
    /// The slide's place in the project: its scene's path with its own index added.
    /// </summary>
    public override IndexPath IndexPath =>
        (Owner is ISlideCollection slides && slides.Scene != null && Project != null
            ? new IndexPath(Project.Scenes.IndexOf(slides.Scene))
            : IndexPath.Empty).IndexPathByAddingIndex(Index);

    public override ITimeManagerController TimeManagerController => this as ITimeManagerController;

    public override bool Selected => selected;

    public override void Select(ulong reason) => selected = true;

    public override void Deselect(ulong reason) => selected = false;

    public override bool Hidden
    {
        get => GetState(STATE_HIDDEN);
        set
        {
            if (Hidden != value)
            {
                SetState(STATE_HIDDEN, value);
                MakeDirty(false);
            }
        }
    }

    public override bool Locked
    {
        get => GetState(STATE_LOCKED);
        set
        {
            if (Locked != value)
            {
                SetState(STATE_LOCKED, value);
                MakeDirty(false);
            }
        }
    }

    #endregion

    #region Properties

    ISlideBase IAssetReferenceDataSource.Slide => this;

    /// <summary>
    /// The scene whose slide collection holds this slide.
    /// </summary>
    public virtual IScene Scene => (Owner as ISlideCollection)?.Scene;

    /// <summary>
    /// Shapes are edited on the selected layer, or on the slide's base layer when none is.
    /// </summary>
    public IShapeManager ActiveShapeManager => SelectedTimeManager as IShapeManager ?? this;

    public Size ThumbnailSize => DefaultThumbnailSize;

    public ISubSlides SubSlides => subSlides;

    public bool HasSubSlides => subSlides != null && subSlides.Count > 0;

    public ITimeManager SelectedTimeManager => selectedTimeManager ?? this;

    public IEnumerable<ITimeManager> SelectedTimeManagers => selectedTimeManagers ?? new[] { SelectedTimeManager };

    public string Note
    {
        get => note;
        set
        {
            if (note == value)
            {
                return;
            }

            note = value ?? string.Empty;
            MakeDirty(false);
            NotesChanged?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>
    /// The navigation buttons and gestures are the slide's navigation data's (made when one is
    /// changed); without it they keep their defaults.
    /// </summary>
    public virtual bool HasNextButton
    {
        get => HasSlideNavigationData ? slideNavigationData.NextButton : hasNextButton;
        set
        {
            if (HasNextButton != value)
            {
                SlideNavigationData.NextButton = value;
            }
        }
    }

    public virtual bool HasNextGesture
    {
        get => HasSlideNavigationData ? slideNavigationData.NextGesture : hasNextGesture;
        set
        {
            if (HasNextGesture != value)
            {
                SlideNavigationData.NextGesture = value;
            }
        }
    }

    public virtual bool HasPreviousButton
    {
        get => HasSlideNavigationData ? slideNavigationData.PreviousButton : hasPreviousButton;
        set
        {
            if (HasPreviousButton != value)
            {
                SlideNavigationData.PreviousButton = value;
            }
        }
    }

    public virtual bool HasPreviousGesture
    {
        get => HasSlideNavigationData ? slideNavigationData.PreviousGesture : hasPreviousGesture;
        set
        {
            if (HasPreviousGesture != value)
            {
                SlideNavigationData.PreviousGesture = value;
            }
        }
    }

    public virtual bool HasSubmitButton
    {
        get => HasSlideNavigationData ? slideNavigationData.SubmitButton : hasSubmitButton;
        set
        {
            if (HasSubmitButton != value)
            {
                SlideNavigationData.SubmitButton = value;
            }
        }
    }

    public bool HiddenInToc
    {
        get => hiddenInToc;
        set => hiddenInToc = value;
    }

    public bool IsExpanded
    {
        get => isExpanded;
        set => isExpanded = value;
    }

    public bool IsFavorite
    {
        get => isFavorite;
        set => isFavorite = value;
    }

    public string LayoutSlideType
    {
        get => layoutSlideType;
        set => layoutSlideType = value;
    }

    public IMasterSlide DefaultFeedbackMaster
    {
        get => defaultFeedbackMaster ?? Project?.GetDefaultMasterSlide("Feedback");
        set => defaultFeedbackMaster = value;
    }

    public BackgroundTimeManagerVisibilityState BackgroundTimeManagerVisibility
    {
        get => backgroundTimeManagerVisibility;
        set
        {
            if (backgroundTimeManagerVisibility == value)
            {
                return;
            }

            backgroundTimeManagerVisibility = value;
            TimeManagerVisibilityChanged?.Invoke(this, value);
        }
    }

    /// <summary>
    /// Layout and master slides are BaseLayouts.
    /// </summary>
    public bool IsMasterOrLayoutSlide => this is IBaseLayout;

    public bool ThemeHasAccessibility => Zaldaren.Design.TextStyles.Model.WhichTextStyles.HasAccessibleTextStyles(TextStyles);

    public Zaldaren.Design.TextStyles.Model.TextStyleManager TextStyleManager => new(this);

    public virtual bool ShouldIncludeInAccessibilityChecks => true;

    public ITriggerBase NavigationTrigger => navigationTrigger ??= CreateNavigationTriggerInstance();

    public bool HasNavigationTrigger => navigationTrigger != null;

    /// <summary>
    /// The next slide in the same scene, or null for the last one.
    /// </summary>
    public ICollectionItem NextSlide =>
        Owner is IList<ISlide> slides && Index + 1 < slides.Count ? slides[Index + 1] : null;

    /// <summary>
    /// The slide's number in its scene, counted from one and prefixed with the scene's.
    /// </summary>
    public string SlideNumber =>
        Owner is ISlideCollection slides && slides.Scene != null && Project != null
            ? $"{Project.Scenes.IndexOf(slides.Scene) + 1}.{Index + 1}"
            : (Index + 1).ToString(System.Globalization.CultureInfo.InvariantCulture);

    #endregion

    #region Methods

    protected virtual ITriggerBase CreateNavigationTriggerInstance() => null;

    protected virtual ITriggerBase CreatePreviousTriggerInstance() => null;

    /// <summary>
    /// Null selects the slide's own base layer.
    /// </summary>
    public void SetSelectedTimeManager(ITimeManager? value, TimeManagerChangeReason reason)
    {
        if (ReferenceEquals(selectedTimeManager, value))
        {
            return;
        }

        selectedTimeManager = value;
        selectedTimeManagers = null;
        SelectedTimeManagerChanged?.Invoke(this, SelectedTimeManager, reason);
    }

    /// <summary>
    /// The first becomes the selected time manager; an empty selection is ignored.
    /// </summary>
    public void SetSelectedTimeManagers(IEnumerable<ITimeManager> timeManagers, TimeManagerChangeReason reason)
    {
        var managers = timeManagers.ToArray();
        if (managers.Length == 0)
        {
            return;
        }

        selectedTimeManager = managers[0];
        selectedTimeManagers = managers;
        SelectedTimeManagerChanged?.Invoke(this, managers[0], reason);
    }

    /// <summary>
    /// The slide's layers, then the slide itself (its base layer).
    /// </summary>
    public List<ITimeManager> GetTimeManagers() => subSlides.Cast<ITimeManager>().Append(this).ToList();

    /// <summary>
    /// The slide itself or one of its layers; null when none has that guid.
    /// </summary>
    public ITimeManager? GetTimeManager(Guid g)
    {
        if (Guid == g)
        {
            return this;
        }

        return subSlides?.Cast<ITimeManager>().FirstOrDefault(timeManager => timeManager.Guid == g);
    }

    public void NotifyTimeManagerAdded(ITimeManager timeManager)
    {
        MakeDirty(true);
        TimeManagerAdded?.Invoke(this, timeManager);
    }

    public void NotifyTimeManagerRemoved(ITimeManager timeManager)
    {
        if (ReferenceEquals(selectedTimeManager, timeManager))
        {
            SetSelectedTimeManager(null, default);
        }

        MakeDirty(true);
        TimeManagerRemoved?.Invoke(this, timeManager);
    }

    public void NotifyTimeManagerNameChanged(ITimeManager timeManager)
    {
        MakeDirty(false);
        TimeManagerNameChanged?.Invoke(this, timeManager);
    }

    public bool HasAtLeastOneNavigationButton() => HasNextButton || HasPreviousButton || HasSubmitButton;

    public string? GetNoteForLanguage(ILanguage language) => note;

    public string GetNameForLanguage(ILanguage language) => DisplayNameForLanguage(language);

    public string GetTitleForLanguage(ILanguage language) => DisplayNameForLanguage(language);

    #region IPlayerTranscript Members

    Player.PlayerLinkType Player.IPlayerTranscript.PlayerLinkType => Player.PlayerLinkType.Slide;

    string Player.IPlayerTranscript.Id => Scene is Player.IPlayerSlideBank ? ((Player.IPlayerSlideBase)this).Id : ((Player.IPlayerScene)Scene).Id + "." + ((Player.IPlayerSlideBase)this).Id;

    string Player.IPlayerTranscript.Transcript => note;

    string Player.IPlayerTranscript.FormattedTranscript => note;

    bool Player.IPlayerTranscript.SlideBank => Scene is Player.IPlayerSlideBank;

    string Player.IPlayerTranscript.NotesSwfFilePath => string.Empty;

    string Player.IPlayerTranscript.NotesPngFilePath => string.Empty;

    Color? Player.IPlayerTranscript.Html5TranscriptColor => null;

    bool Player.IPlayerTranscript.ShouldPublishNotesAsPng => false;

    string Player.IPlayerTranscript.TitleForLanguage(ILanguage language) => GetTitleForLanguage(language);

    string Player.IPlayerTranscript.TranscriptForLanguage(ILanguage language) => GetNoteForLanguage(language);

    string Player.IPlayerTranscript.FormattedTranscriptForLanguage(ILanguage language) => GetNoteForLanguage(language);

    #endregion

    public void CopySubSlides(IEnumerable<ITimeManager> timeManagers) =>
        subSlides.Copy(timeManagers.OfType<ISubSlide>().ToArray());

    public void DuplicateSubSlides(IEnumerable<ITimeManager> timeManagers) =>
        subSlides.Duplicate(timeManagers.OfType<ISubSlide>().ToArray());

    /// <summary>
    /// Adds an empty layer and selects it, in one undo step.
    /// </summary>
    public ITimeManager NewTimeManager()
    {
        using var undoGroup = UndoManager.BeginUndoGrouping(Properties.Resources.InsertANewLayer);
        undoGroup.Add(subSlides);
        var layer = (ITimeManager)subSlides.New();
        SetSelectedTimeManager(layer, TimeManagerChangeReason.Add);
        return layer;
    }

    /// <summary>
    /// A layer's duplicate is added after the layers and selected; the slide's own base layer is
    /// not duplicated here (null).
    /// </summary>
    public ITimeManager DuplicateTimeManager(ITimeManager timeManager) =>
        timeManager is ISubSlide ? DuplicateLayers(new[] { timeManager }).FirstOrDefault() : null;

    public void DuplicateTimeManagers(IEnumerable<ITimeManager> timeManagers) => DuplicateLayers(timeManagers);

    private ITimeManager[] DuplicateLayers(IEnumerable<ITimeManager> timeManagers)
    {
        using var undoGroup = UndoManager.BeginUndoGrouping(Properties.Resources.DuplicateSlideLayer);
        DuplicateSubSlides(timeManagers);
        return PasteLayers();
    }

    /// <summary>
    /// A layer goes to the layer clipboard; the slide itself to the slide clipboard.
    /// </summary>
    public void CopyTimeManager(ITimeManager timeManager)
    {
        if (timeManager is ISubSlide)
        {
            CopySubSlides(new[] { timeManager });
        }
        else if (timeManager is ISlide slide)
        {
            (Owner as ISlides)?.Copy(slide);
        }
    }

    /// <summary>
    /// Layers on the clipboard can be pasted.
    /// </summary>
    public bool CanPasteTimeManager => ClipboardEx.GetDataObject() is { } data && data.ContainsSubSlides();

    public void PasteTimeManager()
    {
        using var undoGroup = UndoManager.BeginUndoGrouping(Properties.Resources.PasteSlideLayer);
        var pasted = PasteLayers();
        TimeManagerPasted?.Invoke(this, new TypedEventArgs<IEnumerable<ITimeManager>>(pasted));
    }

    /// <summary>
    /// Appends the layers on the clipboard to this slide's layers and selects them; returns those
    /// that are new.
    /// </summary>
    private ITimeManager[] PasteLayers()
    {
        var data = ClipboardEx.GetDataObject();
        if (data is null)
        {
            return [];
        }

        var existing = new HashSet<Guid>(subSlides.Select(layer => layer.Guid));
        subSlides.Paste(data, subSlides.Count, Zaldaren.Model.PasteFormatting.UseDestinationTheme, SubSlideClipboardData.XmlDataFormat);
        var pasted = subSlides.Where(layer => !existing.Contains(layer.Guid)).Cast<ITimeManager>().ToArray();
        SetSelectedTimeManagers(pasted, TimeManagerChangeReason.Add);
        return pasted;
    }

    public void DeleteTimeManager(ITimeManager timeManager) => DeleteTimeManagers(new[] { timeManager });

    /// <summary>
    /// Deletes the layers among them in one undo step, unless a TimeManagerDeleting handler
    /// cancels; the slide itself is never deleted. The layer now at the first one's place (or the
    /// last, or the base layer) is selected.
    /// </summary>
    public void DeleteTimeManagers(IEnumerable<ITimeManager> timeManagersToDelete)
    {
        var layers = timeManagersToDelete.OfType<ISubSlide>().ToArray();
        if (layers.Length == 0)
        {
            return;
        }

        var e = new TimeManagerCancelEventArgs(layers.Length > 1);
        TimeManagerDeleting?.Invoke(this, e);
        if (e.Cancel)
        {
            return;
        }

        using var undoGroup = UndoManager.BeginUndoGrouping(Properties.Resources.DeleteSlideLayer);
        undoGroup.Add(subSlides);
        int first = layers[0].Index;
        foreach (var layer in layers)
        {
            layer.DeleteTimeManager();
        }

        SetSelectedTimeManager(subSlides.Count == 0 ? null : subSlides[Math.Min(first, subSlides.Count - 1)] as ITimeManager, TimeManagerChangeReason.Remove);
    }

    /// <summary>
    /// Appends the layers that the prepared data object holds (a duplicate of layers of this slide)
    /// to the slide's layers, without going through the clipboard.
    /// </summary>
    internal void PastePreparedSubSlideLayersForDuplicate(System.Windows.Forms.IDataObject dataObject) =>
        subSlides.Paste(dataObject, subSlides.Count, Zaldaren.Model.PasteFormatting.UseDestinationTheme, SubSlideClipboardData.XmlDataFormat);

    public IEnumerable<IShape> GetAllShapesAcrossStatesAndLayers() =>
        Shapes.Cast<IShape>().Concat(subSlides.Cast<ISlideBase>().SelectMany(layer => layer.Shapes.Cast<IShape>()));

    #endregion
    #region Navigation

    public INavigationConfiguration NavigationConfiguration => this;

    public Guid NextGuid => nextGuid;

    public string PartId => "slide" + Guid.ToString("N");

    public virtual bool IsQuestionBankSlide => false;

    /// <summary>
    /// The kind of slide the AI input names.
    /// </summary>
    public virtual Ai.AiSlideInputType AiSlideInputType => Ai.AiSlideInputType.Slide;

    /// <summary>
    /// The AI input of the slide: its shapes' inputs, then its own (the notes).
    /// </summary>
    public IEnumerable<Ai.IAiSubInputProvider> AiSubInputProviders => Shapes.Cast<Ai.IAiSubInputProvider>().Append(this);

    public IEnumerable<Ai.IAiSubInput> AiSubInputs => [new Ai.AiNotesSubInput(this)];

    public Guid AiSlideId => Guid;

    public Guid AiSceneId => Scene?.Guid ?? Guid.Empty;

    public virtual bool ShouldSerialize => true;

    public virtual bool HasQuestionShapes => false;

    /// <summary>
    /// The slide's own player settings, made on first use (as the slide panel and the player tabs
    /// edit them) from the player's current layout, still following the player's default features.
    /// </summary>
    public ISlideNavigationData SlideNavigationData => slideNavigationData ??= CreateSlideNavigationDataInstance();

    public bool HasSlideNavigationData => slideNavigationData != null;

    public bool HasDefaultFeatures => !HasSlideNavigationData || slideNavigationData.DefaultFeatures;

    /// <summary>
    /// The fixed navigation trigger counts by its guid. Any other trigger counts when it is
    /// bound to the next button, except the placeholder fake trigger.
    /// </summary>
    public bool HasNextButtonTrigger =>
        Triggers.Any(trigger => trigger.Guid == TriggerCollection.NavigationTriggerGuid ||
                                (trigger.Guid != TriggerCollection.fakeTriggerGuid &&
                                 trigger.Data.FrameActionGuid == TriggerCollection.nextbuttonTriggerGuid));

    public bool HasPrevButtonTrigger => Triggers.Any(trigger => trigger.Data.FrameActionGuid == TriggerCollection.PrevButtonTriggerGuid);

    /// <summary>
    /// The navigation buttons start at the slide's defaults; the tabs, seek bar, replay,
    /// play/pause and logo at the player's current settings.
    /// </summary>
    private ISlideNavigationData CreateSlideNavigationDataInstance()
    {
        var data = new Zaldaren.Design.Publish.Player.SlideNavigationData
        {
            PreviousButton = hasPreviousButton,
            PreviousGesture = hasPreviousGesture,
            NextButton = hasNextButton,
            NextGesture = hasNextGesture,
            SubmitButton = hasSubmitButton
        };
        var playerData = Project?.PlayerData;
        if (playerData != null)
        {
            data.MenuTab = playerData.GetControlState("outline", null, true);
            data.ResourcesTab = playerData.GetControlState("resources", null, true);
            data.GlossaryTab = playerData.GetControlState("glossary", null, false);
            data.NotesTab = playerData.GetControlState("transcript", null, false);
            data.SeekBar = playerData.GetControlState("seekbar", null, false);
            data.ReplayButton = playerData.GetControlState("replay", null, false);
            data.PlayPauseButton = playerData.GetControlState("pauseplay", null, false);
            data.Logo = playerData.GetControlState("logo", null, true);
        }

        data.DefaultFeatures = true;
        return data;
    }

    public void ResetSlideNavigationData()
    {
        slideNavigationData = null;
        MakeDirty(false);
    }

    /// <summary>
    /// Drops the slide's own player settings; with includeNavigationControls the buttons and
    /// gestures go back to their defaults too, without it the slide keeps them.
    /// </summary>
    public void ResetPlayerLayout(bool includeNavigationControls = true)
    {
        var kept = includeNavigationControls ? null : slideNavigationData;
        ResetSlideNavigationData();

        if (includeNavigationControls)
        {
            hasNextButton = hasNextGesture = hasPreviousButton = hasPreviousGesture = true;
            hasSubmitButton = false;
        }
        else if (kept != null)
        {
            var data = SlideNavigationData;
            data.PreviousButton = kept.PreviousButton;
            data.PreviousGesture = kept.PreviousGesture;
            data.NextButton = kept.NextButton;
            data.NextGesture = kept.NextGesture;
            data.SubmitButton = kept.SubmitButton;
        }
    }

    /// <summary>
    /// The navigation buttons are the slide's (HasNextButton ...); the other controls follow the
    /// slide's navigation data, and without it keep the player's default (on).
    /// </summary>
    public bool GetPlayerControlCheckedState(string controlname)
    {
        switch (controlname)
        {
            case "next":
                return HasNextButton;
            case "previous":
                return HasPreviousButton;
            case "submit":
                return HasSubmitButton;
            default:
                return !HasSlideNavigationData || slideNavigationData.GetControlState(controlname);
        }
    }

    public bool HasPlayerTranscript() => GetPlayerControlCheckedState("transcript");

    public bool HasPlayerGlossary() => GetPlayerControlCheckedState("glossary");

    public bool HasPlayerOutLine() => GetPlayerControlCheckedState("outline");

    public bool HasPlayerResources() => GetPlayerControlCheckedState("resources");

    public virtual bool HasPlayerBottomButtons() => BottomBarButtons.Any(GetPlayerControlCheckedState);

    public bool HasPlayerSideBar() => HasPlayerOutLine() || HasPlayerTranscript() || HasPlayerGlossary();

    public bool HasPlayerTitleLinks() => HasPlayerResources() || HasPlayerGlossary();

    public override bool HasTransparentPublishedBackground() => false;

    public INavigationTriggers CreateNavigationTriggersInstance() =>
        new NavigationTriggers(Triggers, CreateNavigationTriggerInstance, CreatePreviousTriggerInstance, CreateSubmitTriggerInstance);

    public virtual Guid GetSubmitActionGuid() => Guid.Empty;

    private ITriggerBase CreateSubmitTriggerInstance() =>
        TriggerBaseCreator.Create("SubmitInteraction", TriggerType.System, data =>
        {
            data.OnStringEvent = "OnClick";
            data.Action = Design.Triggers.Action.submitInteraction;
            data.FrameActionGuid = TriggerCollection.submitbuttonTriggerGuid;
            data.SubmitInteractionGuid = GetSubmitActionGuid();
        });

    /// <summary>
    /// At most one submit trigger is added; any submitInteraction trigger counts as present.
    /// </summary>
    public void AddSubmitTrigger()
    {
        if (Triggers.Any(trigger => trigger.Data.Action == Design.Triggers.Action.submitInteraction))
        {
            return;
        }

        ITriggerBase newTrigger = CreateSubmitTriggerInstance();
        Triggers.Add(newTrigger);
        Project?.NotifyTriggerAdded(newTrigger);
    }

    /// <summary>
    /// Iterates backwards so every trigger bound to the submit button is removed.
    /// </summary>
    public void RemoveSubmitTrigger()
    {
        for (int i = Triggers.Count - 1; i >= 0; i--)
        {
            ITriggerBase trigger = Triggers[i];
            if (trigger.Data.FrameActionGuid == TriggerCollection.submitbuttonTriggerGuid)
            {
                Triggers.Remove(trigger);
                Project?.NotifyTriggerRemoved(trigger);
            }
        }
    }

    #endregion

    #region Player and publish

    IList<Player.IPlayerOutlineItem> Player.IPlayerOutline.GetItems(Player.IPlayerService service, bool topLevel, List<Guid> constrainTo) =>
        this is Player.IPlayerOutlineItem item && (constrainTo == null || constrainTo.Contains(Guid))
            ? new[] { item }
            : new Player.IPlayerOutlineItem[0];

    public virtual List<Player.IPlayerSlideLayer> GetSlideLayersCore(Player.IPlayerService service) =>
        subSlides.OfType<Player.IPlayerSlideLayer>().ToList();

    /// <summary>What the publish shows for this slide while it writes it (a drawn question's "Question 1 of 3").</summary>
    public string PublishString { get; set; }

    public virtual bool TrackViews => true;

    bool Player.IPlayerSlide.IncludeInOutline => HasPlayerOutLine();

    /// <summary>
    /// While scrubbing only the layer under edit (none for the slide itself); otherwise the slide's
    /// layers, then its layout's.
    /// </summary>
    public virtual IList<Player.IPlayerSlideLayer> GetSlideLayers(Player.IPlayerService service)
    {
        if (service.Scrubbing)
            return Service.TimeManager is ISubSlide subslide ? new[] { subslide }.OfType<Player.IPlayerSlideLayer>().ToList() : null;

        var list = GetSlideLayersCore(service);
        list.AddRange(Layout.GetSlideLayersCore(service));
        return list;
    }

    /// <summary>
    /// The layout's triggers are published first, then the slide's own; with excludeShapeTriggers
    /// the slide's triggers that reference a shape are left out.
    /// </summary>
    public virtual void PublishTriggers(Player.IPlayerService service, Bridgewater.Player.Objects.bwSlide slide, bool excludeShapeTriggers)
    {
        if (slide.Events == null)
            slide.Events = new List<Bridgewater.Player.Events.bwEvent>();

        (Layout as ISlide)?.PublishTriggers(service, slide, excludeShapeTriggers);

        List<ITriggerBase> triggers = new List<ITriggerBase>(Triggers.ToArray());
        if (excludeShapeTriggers)
            triggers.RemoveAll(t => t.ReferencesShape);

        TriggerPublish.PublishTriggers(service, slide.Events, slide, triggers, slide);
    }

    public virtual Bridgewater.Player.Objects.bwSlide GetSlideObject(Player.IPlayerService service) => GetSlideObject(service, null);

    /// <summary>
    /// The player object for this slide: its id, title, timeline length, size and resume setting,
    /// then its background, its (and its layout's) triggers and its transition (not in a preview of
    /// the slide on the stage). Kinds of slide add their own.
    /// </summary>
    public virtual Bridgewater.Player.Objects.bwSlide GetSlideObject(Player.IPlayerService service, Bridgewater.Player.Objects.bwISlideContainer slideContainer)
    {
        var slide = CreateSlide(service);
        PublishSlideBackground(service, slide);
        PublishTriggers(service, slide, false);
        if (HasTransition && !service.StagePreview)
        {
            Zaldaren.Animations.AnimatorFactory.CreateAnimator(Transition.CreateTransition(CommonUtils.GetUniqueKey(), TransitionDuration, this))
                .Animate(new Zaldaren.Animations.AnimatableSlide(slide, Transition));
        }

        return slide;
    }

    /// <summary>The bare player object for this slide: its id, title, timeline length, size and resume setting.</summary>
    protected Bridgewater.Player.Objects.bwSlide CreateSlide(Player.IPlayerService service) =>
        new Bridgewater.Player.Objects.bwSlide(UniqueKey, Name, TotalDuration, Size.Width, Size.Height, ShouldResume());

    /// <summary>
    /// The slide that the next-slide setting names: a slide of this scene, the first slide of a
    /// scene, or (after slides were copied between scenes) a slide of another scene; null for none.
    /// </summary>
    public ISlide GetNextSlide()
    {
        if (NextGuid == Guid.Empty)
        {
            return null;
        }

        var slide = Scene.GetSlide(NextGuid);
        if (slide != null)
        {
            return slide;
        }

        var scene = Project.GetScene(NextGuid);
        if (scene != null)
        {
            return scene.Primary;
        }

        return Project.Scenes.Where(other => other != Scene).Select(other => other.GetSlide(NextGuid)).FirstOrDefault(other => other != null);
    }

    public virtual void WriteXDocument(IXWriter writer)
    {
        if (!ShouldSerialize)
            return;

        using (var w = writer.AddNewPart<Zaldaren.Document.Parts.SlidePart>(PartId))
            w.Add(CreateXElement(w));
    }

    /// <summary>
    /// The slide's own part of its element, in the stored slide's names: whether it is left out
    /// of the menu ("hideToc"), its layout type, how the base layer shows under its layers
    /// ("backVis"), its notes, the sizes it was resized between ("szCalc"), its own player
    /// settings ("navData", when it has them) and its layers ("sldLayerLst", when it has any).
    /// </summary>
    public override XElement CreateXElement(IXWriter writer)
    {
        var xelement = base.CreateXElement(writer);
        xelement.Add(new XAttribute("hideToc", hiddenInToc),
            layoutSlideType == null ? null : new XAttribute("layoutType", layoutSlideType),
            EnumValue.ToXAttribute("backVis", backgroundTimeManagerVisibility),
            new XElement("note", note),
            (resizeCalculator as ResizeCalculator)?.CreateXElement(writer),
            (slideNavigationData as IXElementCreator)?.CreateXElement(writer, null),
            HasSubSlides ? ((SubSlides)subSlides).CreateXElement(writer, "sldLayerLst") : null);
        return xelement;
    }

    public override void ReadXElement(XElement xelement, IXContext context)
    {
        base.ReadXElement(xelement, context);
        hiddenInToc = (bool?)xelement.Attribute("hideToc") ?? false;
        layoutSlideType = (string)xelement.Attribute("layoutType") ?? layoutSlideType;
        backgroundTimeManagerVisibility = xelement.Attribute("backVis", backgroundTimeManagerVisibility);
        note = (string)xelement.Element("note") ?? string.Empty;
        var resize = xelement.Element("szCalc");
        if (resize != null)
        {
            resizeCalculator = new ResizeCalculator(resize, context);
        }

        var navigation = xelement.Element(Zaldaren.Design.Publish.Player.SlideNavigationData.LocalName);
        slideNavigationData = navigation == null ? null : new Zaldaren.Design.Publish.Player.SlideNavigationData(navigation, context);
        var layers = xelement.Element("sldLayerLst");
        if (layers != null)
        {
            subSlides = new SubSlides(layers, context) { Slide = this };
        }
    }

    public virtual IList<string> GetAdditionalEmbedChars() => null;

    /// <summary>
    /// The outline items below the slide's own; a plain slide has none.
    /// </summary>
    protected virtual Player.IPlayerOutline GetOutlineSubItems() => null;

    /// <summary>
    /// A slide shows the layout's shapes behind its own unless it hides background graphics.
    /// </summary>
    public virtual bool LayoutHasVisibleShapes => Layout != null && (Layout.HasVisibleShapes || Layout.HasBackgroundShapes);

    #endregion

    #region Autofit, import and scenes

    /// <summary>
    /// Yields the text boxes that cannot be upgraded, not the ones that can.
    /// </summary>
    public IEnumerable<ITextBoxBase> CheckAutofitUpgradable() =>
        GetAllShapesAcrossStatesAndLayers().OfType<ITextBoxBase>().Where(textBox => !textBox.IsAutofitUpgradable);

    public void MakeUpgradable()
    {
        foreach (ITextBoxBase textBox in GetAllShapesAcrossStatesAndLayers().OfType<ITextBoxBase>())
        {
            textBox.MakeUpgradable();
        }
    }

    public void OnImportComplete(object sender)
    {
        foreach (IShape shape in Shapes)
        {
            (shape as Windows.Forms.IImportComplete)?.OnImportComplete(sender);
        }
    }

    public void NotifySceneRemoved(EventArgs e) => OnSceneRemoved(e);

    protected virtual void OnSceneRemoved(EventArgs e)
    {
    }

    #endregion

    #region IFindReplaceTextProvider

    FindReplace.IFindReplaceTextOperation FindReplace.IFindReplaceTextProvider.Begin() => new FindReplace.SlideFindReplaceTextOperation(this);

    /// <summary>
    /// Replaces in the slide's note; an empty note replaces nothing.
    /// </summary>
    int FindReplace.IFindReplaceTextProvider.ReplaceAll(string pattern, string replacement, System.Windows.Forms.RichTextBoxFinds options)
    {
        if (string.IsNullOrEmpty(Note))
            return 0;

        return FindReplaceTextHelper.Replace(Note, TextEditor.GetPlainText(Note), pattern, replacement, options, document => Note = document.State);
    }

    #endregion
}
