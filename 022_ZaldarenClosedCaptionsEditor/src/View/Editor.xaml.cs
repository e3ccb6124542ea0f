/*
 * Hosts the closed-captions editor view. It builds one ClosedCaptionsPackage per culture in the
 * editor arguments and shows the package that DisplayLanguage selects. Most properties and
 * commands forward to that package's timeline data, playback, dragger and undo state. The
 * constructor wires each package's playhead and caption streams, the zoom stream and the
 * TimelineScroller's events into property-change notifications, playhead updates and waveform
 * redraws. LoadMediaAsync waits for the media page, loads video while audio is extracted in the
 * background, parses or generates captions, loads them on the dispatcher, then builds and draws
 * the waveform. Dispose cancels a pending load and disposes every package and the media player.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reactive.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using Zaldaren.ClosedCaptions;
using Zaldaren.ClosedCaptions.Parsers;
using Zaldaren.ClosedCaptionsEditor.Commands;
using Zaldaren.ClosedCaptionsEditor.EventArgs;
using Zaldaren.ClosedCaptionsEditor.Tools;
using Zaldaren.ClosedCaptionsEditor.TimelineDragging;
using Zaldaren.ClosedCaptionsEditor.TimelineScroll;
using Zaldaren.ClosedCaptionsEditor.UndoRedo;
using Zaldaren.ClosedCaptionsEditor.ViewModel;
using Zaldaren.ClosedCaptionsEditor.Waveform;
using Zaldaren.Configuration;
using Zaldaren.Design;
using Zaldaren.Design.Ai.Captions;
using Zaldaren.Design.ClosedCaptions;
using Autofac;
using Microsoft.VisualStudio.Threading;
using Zaldaren.Diagnostics;
using Zaldaren.Doubles.Diagnostics;
using Zaldaren.Translation;
using Direction = Zaldaren.ClosedCaptionsEditor.Direction;
using ClosedCaptionsEditorFile = Zaldaren.Design.ClosedCaptions.ClosedCaptionsEditorFile;

namespace Zaldaren.ClosedCaptionsEditor.View
{
    public partial class Editor : System.Windows.Controls.UserControl, INotifyPropertyChanged, IEditor, IDisposable
    {
        /// <summary>
        /// Scaling used when the arguments give none; at 100 the 14 px preview size is used
        /// unchanged.
        /// </summary>
        private const int DefaultCaptionPreviewFontScalingPercentage = 100;
        private const string DefaultCaptionFontFamily = "Open Sans";
        private const int DefaultCaptionPreviewFontPx = 14;
        /// <summary>
        /// The caption preview may take at most this share of the control's width, e.g. 0.6 of a
        /// 1000 px wide editor gives 600 px.
        /// </summary>
        private const float MaxCaptionPreviewWidthFactor = 0.6f;

        /// <summary>
        /// Step used by Nudge and Extend: 250 ms normally, 500 ms while Shift is held.
        /// </summary>
        private const int ShortNudgeDurationMs = 250;
        private const int LongNudgeDurationMs = 500;

        /// <summary>
        /// Null until first assigned. While it is null, every forwarding property below
        /// (TimelineData, TimelinePlayback, CaptionDragger…) returns null.
        /// </summary>
        private ClosedCaptionsPackage displayPackage;
        /// <summary>
        /// Filled lazily by the JoinableTaskFactory property from the container on first use.
        /// </summary>
        private JoinableTaskFactory joinableTaskFactory;
        private TimelineView timelineView;
        private MediaPlayback mediaPlayback;
        private UserInterfaceLayout userInterfaceLayout;
        private double scrollMargin;
        /// <summary>
        /// Playhead x in pixels measured from the left edge of the visible timeline.
        /// PlayheadPosition adds VisibleTimelineLeft to get the absolute position.
        /// </summary>
        private double relativePlayHeadPosition;
        /// <summary>
        /// True from a press on the playhead or its grid until a mouse-up on the playhead, or until
        /// a move is seen without the left button pressed.
        /// </summary>
        private bool isDraggingPlayhead;
        /// <summary>
        /// Chooses what Nudge moves: the playhead when set, the playhead caption otherwise. Set by
        /// StartDraggingPlayhead and cleared by WindowMouseDown.
        /// </summary>
        private bool isPlayheadFocused;
        private bool isGenerating;
        private bool isGenerationError;
        private string aiCaptionsFailureReason;

        /// <summary>
        /// Keyed by culture name. The empty-string key is the invariant package that
        /// GetPackageForLanguage falls back to.
        /// </summary>
        private readonly Dictionary<string, ClosedCaptionsPackage> packages = new Dictionary<string, ClosedCaptionsPackage>();

        public Editor()
        {
            CaptionFontFamily = Instances.EditorArguments.CaptionsFontFamily ?? DefaultCaptionFontFamily;
            // Divides by 100f so fractional scales survive, e.g. 150 % gives 14 * 1.5 = 21 px,
            // where integer division would give 14. No value in the arguments gives 100, i.e. 14
            // px.
            CaptionFontSize = DefaultCaptionPreviewFontPx * (Instances.EditorArguments.CaptionsFontScalingPercentage.GetValueOrDefault(DefaultCaptionPreviewFontScalingPercentage) / 100f);

            foreach (ClosedCaptionsEditorFile editorFile in Instances.EditorArguments.Files)
            {
                // A later file with the same culture replaces the earlier package.
                packages[editorFile.Culture] = new ClosedCaptionsPackage(editorFile);
            }

            // Must run before the named XAML elements (MediaPlayer, ScrollViewer, Waveform…) are
            // used below, since they are only set by it.
            InitializeComponent();

            // processFactory is a field initializer, so it is already set when the constructor
            // body runs.
            audioExtractor = new AudioExtractor(processFactory, Loggers.ClosedCaptionsEditor);

            DeleteCommand = new DeleteCaptionCommand(MainWindow.LoadingState, this);
            SplitCommand = new ActionCommand("SplitCaption", SplitCaption, CanSplitCaption);

            // One MediaPlayback wraps the single XAML player and is shared by the timeline view
            // and every package.
            MediaPlayback = new MediaPlayback(MediaPlayer);

            // A single TimelineView is shared by all packages, so zoom carries over when the
            // display language changes. The DisplayPackage setter resets the scroll offset.
            timelineView = new TimelineView(MediaPlayback, ScrollViewer);
            // Subscriptions are made for every package, not just the displayed one, so events from
            // any package raise the editor's notifications.
            foreach (ClosedCaptionsPackage package in packages.Select(value => value.Value))
            {
                package.Initialize(timelineView, MediaPlayback, NotifyTimelineCaptionsInvalidated);
                package.TimelinePlayback.WhenPlayheadPositionChanged.Subscribe((pos) =>
                {
                    UpdatePlayhead(pos);
                    // Re-raised on every playhead move so bindings re-query
                    // TimelineData.CanAddCaption.
                    OnPropertyChanged(nameof(CanAddNewCaption));
                });

                package.TimelinePlayback.IsPlayingChanged += (_, _) => OnPropertyChanged(nameof(IsPlaying));
                package.TimelineData.WhenPlayheadCaptionChanged.Subscribe(_ =>
                {
                    // A change of the caption under the playhead affects both derived visibility
                    // properties.
                    OnPropertyChanged(nameof(IsCaptionUnderPlayhead));
                    OnPropertyChanged(nameof(IsInspectionCaptionOverlayVisible));
                });
            }

            // Runs on every zoom: pause, restore focus, recompute the spare width, recenter on the
            // current media time, then redraw waveform and playhead at the new scale. Centering
            // comes first so the redraw uses the new offset.
            timelineView.WhenZoomChanged.Subscribe(_ =>
            {
                Pause();
                MainWindow.FocusManager.RestoreFocus();
                OnPropertyChanged(nameof(ExcessTimelineAreaWidth));
                TimelineView.Center(MediaPlayback.Value);
                DrawWaveform();
                UpdatePlayhead(MediaPlayback.Value);
            });

            // These events release LoadMediaAsync's awaits. The page event is never reset, while
            // the video event is reset before each LoadVideo.
            MediaPlayer.PageLoaded += (_, _) => pageLoadedEvent.Set();
            MediaPlayer.VideoLoaded += (_, _) => videoLoadedEvent.Set();
            // Only IsPlaying is refreshed when playback ends.
            MediaPlayer.PlaybackEnded += (_, _) => OnPropertyChanged(nameof(IsPlaying));

            // Takes a lambda so the scroller always reads the current DisplayPackage's
            // TimelinePlayback, which is still null at construction.
            scroller = new TimelineScroller(timelineView, () => TimelinePlayback);
            scroller.WhenPlayheadScrolled.Subscribe((playheadPosition) =>
            {
                // While a caption drag drives the auto-scroll, the caption follows the time under
                // the scrolled position and the playhead is drawn where the dragger reports.
                // Scrolling stops as soon as DragTo refuses the move.
                if (CaptionDragger.IsDragging)
                {
                    bool dragSuccessful = CaptionDragger.DragTo(timelineView.PositionToTime(playheadPosition));
                    // Converts the dragger's playhead time to an absolute pixel position and
                    // subtracts the visible left edge. A null time is drawn at time zero.
                    RelativePlayHeadPosition = timelineView.TimeToPosition(CaptionDragger.PlayheadPosition ?? TimeSpan.Zero) - timelineView.VisibleTimelineLeft;
                    if (!dragSuccessful)
                        scroller.StopScrolling();
                }
                else
                    RelativePlayHeadPosition = (playheadPosition - timelineView.VisibleTimelineLeft);
            });
            // At each pause the waveform is drawn through DrawWaveformCore, because DrawWaveform
            // skips while scrolling. Playback is then seeked to the dragged caption's playhead or
            // the scrolled position.
            scroller.WhenScrollPausedForUIUpdate.Subscribe((playheadPosition) =>
            {
                DrawWaveformCore();
                var movedNow = CaptionDragger.IsDragging ? (CaptionDragger.PlayheadPosition ?? TimeSpan.Zero) : timelineView.PositionToTime(playheadPosition);
                TimelinePlayback.Seek(movedNow);
            });

            // DrawWaveform runs here because IsScrolling is false again. The rest only finishes an
            // active caption drag.
            scroller.ScrollEnded += (_, _) =>
            {
                DrawWaveform();

                if (!CaptionDragger.IsDragging) return;

                // Ends the drag before invalidating captions so listeners see the final caption
                // positions, then seeks to the dragger's playhead when it has one.
                CaptionDragger.StopDragging();
                NotifyTimelineCaptionsInvalidated();
                if (CaptionDragger.PlayheadPosition != null)
                {
                    TimelinePlayback.Seek(CaptionDragger.PlayheadPosition.Value);
                }
            };
        }

        /// <summary>
        /// Switching packages stops editing on the outgoing caption, resets the scroll to the start
        /// and reloads media for the new package.
        /// </summary>
        public ClosedCaptionsPackage DisplayPackage
        {
            get => displayPackage;
            set
            {
                // Reassigning the same package works as a refresh: every caption reloads and media
                // is not reloaded.
                if (ReferenceEquals(displayPackage, value))
                {
                    foreach (Caption caption in TimelineData.Captions)
                    {
                        caption.Reload();
                    }

                    return;
                }

                ClosedCaptionsPackage previousPackage = displayPackage;
                // The outgoing package's editing caption leaves edit mode so it is not still
                // editing while another language is shown.
                Caption previouslyEditingCaption = previousPackage?.CaptionStateManager.EditingCaption;
                if (previouslyEditingCaption != null)
                {
                    if (previouslyEditingCaption.IsEditing)
                    {
                        previouslyEditingCaption.IsEditing = false;
                    }
                }

                displayPackage = value;
                // The first assignment, from null, does not start a media load here.
                if (previousPackage != null)
                {
                    timelineView.VisibleTimelineLeft = 0;
                    // Fire-and-forget: LoadMediaAsync reports its own failures and clears the
                    // loading state.
                    JoinableTaskFactory.RunAsync(LoadMediaAsync).Forget();
                }
                OnPropertyChanged();
            }
        }
        
        /// <summary>
        /// Builds a new list on each read, so callers get a snapshot.
        /// </summary>
        public List<ClosedCaptionsPackage> Packages { get => packages.Values.ToList(); }

        /// <summary>
        /// Looks up the language's culture name, falling back to the invariant package. E.g.
        /// "fr-FR" with no French file but an invariant one gives the invariant package. A null
        /// language goes straight to the fallback. Returns null when neither exists.
        /// </summary>
        public ClosedCaptionsPackage GetPackageForLanguage(ILanguage language)
        {
            string culture = Equals(language, null) ? string.Empty : language.Name;
            if (!string.IsNullOrEmpty(culture) && packages.TryGetValue(culture, out ClosedCaptionsPackage package))
            {
                return package;
            }

            return packages.TryGetValue(string.Empty, out ClosedCaptionsPackage invariantPackage) ? invariantPackage : null;
        }

        private JoinableTaskFactory JoinableTaskFactory => joinableTaskFactory ??= Zaldaren.Configuration.ContainerFactoryBase.Container.Resolve<JoinableTaskFactory>();

        /// <summary>
        /// Null until LoadMediaAsync creates the renderer for the display package, which is why
        /// DrawWaveformCore calls it with ?.
        /// </summary>
        private WaveformRenderer WaveformRenderer => GetPackageForLanguage(DisplayLanguage).WaveformRenderer;

        public ILanguage PrimaryLanguage { get; set; } = Zaldaren.Translation.Language.Invariant;
        /// <summary>
        /// Starts equal to PrimaryLanguage's default, so setting DisplayLanguage to Invariant first
        /// raises nothing and does not set DisplayPackage.
        /// </summary>
        private ILanguage displayLanguage = Zaldaren.Translation.Language.Invariant;

        public TimelineView TimelineView
        {
            get => timelineView;
            set
            {
                // ExcessTimelineAreaWidth depends on the view's width, so it is raised too.
                timelineView = value; OnPropertyChanged(); OnPropertyChanged(nameof(ExcessTimelineAreaWidth));
            }
        }
        public MediaPlayback MediaPlayback
        {
            get => mediaPlayback;
            set
            {
                mediaPlayback = value;
                OnPropertyChanged();
            }
        }

        public ILanguage DisplayLanguage
        {
            get => displayLanguage;
            set
            {
                // Compared with Equals, so an equal language object does not trigger a switch.
                if (!Equals(displayLanguage, value))
                {
                    displayLanguage = value;
                    // Assigning DisplayPackage here may start a media reload, see its setter.
                    DisplayPackage = GetPackageForLanguage(displayLanguage);
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Replaces the preview text in the box for the current layout: the video overlay for video
        /// files, the audio box otherwise. Needs UserInterfaceLayout, which LoadMediaAsync sets.
        /// </summary>
        public void SetCaptionTextPreview(List<Inline> text)
        {
            if (UserInterfaceLayout.IsVideoFile)
            {
                VideoPreviewBox.Inlines.Clear();
                VideoPreviewBox.Inlines.AddRange(text);
            }
            else
            {
                AudioPreviewBox.Inlines.Clear();
                AudioPreviewBox.Inlines.AddRange(text);
            }

            OnPropertyChanged(nameof(IsInspectionCaptionOverlayVisible));
        }

        public UserInterfaceLayout UserInterfaceLayout
        {
            get => userInterfaceLayout;
            set
            {
                userInterfaceLayout = value;
                OnPropertyChanged();
            }
        }

        public string CaptionFontFamily { get; }

        public double CaptionFontSize { get; }

        public double CaptionPreviewMaxWidth => ActualWidth * MaxCaptionPreviewWidthFactor;

        /// <summary>
        /// Shown only when a caption is under the playhead and that caption has text.
        /// </summary>
        public bool IsInspectionCaptionOverlayVisible => (TimelineData?.PlayheadCaption?.HasText ?? false) && IsCaptionUnderPlayhead;

        public double ScrollMargin
        {
            get => scrollMargin;
            set
            {
                scrollMargin = value;
                OnPropertyChanged();
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public event EventHandler<System.EventArgs> TimelineCaptionsInvalidated;
        public ICommand DeleteCommand { get; }
        public ICommand SplitCommand { get; }

        /// <summary>
        /// Spare width to the right of the timeline, e.g. editor 1200 px and timeline 900 px gives
        /// 300. A wider timeline gives 0, and with no TimelineView the lifted null also becomes 0.
        /// </summary>
        public double ExcessTimelineAreaWidth => Math.Max((ActualWidth - (TimelineView?.Width)) ?? 0, 0);
        public bool IsPlaying => MediaPlayback?.IsPlaying ?? false;
        /// <summary>
        /// The ?? applies to the whole sum, so with no TimelineView the result is 0, not the
        /// relative position.
        /// </summary>
        public double PlayheadPosition => RelativePlayHeadPosition + (TimelineView?.VisibleTimelineLeft) ?? 0;

        public bool CanAddNewCaption => TimelineData.CanAddCaption();
        /// <summary>
        /// Raises PlayheadPosition as well because it is derived from this value.
        /// </summary>
        public double RelativePlayHeadPosition
        {
            get => relativePlayHeadPosition;
            set
            {
                relativePlayHeadPosition = value;
                OnPropertyChanged();
                OnPropertyChanged(nameof(PlayheadPosition));
            }
        }

        /// <summary>
        /// The cast yields null if the package's ITimelineData is not a TimelineData.
        /// </summary>
        public TimelineData TimelineData => DisplayPackage?.TimelineData as TimelineData;
        public ICaptionStateManager CaptionStateManager => DisplayPackage?.CaptionStateManager;
        public TimelinePlayback TimelinePlayback => DisplayPackage?.TimelinePlayback;
        public CaptionPositionCalculator CaptionPositionCalculator => DisplayPackage?.CaptionPositionCalculator;
        internal TimelineStateObserver TimelineStateObserver => DisplayPackage?.TimelineStateObserver;
        public CaptionDragger CaptionDragger => DisplayPackage?.CaptionDragger;
        /// <summary>
        /// Null when no package is displayed or the observer is absent.
        /// </summary>
        internal TimelineUndoRedo UndoStack => TimelineStateObserver?.UndoStack;
        public string CurrentMediaFilePath => DisplayPackage?.File?.MediaInputPath;
        public bool IsEditingCaption => DisplayPackage?.TimelineData?.PlayheadCaption?.IsEditing ?? false;
        ITimelineData IEditor.TimelineData => DisplayPackage?.TimelineData;
        IMediaPlayback IEditor.MediaPlayback => MediaPlayback;
        public bool IsCaptionUnderPlayhead => DisplayPackage?.TimelineData?.PlayheadCaption != null;
        /// <summary>
        /// The generation overlay shows while AI captions are running or after they failed.
        /// </summary>
        public bool ShowOverlay => IsGenerating || IsGenerationError;
        /// <summary>
        /// Each setter re-raises every overlay property derived from it, so header, description and
        /// retry bindings stay in step.
        /// </summary>
        public bool IsGenerating
        {
            get => isGenerating;
            set
            {
                isGenerating = value;
                OnPropertyChanged();
                OnPropertyChanged(nameof(ShowOverlay));
                OnPropertyChanged(nameof(OverlayHeader));
                OnPropertyChanged(nameof(OverlayDescription));
            }
        }
        public bool IsGenerationError
        {
            get => isGenerationError;
            set
            {
                isGenerationError = value;
                OnPropertyChanged();
                OnPropertyChanged(nameof(ShowOverlay));
                OnPropertyChanged(nameof(OverlayHeader));
                OnPropertyChanged(nameof(OverlayDescription));
                OnPropertyChanged(nameof(CanRetry));
            }
        }
        /// <summary>
        /// Retry is offered only for failures without a known reason. A stated reason hides it.
        /// </summary>
        public bool CanRetry => IsGenerationError && !HasKnownFailureReason;
        public string AiCaptionsFailureReason
        {
            get => aiCaptionsFailureReason;
            set
            {
                aiCaptionsFailureReason = value;
                OnPropertyChanged();
                OnPropertyChanged(nameof(HasKnownFailureReason));
                OnPropertyChanged(nameof(CanRetry));
                OnPropertyChanged(nameof(OverlayDescription));
            }
        }
        public bool HasKnownFailureReason => !string.IsNullOrEmpty(AiCaptionsFailureReason);

        /// <summary>
        /// Generating takes precedence over error. With neither, the header is empty.
        /// </summary>
        public string OverlayHeader
        {
            get
            {
                if (IsGenerating)
                {
                    return Design.Properties.Resources.AiCaptionsGenerating;
                }

                return IsGenerationError ? Design.Properties.Resources.AiCaptionsError : string.Empty;
            }
        }
        /// <summary>
        /// While generating, the progress text is used. After an error, the stated reason is shown
        /// if there is one, otherwise the generic error text.
        /// </summary>
        public string OverlayDescription
        {
            get
            {
                if (IsGenerating)
                {
                    return Properties.Resources.AiCaptionsGeneratingDescription;
                }

                if (!IsGenerationError) return string.Empty;

                return !HasKnownFailureReason ? Design.Properties.Resources.AiCaptionsErrorDescription : AiCaptionsFailureReason;
            }
        }
        public IAiCaptionGeneratorManager AiCaptionGeneratorManager { get; set; }
        private readonly ProcessFactory processFactory = new ProcessFactory();
        /// <summary>
        /// Its token is captured by each LoadMediaAsync run and cancelled by Dispose, ending the
        /// load at its next check.
        /// </summary>
        private readonly CancellationTokenSource disposalCts = new CancellationTokenSource();
        private readonly AsyncManualResetEvent pageLoadedEvent = new AsyncManualResetEvent();
        private readonly AsyncManualResetEvent videoLoadedEvent = new AsyncManualResetEvent();
        private readonly AudioExtractor audioExtractor;
        private readonly TimelineScroller scroller;
        /// <summary>
        /// Cancels before disposing so a load in progress observes cancellation, then disposes
        /// every package and the player.
        /// </summary>
        public void Dispose()
        {
            disposalCts.Cancel();
            disposalCts.Dispose();

            foreach (ClosedCaptionsPackage package in packages.Values)
            {
                package.Dispose();
            }

            MediaPlayer?.Dispose();
        }

        public void DeleteSelectedCaption()
        {
            // CanAddNewCaption is raised afterwards because the deletion can free the spot at the
            // playhead.
            TimelineData.DeletePlayheadCaption();
            OnPropertyChanged(nameof(CanAddNewCaption));
        }

        /// <summary>
        /// Order matters: the page must be loaded before LoadVideo, audio must be ready before
        /// default captions can be generated, and captions must be loaded before the waveform and
        /// ruler. Cancellation is checked after each await. The UI is marked loading until the end,
        /// or until an unexpected failure.
        /// </summary>
        public async Task LoadMediaAsync()
        {
            CancellationToken cancellationToken = disposalCts.Token;
            // Lets the failure path clear the loading state only if this run set it.
            var hasSetLoading = false;

            try
            {
                var mediaLoadArguments = new MediaLoadArguments(Instances.EditorArguments.FileForLanguage(DisplayLanguage));
                MainWindow.LoadingState.SetLoading();
                hasSetLoading = true;
                UserInterfaceLayout = new UserInterfaceLayout(mediaLoadArguments.MediaType);
                // The package comes from the language in the load arguments and is used for
                // everything below.
                ClosedCaptionsPackage package = GetPackageForLanguage(mediaLoadArguments.Language);

                //Start loading audio as soon as we can
                Task<AudioTrack> audioTask = Task.Run(() => package.AudioTrack ??= new AudioTrack(mediaLoadArguments.MediaFilePath, audioExtractor), cancellationToken);


                // Waits for the hosting page's first load. The event is never reset, so later
                // loads pass straight through.
                await pageLoadedEvent.WaitAsync().ConfigureAwait(true);
                cancellationToken.ThrowIfCancellationRequested();
                // Reset before LoadVideo so the wait below sees this load's VideoLoaded, not an
                // earlier one.
                videoLoadedEvent.Reset();
                MediaPlayer.LoadVideo(CurrentMediaFilePath);
                // Started but not awaited yet, so caption parsing or generation overlaps video
                // loading.
                Task videoTask = videoLoadedEvent.WaitAsync();

                //Need the audio loaded at this point to know if we need to generate the defaults
                await audioTask.ConfigureAwait(true);

                // ??= reuses captions already held by the package. Otherwise the provided captions
                // file is parsed, or default captions are generated from speech regions in the
                // audio track.
                Task captionTask = Task.Run(() => package.MediaCaptionsToLoad ??= mediaLoadArguments.ClosedCaptionsFileProvided() ? ParseInputCaptions(mediaLoadArguments.ClosedCaptionsFilePath) : GenerateDefaultCaptions(package), cancellationToken);
                await Task.WhenAll(videoTask, captionTask).ConfigureAwait(true);
                cancellationToken.ThrowIfCancellationRequested();
                // An empty caption collection is not loaded into TimelineData, but
                // NotifyCaptionsLoaded still runs below.
                if (!package.CaptionsLoaded && package.MediaCaptionsToLoad.OrderedCaptions.Any())
                {
                    //only set Captions if they are not already set
                    //Dispatch captions so Edit layout can draw immediately
                    await Dispatcher.InvokeAsync(() =>
                    {
                        package.TimelineData.LoadCaptions(package.MediaCaptionsToLoad, LoadCaptionsState.InitialLoad);
                        package.CaptionsLoaded = true;
                    });
                }

                cancellationToken.ThrowIfCancellationRequested();
                package.NotifyCaptionsLoaded(package.TimelineData as TimelineData);

                // Re-raises properties whose values depend on the loaded media and captions, then
                // re-reads the waveform height.
                OnPropertyChanged(nameof(TimelineView));
                OnPropertyChanged(nameof(ExcessTimelineAreaWidth));
                OnPropertyChanged(nameof(CaptionPreviewMaxWidth));
                OnPropertyChanged(nameof(IsCaptionUnderPlayhead));
                OnPropertyChanged(nameof(IsInspectionCaptionOverlayVisible));
                OnEditorSizeChanged();

                cancellationToken.ThrowIfCancellationRequested();

                //marshal resource creation to UI thread
                Dispatcher.Invoke(() => { package.WaveformRenderer ??= new WaveformRenderer(Waveform, Loggers.ClosedCaptionsEditor, package.AudioTrack); });

                // Preparing the renderer's view data for the full timeline width runs off the UI
                // thread. The draw is then queued on the dispatcher.
                await Task.Run(() =>
                { package.WaveformRenderer.RefreshViewData(TimelineView.Width); }, cancellationToken).ConfigureAwait(true);

                //actually draw
                DrawWaveformCore();

                // The ruler gets the media duration from the timeline view before loading is
                // cleared.
                Ruler.SetDuration(timelineView);
                MainWindow.LoadingState.ClearLoading();
            }
            catch (OperationCanceledException) when (cancellationToken.IsCancellationRequested) { }
            catch (ObjectDisposedException) when (cancellationToken.IsCancellationRequested) { }
            catch (Exception exception)
            {
                // Failures other than disposal-time cancellation are reported in the background,
                // and loading is cleared only if this run had set it.
                Zaldaren.Instances.ErrorReporter.SendSilentlyAsync(exception).Forget();
                if (hasSetLoading)
                {
                    MainWindow.LoadingState.ClearLoading();
                }
            }
        }

        /// <summary>
        /// Parses synchronously on the calling thread, then loads the captions into the displayed
        /// timeline with the given state.
        /// </summary>
        public void LoadCaptionsFile(string filePath, LoadCaptionsState state)
        {
            CaptionCollection captions = ParseInputCaptions(filePath);
            TimelineData.LoadCaptions(captions, state);
            DisplayPackage?.NotifyCaptionsLoaded(TimelineData);
        }

        public void SelectPreviousCaption()
        {
            TimelinePlayback.SelectPreviousCaption();
        }

        public void SelectNextCaption()
        {
            TimelinePlayback.SelectNextCaption();
        }

        public void PlayPause()
        {
            TimelinePlayback.PlayPause();
        }

        /// <summary>
        /// Both Play and Pause reuse the PlayPause toggle, and only when the current state differs
        /// from the wanted one.
        /// </summary>
        public void Play()
        {
            if (IsPlaying) return;

            PlayPause();
        }

        public void Pause()
        {
            if (!IsPlaying) return;

            PlayPause();
        }

        public void Stop()
        {
            // Does nothing before the media page has loaded.
            if (!MediaPlayer.IsPageLoaded) return;

            TimelinePlayback.Stop();
        }

        public void StopEditingPlayheadCaption()
        {
            TimelinePlayback.StopEditingPlayheadCaption();
        }

        public bool IsEditingPlayheadCaption()
        {
            return TimelinePlayback.IsEditingPlayheadCaption();
        }

        /// <summary>
        /// May return null when no caption can be added, which SplitCaption checks for.
        /// </summary>
        public Caption InsertCaption(TimeSpan? duration = null, TimeSpan? captionStart = null)
        {
            Caption newCaption = TimelineData.AddCaption(duration, captionStart);
            OnPropertyChanged(nameof(CanAddNewCaption));
            return newCaption;
        }

        public void ResetFocus()
        {
            MainWindow.FocusManager.Focus(ScrollViewer);
        }

        public void WindowMouseDown()
        {
            isPlayheadFocused = false;
        }

        /// <summary>
        /// delta is in pixels, added to the scroll viewer's current horizontal offset.
        /// </summary>
        public void ScrollTimeline(int delta)
        {
            if (ScrollViewer == null) return;
            TimelineView?.ScrollTo(ScrollViewer.HorizontalOffset + delta);
        }
        public void ZoomOut(int? increment = null) => TimelineView.ZoomOut(increment);
        public void ZoomIn(int? increment = null) => TimelineView.ZoomIn(increment);

        /// <summary>
        /// Example: a 4000 ms playhead caption has its text split at the caret and is shortened by
        /// 2000 ms. Playback then seeks just past its new end by AdjacentCaptionEpsilon, and a 2000
        /// ms caption is inserted there. Each half of the text then goes to its caption.
        /// </summary>
        public void SplitCaption()
        {
            if (!CanSplitCaption()) return;

            using var ignored = new SingleUndoRedoOperation(false);
            Caption previousCaption = DisplayPackage.TimelineData.PlayheadCaption;

            // The text is split at the caret before any timing changes.
            previousCaption.Document.Split(PlaceholderTextBox.CaretIndex, out List<Inline> firstHalfInlineSequence, out List<Inline> secondHalfInlineSequence);

            TimeSpan newMarkerDuration = TimeSpan.FromMilliseconds(previousCaption.MarkerDuration.TotalMilliseconds / 2.0);

            CaptionDragger.Extend(previousCaption, newMarkerDuration.Negate());

            TimeSpan newStart = previousCaption.EndTime + TimelineData.AdjacentCaptionEpsilon;

            TimelinePlayback.Seek(newStart);
            Caption nextCaption = InsertCaption(newMarkerDuration, newStart);

            // When no caption can be inserted, the method returns before either caption's text is
            // set.
            if (nextCaption == null)
            {
                return;
            }
            previousCaption.Set(firstHalfInlineSequence);
            nextCaption.Set(secondHalfInlineSequence);

        }

        /// <summary>
        /// Needs paused playback, no load in progress and a playhead caption whose half length
        /// still meets the minimum. E.g. with a 500 ms minimum, a 1000 ms caption can be split and
        /// a 900 ms one cannot.
        /// </summary>
        public bool CanSplitCaption()
        {
            if (IsPlaying || MainWindow.LoadingState.IsLoading) return false;
            Caption playheadCaption = DisplayPackage.TimelineData.PlayheadCaption;
            if (playheadCaption == null) return false;
            return TimeSpan.FromMilliseconds(playheadCaption.MarkerDuration.TotalMilliseconds / 2.0) >= DisplayPackage.TimelineData.MinimumCaptionDuration;
        }

        /// <summary>
        /// Appends the typed text to the playhead caption and puts it into edit mode. Without a
        /// playhead caption it does nothing.
        /// </summary>
        internal void GiveCaptionFocus(string text)
        {
            Caption caption = DisplayPackage.TimelineData.PlayheadCaption;
            if (caption == null)
            {
                return;
            }

            caption.Document.Append(text);
            caption.IsEditing = true;
        }

        /// <summary>
        /// With the playhead focused, playback seeks 250 or 500 ms in the given direction.
        /// Otherwise the playhead caption is moved by the same amount through the dragger.
        /// Directions other than Left and Right throw.
        /// </summary>
        internal void Nudge(Direction direction)
        {
            TimeSpan nudgeDuration = MainWindow.IsShiftPressed() ? TimeSpan.FromMilliseconds(LongNudgeDurationMs) : TimeSpan.FromMilliseconds(ShortNudgeDurationMs);

            if (isPlayheadFocused)
            {
                TimelinePlayback.Seek(MediaPlayback.Value + (direction == Direction.Right ? nudgeDuration : -nudgeDuration));
            }
            else
            {
                Caption caption = DisplayPackage?.TimelineData?.PlayheadCaption;
                if (caption == null) return;
                switch (direction)
                {
                    case Direction.Right:
                        CaptionDragger.Nudge(caption, nudgeDuration);
                        break;
                    case Direction.Left:
                        CaptionDragger.Nudge(caption, -nudgeDuration);
                        break;
                    default:
                        throw new ArgumentOutOfRangeException(nameof(direction), direction, null);
                }
            }
        }

        /// <summary>
        /// Passes a signed 250 or 500 ms amount to the dragger: positive for Right, negative for
        /// Left. Does nothing without a playhead caption.
        /// </summary>
        internal void Extend(Direction direction)
        {
            Caption caption = DisplayPackage?.TimelineData.PlayheadCaption;
            if (caption == null) return;

            TimeSpan extendDuration = MainWindow.IsShiftPressed() ? TimeSpan.FromMilliseconds(LongNudgeDurationMs) : TimeSpan.FromMilliseconds(ShortNudgeDurationMs);

            switch (direction)
            {
                case Direction.Right:
                    CaptionDragger.Extend(caption, extendDuration);
                    break;
                case Direction.Left:
                    CaptionDragger.Extend(caption, -extendDuration);
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(direction), direction, null);
            }
        }

        internal void SeekToEdge(Direction direction)
        {
            TimelinePlayback.SeekToEdge(direction);
        }

        /// <summary>
        /// Skips while the scroller runs or media is loading. Those paths call DrawWaveformCore
        /// directly at their own moments.
        /// </summary>
        private void DrawWaveform()
        {
            if (scroller.IsScrolling || MainWindow.LoadingState.IsLoading) return;
            DrawWaveformCore();
        }

        /// <summary>
        /// Queued on the dispatcher. The left margin is reset to 0 to undo the offset
        /// OnScrollChanged applied while the redraw was pending. The third argument scales
        /// inversely with zoom, e.g. a ZoomFactor of 200 gives 0.5.
        /// </summary>
        private void DrawWaveformCore()
        {
            Dispatcher.BeginInvoke(() =>
            {
                Waveform.Margin = new Thickness(0, Waveform.Margin.Top, Waveform.Margin.Right, Waveform.Margin.Bottom);
                WaveformRenderer?.Render(TimelineView.VisibleTimelineLeft, TimelineView.VisibleTimelineWidth, 100f / TimelineView.ZoomFactor, UserInterfaceLayout.WaveformHeight);
            });
        }

        /// <summary>
        /// Reconciles the file's language support with the editor's mode, always using
        /// PrimaryLanguage for the language-specific reading, and keeps the file's source
        /// checksums.
        /// </summary>
        private CaptionCollection ParseInputCaptions(string captionInputPath)
        {
            ClosedCaptionsFileParseResult input = ClosedCaptionsFileParseResult.CreateFromFilePath(captionInputPath);

            IEnumerable<ICaptionCue> captions;
            ClosedCaptionsFileSource fileSource;
            // A single-language file opened in multi-language mode is read as multi-language,
            // relabelled MultiLanguage and sorted by start time.
            if (MainWindow.IsMultiLanguage && input.FileSource.LanguageSupport == ClosedCaptionsLanguageSupport.SingleLanguage)
            {
                var multi = new MultiLanguageClosedCaptionsFile(captionInputPath, PrimaryLanguage);
                fileSource = new ClosedCaptionsFileSource(multi.AuthoringTool, ClosedCaptionsLanguageSupport.MultiLanguage, multi.AuthoringToolVersion, input.FileSource.SourceCheckSums);
                captions = multi.CaptionCues.OrderBy(cue => cue.StartTime);
            }
            else if (!MainWindow.IsMultiLanguage && input.FileSource.LanguageSupport == ClosedCaptionsLanguageSupport.MultiLanguage)
            {
                var multi = new MultiLanguageClosedCaptionsFile(captionInputPath, PrimaryLanguage);
                fileSource = new ClosedCaptionsFileSource(multi.AuthoringTool, ClosedCaptionsLanguageSupport.SingleLanguage, multi.AuthoringToolVersion, input.FileSource.SourceCheckSums);
                captions = multi.CaptionCuesForLanguage(PrimaryLanguage).OrderBy(cue => cue.StartTime);
            }
            else
            {
                fileSource = input.FileSource;
                // When the modes match, the parsed source is kept and captions keep their order of
                // appearance in the file.
                captions = input.ParsedCaptions.OrderBy(caption => caption.StartingFileLineNumber).Select(caption => caption.Caption);
            }

            return new CaptionCollection(fileSource, captions);
        }

        private CaptionCollection GenerateDefaultCaptions(ClosedCaptionsPackage package)
        {
            // Needs the package's AudioTrack, so LoadMediaAsync awaits the audio task before
            // calling it.
            var generator = new DefaultCaptionsGenerator(new SpeechRegionDetector(package.AudioTrack, Loggers.ClosedCaptionsEditor));
            return new CaptionCollection(new ClosedCaptionsFileSource(ClosedCaptionsAuthoringTool.ClosedCaptionsEditor, ClosedCaptionsLanguageSupport.SingleLanguage, null), generator.GenerateDefaultCaptions());
        }

        /// <summary>
        /// Shifts the waveform immediately by the scroll delta so it tracks the scroll before the
        /// redraw, then updates the playhead and mirrors the visible left edge as a negative
        /// margin.
        /// </summary>
        private void OnScrollChanged(double change)
        {
            Dispatcher.BeginInvoke(() => Waveform.Margin = new Thickness(Waveform.Margin.Left - change, Waveform.Margin.Top, Waveform.Margin.Right, Waveform.Margin.Bottom));
            DrawWaveform();
            UpdatePlayhead(MediaPlayback.Value);
            ScrollMargin = -timelineView.VisibleTimelineLeft;
        }

        /// <summary>
        /// Scrolling by the user pauses playback and moves the timeline view to the scroll viewer's
        /// offset before the shared handling.
        /// </summary>
        private void ScrollViewer_OnUserScrolled(object sender, HorizontalScrollChangedEventArgs e)
        {
            Pause();
            if (TimelineView == null) return;
            TimelineView.ScrollTo(ScrollViewer.HorizontalOffset);
            OnScrollChanged(e.Delta);
        }

        private void ScrollViewer_OnApplicationScrolled(object sender, HorizontalScrollChangedEventArgs e)
        {
            // During auto-scroll only the captions are invalidated. The waveform and seek are
            // handled at the scroller's pause events.
            if (scroller.IsScrolling)
            {
                NotifyTimelineCaptionsInvalidated();
                return;
            }
            OnScrollChanged(e.Delta);
        }

        private void ScrollViewer_OnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            TimelineView.Center(MediaPlayback.Value);
            DrawWaveform();
        }

        /// <summary>
        /// Leaving the timeline mid-drag starts auto-scroll with a ScrollState built from this
        /// editor.
        /// </summary>
        private void TimeLine_OnMouseLeave(object sender, MouseEventArgs e)
        {
            if (CaptionDragger.IsDragging)
            {
                scroller.StartScrolling(new ScrollState(this));
            }
        }

        /// <summary>
        /// A caption drag takes precedence. Otherwise the playhead follows the mouse only while its
        /// drag is active and the left button is still down, and a release seen here ends that
        /// drag.
        /// </summary>
        private void Timeline_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            Point mousePos = Mouse.GetPosition(this);
            if (CaptionDragger.IsDragging)
            {
                CaptionDragger.MouseMove(mousePos);
                return;
            }

            if (!isDraggingPlayhead || Mouse.LeftButton != MouseButtonState.Pressed)
            {
                isDraggingPlayhead = false;
                return;
            }

            // Seeks by the mouse's x position relative to this control.
            TimelinePlayback.Seek(mousePos.X);
        }

        private void Timeline_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            CaptionDragger.StopDragging();
        }

        private void StartDraggingPlayhead()
        {
            isDraggingPlayhead = true;
            isPlayheadFocused = true;
        }

        /// <summary>
        /// A press on the playhead grid pauses, jumps the playhead to the pointer and starts
        /// dragging it.
        /// </summary>
        private void PlayheadGrid_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            Pause();
            TimelinePlayback.Seek(Mouse.GetPosition(this).X);
            StartDraggingPlayhead();
        }

        /// <summary>
        /// Relative position is 0 when the player is stopped. Otherwise it comes from the timeline
        /// view for the given time.
        /// </summary>
        private void UpdatePlayhead(TimeSpan time)
        {
            //If the timeline is stopped force the playhead to the 0 point
            RelativePlayHeadPosition = MediaPlayer.IsStopped ? 0 : TimelineView.GetRelativePlayheadPosition(time);
        }

        private void Playhead_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            StartDraggingPlayhead();
        }

        private void PlayheadGrid_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            // A release outside any handler is noticed on the next move, which ends the drag
            // instead of seeking.
            if (!isDraggingPlayhead || Mouse.LeftButton != MouseButtonState.Pressed)
            {
                isDraggingPlayhead = false;
                return;
            }

            TimelinePlayback.Seek(Mouse.GetPosition(this).X);
        }

        private void Playhead_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            isDraggingPlayhead = false;
        }

        /// <summary>
        /// Dragging the playhead off its grid hands movement to the auto-scroller.
        /// </summary>
        private void PlayheadGrid_MouseLeave(object sender, MouseEventArgs e)
        {
            if (isDraggingPlayhead)
            {
                scroller.StartScrolling(new ScrollState(this));
            }
        }

        private void Editor_OnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            OnEditorSizeChanged();
        }

        /// <summary>
        /// Waveform height is the root's height less 20, rounded, e.g. 180.4 px gives 160. The
        /// redraw happens only when that height changes.
        /// </summary>
        private void OnEditorSizeChanged()
        {
            OnPropertyChanged(nameof(ExcessTimelineAreaWidth));
            OnPropertyChanged(nameof(CaptionPreviewMaxWidth));

            if (UserInterfaceLayout == null) return;

            int actualWaveformHeight = (int)Math.Round(WaveformRoot.ActualHeight - 20);
            if (actualWaveformHeight == UserInterfaceLayout.WaveformHeight) return;
            UserInterfaceLayout.WaveformHeight = actualWaveformHeight;
            DrawWaveform();
        }

        private void ZoomOut_MouseDown(object sender, MouseButtonEventArgs e) => ZoomOut();

        private void ZoomIn_MouseDown(object sender, MouseButtonEventArgs e) => ZoomIn();

        private void CaptionControl_OnEnterPressed(object sender, System.EventArgs e)
        {
            PlayPause();
        }

        /// <summary>
        /// The preview is touched only while a caption is under the playhead.
        /// </summary>
        private void UpdateCaptionText(List<Inline> text)
        {
            if (DisplayPackage.TimelineData.PlayheadCaption == null) return;
            SetCaptionTextPreview(text);
        }

        // A caption control's TextChanged is its caption's, which it holds once loaded (the item
        // template attaches its events before the caption is its data context).
        private void CaptionControl_OnLoaded(object sender, RoutedEventArgs e)
        {
            var captionControl = (CaptionControl)sender;
            // Removing the handler first keeps exactly one subscription if Loaded fires more than
            // once for the same control.
            captionControl.TextChanged -= CaptionControl_OnTextChanged;
            captionControl.TextChanged += CaptionControl_OnTextChanged;
        }

        /// <summary>
        /// Every text change goes to the state observer with its previous text. Only the playhead
        /// caption's change updates the preview.
        /// </summary>
        private void CaptionControl_OnTextChanged(object sender, CaptionTextChangedEventArgs e)
        {
            TimelineStateObserver.TextChanged(e.Caption, e.PreviousText);
            if (ReferenceEquals(e.Caption, DisplayPackage.TimelineData.PlayheadCaption)) UpdateCaptionText(e.NewText);
        }

        private void CaptionControl_OnDeleteKeyDown(object sender, System.EventArgs e)
        {
            DeleteSelectedCaption();
        }

        /// <summary>
        /// Raised after drags, scroller scrolls and package changes so listeners can redraw caption
        /// positions.
        /// </summary>
        private void NotifyTimelineCaptionsInvalidated()
        {
            OnTimelineCaptionsInvalidated(System.EventArgs.Empty);
        }

        private void OnTimelineCaptionsInvalidated(System.EventArgs eventArgs)
        {
            TimelineCaptionsInvalidated?.Invoke(this, eventArgs);
        }

        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        private void CancelGeneration(object sender, RoutedEventArgs e)
        {
            // Cancels generation for the media asset of the file shown in the current display
            // language.
            AiCaptionGeneratorManager.Cancel(Instances.EditorArguments.FileForLanguage(DisplayLanguage).MediaAsset);
        }

        private void RetryGeneration(object sender, RoutedEventArgs e)
        {
            // Retrying always uses the primary language file's media asset, regardless of the
            // display language.
            JoinableTaskFactory.RunAsync(() => AiCaptionGeneratorManager.StartGeneratingAsync(Instances.EditorArguments.PrimaryLanguageFile.MediaAsset, AiCaptionGenerationSource.ClosedCaptionsEditor)).Forget();
        }
    }
}
