/*
 * Embeds a Chromium browser that runs a local HTML page to edit a 360-degree image, and keeps the
 * backing slide's marker model in step with that page. Ribbon, keyboard and context-menu actions
 * become messages sent through EditorApi (add, update, select, paste, duplicate, delete markers,
 * effects, layout). The page answers with events that the handlers fold back into the backing
 * slide: marker placed, updated, removed or selected, text selection changed, mouse input, and
 * media ready. Startup is ordered: create and initialize the browser, load the page, initialize
 * the editor, then load the image and marker JSON, while a placeholder panel hides the browser
 * until the page reports its media is ready. A lock object and several semaphores pair each
 * outgoing request with the page event that later completes it.
 */
using Autofac;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Commands.Ribbon;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.ThreeSixtyDegreeMedia.Model;
using Zaldaren.Design.ThreeSixtyDegreeMedia.Model.Text;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Model;
using Zaldaren.Windows.Forms.Metro;
using CefSharp;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Zaldaren.Collections;
using Zaldaren.Configuration;
using Zaldaren.ContentLibrary.Resources;
using Zaldaren.Diagnostics;
using Zaldaren.Drawing;
using Zaldaren.Enums;
using static Zaldaren.Globalization.Translation.Messages;
using static Zaldaren.Instances;
using Zaldaren.Timeline.Model;
using Zaldaren.Translation;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.EmbeddedBrowser;
using Zaldaren.Windows.Forms.Forms;
using Zaldaren.Windows.Forms.Ribbon;
using Zaldaren.Windows.Forms.Spelling;
using Zaldaren.Design.TextToSpeech;
using Zaldaren.Design.Triggers;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using TextRange = Zaldaren.Design.ThreeSixtyDegreeMedia.Model.Text.TextRange;
using PanelMedia = Zaldaren.Design.ThreeSixtyDegreeMedia.Model.MarkerMessageDataPanelMedia;
using PanelMediaType = Zaldaren.Design.ThreeSixtyDegreeMedia.Model.MarkerMessageDataPanelMediaType;

namespace Zaldaren.Design.ThreeSixtyDegreeMedia;

public sealed class ThreeSixtyDegreeMediaEditor : MetroScrollBarPanel, IZoomControl, IThreeSixtyDegreeMediaEditor, Zaldaren.Doubles.Windows.Forms.IControl, IDisposable
{
    /// <summary>
    /// Ribbon tab command names. IsRibbonTabSelected compares the current tab's command against
    /// these, and the two static tab selectors at the end of the class open them.
    /// </summary>
    private const string MarkerTabName = "RibbonTabThreeSixtyDegreeMediaMarkerOptions";
    private const string MarkerLabelTabName = "RibbonTabThreeSixtyDegreeMediaLabelOptions";
    /// <summary>
    /// Command names looked up and registered on the browser context menu each time the page
    /// reports a right click on the image.
    /// </summary>
    private const string ContextMenuInsertMarkerCommandName = "ContextMenuInsertMarker";
    private const string ContextMenuInsertHotspotCommandName = "ContextMenuInsertHotspot";
    /// <summary>
    /// Pixels of padding passed to the page in InitializeEditorAsync. ZoomPercent subtracts it
    /// twice, once per side, so a 1034 px wide client leaves 1000 px for the image.
    /// </summary>
    private const int BrowserPadding = 17;

    /// <summary>
    /// Backing field for Mode. Outside the constructor it changes only through the Mode setter,
    /// which raises ModeChanged.
    /// </summary>
    private ThreeSixtyDegreeMediaEditorMode mode;
    private ChromiumWebBrowser browser;
    private PictureBox loadingSpinner;
    private PictureBox blockUiImage;
    private Panel blockUiPanel;
    /// <summary>
    /// Id of the marker the page has confirmed as selected. It is assigned only in
    /// HandleMarkerSelected, after the page echoes a selection, and SelectedMarker looks the marker
    /// up by this id on every read.
    /// </summary>
    private string selectedMarkerId;
    /// <summary>
    /// Marker waiting to be placed by a paste or duplicate. HandleMarkerPlaced uses it to tell a
    /// paste from a fresh placement, checks the placed id against its first entry, then clears it.
    /// </summary>
    private IList<IThreeSixtyDegreeMediaMarker> pendingPasteMarkers;
    /// <summary>
    /// Selection request waiting for the page's marker-selected echo. HandleMarkerSelected checks
    /// the echoed id against it, forwards its reason, and clears it in a finally block.
    /// </summary>
    private MarkerSelectedEventArgs pendingMarkerSelection;
    /// <summary>
    /// First image of the shape's asset, shown stretched behind the loading spinner while the UI is
    /// blocked. It is disposed along with the control.
    /// </summary>
    private IImageContainer placeholderImageContainer;
    /// <summary>
    /// Set when media was shown with isForced. ResetEditorModeAsync then hides the media again and
    /// clears the flag.
    /// </summary>
    private bool forceShowMedia;
    /// <summary>
    /// True only while HandleSelectionChanged switches ribbon tabs itself. HandleSelectedTabChanged
    /// sees the flag and skips moving focus, so the programmatic switch does not trigger a second
    /// focus change.
    /// </summary>
    private bool changingTabSelection;
    /// <summary>
    /// Icon preference recorded by PrepareMarkerNumberingUpdate when an icon type is given.
    /// GetNextIconContent and HandleMarkerPlaced read it to style the next new marker.
    /// </summary>
    private bool lastIconNumbered;
    /// <summary>
    /// Icon content last chosen with MarkerIconType.Normal. It is kept while numbering is on, so
    /// the same icon comes back once numbering is turned off.
    /// </summary>
    private string lastIcon;
    /// <summary>
    /// Accent colour last applied to a selected marker. New markers use it, or the colour service
    /// default while it is still null.
    /// </summary>
    private ThemeColor? lastAccentColor;
    /// <summary>
    /// Panel state last set through SetMarkerPanelState. New markers copy it, and before any call
    /// they start with a panel.
    /// </summary>
    private bool? lastHasPanel;
    private readonly IThreeSixtyDegreeImageShape image;
    /// <summary>
    /// Context-menu handler handed to the browser at construction. ExtendContextMenu refills its
    /// custom commands.
    /// </summary>
    private readonly ThreeSixtyDegreeMediaEditorContextMenuHandler contextMenuHandler;
    private readonly IProjectProvider projectProvider;
    /// <summary>
    /// Guards reading and changing the backing slide's marker collection. Snapshots, paste JSON
    /// generation and marker placement all take it, so they never observe a half-added marker.
    /// </summary>
    /// <summary>The signed-in user, as the program's container holds it.</summary>
    private static IIdentification Identification => ContainerFactoryBase.Container.Resolve<IIdentification>();

    /// <summary>
    /// Where both locks are held, UpdateMarkerNumberedIconsAsync takes
    /// updateMarkerNumberedIconsLock first and this one second.
    /// </summary>
    private readonly object addMarkerBarrier = new object();
    /// <summary>
    /// Makes renumbering runs take turns, so two passes never interleave their NumberedIndex
    /// assignments.
    /// </summary>
    private readonly object updateMarkerNumberedIconsLock = new object();
    /// <summary>
    /// Makes the async void SelectionChanged handler process one page event at a time, so each run
    /// compares against the selection the previous run stored.
    /// </summary>
    private readonly SemaphoreSlim selectionChangedSemaphore = new SemaphoreSlim(1);
    /// <summary>
    /// Count of one. It is held while HandleMarkerSelected applies a selection and around copy, cut
    /// and duplicate. It is taken through SemaphoreLockWrapper, which throws if the semaphore is
    /// not free within one second, and CanCopyMarker reports false while it is held.
    /// </summary>
    private readonly SemaphoreSlim markerSelectionSemaphore = new SemaphoreSlim(1);
    /// <summary>
    /// Taken by DuplicateSelectedMarkerAsync and released only by HandleMarkerSelected, once a
    /// selection with the MarkerDuplicated reason arrives. CanDuplicateMarker stays false for that
    /// whole round trip.
    /// </summary>
    private readonly SemaphoreSlim markerDuplicationSemaphore = new SemaphoreSlim(1);
    /// <summary>
    /// Taken before a paste or duplicate message is sent and released in HandleMarkerPlaced after
    /// the pending marker is pasted. A second paste therefore waits until the first marker has been
    /// placed.
    /// </summary>
    private readonly SemaphoreSlim markerPasteSemaphore = new SemaphoreSlim(1);
    /// <summary>
    /// Built once from the project's theme colours at construction. It turns a marker's theme,
    /// accent and inversion settings into the HTML colours the page uses.
    /// </summary>
    private readonly ThreeSixtyDegreeMediaMarkerColorService colorService;
    private readonly IClipboardActions<IThreeSixtyDegreeMediaMarker> clipboardActions;
    /// <summary>
    /// Version of the image when the editor opened. CloseAsync compares it with the current
    /// VersionGuid to decide whether to offer saving.
    /// </summary>
    private readonly Guid initialVersionGuid;
    /// <summary>
    /// Started as the last constructor step and stopped in TrackEditorShutdown, which reports the
    /// whole seconds spent in the editor.
    /// </summary>
    private readonly Stopwatch editorStopwatch;
    private readonly EditorApi editorApi;
    /// <summary>
    /// Each key maps to every command bound to it, in the order they were registered. ProcessCmdKey
    /// runs the first of them that is enabled.
    /// </summary>
    private readonly IDictionary<BrowserKeyBinding, List<Commands.BaseCommand>> keyBindings;
    /// <summary>
    /// Created only after the page has loaded, and disposed with the control.
    /// </summary>
    private IDisposable displayLanguageChangedSubscription;
    private bool forceFitInWindow;
    /// <summary>
    /// Raw size mode. The ImageSize getter reports FitInWindow over this value while
    /// ForceFitInWindow is on.
    /// </summary>
    private ImageSize imageSize;
    /// <summary>
    /// Stored percentage. ZoomPercent returns it in Percentage mode, and in any mode while the
    /// image still has zero width or height.
    /// </summary>
    private float zoomPercent;

    public event EventHandler<ThreeSixtyDegreeMediaEditorMode> ModeChanged;

    public event EventHandler ZoomChanged;

    /// <summary>
    /// Raised once, after the editor has been initialized and the image loaded into the page.
    /// </summary>
    public event EventHandler OnPageLoaded;

    /// <summary>
    /// Raised from HandleMarkerSelected after the page confirms a selection, with a null marker
    /// when the selection was cleared.
    /// </summary>
    public event EventHandler<MarkerSelectedEventArgs> SelectedMarkerChanged;

    /// <summary>
    /// Raised for every mouse-down the page reports, whether or not it cleared the selection.
    /// </summary>
    public event EventHandler EditorClicked;

    public IThreeSixtyDegreeImageShape Image
        => image;

    /// <summary>
    /// False while the page forces fit-to-window. HandleMouseWheel checks this before zooming with
    /// Ctrl and the wheel.
    /// </summary>
    public bool CanZoom
        => !ForceFitInWindow;

    /// <summary>
    /// Set by the page through HandleForceFitInWindowChanged. A change alters the effective
    /// ImageSize, so the layout is refreshed and zoom listeners are notified.
    /// </summary>
    public bool ForceFitInWindow
    {
        get => forceFitInWindow;
        set
        {
            // Only a real change triggers a relayout and zoom notification; setting the same value
            // does nothing.
            if (forceFitInWindow != value)
            {
                forceFitInWindow = value;
                UpdateEditorLayout();
                NotifyZoomChanged();
            }
        }
    }

    /// <summary>
    /// Gets the name of the shape that we are asking for a zoom value.
    /// </summary>
    public string DisplayName
        => ((IShape) image).DisplayName;

    /// <summary>
    /// Setting a value does not clear ForceFitInWindow, so the getter can go on reporting
    /// FitInWindow after a different size was stored.
    /// </summary>
    public ImageSize ImageSize
    {
        get
        {
            if (ForceFitInWindow)
            {
                return ImageSize.FitInWindow;
            }
            
            return imageSize;
        }
        set
        {
            if (imageSize != value)
            {
                imageSize = value;
                UpdateEditorLayout();
                NotifyZoomChanged();
            }
        }
    }

    public int MinZoomPercent { get; }

    public int MidZoomPercent { get; }

    public int MaxZoomPercent { get; }

    /// <summary>
    /// The effective zoom is derived from the client area rather than stored, except in Percentage
    /// mode.
    /// </summary>
    public float ZoomPercent
    {
        get
        {
            // Skip trying to calculate zoom when we have a zero width object. It's never going to work and we are guaranteed
            // to get one zero width during construction.
            if ((int) image.Size.Width == 0 || (int) image.Size.Height == 0)
            {
                return zoomPercent;
            }

            const int padding = BrowserPadding * 2;

            // Worked example with a 1034x634 client and a 1000x500 image. FitInWindow takes
            // min(1000/1000, 600/500) = 1.0, giving 100. PageWidth uses width only, giving 100
            // even though the height would allow 120. The result is floored to a whole percent.
            return ImageSize switch
            {
                ImageSize.FitInWindow => (int) Math.Floor(Math.Min((ClientSize.Width - padding) / image.Size.Width, (ClientSize.Height - padding) / image.Size.Height) * 100f),
                ImageSize.PageWidth => (int) Math.Floor((ClientSize.Width - padding) / image.Size.Width * 100f),
                ImageSize.Percentage => zoomPercent,
                _ => throw new ArgumentOutOfRangeException(nameof(ImageSize), ImageSize.ToString())
            };
        }
        set
        {
            // Clamped to the stage's range first; with a range of 10 to 400, a request for 500
            // becomes 400.
            MathEx.Constrain(ref value, MinZoomPercent, MaxZoomPercent);

            // In FitInWindow mode even an equal number applies, because it switches the mode to
            // Percentage. Otherwise changes of 0.1 or less are ignored.
            if (ImageSize == ImageSize.FitInWindow || Math.Abs(zoomPercent - value) > 0.1f)
            {
                zoomPercent = value;
                // Writes the backing field rather than the ImageSize setter, so the layout is
                // refreshed and listeners notified once instead of twice.
                imageSize = ImageSize.Percentage;
                UpdateEditorLayout();
                NotifyZoomChanged();
            }
        }
    }

    public ThreeSixtyDegreeMediaEditorMode Mode
    {
        get => mode;
        // Private: mode changes come only from the editor's own flows and page events.
        private set
        {
            if (mode != value)
            {
                mode = value;
                ModeChanged?.Invoke(this, value);
            }
        }
    }

    public bool HasSelectedMarker => SelectedMarker != null;
    public ThreeSixtyDegreeMediaMarkerTheme MarkerTheme => image.MarkerTheme;
    /// <summary>
    /// Reads the selected marker's cached MarkerData, so it reflects the state last stored in the
    /// model. It is false when nothing is selected.
    /// </summary>
    public bool SelectedMarkerHasPanel => GetSelectedMarkerMessageData()?.Props?.HasPanel ?? default;
    public bool SelectedHotspotHasHint
    {
        get
        {
            var selectedMarkerMessageData = GetSelectedMarkerMessageData();
            // Only hotspot markers can show a hint; normal markers report false whatever their
            // data says.
            return selectedMarkerMessageData is { Props.Type: MarkerType.Hotspot }
                       ? selectedMarkerMessageData?.Props?.HasHotspotHint ?? false
                       : false;
        }
    }

    public bool SelectedMarkerHasTooltip => GetSelectedMarkerMessageData()?.Props.HasTooltip ?? default;

    public int MarkerBorderRadius => image.MarkerBorderRadius;
    public bool MarkerConnectorShown => image.MarkerConnectorShown;
    public bool IsSelectedMarkerHotspot => SelectedMarker?.MarkerType == MarkerType.Hotspot;
    public ThreeSixtyDegreeImagePulse ImagePulseMarkersType => image.PulseMarkers;
    public ThreeSixtyDegreeImagePulse ImagePulseHotspotsType => image.PulseHotspots;
    public bool IsRevealHotspotsEnabled => image.HotspotReveal;

    public TextRange Selection { get; private set; }

    /// <summary>
    /// Looked up fresh on every access. It is null when no marker is selected or when the id no
    /// longer matches a marker on the backing slide.
    /// </summary>
    public IThreeSixtyDegreeMediaMarker SelectedMarker
        => image.BackingSlide.FindThreeSixtyDegreeMediaMarker(selectedMarkerId);

    public IThreeSixtyDegreeMediaPanelButton SelectedButton
    {
        get
        {
            // A button counts as selected only while the page selection's media type is Button.
            if (Selection.MediaType != MediaSelectionType.Button)
            {
                return null;
            }

            return SelectedMarker?.Button;
        }
    }

    /// <summary>
    /// A plain cast. It gives null when nothing is selected and throws InvalidCastException if the
    /// selected marker does not implement the media interface.
    /// </summary>
    public IThreeSixtyDegreeMediaMarkerMedia SelectedMarkerMedia
        => (IThreeSixtyDegreeMediaMarkerMedia)SelectedMarker;

    public IEnumerable<IThreeSixtyDegreeMediaMarker> Markers
        => image.BackingSlide.FindThreeSixtyDegreeMediaMarkers();

    internal ThemeColor HotspotColor => image.HotspotColor;
    internal bool IsBrowserFocused => browser?.Focused ?? false;
    public override bool Focused => base.Focused || IsBrowserFocused;
    public IThreeSixtyDegreeMediaBackingSlide BackingSlide => image.BackingSlide;

    /// <summary>
    /// Copy is allowed only when the selection lock is free, a marker is selected, and no media is
    /// showing or focused in the page. In text-editing mode it is also required that the browser
    /// does not have focus.
    /// </summary>
    internal bool CanCopyMarker
    {
        get
        {
            if (!CanAcquireMarkerSelectionLock || !HasSelectedMarker)
            {
                return false;
            }

            if (CommandConditions.IsMediaShowing || (IsBrowserFocused && CommandConditions.IsMediaSelected))
            {
                return false;
            }

            if (CommandConditions.IsMode(ThreeSixtyDegreeMediaEditorMode.Default))
            {
                return true;
            }

            // In edit text mode, we can only disable any edit text commands if the webpage isn't primed to receive input (i.e., the user has not
            // clicked into a text field on the webpage)
            if (CommandConditions.IsMode(ThreeSixtyDegreeMediaEditorMode.EditingText) && !IsBrowserFocused)
            {
                return true;
            }

            return false;
        }
    }

    /// <summary>
    /// Also false while a duplicate is still waiting for the page to place and select the copy.
    /// </summary>
    internal bool CanDuplicateMarker => CanCopyMarker && CanAcquireMarkerDuplicationLock;

    public ThreeSixtyDegreeImageNavigationType NavigationType
    {
        get => image.NavigationType;
        // The page update is sent fire-and-forget on a worker. The model and command state change
        // at once, without waiting for the page.
        internal set
        {
            Task.Run(async () => { await editorApi.SendEditorMessageAsync(EditorMessages.UpdateEditorSettings, new EditorSettings(value)); })
                .Forget();
            image.NavigationType = value;
            Command.NotifyModeChanged();
        }
    }

    internal bool ShowProgressIndicator
    {
        get => image.ShowProgressIndicator;
        set => image.ShowProgressIndicator = value;
    }

    /// <summary>
    /// Records only image, video or audio selections; None and Button leave the previous value in
    /// place.
    /// </summary>
    internal MediaSelectionType LastMediaTypeSelected { get; private set; } = MediaSelectionType.Image;

    /// <summary>
    /// Reads the current count without reserving anything, so another caller can still take the
    /// lock right after a true result.
    /// </summary>
    private bool CanAcquireMarkerSelectionLock => markerSelectionSemaphore.CurrentCount > 0;
    private bool CanAcquireMarkerDuplicationLock => markerDuplicationSemaphore.CurrentCount > 0;

    /// <summary>
    /// Construction order matters. The clipboard, key bindings and slide subscriptions come first,
    /// then the browser and the blocking overlay, then EditorApi with all of its handlers, then
    /// browser initialization and page load. Page-dependent setup is deferred to the first
    /// PageLoaded signal.
    /// </summary>
    public ThreeSixtyDegreeMediaEditor(
        IThreeSixtyDegreeImageShape image,
        List<(BrowserKeyBinding, Commands.BaseCommand)> keyBindings,
        IZoomControl stage,
        Size parentControlSize,
        IProjectProvider projectProvider,
        IPasteHandler triggerPasteHandler,
        Func<ICopyHandler> findActiveCopyHandler)
    {

        DoubleBuffered = true;

        SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);

        // clipboard
        var clipboard = new ThreeSixtyDegreeMediaClipboard(this, triggerPasteHandler, findActiveCopyHandler);
        clipboardActions = clipboard;
        // Points the shared formatter context at this editor's clipboard. Dispose clears it again.
        FormatterContext.ClipboardBinding = clipboard;

        this.image = image;
        this.projectProvider = projectProvider;

        // Internal users get an F12 binding for the developer tools. It is added before grouping,
        // so it also reaches the browser's keyboard options.
        if (Identification.IsInternal)
        {
            keyBindings.Add((Keys.F12, Command.GetCommand<ShowDevToolsCommand>()));
        }

        // Bindings that share a key are merged; two commands bound to the same key become one
        // entry with both commands in registration order.
        this.keyBindings = keyBindings
                           .GroupBy(kvp => kvp.Item1)
                           .ToDictionary(kvp => kvp.Key, kvp => kvp.Select(a => a.Item2).ToList());

        // Captured before any editing, so CloseAsync can tell whether the image changed.
        initialVersionGuid = image.VersionGuid;

        LastMediaTypeSelected = MediaSelectionType.Image;

        // Gives Selection a non-null, collapsed, empty range before anything reads
        // Selection.MediaType.
        ClearSelection();

        // Find any existing ThreeSixtyDegreeMediaMarker we may have worked with before. This allows the panel to update
        // panel properties (e.g., background color) if member states change.
        this.projectProvider.CurrentEmbeddedSlide = image.BackingSlide;

        // Model-side selection changes, for example from the timeline, and marker updates are
        // forwarded to the page. Dispose removes both handlers.
        image.BackingSlide.SelectedMarkerChanged += HandleBackingSlideSelectedMarkerChangedAsync;
        image.BackingSlide.MarkerUpdated += HandleBackingSlideMarkerUpdatedAsync;

        // Created before the browser, because the browser constructor receives it.
        contextMenuHandler = new ThreeSixtyDegreeMediaEditorContextMenuHandler(this);

        // The keyboard options receive every bound key so the browser routes those keys to the
        // host instead of keeping them.
        browser = new ChromiumWebBrowser(new KeyboardHandlingOptions(true, this.keyBindings.Keys.ToArray()), contextMenuHandler, false, nameof(ThreeSixtyDegreeMediaEditor))
                  {
                      Dock = DockStyle.Fill
                  };
        Controls.Add(browser);

        // Builds the placeholder panel. BlockUi further down shows it and hides the browser until
        // the page reports MediaReady.
        SetupBlockUi();

        colorService = new ThreeSixtyDegreeMediaMarkerColorService(this.projectProvider.CurrentThemeColors);
        // EditorApi sends messages through the browser and raises page events; every handler is
        // attached before the browser is initialized and the page loaded.
        editorApi = new EditorApi(browser);
        editorApi.MarkerEvent += HandleMarkerEvent;
        editorApi.MouseWheel += HandleMouseWheel;
        editorApi.MouseDown += HandleMouseDown;
        editorApi.SelectionChanged += HandleSelectionChanged;
        editorApi.InitialCameraAngleSet += HandleInitialCameraAngleSet;
        editorApi.ImageMediaCropSet += HandleImageMediaCropSet;
        editorApi.ResetMode += HandleResetMode;
        editorApi.ForceFitInWindowChanged += HandleForceFitInWindowChanged;
        editorApi.ImageRightClicked += HandleImageRightClick;

        // Initializes the browser.
        browser.Initialize();

        // Set directly so no ModeChanged fires here; BlockUi then moves the mode to Blocked
        // through the property.
        mode = ThreeSixtyDegreeMediaEditorMode.Default;
        // MediaReady is what removes the overlay; it is the only caller of UnblockUi.
        editorApi.MediaReady += HandleMediaReady;
        BlockUi();

        // The host page can only be loaded once the browser reports it is initialized; it is
        // loaded from a local file path.
        browser.IsBrowserInitializedChanged += (_, _) =>
                                               {
                                                   if (browser.IsBrowserInitialized)
                                                   {
                                                       browser.Load(ChromiumHelper.GetFilePath("three-sixty-media-host.html"));
                                                   }
                                               };

        ((RibbonForm) MainFormBase.Current).Ribbon.SelectedTabChanged += HandleSelectedTabChanged;

        // Zoom limits are copied from the stage, so this editor uses the same range.
        MinZoomPercent = stage.MinZoomPercent;
        MidZoomPercent = stage.MidZoomPercent;
        MaxZoomPercent = stage.MaxZoomPercent;

        // Setting ZoomPercent stores 100 and switches to Percentage, then FitInWindow is chosen;
        // the stored 100 stays for later Percentage use and for zero-size reads.
        // UpdateEditorLayout returns early here because the page cannot run script yet.
        ZoomPercent = 100F;
        ImageSize = ImageSize.FitInWindow;

        // Runs once, on the first PageLoaded value of true: initialize the editor, load the image
        // and markers, lay out, announce the load, subscribe to language changes, then set up the
        // spell checker.
        browser.PageLoaded.FirstAsync(a => a).ToTask().ContinueWith(async _ =>
                                                                     {
                                                                         // Order matters: LoadImageAsync sends the image and
                                                                         // marker JSON to an editor that
                                                                         // InitializeEditorAsync has already set up with
                                                                         // padding and prompts.
                                                                         await InitializeEditorAsync();
                                                                         await LoadImageAsync();
                                                                         // UpdateEditorLayout marshals itself onto the UI
                                                                         // thread when needed, so calling it from this
                                                                         // continuation is allowed.
                                                                         UpdateEditorLayout();
                                                                         OnPageLoaded?.Invoke(this, EventArgs.Empty);

                                                                         // Each display-language update triggers
                                                                         // RefreshMarkersAsync; the async lambda is not
                                                                         // awaited by the subscription.
                                                                         displayLanguageChangedSubscription = ApplicationDispatcher.Messages
                                                                                                                                   .Observe(typeof(DisplayLanguageUpdated))
                                                                                                                                   .Subscribe(async message => await RefreshMarkersAsync());

                                                                         await Task.Run(async () =>
                                                                                        {
                                                                                            // Due to timing issues, this must be done on a worker task after the spell checker has been initialized. Once the browser object deems itself `IsBrowserInitialized`,
                                                                                            // it takes a little time for the textInputManager to fully initialize on a background thread.
                                                                                            var projectLangId = SpellChecker.LangID;

                                                                                            // Spell-check preferences are applied on the browser
                                                                                            // library's UI thread through its task factory.
                                                                                            await Cef.UIThreadTaskFactory.StartNew(() =>
                                                                                                                                   {
                                                                                                                                       try
                                                                                                                                       {
                                                                                                                                           // If we don't know the language specified, fall back to the default code
                                                                                                                                           var projectLanguageCode = ZaldarenCultureCodeInfo.GetCode(projectLangId) ?? ZaldarenCultureCodeInfo.GetCode(24941);
                                                                                                                                           // The list of allowed codes holds only the chosen
                                                                                                                                           // project code.
                                                                                                                                           var safeCodes = new List<object> { projectLanguageCode };
                                                                                                                                           // Spell checking stays on unless the project hides
                                                                                                                                           // spell-check errors; the null-conditional skips the
                                                                                                                                           // call if the browser field is already cleared.
                                                                                                                                           browser?.SetSpellCheckPreferences(!this.projectProvider.Project.HideSpellCheckErrors, projectLanguageCode, safeCodes);
                                                                                                                                       }
                                                                                                                                       catch (ObjectDisposedException)
                                                                                                                                       {
                                                                                                                                           // The browser has been disposed in the interim (likely
                                                                                                                                           // attributed to a stale spell checker call occurring after we
                                                                                                                                           // opened/closed the ribbon or the text context menu. Simply
                                                                                                                                           // ignore.
                                                                                                                                       }
                                                                                                                                   })
                                                                                                        .ConfigureAwait(false);
                                                                                        })
                                                                                  .ConfigureAwait(false);
                                                                     });

        // OnResize sizes the control, refreshes the layout and centres the spinner for the
        // parent's current size.
        browser.Focus();
        OnResize(parentControlSize);

        // Started last, so the time in the editor counts from a fully constructed control.
        editorStopwatch = Stopwatch.StartNew();
    }

    /// <summary>
    /// Returns no disposable; a using statement over it still compiles and runs, since C# skips
    /// disposing null.
    /// </summary>
    public IDisposable BeginUpdate(object userState)
        => null;

    public void EndUpdate(object userState)
    {
    }

    /// <inheritdoc />
    /// <summary>
    /// Unbinds any subscriptions when this control is no longer being shown.
    /// </summary>
    public void Unbind()
    {
    }

    /// <inheritdoc />
    public void OnResize(Size parentControlSize)
    {
        // The spinner bounds come from the scaled image size, which depends on the new client size
        // through ZoomPercent.
        Size = parentControlSize;
        UpdateEditorLayout();

        blockUiImage.Bounds = CalculateLoadingSpinnerBounds();
    }

    /// <summary>
    /// These act on the text selection inside the page through the browser's own clipboard
    /// operations, not on markers.
    /// </summary>
    internal void PerformTextClipboardCommand(MarkerTextClipboardCommands command)
    {
        switch (command)
        {
            case MarkerTextClipboardCommands.Copy:
                browser.Copy();
                break;
            case MarkerTextClipboardCommands.Cut:
                browser.Cut();
                break;
            case MarkerTextClipboardCommands.Paste:
                browser.Paste();
                break;
            default:
                // Any value outside Copy, Cut and Paste throws.
                throw new ArgumentOutOfRangeException(nameof(command));
        }
    }

    /// <summary>
    /// Applies to the selected marker's text; when nothing is selected the message goes out with a
    /// null id.
    /// </summary>
    public async Task FormatTextAsync(string formatCommand, string formatValue = null)
    {
        var contentData = new MarkerTextFormattingMessageData
                          {
                              Id = selectedMarkerId,
                              Command = formatCommand,
                              Value = formatValue,
                          };

        await editorApi.SendEditorMessageAsync(EditorMessages.UpdateText, contentData);
    }

    public async Task FormatTextFontAsync(string fontFamily, FontThemeType fontThemeType)
    {
        // Font changes use the fixed command name "fontFamily" and also carry the font theme type.
        var contentData = new MarkerTextFormattingMessageData
                          {
                              Id = selectedMarkerId,
                              Command = "fontFamily",
                              Value = fontFamily,
                              FontThemeType = fontThemeType,
                          };

        await editorApi.SendEditorMessageAsync(EditorMessages.UpdateText, contentData);
    }
    
    /// <summary>
    /// The page is reset first, then the mode returns to Default from any mode, Blocked included.
    /// </summary>
    public async Task ResetEditorModeAsync()
    {
        await editorApi.SendEditorMessageAsync(EditorMessages.ResetMode);

        Mode = ThreeSixtyDegreeMediaEditorMode.Default;

        // If we forced the image to be shown to select it, hide it again
        if (forceShowMedia)
        {
            await HideMediaAsync();
            forceShowMedia = false;
        }
    }

    /// <summary>
    /// Builds an icon-only update at icon scale 0.6. When an icon type is given, it also records
    /// the icon preference for future markers; a null type changes nothing.
    /// </summary>
    private MarkerMessageData PrepareMarkerNumberingUpdate(string markerId, string icon, MarkerIconType? markerIconType)
    {
        var data = new MarkerMessageData(markerId)
                   {
                       Props = new MarkerMessageDataProps()
                   };

        data.Props.IconScale = 0.6F;
        data.Props.IconSource = new MarkerMessageDataPropsIconSource { Content = icon };

        if (markerIconType is not null)
        {
            switch (markerIconType)
            {
                case MarkerIconType.Normal:
                    lastIcon = icon;
                    lastIconNumbered = false;
                    break;
                // Only the flag changes, so lastIcon keeps the last non-numbered icon for when
                // numbering is turned off.
                case MarkerIconType.Numbered:
                    lastIconNumbered = true;
                    break;
                default:
                    // Any icon type other than Normal or Numbered throws.
                    throw new ArgumentOutOfRangeException(nameof(markerIconType), markerIconType, null);
            }
        }

        return data;
    }

    /// <summary>
    /// A null id is a no-op; no message is sent.
    /// </summary>
    public async Task ChangeMarkerIconAsync(string markerId, string icon, MarkerIconType? markerIconType)
    {
        if (markerId == null)
        {
            return;
        }

        var data = PrepareMarkerNumberingUpdate(markerId, icon, markerIconType);
        await editorApi.SendEditorMessageAsync(EditorMessages.UpdateMarker, data);
    }

    /// <summary>
    /// Numbered icons apply only to normal markers. With numbering on and the highest index at 3, a
    /// new normal marker gets the icon for 4. Hotspots, and normal markers with numbering off, get
    /// the last chosen icon or the first defined icon.
    /// </summary>
    private string GetNextIconContent(MarkerType markerType)
    {
        if (lastIconNumbered && markerType == MarkerType.Normal)
        {
            return MarkerIconDefinition.GetNumberedMarkerIconDefinition(BackingSlide.GetMaxMarkerNumberedIndex() + 1).IconSvgDataUrl;
        }
        return lastIcon ?? MarkerIcons.All.First().IconSvgDataUrl;
    }

    public async Task SetFocusAsync(MarkerFocus focus)
    {
        await editorApi.SendEditorMessageAsync(
            EditorMessages.SetFocus,
            new SetFocusMessageData { Focus = focus });
    }

    /// <summary>
    /// The model theme changes first. Then each marker in a snapshot gets its own colour update,
    /// sent one after another.
    /// </summary>
    public async Task ChangeThemeAsync(ThreeSixtyDegreeMediaMarkerTheme newTheme)
    {
        image.MarkerTheme = newTheme;

        foreach (var marker in Markers.ToList())
        {
            var data = BuildColorUpdateMessage(marker);
            await editorApi.SendEditorMessageAsync(EditorMessages.UpdateMarker, data);
        }
    }

    /// <summary>
    /// Keeps the marker's current inversion. The colour is remembered only after the send
    /// completes, and new markers then use it.
    /// </summary>
    public async Task ChangeAccentColorAsync(ThemeColor newAccentColor)
    {
        if (selectedMarkerId == null)
        {
            return;
        }

        await ChangeAccentColorAsync(selectedMarkerId, newAccentColor, SelectedMarker.ThemeInverted);
        lastAccentColor = newAccentColor;
    }

    /// <summary>
    /// Keeps the accent colour and flips only the inversion, through the same path as an accent
    /// change.
    /// </summary>
    public async Task InvertMarkerThemeAsync()
    {
        if (selectedMarkerId == null)
        {
            return;
        }

        await ChangeAccentColorAsync(selectedMarkerId, SelectedMarker.AccentColor, !SelectedMarker.ThemeInverted);
    }

    public async Task ChangeMediaAccentColorAsync(bool useCustomColor, ThemeColor newAccentColor)
    {
        if (selectedMarkerId == null)
        {
            return;
        }

        var selectedMarker = image.BackingSlide.FindThreeSixtyDegreeMediaMarker(selectedMarkerId);
        // Taken from the stored message data before the recolour, so the button keeps its other
        // fields when it is sent back with a new background.
        var existingPanelButton = selectedMarker.MarkerData.Props?.Panel?.Button;

        // With a button selected, only the button background changes; otherwise the media accent
        // and the custom-colour flag change.
        switch (Selection.MediaType)
        {
            case MediaSelectionType.Button:
                selectedMarker.Button.BackgroundColor = newAccentColor;
                break;
            default:
                selectedMarker.MediaAccentColor = newAccentColor;
                selectedMarker.UseCustomMediaAccentColor = useCustomColor;
                break;
        }

        // Mapped after the model changes, so the colours reflect the values just set.
        var colors = colorService.MapColors(selectedMarker);

        if (existingPanelButton != null)
        {
            existingPanelButton.Style.BackgroundColor = colors.PanelButtonColorHtml;
        }

        // The update carries only the media accent and the restyled button; other panel fields are
        // left out.
        var data = new MarkerMessageData(selectedMarkerId)
                   {
                       Props = new MarkerMessageDataProps
                               {
                                   Panel = new MarkerMessageDataPanel
                                           {
                                               MediaAccent = colors.MediaAccentColorHtml,
                                               Button = existingPanelButton
                                           }
                               }
                   };

        await editorApi.SendEditorMessageAsync(EditorMessages.UpdateMarker, data);
    }

    /// <summary>
    /// The page places the marker later and reports MarkerPlaced, which resets the mode to Default
    /// and adds the marker to the model.
    /// </summary>
    public async Task AddMarkerAsync()
    {
        await AddMarkerInternalAsync(MarkerType.Normal);

        Mode = ThreeSixtyDegreeMediaEditorMode.InsertingMarker;
    }

    public async Task AddHotspotAsync()
    {
        await AddMarkerInternalAsync(MarkerType.Hotspot);

        Mode = ThreeSixtyDegreeMediaEditorMode.InsertingHotspot;
    }

    /// <summary>
    /// Uses the context-menu placement message and leaves the mode unchanged.
    /// </summary>
    public async Task AddMarkerFromContextMenuAsync()
        => await AddMarkerInternalAsync(MarkerType.Normal, true);

    public async Task SetMarkerPanelImageAsync(IAsset asset, MediaSelectionSource source)
    {
        // Don't allow users to mistakenly put the wrong asset type into the Image Panel
        if (asset is IVideoAsset or IAudioAsset)
        {
            throw new ArgumentException($"Wrong asset type passed to {nameof(SetMarkerPanelImageAsync)}.");
        }

        // The image and video setters ignore the selection source; only the audio setter passes it
        // on.
        await UpdateMarkerPanelMediaAsync(MediaSelectionType.Image, (selectedMarker, selectionSource) =>  selectedMarker.SetImageAssetAsync(asset), source);
    }

    public async Task SetMarkerPanelVideoAsync(IVideoAsset asset, MediaSelectionSource source)
    {
        await UpdateMarkerPanelMediaAsync(MediaSelectionType.Video, (selectedMarker, selectionSource) => selectedMarker.SetVideoAssetAsync(asset), source);
    }
    
    public async Task SetMarkerPanelAudioAsync(IAudioAsset asset, MediaSelectionSource source)
    {
        await UpdateMarkerPanelMediaAsync(MediaSelectionType.Audio, (selectedMarker, selectionSource) => selectedMarker.SetAudioAssetAsync(asset, selectionSource), source);
    }

    /// <summary>
    /// On first use this creates the button with an Accent1 background and a user trigger. The
    /// trigger fires on click and opens a lightbox slide, with no slide chosen yet (empty guid).
    /// </summary>
    public async Task SetMarkerPanelButtonAsync(int borderRadius)
    {
        var selectedMarker = SelectedMarker;

        if (selectedMarker is null)
        {
            return;
        }

        var hadButton = selectedMarker.Button != null;
        if (!hadButton)
        {
            selectedMarker.Button = ShapeFactory.CreateShape<IThreeSixtyDegreeMediaPanelButton>(
                shape => shape.Initialize(selectedMarker.Slide));

            selectedMarker.Button.BackgroundColor = ThemeColor.FromTheme(ThemeColorType.Accent1);
            selectedMarker.Button.Triggers.Add(TriggerBaseCreator.Create(string.Empty, TriggerType.User, td =>
                                                                                                            {
                                                                                                                td.LightBoxSlideGuid = Guid.Empty;
                                                                                                                td.Action = TriggerActions.FindByAction(Triggers.Action.LightboxSlide).Action;
                                                                                                                td.ActionSubType = ActionSubType.Specific;
                                                                                                                td.OnStringEvent = "OnClick";
                                                                                                            }));
        }

        // The border radius is set on every call, whether the button is new or existing.
        selectedMarker.Button.BorderRadius = borderRadius;

        // Because Button is now set, the colour message includes the button id and the requested
        // radius.
        var data = BuildColorUpdateMessage(selectedMarker, borderRadius: borderRadius);

        // Use defaults for media body text since that is the only thing that isn't a color value (and thus won't be updated in the editor
        // via BuildColorUpdateMessage() call above).
        if (!hadButton)
        {
            data.Props.Panel.Button.Body = ThreeSixtyDegreeMediaMarkerTextFormatService.BuildSimpleButtonBody(projectProvider.CurrentThemeFonts);
        }

        await editorApi.SendEditorMessageAsync(EditorMessages.UpdateMarker, data);
    }

    /// <summary>
    /// The model button is removed first; the message then tells the page to drop its button.
    /// </summary>
    public async Task DeleteMarkerPanelButtonAsync()
    {
        var selectedMarker = SelectedMarker;

        if (selectedMarker is null)
        {
            return;
        }

        selectedMarker.Button = null;

        var data = BuildColorUpdateMessage(selectedMarker);
        data.Props.Panel.Button = null;

        await editorApi.SendEditorMessageAsync(EditorMessages.UpdateMarker, data);
    }

    /// <summary>
    /// Only video and audio selections change volume; other selection types do nothing.
    /// </summary>
    public async Task SetVolumeAsync(MediaSelectionType selectionType, SoundVolume volume)
    {
            var selectedMarker = SelectedMarker;

            if (selectedMarker is null)
            {
                return;
            }

            switch (selectionType)
            {
                case MediaSelectionType.Video:
                    await selectedMarker.SetVolumeAsync(selectedMarker.VideoAsset, volume);
                    break;
                case MediaSelectionType.Audio:
                    await selectedMarker.SetVolumeAsync(selectedMarker.AudioAsset, volume);
                    break;
            }
    }

   public void CloseDevTools()
   {
       browser?.CloseDevTools();
   }
   /// <summary>
   /// Medium is returned when nothing is selected and for selection types other than video and
   /// audio.
   /// </summary>
   public SoundVolume GetVolume(MediaSelectionType selectionType)
    {
        var selectedMarker = SelectedMarker;

        if (selectedMarker is null)
        {
            return SoundVolume.Medium;
        }

        return selectionType switch
               {
                   MediaSelectionType.Video => ThreeSixtyDegreeMediaMarker.GetVolume(selectedMarker.VideoAsset),
                   MediaSelectionType.Audio => ThreeSixtyDegreeMediaMarker.GetVolume(selectedMarker.AudioAsset),
                   _                        => SoundVolume.Medium
               };
    }

    /// <summary>
    /// Preference order for focusing a marker's media: the first of image, video, audio present in
    /// the panel wins, as HandleSelectedTabChanged uses it.
    /// </summary>
    private static readonly List<(MarkerMessageDataPanelMediaType, MarkerFocus)> FocusableMedia = new()
                                                                                                   {
                                                                                                       (MarkerMessageDataPanelMediaType.Image, MarkerFocus.Image),
                                                                                                       (MarkerMessageDataPanelMediaType.Video, MarkerFocus.Video),
                                                                                                       (MarkerMessageDataPanelMediaType.Audio, MarkerFocus.Audio),
                                                                                                   };

    /// <summary>
    /// Null when no marker is selected or it has no video, and also when the wrapper does not
    /// implement T.
    /// </summary>
    public T GetEditableVideo<T>(IThreeSixtyDegreeMediaMarker selectedMarker) where T : class
    {
        var editableVideo = VideoShim.From(this, selectedMarker);
        if (editableVideo == null)
        {
            return null;
        }

        return editableVideo as T;
    }

    /// <summary>
    /// Unlike the video variant, any non-null marker gets a wrapper, even one without audio.
    /// </summary>
    public T GetEditableAudio<T>(IThreeSixtyDegreeMediaMarker selectedMarker) where T : class
    {
        var editableAudio = AudioShim.From(this, selectedMarker);
        if (editableAudio == null)
        {
            return null;
        }

        return editableAudio as T;
    }

    /// <summary>
    /// Sets the marker state to open its panel.
    /// </summary>
    /// <param name="hasPanel"><c>true</c> to set the marker state for the marker's panel; otherwise <c>false</c>.</param>
    public async Task SetMarkerPanelState(bool hasPanel)
    {
        if (selectedMarkerId == null)
        {
            return;
        }

        // Turning the panel on sends the full colour message so the panel renders with the
        // marker's colours; turning it off sends only the flag.
        var data = hasPanel ? BuildColorUpdateMessage(SelectedMarker) : new MarkerMessageData(selectedMarkerId);
        data.Props ??= new MarkerMessageDataProps();
        data.Props.HasPanel = hasPanel;

        await editorApi.SendEditorMessageAsync(EditorMessages.UpdateMarker, data);
        // Remembered only after the send, as the default for new markers.
        lastHasPanel = hasPanel;
    }

    public async Task SetHotspotHintStateAsync(bool hasHotspotHint)
    {
        if (selectedMarkerId == null)
        {
            return;
        }

        // Turning the hint on reuses the marker's existing hint data, or a blank hint built from
        // theme fonts; turning it off sends only the flag.
        var data = hasHotspotHint
                       ? BuildColorUpdateMessage(SelectedMarker, hasHotspotHint: true, hotspotHintData:SelectedMarker.MarkerData.Props.HotspotHint ?? CreateBlankHotspotHintData())
                       : new MarkerMessageData(selectedMarkerId);
        data.Props ??= new MarkerMessageDataProps();
        data.Props.HasHotspotHint = hasHotspotHint;

        await editorApi.SendEditorMessageAsync(EditorMessages.UpdateMarker, data);
    }

    /// <summary>
    /// Refreshes every marker for the current display language. A snapshot is taken under the
    /// marker lock, all video panels are refreshed first, then names are refreshed and one batched
    /// update is sent. With no markers nothing is sent.
    /// </summary>
    public async Task RefreshMarkersAsync()
    {
        var markerMessageDataToUpdate = new List<MarkerMessageData>();

        List<IThreeSixtyDegreeMediaMarker> markersForRefresh;

        // Only the enumeration is guarded; the awaited refresh work below runs on the copy without
        // the lock.
        lock (addMarkerBarrier)
        {
            // Copy so we don't modify selection or anything as we work here.
            markersForRefresh = image.BackingSlide.FindThreeSixtyDegreeMediaMarkers().ToList();
        }

        foreach (var marker in markersForRefresh)
        {
            if (marker is ThreeSixtyDegreeMediaMarker m)
            {
                await m.RefreshVideoPanelForDisplayLanguageAsync();
            }
        }
        
        foreach (var marker in markersForRefresh)
        {
            // Refresh names for the nav outline
            if (marker is ThreeSixtyDegreeMediaMarker m)
            {
                m.RefreshNameForDisplayLanguageChange();
            }

            markerMessageDataToUpdate.Add(PrepareMarkerUpdate(marker));
        }

        if (markerMessageDataToUpdate.Count > 0)
        {
            // Entries are filtered for null before batching.
            await editorApi.SendBatchedEditorMessageAsync(EditorMessages.BatchUpdateMarkers, markerMessageDataToUpdate.Where(data => data != null));

            // Restore focus
            Focus();
        }
    }

    /// <summary>
    /// Switches the marker's data to the display language, then picks each text by the language
    /// name. If TitleVariants has no entry under that name, the base Title is sent instead. Body,
    /// button, tooltip and hint text follow the same rule.
    /// </summary>
    private MarkerMessageData PrepareMarkerUpdate(IThreeSixtyDegreeMediaMarker marker)
    {
        var displayLanguage = marker.Project.Languages.DisplayLanguage.Name;
        marker.MarkerData.AsLanguage(marker.Project.Languages.DisplayLanguage);

        var markerMessageData = new MarkerMessageData(marker.MarkerId)
                                {
                                    Props = new MarkerMessageDataProps
                                            {
                                                Panel = new MarkerMessageDataPanel()
                                            }
                                };

        // The Panel object is always present in the message, but its text is filled only when the
        // marker has a panel.
        if (marker.HasPanel)
        {

            markerMessageData.Props.Panel.Title = marker.MarkerData.Props.Panel.TitleVariants.TryGetValue(displayLanguage, out var titleVariant)
                                                      ? titleVariant
                                                      : marker.MarkerData.Props.Panel.Title;
            markerMessageData.Props.Panel.Body = marker.MarkerData.Props.Panel.BodyVariants.TryGetValue(displayLanguage, out var bodyVariant)
                                                     ? bodyVariant
                                                     : marker.MarkerData.Props.Panel.Body;

            if (marker.MarkerData.Props.Panel.Button != null)
            {
                markerMessageData.Props.Panel.Button = new MarkerMessageDataPanelButton(marker.MarkerData.Props.Panel.Button.LinkId)
                                                       {
                                                           Body = marker.MarkerData.Props.Panel.Button.BodyVariants.TryGetValue(displayLanguage, out var buttonBodyVariant)
                                                                      ? buttonBodyVariant
                                                                      : marker.MarkerData.Props.Panel.Button.Body
                                                       };
            }
        }

        // Tooltip and hint text are sent whenever the data exists, whether or not the marker has a
        // panel.
        if (marker.MarkerData.Props.Tooltip != null)
        {
            markerMessageData.Props.Tooltip = new MarkerMessageDataSimpleTextField
                                              {
                                                  Body = marker.MarkerData.Props.Tooltip.BodyVariants.TryGetValue(displayLanguage, out var tooltipBodyVariant)
                                                             ? tooltipBodyVariant
                                                             : marker.MarkerData.Props.Tooltip.Body
                                              };
        }

        if (marker.MarkerData.Props.HotspotHint != null)
        {
            markerMessageData.Props.HotspotHint = new MarkerMessageDataHotspotHint
                                                  {
                                                      Body = marker.MarkerData.Props.HotspotHint.BodyVariants.TryGetValue(displayLanguage, out var hintBodyVariant)
                                                                 ? hintBodyVariant
                                                                 : marker.MarkerData.Props.HotspotHint.Body
                                                  };
        }

        Dictionary<string, PanelMedia> panelMedia = null;

        // Language-specific audio is sent only in multi-language projects; otherwise the message
        // carries no media.
        if (marker.HasAudio && marker.Project.IsMultiLanguageProject)
        {
            panelMedia = new Dictionary<string, PanelMedia>
                         {
                             {
                                 EnumExtensions.StringValue(PanelMediaType.Audio), new PanelMedia
                                                                                   {
                                                                                       Url = marker.AudioAsset.Asset.Variants.GetAssetForLanguage(marker.Project.Languages.DisplayLanguage).WorkingFilename,
                                                                                       PosterUrl = null,
                                                                                       Volume = marker.AudioAsset.Volume
                                                                                   }
                             }
                         };
        }

        // Video is sent only in multi-language projects when the asset, its primary asset and a
        // movie asset type are all present.
        if (
            marker.Project.IsMultiLanguageProject
         && marker.HasVideo
         && marker.VideoAsset.HasAsset
         && marker.VideoAsset.Asset != null
         && marker.VideoAsset.PrimaryAsset != null
         && AssetTypeCalculator.IsMovie(marker.VideoAsset.PrimaryAsset.AssetType))
        {
            panelMedia ??= new Dictionary<string, PanelMedia>();

            var posterGuid = marker.VideoAsset.GetPosterImageGuidForLanguage(marker.Project.Languages.DisplayLanguage);
            // An empty guid means there is no poster for this language; the asset lookup is
            // skipped.
            var posterAsset = posterGuid != Guid.Empty ? marker.Assets.FindAsset(posterGuid) : null;

            // Explicitly set the poster URL to null if the video does not have a poster asset.
            panelMedia[EnumExtensions.StringValue(PanelMediaType.Video)] = new PanelMedia
                                                                           {
                                                                               Url = GetMarkerPanelVideoEditingUrl(marker.VideoAsset.Asset),
                                                                               PosterUrl = posterAsset?.WorkingFilename,
                                                                               Volume = marker.VideoAsset.Volume
                                                                           };
        }

        // Media is attached only when audio or video was added above, so a marker without either
        // keeps whatever media the page already shows.
        if (panelMedia is not null)
        {
            markerMessageData.Props.Panel.Media = panelMedia;
        }

        // Tells the page which display language the texts belong to.
        markerMessageData.Props.Culture = displayLanguage;
        return markerMessageData;
    }

    /// <summary>
    /// Gets the video working filename to use for the url in the 360 editor.
    /// This will always be the HTML5 version of the video if one exists.
    /// </summary>
    internal static string GetMarkerPanelVideoEditingUrl(IAsset asset)
    {
        // The alternate format is used only when it is an HTML5 movie; any other asset falls back
        // to its own working file.
        if (asset is IVideoAsset { AlternateFormatAsset.AssetType: AssetType.Html5Movie } videoAsset)
        {
            return videoAsset.AlternateFormatAsset.WorkingFilename;
        }

        return asset.WorkingFilename;
    }

    public async Task SetTooltipStateAsync(bool hasTooltip)
    {
        if (selectedMarkerId == null)
        {
            return;
        }

        // Turning the tooltip on reuses existing tooltip data or a blank one; turning it off sends
        // only the flag.
        var data = !hasTooltip
                       ? new MarkerMessageData(selectedMarkerId)
                       : BuildColorUpdateMessage(SelectedMarker, hasTooltip: true, tooltipData: SelectedMarker.MarkerData.Props.Tooltip ?? CreateBlankTooltipData());
        data.Props ??= new MarkerMessageDataProps();
        data.Props.HasTooltip = hasTooltip;

        await editorApi.SendEditorMessageAsync(EditorMessages.UpdateMarker, data);
    }

    /// <summary>
    /// Applies to every marker at once through UpdateMarkers; the image stores the radius for new
    /// markers and for saving.
    /// </summary>
    public async Task SetMarkerBorderRadius(int radius)
    {
        image.MarkerBorderRadius = radius;
        var panel = new MarkerMessageDataPanel(false)
                    {
                        BorderRadius = radius,
                    };
        var markerData = new MarkerMessageDataProps { Panel = panel };

        await editorApi.SendEditorMessageAsync(EditorMessages.UpdateMarkers, markerData);
    }

    /// <summary>
    /// Same pattern as the border radius: stored on the image, then broadcast to all markers.
    /// </summary>
    public async Task SetMarkerShowConnector(bool shown)
    {
        image.MarkerConnectorShown = shown;
        var panel = new MarkerMessageDataPanel(false)
                    {
                        HasArrow = shown
                    };
        var markerData = new MarkerMessageDataProps { Panel = panel };

        await editorApi.SendEditorMessageAsync(EditorMessages.UpdateMarkers, markerData);
    }

    /// <summary>
    /// The page is updated before the model. Renumbering follows because only normal markers take
    /// part in numbering, and it passes userRequested false so the icon preference stays unchanged.
    /// </summary>
    public async Task ToggleMarkerType()
    {
        if (selectedMarkerId == null)
        {
            return;
        }

        var newMarkerType = SelectedMarker.MarkerType == MarkerType.Hotspot ? MarkerType.Normal : MarkerType.Hotspot;

        // Update the UI
        var data = new MarkerMessageData(selectedMarkerId)
                   {
                       Props = new MarkerMessageDataProps
                               {
                                   Type = newMarkerType
                               }
                   };
        await editorApi.SendEditorMessageAsync(EditorMessages.UpdateMarker, data);

        // Update the model
        SelectedMarker.SetNewMarkerType(newMarkerType);
        await UpdateMarkerNumberedIconsAsync(false);
        
        Command.NotifyShapeEffectChanged();
    }

    public async Task SetPulseMarkersEffect(ThreeSixtyDegreeImagePulse markerPulse)
    {
        image.PulseMarkers = markerPulse;
        // The page only needs on or off: any pulse value other than NoPulse turns pulsing on.
        var effectsData = new SetEffectsMessageData { PulseMarkers = markerPulse is not ThreeSixtyDegreeImagePulse.NoPulse };
        await editorApi.SendEditorMessageAsync(EditorMessages.SetEffects, effectsData);
    }

    public async Task SetPulseHotspotsEffect(ThreeSixtyDegreeImagePulse hotspotPulse)
    {
        image.PulseHotspots = hotspotPulse;
        var effectsData = new SetEffectsMessageData { PulseHotspots = hotspotPulse is not ThreeSixtyDegreeImagePulse.NoPulse };
        await editorApi.SendEditorMessageAsync(EditorMessages.SetEffects, effectsData);
    }

    public async Task SetHotspotColor(ThemeColor hotspotColor)
    {
        image.HotspotColor = hotspotColor;
        // Each effects message carries both the reveal flag and the colour, resolved to HTML
        // through the current theme colours and the default scheme.
        var effectsData = new SetEffectsMessageData
                          {
                              HotspotReveal = image.HotspotReveal,
                              HotspotColor = image.HotspotColor.ToColor(ProjectProvider.CurrentThemeColors, ThemeColorScheme.Default).ToHtml()
                          };

        await editorApi.SendEditorMessageAsync(EditorMessages.SetEffects, effectsData);
    }

    public async Task SetHotspotReveal(bool hotspotReveal)
    {
        image.HotspotReveal = hotspotReveal;
        var effectsData = new SetEffectsMessageData
                          {
                              HotspotReveal = image.HotspotReveal,
                              HotspotColor = image.HotspotColor.ToColor(ProjectProvider.CurrentThemeColors, ThemeColorScheme.Default).ToHtml()
                          };

        await editorApi.SendEditorMessageAsync(EditorMessages.SetEffects, effectsData);
    }

    /// <summary>
    /// The page later raises InitialCameraAngleSet, which stores the angles and returns to Default.
    /// </summary>
    public async Task SetInitialCameraAngleModeAsync()
    {
        await editorApi.SendEditorMessageAsync(EditorMessages.SetInitialCameraAngle);
        Mode = ThreeSixtyDegreeMediaEditorMode.SettingInitialCameraAngle;
    }

    public async Task SaveInitialCameraAngleAsync()
    {
        await editorApi.SendEditorMessageAsync(EditorMessages.SaveInitialCameraAngle);
    }

    public async Task ShowMediaAsync(bool isForced = false)
    {
        // A forced show is remembered so ResetEditorModeAsync can hide the media again.
        if (isForced)
        {
            forceShowMedia = true;
        }
        
        await editorApi.SendEditorMessageAsync(EditorMessages.ShowMedia);
    }

    public async Task HideMediaAsync()
    {
        await editorApi.SendEditorMessageAsync(EditorMessages.HideMedia);
    }

    /// <summary>
    /// When the page reports the crop as set, HandleImageMediaCropSet resets the mode.
    /// </summary>
    public async Task SetCropImageMediaAsync()
    {
        await editorApi.SendEditorMessageAsync(EditorMessages.SetCropImageMedia);
        Mode = ThreeSixtyDegreeMediaEditorMode.SettingCropImageMedia;
    }

    public async Task SaveCropImageMediaAsync()
    {
        await editorApi.SendEditorMessageAsync(EditorMessages.SaveCropImageMedia);
    }

    public async Task<bool> CloseAsync()
    {
        // Page edits are pulled into the model first, so the version check below sees them.
        var updatedMarkerData = await editorApi.GetUpdatedImageDataAsync();

        if (updatedMarkerData != null)
        {
            image.BackingSlide.UpdateMarkerDataFromJson(updatedMarkerData);
        }

        var shutdownType = EditorShutdownType.ExitingNoChanges;
        // Only a changed image shows the save dialog; an unchanged one closes as ExitingNoChanges.
        if (initialVersionGuid != image.VersionGuid)
        {
            switch (ShowCloseDialog())
            {
                case DialogResult.Yes:
                    shutdownType = EditorShutdownType.Saving;
                    break;
                case DialogResult.No:
                    shutdownType = EditorShutdownType.ExitingAbandonChanges;
                    break;
                case DialogResult.Cancel:
                    // Cancel keeps the editor open and tells the caller nothing was closed.
                    return false;
                default:
                    throw new ArgumentOutOfRangeException(nameof(shutdownType));
            }
        }

        return await CloseAsync(shutdownType);
    }

    /// <summary>
    /// Tries to close.
    /// </summary>
    internal bool TryClose(int numSecondsMaxWait = 10)
        => false;

    public async Task SetSelectedMarkerAsync(IThreeSixtyDegreeMediaMarker marker, MarkerSelectionReason selectionReason)
    {
        // A null marker clears the selection; when the id already matches, no request is sent.
        if (marker?.MarkerId != selectedMarkerId)
        {
            await SelectMarkerAsync(new MarkerSelectedEventArgs(marker, selectionReason));
        }
    }

    /// <summary>
    /// Optionally blocks the editor, pulls the page's marker JSON into the model, then records the
    /// shutdown and save analytics.
    /// </summary>
    public async Task SaveChanges(bool blockUi = true)
    {
        if (blockUi)
        {
            Mode = ThreeSixtyDegreeMediaEditorMode.Blocked;
        }

        var updatedMarkerData = await editorApi.GetUpdatedImageDataAsync();
        image.BackingSlide.UpdateMarkerDataFromJson(updatedMarkerData);
        TrackEditorShutdown(EditorShutdownType.Saving);
        TrackEditorSaveAnalytics();
    }

    /// <summary>
    /// The model is updated before the message is built, because BuildColorUpdateMessage reads the
    /// marker's new colours.
    /// </summary>
    internal async Task ChangeAccentColorAsync(string targetMarkerId, ThemeColor newAccentColor, bool themeInverted)
    {
        var marker = image.BackingSlide.FindThreeSixtyDegreeMediaMarker(targetMarkerId);
        marker.AccentColor = newAccentColor;
        marker.ThemeInverted = themeInverted;

        var data = BuildColorUpdateMessage(marker);
        await editorApi.SendEditorMessageAsync(EditorMessages.UpdateMarker, data);
    }

    /// <summary>
    /// Numbers normal, numbered markers in navigation order. For A (numbered), B (hotspot), C
    /// (numbered) and D (numbered, index 5), A gets 1, B is skipped, C gets 2 and D gets 3. Only
    /// markers whose index changes get a message, and all messages go out in one batch after the
    /// locks are released.
    /// </summary>
    public async Task UpdateMarkerNumberedIconsAsync(bool userRequested)
    {

        var changesToApply = new List<MarkerMessageData>();
        lock (updateMarkerNumberedIconsLock)
        {
            // Note: Copy so tossing `marker.NumberedIndex` updates doesn't affect anything
            List<IThreeSixtyDegreeMediaMarker> markers;
            lock (addMarkerBarrier)
            {
                // A snapshot sorted by NavigationOrder, so index updates made below do not affect
                // the enumeration.
                markers = image.BackingSlide.FindThreeSixtyDegreeMediaMarkers().OrderBy(marker => marker.NavigationOrder).ToList();
            }

            var nextNumberedIndex = 1;
            foreach (var marker in markers)
            {
                if (marker.IsNumbered && marker.MarkerType == MarkerType.Normal)
                {
                    if (marker.NumberedIndex != nextNumberedIndex)
                    {
                        marker.NumberedIndex = nextNumberedIndex;
                        // A user-requested run also records the numbered-icon preference;
                        // automatic runs pass null and leave it unchanged.
                        changesToApply.Add(PrepareMarkerNumberingUpdate(marker.MarkerId, MarkerIconDefinition.GetNumberedMarkerIconDefinition(nextNumberedIndex).IconSvgDataUrl, userRequested ? MarkerIconType.Numbered : null));
                    }

                    nextNumberedIndex++;
                }
            }
        }

        if (changesToApply.Count > 0)
        {
            await editorApi.SendBatchedEditorMessageAsync(EditorMessages.BatchUpdateMarkers, changesToApply);
        }
    }

    public async Task DeleteSelectedMarkerAsync()
    {
        if (selectedMarkerId == null)
        {
            return;
        }

        // Only the remove request goes to the page; the model deletes the marker when the page
        // reports MarkerRemoved.
        await DeleteMarkersAsync(new[] { selectedMarkerId });
    }

    internal async Task PasteMarkerAsync(IThreeSixtyDegreeMediaMarker copiedMarker)
    {
        if (copiedMarker == null)
        {
            return;
        }

        // Note: we release in `HandleMarkerPlaced` when a marker is pasted or duplicated
        await markerPasteSemaphore.WaitAsync();

        string markerDataJson;
        lock (addMarkerBarrier)
        {
            // The paste JSON is built under the marker lock, so it does not observe a marker being
            // added at the same time.
            markerDataJson = copiedMarker.GetUpdatedMarkerJsonForPaste(colorService, projectProvider.CurrentThemeFonts, BackingSlide);
        }

        // Set before the message is sent, so the placement event can be matched to this marker.
        pendingPasteMarkers = new[] { copiedMarker };

        var markerData = ThreeSixtyDegreeMediaEditorMessageData<MarkerMessageData>.FromJson(markerDataJson);

        await editorApi.SendEditorMessageAsync(EditorMessages.PasteMarker, markerData);
    }

    /// <summary>
    /// Copies the selected marker to the clipboard.
    /// </summary>
    /// <returns>
    /// A task that returns <c>true</c> if the operation was successful; otherwise <c>false</c>.
    /// </returns>
    private async Task<bool> CopySelectedMarkerToClipboardAsync()
    {
        if (selectedMarkerId == null)
        {
            return false;
        }

        // The page's current data for the marker is written to the model first, so the clipboard
        // gets any unsaved text edits.
        await UpdateMarkersAsync([selectedMarkerId]);

        clipboardActions.CopyItemToClipboard(SelectedMarker);

        return true;
    }

    internal async Task CopySelectedMarkerAsync()
    {
        // Throws InvalidOperationException if the selection lock is not free within one second.
        using (AcquireMarkerSelectionLock())
        {
            await CopySelectedMarkerToClipboardAsync();
        }
    }

    internal async Task CutSelectedMarkerAsync()
    {
        using (AcquireMarkerSelectionLock())
        {
            if (!await CopySelectedMarkerToClipboardAsync())
            {
                return;
            }

            // Uses the forced remove message, and runs only after the copy succeeded.
            await DeleteMarkersAsync([selectedMarkerId], true);
        }
    }

    /// <summary>
    /// Copies and pastes in one step. It holds the selection lock, takes the duplication semaphore
    /// (released when the copy is selected) and the paste semaphore (released when the copy is
    /// placed).
    /// </summary>
    internal async Task DuplicateSelectedMarkerAsync()
    {
        using (AcquireMarkerSelectionLock())
        {
            if (selectedMarkerId == null)
            {
                return;
            }

            await markerDuplicationSemaphore.WaitAsync();

            // Simulate what happens when user copies the marker to the clipboard
            await UpdateMarkersAsync([selectedMarkerId]);
            clipboardActions.CopyItemToClipboard(SelectedMarker);

            // Simulate what happens when the user selects Paste when the marker is in the clipboard
            var marker = clipboardActions.RetrieveItemFromClipboard();
            var originalMarkerId = marker.MarkerId;
            // Note: we release in `HandleMarkerPlaced` when the duplicated marker is placed
            await markerPasteSemaphore.WaitAsync();

            string sourceMarkerDataJson;
            lock (addMarkerBarrier)
            {
                sourceMarkerDataJson = marker.GetUpdatedMarkerJsonForPaste(colorService, projectProvider.CurrentThemeFonts, BackingSlide);
            }
            pendingPasteMarkers = new[] { marker };

            // Set the pending selection
            pendingMarkerSelection = new MarkerSelectedEventArgs(marker, MarkerSelectionReason.MarkerDuplicated);

            var duplicatedMarkerEventData = new DuplicateMarkerMessageData(originalMarkerId, ThreeSixtyDegreeMediaEditorMessageData<MarkerMessageData>.FromJson(sourceMarkerDataJson));
            await editorApi.SendEditorMessageAsync(EditorMessages.DuplicateMarker, duplicatedMarkerEventData);
        }
    }

    /// <summary>
    /// Keys without a binding go to the base class. Bound keys are swallowed while the page cannot
    /// run script. Otherwise each bound command is updated and the first enabled one runs, and its
    /// result is returned; false means no command handled the key.
    /// </summary>
    protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
    {
        if (!keyBindings.ContainsKey(keyData))
        {
            return base.ProcessCmdKey(ref msg, keyData);
        }

        if (!IsBrowserInitialized())
        {
            return true;
        }

        foreach (var command in keyBindings[keyData])
        {
            command.Update();
            if (command.GetEnabled(this))
            {
                return command.Call(this);
            }
        }

        return false;
    }

    protected override bool IsInputChar(char charCode)
    {
        // Add this overload to allow keyboard inputs on the controls. By default, this control will absort alt+right and alt+left key events
        // and not route them to the web page. The web page then can't take advantage of those keyboard events.
        if (!Control.ModifierKeys.IsAltKeyDown())
        {
            // Every character typed without Alt counts as input for the control.
            return true;
        }

        return base.IsInputChar(charCode);
    }

    /// <summary>
    /// The finalizer path only runs the base class. The dispose path undoes the constructor: ribbon
    /// and slide handlers, all page handlers, then EditorApi before the browser it wraps, then the
    /// overlay controls, the language subscription and the clipboard binding.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (!disposing)
        {
            base.Dispose(disposing);
            return;
        }

        ((RibbonForm) MainFormBase.Current).Ribbon.SelectedTabChanged -= HandleSelectedTabChanged;
        // The project stops pointing at this editor's slide.
        projectProvider.CurrentEmbeddedSlide = null;
        image.BackingSlide.SelectedMarkerChanged -= HandleBackingSlideSelectedMarkerChangedAsync;
        image.BackingSlide.MarkerUpdated -= HandleBackingSlideMarkerUpdatedAsync;

        editorApi.MarkerEvent -= HandleMarkerEvent;
        editorApi.MouseWheel -= HandleMouseWheel;
        editorApi.MouseDown -= HandleMouseDown;
        editorApi.SelectionChanged -= HandleSelectionChanged;
        editorApi.InitialCameraAngleSet -= HandleInitialCameraAngleSet;
        editorApi.ImageMediaCropSet -= HandleImageMediaCropSet;
        editorApi.ResetMode -= HandleResetMode;
        editorApi.ForceFitInWindowChanged -= HandleForceFitInWindowChanged;
        editorApi.MediaReady -= HandleMediaReady;
        editorApi.ImageRightClicked -= HandleImageRightClick;
        // EditorApi is disposed while the browser it wraps still exists; the browser follows.
        editorApi.Dispose();

        browser?.Dispose();
        browser = null;

        contextMenuHandler.Dispose();
        
        loadingSpinner?.Dispose();
        loadingSpinner = null;

        blockUiImage?.Dispose();
        blockUiImage = null;

        blockUiPanel?.Dispose();
        blockUiPanel = null;

        placeholderImageContainer?.Dispose();
        placeholderImageContainer = null;

        displayLanguageChangedSubscription?.Dispose();
        displayLanguageChangedSubscription = null;

        FormatterContext.ClipboardBinding = null;

        // Remove the hover reference too
        if (image.HasLayer)
        {
            image.Layer.HoverButton = ShapeButton.None;
        }

        base.Dispose(disposing);
    }

    /// <summary>
    /// Blocks the calling thread for up to one second; the wrapper releases the semaphore when
    /// disposed.
    /// </summary>
    private IDisposable AcquireMarkerSelectionLock()
    {
        return new SemaphoreLockWrapper(markerSelectionSemaphore);
    }

    /// <summary>
    /// One message per id, in order. Forced removal uses a separate message type.
    /// </summary>
    private async Task DeleteMarkersAsync(string[] markerIds, bool forceDelete = false)
    {
        var deleteMessage = forceDelete ? EditorMessages.ForceRemoveMarker
                                : EditorMessages.RemoveMarker;

        foreach (var markerId in markerIds)
        {
            await editorApi.SendEditorMessageAsync(deleteMessage, new MarkerMessageData(markerId));
        }
    }

    private async Task UpdateMarkersAsync(string[] markerIds)
    {
        var updatedMarkerData = await editorApi.GetMarkerDataAsync(markerIds);

        // A null result leaves the model unchanged.
        if (updatedMarkerData == null)
        {
            return;
        }

        foreach (var markerId in markerIds)
        {
            var marker = image.BackingSlide.FindThreeSixtyDegreeMediaMarker(markerId);
            marker.MarkerDataJson = updatedMarkerData[markerId];
        }
    }

    /// <summary>
    /// Returns early when the id already matches. The pending request is recorded before sending,
    /// so the page's echo can be checked and given the right reason.
    /// </summary>
    private async Task SelectMarkerAsync(MarkerSelectedEventArgs markerSelectedArgs)
    {
        if (selectedMarkerId == markerSelectedArgs.Marker?.MarkerId)
        {
            return;
        }

        pendingMarkerSelection = markerSelectedArgs;

        var data = new MarkerMessageData(markerSelectedArgs.Marker?.MarkerId);
        await editorApi.SendEditorMessageAsync(EditorMessages.SelectMarker, data);
    }

    /// <summary>
    /// Centres the scaled image: in a 1000x600 control, an 800x400 image gives the rectangle (100,
    /// 100, 800, 400).
    /// </summary>
    private Rectangle CalculateLoadingSpinnerBounds()
    {
        var sizeOfSpinnerImage = CalculateScaledImageSize();

        var x = (Bounds.Width - sizeOfSpinnerImage.Width) / 2;
        var y = (Bounds.Height - sizeOfSpinnerImage.Height) / 2;

        return new Rectangle(x, y, sizeOfSpinnerImage.Width, sizeOfSpinnerImage.Height);
    }

    /// <summary>
    /// Blocks the editor while the asset is set, behind a wait cursor, then restores the earlier
    /// mode. It then moves page focus to the new media, focuses the browser, records analytics and
    /// reports issues on the marker.
    /// </summary>
    private async Task UpdateMarkerPanelMediaAsync(MediaSelectionType mediaType, Func<IThreeSixtyDegreeMediaMarker, MediaSelectionSource, Task> setMediaAsyncFunc, MediaSelectionSource source)
    {
        var selectedMarker = SelectedMarker;

        if (selectedMarker is null)
        {
            return;
        }

        var prevMode = Mode;
        Mode = ThreeSixtyDegreeMediaEditorMode.Blocked;
        using (new WaitCursor())
        {
            // ConfigureAwait(true) resumes on the captured context, so the mode and focus changes
            // that follow run where they started.
            await setMediaAsyncFunc(selectedMarker, source).ConfigureAwait(true);
        }
        Mode = prevMode;

        var focus = mediaType switch
                    {
                        MediaSelectionType.Image => MarkerFocus.Image,
                        MediaSelectionType.Video => MarkerFocus.Video,
                        MediaSelectionType.Audio => MarkerFocus.Audio,
                        _ => throw new ArgumentOutOfRangeException(nameof(mediaType), mediaType, null)
                    };
        await SetFocusAsync(focus);


        // Grab focus so the user can see the change reflected instantly
        browser?.Focus();

        // track analytics
        if (source != MediaSelectionSource.LegacyEditor)
        {
            Zaldaren.Instances.Analytics.Track("360media-insert-label-media", new Dictionary<string, object>
                                                           {
                                                               { "360media-label-media-type", mediaType.ToString() }, { "360media-label-media-source", source.ToString() }
                                                           });
        }

        // Report issues
        selectedMarker.ReportIssues();
    }

    /// <summary>
    /// Builds a complete new marker: a fresh id, colours from the theme and the last accent (never
    /// inverted), and a panel shaped by the image's settings and theme fonts. Image, video and
    /// audio media slots all start present but null.
    /// </summary>
    private async Task AddMarkerInternalAsync(MarkerType markerType, bool fromContextMenu = false)
    {
        var markerData = MarkerMessageData.CreateWithId();

        // Get the colors for the marker theme and the accent color.
        var markerColors = colorService.MapColors(image.MarkerTheme, lastAccentColor ?? ThreeSixtyDegreeMediaMarkerColorService.DefaultAccentColor,
            themeInverted: false, mediaAccentColor: ThemeColor.Empty, useCustomMediaAccentColor: false, panelButtonColor: ThemeColor.Empty);

        
        markerData.Props = new MarkerMessageDataProps
                           {
                               Type = markerType,
                               BackgroundColor = markerColors.MarkerBackgroundColorHtml,
                               ForegroundColor = markerColors.MarkerIconColorHtml,
                               HasPanel = lastHasPanel ?? true,
                               HasHotspotHint = false,
                               EditorVars = new EditorApi.EditorVars().ToJson(false),
                               Panel = new MarkerMessageDataPanel
                                       {
                                           Fill = markerColors.PanelFillColorHtml,
                                           TextColor = markerColors.PanelTextColorHtml,
                                           MediaAccent = markerColors.MediaAccentColorHtml,
                                           HasArrow = image.MarkerConnectorShown,
                                           BorderRadius = image.MarkerBorderRadius,
                                           Title = ThreeSixtyDegreeMediaMarkerTextFormatService.BuildPanelTitleElement(projectProvider.CurrentThemeFonts),
                                           Body = ThreeSixtyDegreeMediaMarkerTextFormatService.BuildPanelBodyElement(projectProvider.CurrentThemeFonts),
                                           Media = new Dictionary<string, PanelMedia>
                                                   {
                                                       { EnumExtensions.StringValue(MarkerMessageDataPanelMediaType.Image), null },
                                                       { EnumExtensions.StringValue(MarkerMessageDataPanelMediaType.Video), null },
                                                       { EnumExtensions.StringValue(MarkerMessageDataPanelMediaType.Audio), null }, }
                                       }
                           };
        // Same icon scale as numbering updates, with content from GetNextIconContent.
        markerData.Props.IconScale = 0.6F;
        markerData.Props.IconSource = new MarkerMessageDataPropsIconSource
                                      {
                                          Content = GetNextIconContent(markerType)
                                      };

        // before we add the marker (with numbered icon), we need to remove focus if any UI elements switch tabs in response.
        await SetFocusAsync(MarkerFocus.None);

        // The context-menu placement uses its own message; the toolbar path sends AddMarker.
        var eventType = fromContextMenu == true
                            ? EditorMessages.PlaceMarkerFromContextMenu
                            : EditorMessages.AddMarker;

        await editorApi.SendEditorMessageAsync<MarkerMessageData>(eventType, markerData);
    }

    /// <summary>
    /// Builds a marker color update message specifying new colors for both system theme and inverted theme.
    /// </summary>
    /// <param name="marker">The marker with the state that should be used to construct the color update message.</param>
    /// <param name="hasHotspotHint"><c>true</c> to include hotspot hint info in the color update message; otherwise <c>false.</c>. Defaults to the state of the provided <paramref name="marker"/>.</param>
    /// <param name="hotspotHintData">The hotspot hint panel content to use. Defaults to the hotspot hint data from the provided <paramref name="marker"/>. (Used to clear the hotspot hint)</param>
    /// <param name="hasTooltip"><c>true</c> to include tooltip info in the color update message; otherwise <c>false.</c>. Defaults to the state of the provided <paramref name="marker"/>.</param>
    /// <param name="tooltipData">The tooltip panel content to use. Defaults to the tooltip data from the provided <paramref name="marker"/>. (Used to clear the tooltip)</param>
    /// <returns>A large marker message containing colors for both system and inverted themes.</returns>
    private MarkerMessageData BuildColorUpdateMessage(IThreeSixtyDegreeMediaMarker marker, bool? hasHotspotHint = null, MarkerMessageDataHotspotHint hotspotHintData = null, bool? hasTooltip = null, MarkerMessageDataSimpleTextField tooltipData = null, int? borderRadius = null)
    {
        // Only the button's id and an optional border radius are set here; a marker without a
        // button sends null. Colour fields come afterwards from the colour service.
        var data = new MarkerMessageData(marker.MarkerId)
                   {
                       Props = new MarkerMessageDataProps
                               {
                                   Panel = new MarkerMessageDataPanel
                                           {
                                               Button = marker.Button != null
                                                            ? new MarkerMessageDataPanelButton(marker.Button.ButtonId)
                                                              {
                                                                  Style =
                                                                      new MarkerMessageDataPanelButtonStyle
                                                                      {
                                                                          BorderRadius = borderRadius
                                                                      }
                                                              }
                                                            : null,
                                           },
                                   HasHotspotHint = hasHotspotHint ?? marker.HasHotspotHint,
                                   HotspotHint = hotspotHintData,
                                   HasTooltip = hasTooltip ?? marker.HasTooltip,
                                   Tooltip = tooltipData
                               }
                   };

        // Colours are mapped from the marker's current model state, so callers must update the
        // model before calling.
        var colors = colorService.MapColors(marker);
        data.ApplyColors(colors);

        return data;
    }

    /// <summary>
    /// A collapsed range of type None, used at startup and after every marker placement.
    /// </summary>
    private void ClearSelection() =>
        Selection = new TextRange
                    {
                        IsCollapsed = true,
                        Type = SelectionType.None
                    };

    /// <summary>
    /// The command notification is marshalled to the UI thread; ZoomChanged itself is raised on the
    /// calling thread.
    /// </summary>
    private void NotifyZoomChanged()
    {
        if (InvokeRequired)
        {
            Invoke(Command.NotifyZoomChanged);
        }
        else
        {
            Command.NotifyZoomChanged();
        }
        ZoomChanged?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>
    /// Routes each page marker event to its handler; an unknown event kind throws.
    /// </summary>
    private void HandleMarkerEvent(object sender, EditorApi.MarkerEventArgs args)
    {
        switch (args.MarkerEvent)
        {
            case EditorApi.MarkerEvents.MarkerUpdated:
                HandleMarkerUpdated(args.Data);
                break;

            case EditorApi.MarkerEvents.MarkersUpdated:
                HandleMarkersUpdated(args.Data);
                break;

            case EditorApi.MarkerEvents.MarkerPlaced:
                HandleMarkerPlaced(args.Data);
                break;

            case EditorApi.MarkerEvents.MarkerRemoved:
                HandleMarkerRemoved(args.Data);
                break;

            case EditorApi.MarkerEvents.MarkerSelected:
                HandleMarkerSelected(args.Data);
                break;

            default:
                throw new ArgumentOutOfRangeException(nameof(args.MarkerEvent));
        }
    }

    private async void HandleBackingSlideSelectedMarkerChangedAsync(object sender, MarkerSelectedEventArgs markerSelectedArgs)
    {
        // This handles the case where another marker in the UI (like one in the timeline) changes
        // the marker that should be selected. For example, by clicking on a
        // marker in the timeline.
        await SelectMarkerAsync(markerSelectedArgs);
    }

    private async void HandleBackingSlideMarkerUpdatedAsync(object sender, MarkerUpdatedEventArgs markerUpdatedEventArgs)
    {
        // Model-side marker updates are passed to the page unchanged.
        await editorApi.SendEditorMessageAsync(EditorMessages.UpdateMarker, markerUpdatedEventArgs.MarkerData);
    }

    private void HandleMarkerPlaced(string markerDataJson)
    {
        // Set on the calling thread before the placement work runs on the UI thread.
        Mode = ThreeSixtyDegreeMediaEditorMode.Default;

        if (InvokeRequired)
        {
            Invoke(new System.Action(OnMarkerPlaced));
        }
        else
        {
            OnMarkerPlaced();
        }

        void OnMarkerPlaced()
        {
            // Snapshots, paste JSON and renumbering take this lock too, so none of them sees a
            // marker half added.
            lock (addMarkerBarrier)
            {
                if (pendingPasteMarkers != null)
                {
                    // Share the code for shape paste handling as what we do for shape paste
                    ((ISlideBase) image.BackingSlide).BeginShapePaste();
                    try
                    {
                        // Get the guid of the marker that was placed.
                        var guidOfNewMarker = ThreeSixtyDegreeMediaEditorMessageData<MarkerMessageData>.FromJson(markerDataJson).Id;

                        // The placed marker must be the one queued for paste; any other id throws.
                        if (pendingPasteMarkers[0].MarkerId != guidOfNewMarker)
                        {
                            throw new InvalidOperationException($"Attempting to handle a newly placed marker. The editor indicated there was a marker pending paste, but the placed marker did not match the pending one.");
                        }

                        // The children are listed before the parent is pasted. Each child is
                        // pasted in turn, and the marker's references move from the child's old
                        // guid to its new one.
                        var children = pendingPasteMarkers[0].Children.ToList();
                        pendingPasteMarkers[0].Paste(new ShapePasteEventArgs(image.BackingSlide, null, null));

                        foreach (var childShape in children)
                        {
                            var originalGuid = childShape.Guid;
                            childShape.Paste(new ShapePasteEventArgs(image.BackingSlide, null, null));

                            ((ITimeCollectionItem) pendingPasteMarkers[0]).UpdateGuids(new GuidChangedEventArgs(originalGuid, childShape.Guid));
                        }

                        pendingPasteMarkers = null;

                        // Release the semaphore acquired when the marker paste was requested.
                        markerPasteSemaphore.Release();
                    }
                    finally
                    {
                        ((ISlideBase) image.BackingSlide).EndShapePaste();
                    }
                }
                else
                {
                    // Handle normal place operation
                    image.BackingSlide.AddMarker(markerDataJson, lastAccentColor ?? ThreeSixtyDegreeMediaMarkerColorService.DefaultAccentColor, image.MarkerTheme, lastIconNumbered ? BackingSlide.GetMaxMarkerNumberedIndex() + 1 : 0);
                }
            }

            // Done
            ClearSelection();
        }
    }

    private void HandleMarkerUpdated(string markerDataJson)
    {
        image.BackingSlide.UpdateMarker(markerDataJson);
    }

    private void HandleMarkersUpdated(string markerDataJson)
    {
        // The payload is a JSON array; each element is turned back into a JSON string and applied
        // as a single update.
        var markerDataJsons = JsonConvert.DeserializeObject<IList<object>>(markerDataJson);
        foreach (var childMarkerDataJson in markerDataJsons)
        {
            HandleMarkerUpdated(childMarkerDataJson.ToString());
        }
    }

    private async void HandleMarkerRemoved(string markerId)
    {
        // The selection is cleared first, so listeners see the MarkerDeleted reason before the
        // model drops the marker.
        if (markerId == selectedMarkerId)
        {
            // Deliberately deselect Marker in Timeline
            await SetSelectedMarkerAsync(null, MarkerSelectionReason.MarkerDeleted);
        }

        image.BackingSlide.DeleteMarker(markerId);
    }

    private void HandleMouseWheel(object sender, EditorApi.MouseWheelEventArgs args)
    {
        // Only Ctrl held alone counts; the sign of DeltaY picks the zoom direction.
        if (Control.ModifierKeys == Keys.Control && CanZoom)
        {
            ZoomPercent = LayeredImage.GetNextZoomPercent(ZoomPercent, args.DeltaY < 0D);
        }
    }

    private void HandleMouseDown(object sender, EditorApi.MouseEventArgs args)
    {
        // A click outside the centred scaled-image rectangle clears the selection on a worker
        // task, without waiting for it.
        if (!Bounds.RelativeCenter(new Rectangle(Point.Empty, CalculateScaledImageSize())).Contains(new Point(args.ClientX, args.ClientY)))
        {
            Task.Run(async () => await SetSelectedMarkerAsync(null, MarkerSelectionReason.MouseDown).ConfigureAwait(false))
                .Forget();
        }

        EditorClicked?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>
    /// Applies a selection the page confirms. A repeat of the current id is ignored. A pending
    /// request must match the echoed id. Under the selection lock the id is stored, the mode
    /// returns to Default on deselection (unless the camera angle is being set), and
    /// SelectedMarkerChanged is raised.
    /// </summary>
    private void HandleMarkerSelected(string markerId)
    {
        if (markerId == selectedMarkerId)
        {
            return;
        }

        if (pendingMarkerSelection is not null)
        {
            if (pendingMarkerSelection?.Marker?.MarkerId != markerId)
            {
                // An echo for a different marker than the pending request throws.
                throw new InvalidOperationException($"Expected a 'marker selected' event to be raised for marker id '{pendingMarkerSelection.Marker?.MarkerId}' but got one for marker id '{markerId}" );
            }
        }

        try
        {
            // Try to lock a marker since we are now selected.
            using (AcquireMarkerSelectionLock())
            {
                selectedMarkerId = markerId;
                var marker = image.BackingSlide.FindThreeSixtyDegreeMediaMarker(selectedMarkerId);

                if (!CommandConditions.IsMode(ThreeSixtyDegreeMediaEditorMode.SettingInitialCameraAngle) && markerId == null)
                {
                    Mode = ThreeSixtyDegreeMediaEditorMode.Default;
                }

                // Selections that started in the page have no pending request and are reported as
                // MouseDown.
                SelectedMarkerChanged?.Invoke(this, new MarkerSelectedEventArgs(marker, pendingMarkerSelection?.Reason ?? MarkerSelectionReason.MouseDown));
            }
        }
        finally
        {
            // The duplication semaphore is released here, once the duplicated copy has been
            // selected.
            if (pendingMarkerSelection?.Reason == MarkerSelectionReason.MarkerDuplicated)
            {
                markerDuplicationSemaphore.Release();
            }

            pendingMarkerSelection = null;
        }
    }

    /// <summary>
    /// Handles page text or media selection changes one at a time. It tracks the last media type,
    /// moves into or out of text-editing mode, refreshes clipboard commands, and may switch ribbon
    /// tabs.
    /// </summary>
    private async void HandleSelectionChanged(object sender, EditorApi.SelectionChangedEventArgs args)
    {
        await selectionChangedSemaphore.WaitAsync();

        try
        {
            var prevSelection = Selection;
            Selection = args.Selection;

            // The new selection is stored even when it equals the old one; only the follow-up work
            // is skipped.
            if (Selection.Equals(prevSelection))
            {
                return;
            }

            if (Selection.MediaType != MediaSelectionType.None && Selection.MediaType != MediaSelectionType.Button)
            {
                LastMediaTypeSelected = Selection.MediaType;
            }

            var inTextEditMode = CommandConditions.IsMode(ThreeSixtyDegreeMediaEditorMode.EditingText);
            var nowInTextEditMode = Selection.Type != SelectionType.None;
            var prevMode = Mode;

            // Leaving text selection resets the mode; entering it resets the page and then sets
            // EditingText.
            if (!nowInTextEditMode && inTextEditMode)
            {
                await ResetEditorModeAsync();
            }
            else if (nowInTextEditMode && !inTextEditMode)
            {
                await ResetEditorModeAsync();
                Mode = ThreeSixtyDegreeMediaEditorMode.EditingText;
            }

            // The Mode setter already raises ModeChanged on a change, so this covers the unchanged
            // case and listeners hear once per distinct selection.
            if (Mode == prevMode)
            {
                ModeChanged?.Invoke(this, Mode);
            }

            // Update the clipboard commands.
            if (InvokeRequired)
            {
                Invoke(Command.NotifyClipboardChanged);
            }
            else
            {
                Command.NotifyClipboardChanged();
            }

            // If Media Selection Type had no selection and now does, select the appropriate ribbon tab and focus the control
            var singleNodeSelected = prevSelection.MediaType != MediaSelectionType.None;
            // Changed text editing modes (e.g., from title to body, opening or closing hint/tip text editing)
            var mediaContainerSelected = Selection.MediaType != MediaSelectionType.None && singleNodeSelected == false || TextSelectionTypeExtensions.IsPanelText(Selection.TextInputType)
                                                                                                                        && TextSelectionTypeExtensions.IsPanelText(prevSelection.TextInputType) == false;
            // True when a hint or tooltip is newly being edited, or when no marker is selected.
            var hintTooltipUpdated = TextSelectionTypeExtensions.IsHintOrTooltip(Selection.TextInputType) && TextSelectionTypeExtensions.IsHintOrTooltip(prevSelection.TextInputType) == false
                                     || SelectedMarker is null;

            // Some commands (such as the video command) invoke the editor to select an editable node (using SelectNodeContents) as a side effect
            // of the operation and we don't want to change tabs
            changingTabSelection = true;
            // The flag is cleared in finally, so a failed tab switch cannot leave focus changes
            // blocked.
            try
            {
                if (mediaContainerSelected && IsRibbonTabSelected(MarkerLabelTabName) == false)
                {
                    if (InvokeRequired)
                    {
                        Invoke(new System.Action(ThreeSixtyDegreeMediaEditor.SelectMarkerLabelRibbonTab));
                    }
                    else
                    {
                        ThreeSixtyDegreeMediaEditor.SelectMarkerLabelRibbonTab();
                    }
                }
                else if (hintTooltipUpdated && IsRibbonTabSelected(MarkerTabName) == false)
                {
                    if (InvokeRequired)
                    {
                        Invoke(new System.Action(ThreeSixtyDegreeMediaEditor.SelectMarkerInformationRibbonTab));
                    }
                    else
                    {
                        ThreeSixtyDegreeMediaEditor.SelectMarkerInformationRibbonTab();
                    }
                }
            }
            finally
            {
                changingTabSelection = false;
            }
        }
        finally
        {
            // Limit scope of semaphore
            selectionChangedSemaphore.Release();
        }
    }

    /// <summary>
    /// Opening the label tab with nothing focused moves page focus to the first media the marker
    /// has, image before video before audio. Leaving it drops the focus, unless media is showing.
    /// </summary>
    private async void HandleSelectedTabChanged(object sender, EventArgs e)
    {
        var newSelectionIsLabel = IsRibbonTabSelected(MarkerLabelTabName);
        var isMediaSelected = Selection.MediaType != MediaSelectionType.None;
        var isMediaShowing = Selection.IsMediaShowing;

        if (newSelectionIsLabel) // Navigated to a label ribbon tab
        {
            // Programmatic tab switches and existing media focus are left alone.
            if (isMediaSelected || changingTabSelection)
            {
                // Disable focus switching when media or buttons are already focused, or we are currently changing the tab selection programmatically (i.e., we
                // selected media via a command)
                return;
            }

            var media = SelectedMarker?.MarkerData?.Props?.Panel?.Media;

            if (media == null)
            {
                // If we don't have media, no reason to focus
                return;
            }

            foreach (var (mediaType, markerFocus) in ThreeSixtyDegreeMediaEditor.FocusableMedia)
            {
                if (media.TryGetValue(EnumExtensions.StringValue(mediaType), out var mediaItem) && mediaItem is not null)
                {
                    // we want media on non-selected marker to disappear when currently selected marker has media
                    await SetFocusAsync(markerFocus);

                    return;
                }
            }
        }
        else // Navigated away from label ribbon (to any other ribbon tab)
        {
            if (!isMediaSelected) // if image, video or audio are not selected then we don't need to change anything
                return;

            if (
                isMediaShowing) //checking to see if media is showing after media is selected -- if the media is showing after the ribbon closes then dont disappear media
                return;

            await SetFocusAsync(MarkerFocus.None);
        }
    }

    private bool IsRibbonTabSelected(string tabName)
    {
        // A tab counts as selected when the ribbon's selected tab carries the command registered
        // under that name.
        return ((RibbonForm) MainFormBase.Current).Ribbon.SelectedTab is RibbonTab tab && tab.Command == Command.GetCommand(tabName);
    }

    private async void HandleInitialCameraAngleSet(object sender, EditorApi.SetInitialCameraAngleEventArgs args)
    {
        // The page reports the chosen view; it is stored on the image and sent to the page again
        // by LoadImageAsync on the next load.
        image.InitialLatitude = args.Latitude;
        image.InitialLongitude = args.Longitude;

        Mode = ThreeSixtyDegreeMediaEditorMode.Default;
        // let's also unselect the label so that the user can drag the image again right after setting the initial view
        await SetSelectedMarkerAsync(null, MarkerSelectionReason.ModeChanged);
    }

    private async void HandleImageMediaCropSet(object sender, EditorApi.SetImageMediaCropEventArgs args)
    {
        await ResetEditorModeAsync();
    }

    private async void HandleResetMode(object sender, EventArgs args)
    {
        await ResetEditorModeAsync();
    }

    private void HandleForceFitInWindowChanged(object sender, EditorApi.ForceFitInWindowEventArgs args)
    {
        ForceFitInWindow = args.ForceFitInWindow;
    }

    private void HandleImageRightClick(object sender, EventArgs e)
        => ExtendContextMenu();

    private void ExtendContextMenu()
    {
        // Cleared first so repeated right clicks do not register the commands twice.
        contextMenuHandler.ClearRegisteredCommands();
        contextMenuHandler.RegisterCustomCommand(Command.GetCommand(ContextMenuInsertMarkerCommandName));
        contextMenuHandler.RegisterCustomCommand(Command.GetCommand(ContextMenuInsertHotspotCommandName));
    }

    private void HandleMediaReady(object sender, EventArgs e)
    {
        UnblockUi();
    }

    private void SetupBlockUi()
    {
        // A panel with the placeholder image and a loading spinner covers the browser until the editor reports
        // that its media is ready.

        placeholderImageContainer = image.Asset?.GetImage(0, false);

        // A half-transparent white spinner centred over the placeholder; it fills blockUiImage,
        // whose bounds OnResize sets.
        loadingSpinner = new PictureBox
                         {
                             Dock = DockStyle.Fill,
                             Image = Zaldaren.ContentLibrary.Resources.Properties.Resources.LoadingAnimation60px,
                             SizeMode = PictureBoxSizeMode.CenterImage,
                             BackColor = Color.FromArgb(128, Color.White),
                             BorderStyle = BorderStyle.None
                         };

        blockUiImage = new PictureBox
                       {
                           Image = placeholderImageContainer?.Image,
                           SizeMode = PictureBoxSizeMode.StretchImage,
                           BorderStyle = BorderStyle.None
                       };

        // Fills the control with the stage background; the chained assignment also gives the
        // editor itself that background.
        blockUiPanel = new Panel
                       {
                           Dock = DockStyle.Fill,
                           BackColor = BackColor = MetroTheme.ColorTable.StageBackgroundColor
                       };

        blockUiImage.Controls.Add(loadingSpinner);
        blockUiPanel.Controls.Add(blockUiImage);
        Controls.Add(blockUiPanel);
    }

    private void BlockUi()
    {
        // The control changes run on the UI thread; Mode is then set on the calling thread.
        void DispatchAction()
        {
            blockUiPanel.Show();
            blockUiPanel.BringToFront();
            browser.Hide();
        }

        if (InvokeRequired)
        {
            Invoke(DispatchAction);
        }
        else
        {
            DispatchAction();
        }
        Mode = ThreeSixtyDegreeMediaEditorMode.Blocked;
    }

    private void UnblockUi()
    {
        // The reverse of BlockUi: show the browser, hide the overlay, and return to Default.
        void DispatchAction()
        {
            browser.Show();
            browser.BringToFront();
            blockUiPanel.Hide();
        }

        if (InvokeRequired)
        {
            Invoke(DispatchAction);
        }
        else
        {
            DispatchAction();
        }
        Mode = ThreeSixtyDegreeMediaEditorMode.Default;
    }

    private MarkerMessageData GetSelectedMarkerMessageData()
    {
        return SelectedMarker?.MarkerData;
    }
    
    private async Task LoadImageAsync()
    {
        // One call sends everything the page needs: the image as a data URI, the initial view,
        // player accent and hotspot colours, effect flags, slide size, settings JSON and all
        // marker JSON.
        var imageData = image.ToDataUri();

        await editorApi.LoadImageAsync(
            imageData,
            image.InitialLatitude,
            image.InitialLongitude,
            ThreeSixtyDegreeMediaMarkerColorService.GetPlayerAccentColor(((Zaldaren.Player.IPlayerContentProvider) ProjectProvider.Current).PlayerFrameData).ToHtml(),
            image.HotspotColor.ToColor(ProjectProvider.CurrentThemeColors, ThemeColorScheme.Default).ToHtml(),
            image.HotspotReveal,
            image.PulseMarkers is not ThreeSixtyDegreeImagePulse.NoPulse,
            image.PulseHotspots is not ThreeSixtyDegreeImagePulse.NoPulse,
            image.Slide.Size.Width,
            image.Slide.Size.Height,
            new EditorSettings(Image.NavigationType).ToJson(false),
            image.BackingSlide.GetMarkerDataJsonDictionary()).ConfigureAwait(true);
    }

    private async Task InitializeEditorAsync()
    {
        // Sends the padding also used by ZoomPercent, the text-editing prompts and the debug build
        // flag.
        await editorApi.InitializeImageAsync(
            BrowserPadding,
            EditingTextPrompts.Instance,
            BuildConfiguration.IsDebug).ConfigureAwait(true);
    }

    private void UpdateEditorLayout()
    {
        // The browser takes the control's bounds. The scaled size goes to the page
        // fire-and-forget, then the control is repainted.
        void DispatchAction()
        {
            SuspendLayout();
            try
            {
                // Resize the browser control so that content is aligned and page does not need to scroll.
                browser.Bounds = Bounds;

                var scaledImageSize = CalculateScaledImageSize();

                Task.Run(async () => await editorApi.ResizeImageAsync(scaledImageSize.Width, scaledImageSize.Height)).Forget();
            }
            finally
            {
                ResumeLayout();
            }

            Invalidate();
        }

        // Nothing happens until the page can run script; the first call after page load does the
        // work.
        if (!IsBrowserInitialized())
        {
            return;
        }

        if (InvokeRequired)
        {
            Invoke(DispatchAction);
        }
        else
        {
            DispatchAction();
        }
    }

    /// <summary>
    /// Truncates to whole pixels: a 1000x500 image at 150% gives 1500x750, and at 33.3% gives
    /// 333x166.
    /// </summary>
    private Size CalculateScaledImageSize()
    {
        var scale = ZoomPercent / 100f;
        var imageWidth = (int) (image.Size.Width * scale);
        var imageHeight = (int) (image.Size.Height * scale);

        return new Size(imageWidth, imageHeight);
    }

    /// <summary>
    /// False before the main frame can run script, and false once Dispose has cleared the browser.
    /// </summary>
    private bool IsBrowserInitialized()
        => browser?.CanExecuteJavascriptInMainFrame ?? false;

    private DialogResult ShowCloseDialog()
    {
        // The three buttons map to Yes, No and Cancel, which CloseAsync reads as save, discard and
        // stay.
        return MessageBoxEx.Show(Zaldaren.Resources.Properties.Resources.ConfirmSaveChanges,
                                 MessageBoxButtons.YesNoCancel,
                                 MessageBoxIcon.Warning,
                                 new[]
                                 {
                                     Properties.Resources.MessageBoxSaveButton,
                                     Properties.Resources.MessageBoxDontSaveButton,
                                     Properties.Resources.MessageBoxCancelButton
                                 });
    }

    /// <summary>
    /// Every close type except an unchanged exit is recorded. Both saving types run the
    /// save-and-close command, and the three exit types run the cancel command.
    /// </summary>
    private async Task<bool> CloseAsync(EditorShutdownType shutdownType)
    {
        if (shutdownType != EditorShutdownType.ExitingNoChanges)
        {
            TrackEditorShutdown(shutdownType);
        }

        switch (shutdownType)
        {
            case EditorShutdownType.Saving:
            case EditorShutdownType.MediaLibrarySaving:
                await Command.GetCommand<SaveAndCloseThreeSixtyDegreeMediaCommand>().ExecuteAsync();
                return true;
            case EditorShutdownType.ExitingNoChanges:
            case EditorShutdownType.ExitingAbandonChanges:
            case EditorShutdownType.MediaLibraryExiting:
                await Command.GetCommand<CancelThreeSixtyDegreeMediaEditCommand>().ExecuteAsync();
                return true;
            default:
                throw new ArgumentOutOfRangeException(nameof(shutdownType));
        }
    }

    /// <summary>
    /// Builds one save event: image settings plus counters. Every counter starts at zero, so each
    /// key is always present.
    /// </summary>
    private void TrackEditorSaveAnalytics()
    {
        var analyticsProps = new Dictionary<string, object>
                             {
                                 { "360media-image-guid", image.Guid.ToString() },
                                 { "360media-navigation-type", image.NavigationType.ToString() },
                                 { "360media-progress-indicator", image.ShowProgressIndicator },
                                 { "360media-theme", image.MarkerTheme.ToString() },
                                 { "360media-marker-border-radius", image.MarkerBorderRadius },
                                 { "360media-marker-connectors", image.MarkerConnectorShown },
                                 { "360media-pulse-markers-type", image.PulseMarkers.ToString() },
                                 { "360media-pulse-hotspots-type", image.PulseHotspots.ToString() },
                                 { "360media-reveal-hotspots-used", image.HotspotReveal },
                                 { "360media-initial-view", $"{image.InitialLatitude},{image.InitialLongitude}" }
                             };

        var analyticsNumericProps = new List<string>
                                    {
                                        "360media-marker-count",
                                        "360media-hotspot-count",
                                        "360media-hotspot-hint-count",
                                        "360media-label-count",
                                        "360media-marker-trigger-count",
                                        "360media-trigger-adjust-var-count",
                                        "360media-trigger-execute-javascript-count",
                                        "360media-trigger-hide-subslide-count",
                                        "360media-trigger-show-subslide-count",
                                        "360media-trigger-jump-to-scene-count",
                                        "360media-trigger-jump-to-slide-count",
                                        "360media-trigger-lightbox-slide-count",
                                        "360media-trigger-jump-to-url-count",
                                        "360media-trigger-send-xapi-count",
                                        "360media-marker-image-only-count",
                                        "360media-marker-video-only-count",
                                        "360media-marker-audio-only-count",
                                        "360media-marker-image-and-audio-count"
                                    }.ToDictionary(kvp => kvp, kvp => 0);

        // Marker types other than Normal and Hotspot throw.
        string GetMarkerTypeAnalyticsPropertyName(MarkerType markerType)
            => markerType switch
               {
                   MarkerType.Normal => "360media-marker-count",
                   MarkerType.Hotspot => "360media-hotspot-count",
                   _ => throw new ArgumentOutOfRangeException(nameof(markerType))
               };

        // Trigger actions outside this list throw, which aborts the save analytics.
        string GetTriggerActionAnalyticsPropertyName(Triggers.Action action)
            => action switch
               {
                   Triggers.Action.showSubSlide => "360media-trigger-show-subslide-count",
                   Triggers.Action.hideSubSlide => "360media-trigger-hide-subslide-count",
                   Triggers.Action.jumpToSlide => "360media-trigger-jump-to-slide-count",
                   Triggers.Action.jumpToScene => "360media-trigger-jump-to-scene-count",
                   Triggers.Action.LightboxSlide => "360media-trigger-lightbox-slide-count",
                   Triggers.Action.adjustVar => "360media-trigger-adjust-var-count",
                   Triggers.Action.jumpToFileUrl => "360media-trigger-jump-to-url-count",
                   Triggers.Action.executeJavaScript => "360media-trigger-execute-javascript-count",
                   Triggers.Action.SendXApiStatement => "360media-trigger-send-xapi-count",
                   _ => throw new ArgumentOutOfRangeException(nameof(action))
               };

        // Only four combinations are counted; a marker with no media, or with video alongside
        // image or audio, is not counted.
        string GetMarkerMediaAnalyticsPropertyName(IThreeSixtyDegreeMediaMarker marker)
        {
            var hasImage = marker.ImageAsset.HasAsset;
            var hasVideo = marker.VideoAsset.HasAsset;
            var hasAudio = marker.AudioAsset.HasAsset;

            if (hasImage && !hasVideo && !hasAudio)
            {
                return "360media-marker-image-only-count";
            }

            if (!hasImage && hasVideo && !hasAudio)
            {
                return "360media-marker-video-only-count";
            }

            if (!hasImage && !hasVideo && hasAudio)
            {
                return "360media-marker-audio-only-count";
            }

            if (hasImage && !hasVideo && hasAudio)
            {
                return "360media-marker-image-and-audio-count";
            }

            return null;
        }

        foreach (var marker in image.BackingSlide.FindThreeSixtyDegreeMediaMarkers())
        {
            // Every marker adds to either the marker count or the hotspot count.
            analyticsNumericProps[GetMarkerTypeAnalyticsPropertyName(marker.MarkerType)] += 1;

            if (marker.HasPanel)
            {
                analyticsNumericProps["360media-label-count"] += 1;
            }

            // Only track hints for context help label
            if (NavigationType is ThreeSixtyDegreeImageNavigationType.Hotspots && marker.MarkerType == MarkerType.Hotspot && marker.HasHotspotHint)
            {
                analyticsNumericProps["360media-hotspot-hint-count"] += 1;
            }

            // Add all triggers
            if (marker.Triggers.Count > 0)
            {
                // Counts markers that have at least one trigger, not triggers; each trigger is
                // also counted by its action below.
                analyticsNumericProps["360media-marker-trigger-count"] += 1;
            }

            // Track media type for each marker
            var markerMediaType = GetMarkerMediaAnalyticsPropertyName(marker);
            if (markerMediaType != null)
            {
                analyticsNumericProps[markerMediaType] += 1;
            }

            // Track individual trigger actions
            foreach (var trigger in marker.Triggers)
            {
                analyticsNumericProps[GetTriggerActionAnalyticsPropertyName(trigger.Data.Action)] += 1;
            }
        }

        foreach (var kvp in analyticsNumericProps)
        {
            analyticsProps.Add(kvp.Key, kvp.Value);
        }

        Zaldaren.Instances.Analytics.Track("360media-editor-save", analyticsProps);
    }

    private void TrackEditorShutdown(EditorShutdownType shutdownType)
    {
        // Stops the clock and reports whole seconds; 90.9 seconds are sent as 90.
        editorStopwatch.Stop();
        Zaldaren.Instances.Analytics.Track("360media-editor-closes", new Dictionary<string, object>
                                                  {
                                                      { "360media-time-in-editor-secs", (int) editorStopwatch.Elapsed.TotalSeconds },
                                                      { "360media-editor-close-type", shutdownType.ToString() },
                                                  });
    }

    /// <summary>
    /// The explicit interface members below forward to the base control, so callers see the
    /// control's own behaviour through the interface.
    /// </summary>
    Point IThreeSixtyDegreeMediaEditor.GetMousePosition()
        => Control.MousePosition;

    Point IThreeSixtyDegreeMediaEditor.PointToClient(Point point)
        => base.PointToClient(point);

    string Zaldaren.Doubles.Windows.Forms.IControl.Name
        => base.Name;

    string Zaldaren.Doubles.Windows.Forms.IControl.AccessibleName
        => base.AccessibleName;

    bool Zaldaren.Doubles.Windows.Forms.IControl.Focus()
        => base.Focus();

    void Zaldaren.Doubles.Windows.Forms.IControl.BringToFront()
        => base.BringToFront();

    void Zaldaren.Doubles.Windows.Forms.IControl.SendToBack()
        => base.SendToBack();

    object Zaldaren.Doubles.Windows.Forms.IControl.Invoke(Delegate method)
        => base.Invoke(method);

    IAsyncResult Zaldaren.Doubles.Windows.Forms.IControl.BeginInvoke(Delegate method)
        => base.BeginInvoke(method);

    Form Zaldaren.Doubles.Windows.Forms.IControl.FindForm()
        => base.FindForm();

    /// <summary>
    /// A blank hint with a default marker, a default panel and a body built from the theme fonts.
    /// </summary>
    private MarkerMessageDataHotspotHint CreateBlankHotspotHintData()
    {
        var data = new MarkerMessageDataHotspotHint
                   {
                       Marker = new MarkerMessageDataHotspotHintMarker(),
                       Panel = new MarkerMessageDataSimpleTextFieldPanel(),
                       Body = ThreeSixtyDegreeMediaMarkerTextFormatService.BuildSimpleTextFieldBody(projectProvider.CurrentThemeFonts, 250),
                   };

        data.Marker.ApplyDefaults();
        data.Panel.ApplyDefaults();

        return data;
    }

    /// <summary>
    /// A blank tooltip with a default panel and a body built from the theme fonts.
    /// </summary>
    private MarkerMessageDataSimpleTextField CreateBlankTooltipData()
    {
        var data = new MarkerMessageDataSimpleTextField
                   {
                       Panel = new MarkerMessageDataSimpleTextFieldPanel(),
                       Body = ThreeSixtyDegreeMediaMarkerTextFormatService.BuildSimpleTextFieldBody(projectProvider.CurrentThemeFonts, 35),
                   };

        data.Panel.ApplyDefaults();

        return data;
    }

    /// <summary>
    /// Static, so other classes can open the tabs without an editor instance.
    /// </summary>
    internal static void SelectMarkerLabelRibbonTab()
    {
        ((RibbonForm) MainFormBase.Current).Ribbon.SelectTab(Command.GetCommand(MarkerLabelTabName));
    }

    internal static void SelectMarkerInformationRibbonTab()
    {
        ((RibbonForm) MainFormBase.Current).Ribbon.SelectTab(Command.GetCommand(MarkerTabName));
    }

    /// <summary>
    /// The F12 command for internal users; it opens the developer tools of the current slide view's
    /// editor, if there is one.
    /// </summary>
    private sealed class ShowDevToolsCommand : Commands.BaseCommand
    {
        public override string Text => nameof(ShowDevToolsCommand);

        public override string ToolTipTitle => string.Empty;

        protected override void OnExecute(params object[] values)
        {
            SlideView.ThreeSixtyDegreeMediaEditor?.browser?.ShowDevTools();
        }

        protected override void OnUpdate()
        {
            // Enabled only while an editor is open and the signed-in user is internal.
            Enabled = SlideView?.ThreeSixtyDegreeMediaEditor != null && Identification.IsInternal;
        }
    }

    /// <summary>
    /// The media-library values are handled by CloseAsync just like Saving and the no-change exits.
    /// </summary>
    private enum EditorShutdownType
    {
        Saving,
        ExitingNoChanges,
        ExitingAbandonChanges,
        MediaLibrarySaving,
        MediaLibraryExiting
    }

    /// <summary>
    /// A simple wrapper to acquire a lock (that doesn't await) and release it when this instance is disposed.
    /// </summary>
    private sealed class SemaphoreLockWrapper : IDisposable
    {
        private readonly SemaphoreSlim semaphore;
        /// <summary>
        /// Fixed one-second limit on acquiring the semaphore.
        /// </summary>
        private readonly TimeSpan timeout = TimeSpan.FromSeconds(1);

        /// <summary>
        /// Initializes a new instance of the <see cref="SemaphoreLockWrapper"/> class.
        /// </summary>
        public SemaphoreLockWrapper(SemaphoreSlim semaphore)
        {
            // Logs the count before waiting, which helps trace timeouts.
            Loggers.ThreeSixtyDegreeMedia.LogInformation("Acquiring lock via semaphore; CurrentCount = {CurrentCount}", semaphore.CurrentCount);

            this.semaphore = semaphore;

            // The wait is synchronous and blocks the calling thread; failing to get the semaphore
            // in time throws instead of continuing without it.
            if (!this.semaphore.Wait(timeout))
            {
                throw new InvalidOperationException("Failed to acquire semaphore before timeout.");
            }
        }

        /// <inheritdoc/>
        public void Dispose()
            => semaphore.Release();
    }

    /// <summary>
    /// A wrapper for <see cref="RibbonMovieEditorCommand.IEditableVideo"/> for use with the 360 degree media editor
    /// </summary>
    private sealed class VideoShim : RibbonMovieEditorCommand.IEditableVideo
    {
        private readonly ThreeSixtyDegreeMediaEditor editor;
        private readonly IThreeSixtyDegreeMediaMarker marker;

        /// <summary>
        /// Gets whether this video was imported or is newly created.
        /// </summary>
        public bool IsImported => Asset != null && !string.IsNullOrEmpty(Asset.Source) && Asset.Source != Asset.OriginalFilename;

        /// <summary>
        /// Reads the marker's current state on every access rather than copying it.
        /// </summary>
        public bool HasAsset => marker.VideoAsset.HasAsset;
        public IAsset Asset => marker.VideoAsset.Asset;
        public IAsset SourceAsset => marker.Assets.FindAsset(marker.VideoAsset.SourceAssetGuid);

        public IAsset ClosedCaptionsAsset
        {
            get => marker.Assets.FindAsset(marker.VideoAsset.ClosedCaptionsGuid);
            // Assigning null clears the captions by storing an empty guid.
            set => marker.SetClosedCaptionsGuid(marker.VideoAsset, value?.Guid ?? Guid.Empty);
        }

        public CaptionableMediaAsset CaptionableMediaAsset => new(marker.VideoAsset.PrimaryAsset);

        public bool SupportsImportedClosedCaptions => marker.VideoAsset.Asset != null;

        private VideoShim(ThreeSixtyDegreeMediaEditor editor, IThreeSixtyDegreeMediaMarker marker)
        {
            this.editor = editor;
            this.marker = marker;
        }

        /// <summary>
        /// Replaces the video through the editor as if chosen in the video editor, then records the
        /// source asset, or an empty guid when there is none.
        /// </summary>
        public async void UpdateAssets(IAsset newVideoAsset, IAsset sourceAsset, string outputFilePath)
        {
            await editor.SetMarkerPanelVideoAsync(newVideoAsset as IVideoAsset, MediaSelectionSource.VideoEditor);
            marker.SetSourceAssetGuid(marker.VideoAsset, sourceAsset?.Guid ?? Guid.Empty);
        }

        public static RibbonMovieEditorCommand.IEditableVideo From(ThreeSixtyDegreeMediaEditor editor, IThreeSixtyDegreeMediaMarker marker)
        {
            // Null when there is no marker or the marker has no video.
            if (marker == null || !marker.VideoAsset.HasAsset)
            {
                return null;
            }

            return new VideoShim(editor, marker);
        }
    }

    private sealed class AudioShim : IEditableAudio
    {
        private readonly ThreeSixtyDegreeMediaEditor editor;
        private readonly IThreeSixtyDegreeMediaMarker marker;

        /// <summary>
        /// Reads the marker's audio state on every access.
        /// </summary>
        public IAsset Asset => marker.AudioAsset.Asset;
        public IAsset SourceAsset => marker.Assets.FindAsset(marker.AudioAsset.SourceAssetGuid);

        public IAsset ClosedCaptionsAsset
        {
            get => marker.Assets.FindAsset(marker.AudioAsset.ClosedCaptionsGuid);
            // Assigning null stores an empty captions guid.
            set => marker.SetClosedCaptionsGuid(marker.AudioAsset, value?.Guid ?? Guid.Empty);
        }

        public CaptionableMediaAsset CaptionableMediaAsset => new(marker.AudioAsset.PrimaryAsset);

        public bool SupportsImportedClosedCaptions => marker.AudioAsset.Asset != null;
        
        private AudioShim(ThreeSixtyDegreeMediaEditor editor, IThreeSixtyDegreeMediaMarker marker)
        {
            this.editor = editor;
            this.marker = marker;
        }

        /// <inheritdoc />
        public string GetSynthesizedTextForLanguage(ILanguage language)
            => marker.AudioAsset.PrimaryAsset.GetSynthesizedTextForLanguage(language);

        /// <inheritdoc />
        public IVoice GetVoiceForLanguage(ILanguage language)
            => marker.AudioAsset.PrimaryAsset.GetVoiceForLanguage(language);

        /// <inheritdoc />
        public async Task UpdateAssetsAsync(IAsset newAudioAsset, IAsset sourceAsset)
        {
            // Replaces the audio through the editor with the audio-editor source, then records the
            // source asset guid.
            await editor.SetMarkerPanelAudioAsync(newAudioAsset as IAudioAsset, MediaSelectionSource.AudioEditor);
            marker.SetSourceAssetGuid(marker.AudioAsset, sourceAsset?.Guid ?? Guid.Empty);
        }

        public static AudioShim From(ThreeSixtyDegreeMediaEditor editor, IThreeSixtyDegreeMediaMarker marker)
        {
            // Only a null marker returns null; a marker without audio still gets a wrapper.
            if (marker == null)
            {
                return null;
            }

            return new AudioShim(editor, marker);
        }
    }
}
