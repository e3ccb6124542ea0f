/*
 * Runs a dialog for editing a picture in parts. Each painted mask or erased area becomes an edit
 * that the live editor makes in the background, and its tries come back as variants. The person
 * can accept an edit into the picture, reject it, or take the canvas into a new version. Edits,
 * the accepted picture and the accepted changes belong to the current version. Switching versions
 * parks them, with their undo and redo stacks, in workingStates and brings back the other
 * version's work. Background jobs own a CancellationTokenSource each, and every callback checks
 * that its job is still the edit's job before it changes anything. A finished version can be put
 * in the project or the media library through the output service.
 */
namespace ElbeLia.Ai.Images.ViewModel
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Globalization;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Media;
    using System.Windows.Media.Imaging;

    using Zaldaren.Design.Ai;
    using Zaldaren.Progress;
    using ElbeLia.AI.Chat.UI.ViewModel.ToolViewModels;
    using ElbeLia.AI.Chat.Workflows.ImageEditWorkflow.Models;
    using ElbeLia.AI.Chat.Workflows.ImageEditWorkflow.Services;
    using ElbeLia.AI.Utils;
    using Zaldaren.ThreeSixty.Model;
    using Zaldaren.Wpf;
    using Zaldaren;

    using Microsoft.VisualStudio.Threading;

    using Serilog;

    /// <summary>
    /// Image view model
    /// </summary>
    internal sealed class AiImageEditDialogViewModel : NotifyPropertyChangedSource
    {

        private const double MinimumBrushSizeValue = 4;
        private const double MaximumBrushSizeValue = 120;
        private const double DefaultBrushSize = 32;
        private const double MinimumZoomLevelValue = 1;
        private const double MaximumZoomLevelValue = 8;
        private const double ZoomComparisonTolerance = 0.001;
        private const int MaxPromptLengthValue = 500;
        /// <summary>
        /// FreeSlots subtracts every edit that has a mask from this number. A new painted edit, a
        /// new erased part or a global edit is refused when that reaches zero.
        /// </summary>
        private const int MaximumSlotsValue = 24;
        private const int MaximumProblemDetail = 300;
        /// <summary>
        /// StartHoleFill multiplies the picture's longer side by this share to get the margin it
        /// asks the editor to grow the fill by. For example, a 2000 by 1500 picture gives a margin
        /// of 2000 × 0.006 = 12.
        /// </summary>
        private const double HoleGrowShare = 0.006;
        /// <summary>
        /// FindHolesBeingFilled widens an edit's bounds by this share of the picture on each side.
        /// On a 1000 by 800 picture the bounds grow by 200 across and 160 down, and any fill still
        /// running inside them is awaited.
        /// </summary>
        private const double NearHoleShare = 0.2;
        /// <summary>
        /// Overlaps counts two areas as overlapping only if their shared area is at least this
        /// share of the smaller one. Areas of 400 and 1000 must share at least 40 before an edit is
        /// held back.
        /// </summary>
        private const double PendingOverlapShare = 0.1;

        /// <summary>
        /// ShowNotice clears its notice after this long, unless a newer notice or ClearNotice has
        /// bumped noticeCount in the meantime.
        /// </summary>
        private static readonly TimeSpan NoticeDuration = TimeSpan.FromSeconds(6f);

        /// <summary>
        /// GetNextMaskColor gives each new edit the first color that no current edit uses. With
        /// more edits than colors, it falls back to one chosen by the edit count, so colors can
        /// repeat below the slot limit.
        /// </summary>
        private static readonly IReadOnlyList<Color> MaskColors =
        [
            ToColor("#2F6BFF"),
            ToColor("#FF2D3D"),
            ToColor("#19C45A"),
            ToColor("#FFC400"),
            ToColor("#9B3CFF"),
            ToColor("#FF7A00"),
            ToColor("#00C2E0"),
            ToColor("#FF4FB0"),
            ToColor("#A3E635")
        ];

        /// <summary>
        /// ZoomIn and ZoomOut move to the next step past the current zoom rather than adding a
        /// fixed amount. A level set between two steps goes to the nearer step in the chosen
        /// direction.
        /// </summary>
        private static readonly IReadOnlyList<double> ZoomSteps =
            [MinimumZoomLevelValue, 1.25f, 1.5f, 2f, 3f, 4f, 6f, 8f];

        /// <summary>
        /// DescribeFailure gives the refused message when any error type found on a failure is in
        /// this set. That check comes after the timeout check and before the busy check.
        /// </summary>
        private static readonly HashSet<AiImageErrorType> RefusalErrors =
        [
            AiImageErrorType.NaughtyPrompt,
            AiImageErrorType.NaughtyStyle,
            AiImageErrorType.ImageModeration,
            AiImageErrorType.LegalReasons
        ];

        private AiImageEditVersionViewModel currentVersion;
        private bool isFinishing;
        private string outputProblem;
        private string outputStatus;
        /// <summary>
        /// Null until an edit is accepted on the current version. While it is null, Image falls
        /// back to the current version's own picture. SwitchToVersion resets it, and undo, redo and
        /// SetAcceptedImage replace it.
        /// </summary>
        private BitmapSource acceptedImage;
        /// <summary>
        /// Works as a token for notice timers. Each ShowNotice or ClearNotice bumps it, so a timer
        /// started for an older notice finds a different count and leaves the newer notice alone.
        /// </summary>
        private int noticeCount;
        private AiImageEditRegionViewModel selectedEdit;
        private AiImageEditTool activeTool = AiImageEditTool.Mask;
        private AiImageEditMaskShape maskShape;
        private double brushSize = DefaultBrushSize;
        private double zoomLevel = MinimumZoomLevelValue;
        /// <summary>
        /// Counts edits as they are first sent. AddToHistory gives each edit the next number once,
        /// and keeps that number when the edit is removed and later put back.
        /// </summary>
        private int sentCount;
        private string globalPrompt = string.Empty;
        private int triesAtOnce = AiImageEditTries.Default.AtOnce;
        private int retries = AiImageEditTries.Default.Retries;
        /// <summary>
        /// Replaced with a new list on each accept rather than changed in place. Snapshots taken
        /// earlier therefore keep the list they saw.
        /// </summary>
        private IReadOnlyList<AcceptedChange> acceptedChanges = [];
        /// <summary>
        /// These stacks are not readonly because SwitchToVersion parks them with the version it
        /// leaves and puts back the stacks of the version it goes to. Each version keeps its own
        /// history this way.
        /// </summary>
        private Stack<EditsSnapshot> undoSnapshots = new();
        private Stack<EditsSnapshot> redoSnapshots = new();
        private readonly ToolMenuItemViewModel insertMenuItem;
        private readonly ToolMenuItemViewModel addToMediaLibraryMenuItem;
        /// <summary>
        /// Blocks a second add to the media library while one is still running.
        /// AddToMediaLibraryCommand also checks it.
        /// </summary>
        private bool isAdding;
        private readonly IAiImageLiveEditor liveEditor;
        private readonly IAiImageEditOutput output;
        private readonly IImageEditRequestSaving requestSaving;
        private readonly JoinableTaskFactory joinableTaskFactory;
        private readonly ILogger logger;
        /// <summary>
        /// Keyed by a shown result or hole fill bitmap. Before is the picture the result was shown
        /// over. After is the version picture, set only when a version was taken of that result
        /// alone and null when the result was taken together with others.
        /// </summary>
        private readonly Dictionary<BitmapSource, (BitmapSource Before, BitmapSource After)> changesInVersions = [];
        /// <summary>
        /// Each entry holds the picture the snapshot was taken over, the set of result bitmaps
        /// shown at the time, and the version picture made from them. IsUnsaved and
        /// FindVersionShowing compare against these sets.
        /// </summary>
        private readonly List<(BitmapSource Before, HashSet<BitmapSource> Shown, BitmapSource After)> snapshotsTaken = [];

        /// <summary>
        /// All image versions
        /// </summary>
        public ObservableCollection<AiImageEditVersionViewModel> Versions { get; } = [];

        /// <summary>
        /// All edits made since the last version
        /// </summary>
        public ObservableCollection<AiImageEditRegionViewModel> Edits { get; } = [];

        /// <summary>
        /// Every edit ever made, in the order they were sent
        /// </summary>
        public ObservableCollection<AiImageEditRegionViewModel> EditHistory { get; } = [];

        /// <summary>
        /// The work being made on each version
        /// </summary>
        private readonly Dictionary<AiImageEditVersionViewModel, WorkingState> workingStates = [];

        /// <summary>
        /// The original image
        /// </summary>
        public AiImageEditVersionViewModel OriginalVersion => Versions[0];

        /// <summary>
        /// The version whose picture is shown and worked on
        /// </summary>
        public AiImageEditVersionViewModel CurrentVersion
        {
            get => currentVersion;
            private set
            {
                // Assigning the same version does nothing. A new value must not be null, because
                // IsCurrent is set on it straight away.
                if (currentVersion == value)
                {
                    return;
                }

                if (currentVersion is not null)
                {
                    currentVersion.IsCurrent = false;
                }

                currentVersion = value;
                currentVersion.IsCurrent = true;
                // Image, ImageWidth and ImageHeight are raised as well, since they fall back to
                // the current version's picture when nothing has been accepted.
                NotifyPropertyChanged();
                NotifyPropertyChanged(nameof(Image));
                NotifyPropertyChanged(nameof(ImageWidth));
                NotifyPropertyChanged(nameof(ImageHeight));
                RefreshCommands();
            }
        }

        /// <summary>
        /// If the selected picture can be replaced by the edited one
        /// </summary>
        public bool CanReplace => output.CanReplace;

        /// <summary>
        /// Raised when a version is to be compared
        /// </summary>
        public event EventHandler<AiImageEditVersionViewModel> ComparisonRequested;

        /// <summary>
        /// Subscribed to the output in the constructor, so the replace button follows whether a
        /// picture can be replaced at all.
        /// </summary>
        private void OnCanReplaceChanged(object sender, EventArgs e)
        {
            NotifyPropertyChanged(nameof(CanReplace));
            UpdateReplaceButton();
        }

        /// <summary>
        /// The replace split button shown in the editor's ribbon
        /// </summary>
        public ToolButtonViewModel ReplaceButton { get; }

        /// <summary>
        /// Keeps the split button in step with the commands. The main part reads Replace or Insert,
        /// following ReplacesPicture. The Insert menu item is visible only when the main part
        /// replaces, because otherwise it would do the same thing as the main part.
        /// </summary>
        private void UpdateReplaceButton()
        {
            // RefreshCommands reaches this method from property setters. The guard skips the work
            // while the button or the current version has not been set yet.
            if (ReplaceButton is null || CurrentVersion is null)
            {
                return;
            }

            bool replaces = ReplacesPicture;
            ReplaceButton.Text = replaces
                ? ElbeLia.AI.Properties.Resources.GenerateImageToolReplaceImageButtonText
                : ElbeLia.AI.Properties.Resources.GenerateImageToolInsertButtonText;
            ReplaceButton.ToolTip = replaces
                ? ElbeLia.AI.Properties.Resources.GenerateImageToolReplaceImageButtonToolTip
                : ElbeLia.AI.Properties.Resources.GenerateImageToolInsertButtonToolTip;
            ReplaceButton.Enabled = ReplaceCommand.CanExecute(null);
            insertMenuItem.Visible = replaces;
            insertMenuItem.Enabled = InsertCommand.CanExecute(null);
            // The media library item offers to add when the canvas holds changes no version has,
            // or when the version being shown is not in the library yet. Otherwise it reports that
            // the picture was already added.
            addToMediaLibraryMenuItem.Text = HasNewChanges || !(FindVersionShowing() ?? CurrentVersion).IsAddedToMediaLibrary
                ? ElbeLia.AI.Properties.Resources.GenerateImageDialogAddToMediaLibrary
                : ElbeLia.AI.Properties.Resources.GenerateImageDialogAddedToMediaLibrary;
            addToMediaLibraryMenuItem.Enabled = AddToMediaLibraryCommand.CanExecute(null);
        }

        /// <summary>
        /// If the edited picture is still being put in the project
        /// </summary>
        public bool IsFinishing
        {
            get => isFinishing;
            private set
            {
                if (isFinishing == value)
                {
                    return;
                }

                // Many command conditions check IsFinishing, so the setter refreshes every
                // command.
                isFinishing = value;
                NotifyPropertyChanged();
                RefreshCommands();
            }
        }

        /// <summary>
        /// Shown when the edited picture couldn't be put in the project
        /// </summary>
        public string OutputProblem
        {
            get => outputProblem;
            private set
            {
                if (outputProblem == value)
                {
                    return;
                }

                outputProblem = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Shown after an edited picture is put in the project
        /// </summary>
        public string OutputStatus
        {
            get => outputStatus;
            private set
            {
                if (outputStatus == value)
                {
                    return;
                }

                outputStatus = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// The picture being edited: the accepted changes, or else the current version
        /// </summary>
        public BitmapSource Image => acceptedImage ?? CurrentVersion.Image;

        /// <summary>
        /// A notice shown on the canvas, like when a click had nothing to do
        /// </summary>
        public string Notice
        {
            get => notice;
            private set
            {
                if (notice == value)
                {
                    return;
                }

                notice = value;
                NotifyPropertyChanged();
                NotifyPropertyChanged(nameof(HasNotice));
            }
        }

        public bool HasNotice => Notice is not null;

        public double ImageWidth => Image.Width;

        public double ImageHeight => Image.Height;

        /// <summary>
        /// If any edit has been made that could be part of the final image
        /// </summary>
        public bool HasChanges
        {
            // Checks three things in turn: versions that were made but not yet kept anywhere
            // together with running edits, then edits in the whole history together with unsaved
            // canvas work, then the work parked on other versions.
            get
            {
                if (Versions.Any(version => version.IsMade && !version.IsAddedToMediaLibrary && !version.IsInProject)
                    || IsAnyEditWorking)
                {
                    return true;
                }

                // EditHistory also holds edits of parked versions, so a fill or area edit still
                // running on another version counts as a change here.
                if (EditHistory.Any(edit => edit.IsWorking || edit.IsFillingHole)
                    || IsUnsaved(acceptedImage, Edits, GlobalPrompt))
                {
                    return true;
                }

                // Each parked version is checked with its own accepted picture, edits and global
                // prompt, just as the current canvas is checked above.
                return workingStates.Values.Any(state =>
                    IsUnsaved(state.Edits.AcceptedImage, [.. state.Edits.Edits.Select(kept => kept.Edit)], state.GlobalPrompt));
            }
        }

        /// <summary>
        /// Looks only at the current version's edits. Work running on parked versions is not
        /// counted here.
        /// </summary>
        public bool IsAnyEditWorking => Edits.Any(edit => edit.IsWorking || edit.IsFillingHole);

        /// <summary>
        /// Collection of images
        /// </summary>
        public AiImageImages UiImages { get; } = new();

        /// <summary>
        /// If the developer features are allowed
        /// </summary>
        public bool CanShowDeveloperTools => requestSaving.IsAvailable;

        /// <summary>
        /// If the developer features are shown
        /// </summary>
        public bool ShowsDeveloperTools
        {
            get => showsDeveloperTools;
            set
            {
                // Turning the tools on has no effect when request saving is not available.
                value = value && CanShowDeveloperTools;
                if (showsDeveloperTools == value)
                {
                    return;
                }

                showsDeveloperTools = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// If each request is saved
        /// </summary>
        public bool SavesRequests
        {
            get => requestSaving.IsOn;
            set
            {
                if (requestSaving.IsOn == value)
                {
                    return;
                }

                requestSaving.IsOn = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// The versions the Model options let be tried
        /// </summary>
        public IReadOnlyList<int> TriesAtOnceChoices { get; } = [1, 2, 3, 4];

        /// <summary>
        /// The retries the Model options let be tried
        /// </summary>
        public IReadOnlyList<int> RetriesChoices { get; } = [0, 1, 2, 3];

        /// <summary>
        /// The edit currently being changed and shown in the picture
        /// </summary>
        public AiImageEditRegionViewModel SelectedEdit
        {
            get => selectedEdit;
            private set
            {
                if (selectedEdit == value)
                {
                    return;
                }

                if (selectedEdit is not null)
                {
                    selectedEdit.IsSelected = false;
                    selectedEdit.IsEditingMask = false;
                }

                selectedEdit = value;

                if (selectedEdit is not null)
                {
                    selectedEdit.IsSelected = true;
                }

                NotifyPropertyChanged();
                NotifyPropertyChanged(nameof(BrushColor));
                NotifyPropertyChanged(nameof(IsEditLimitReached));
                RefreshCommands();
            }
        }

        /// <summary>
        /// The color painted with - the edit being changed, or a new one
        /// </summary>
        public Color BrushColor => SelectedPaintTarget?.Color ?? GetNextMaskColor();

        /// <summary>
        /// If there is no free slot left for a new edit
        /// </summary>
        public bool IsEditLimitReached
        {
            get
            {
                // Painting over a selected edit that already has a mask only widens that edit and
                // needs no new slot. With no free slots and the Mask tool active, the limit shows
                // unless that is the case. With the Eraser or Pan tool it never shows.
                bool paintsOverAnEdit = ActiveTool is AiImageEditTool.Mask
                    && SelectedPaintTarget is { HasMask: true };

                return FreeSlots < 1 && ActiveTool is AiImageEditTool.Mask && !paintsOverAnEdit;
            }
        }

        /// <summary>
        /// The message shown when there is no free slot left for a new edit
        /// </summary>
        public string EditLimitMessage =>
            string.Format(CultureInfo.CurrentCulture, ElbeLia.Properties.Resources.AiImageEditLimitFormat, MaximumSlotsValue);

        public AiImageEditTool ActiveTool
        {
            get => activeTool;
            set
            {
                if (activeTool == value)
                {
                    return;
                }

                // Tool selection, the rectangle state, the brush color and the limit all depend on
                // the tool, so all of them are raised here.
                activeTool = value;
                NotifyPropertyChanged();
                NotifyPropertyChanged(nameof(IsMaskToolSelected));
                NotifyPropertyChanged(nameof(IsEraserToolSelected));
                NotifyPropertyChanged(nameof(IsPanToolSelected));
                NotifyPropertyChanged(nameof(IsRectangleMask));
                NotifyPropertyChanged(nameof(BrushColor));
                NotifyPropertyChanged(nameof(IsEditLimitReached));
            }
        }

        public AiImageEditMaskShape MaskShape
        {
            get => maskShape;
            set
            {
                if (maskShape == value)
                {
                    return;
                }

                maskShape = value;
                NotifyPropertyChanged();
                NotifyPropertyChanged(nameof(IsRectangleMask));
            }
        }

        public bool IsRectangleMask => ActiveTool is AiImageEditTool.Mask && MaskShape is AiImageEditMaskShape.Rectangle;

        public bool IsMaskToolSelected
        {
            get => ActiveTool == AiImageEditTool.Mask;
            set
            {
                if (value)
                {
                    ActiveTool = AiImageEditTool.Mask;
                }
            }
        }

        public bool IsEraserToolSelected
        {
            get => ActiveTool == AiImageEditTool.Eraser;
            set
            {
                if (value)
                {
                    ActiveTool = AiImageEditTool.Eraser;
                }
            }
        }

        public bool IsPanToolSelected
        {
            get => ActiveTool == AiImageEditTool.Pan;
            // Clearing Pan goes back to Mask, while clearing Mask or Eraser does nothing.
            // Unchecking one radio-style tool therefore never leaves no tool selected.
            set => ActiveTool = value ? AiImageEditTool.Pan : AiImageEditTool.Mask;
        }

        public double MinimumBrushSize => MinimumBrushSizeValue;

        public double MaximumBrushSize => MaximumBrushSizeValue;

        public double BrushSize
        {
            get => brushSize;
            set
            {
                if (brushSize.Equals(value))
                {
                    return;
                }

                brushSize = value;
                NotifyPropertyChanged();
            }
        }

        public double ZoomLevel
        {
            get => zoomLevel;
            set
            {
                // Values are clamped to the range of 1 to 8 before they are compared. For example,
                // 0.5 becomes 1, and setting 12 at zoom 8 does nothing.
                double normalizedValue = Math.Clamp(value, MinimumZoomLevelValue, MaximumZoomLevelValue);
                if (zoomLevel.Equals(normalizedValue))
                {
                    return;
                }

                zoomLevel = normalizedValue;
                NotifyPropertyChanged();
                RefreshCommands();
            }
        }

        public int MaxPromptLength => MaxPromptLengthValue;

        public string GlobalPrompt
        {
            get => globalPrompt;
            set
            {
                if (globalPrompt == value)
                {
                    return;
                }

                globalPrompt = value;
                NotifyPropertyChanged();
                // Submitting a global edit needs prompt text that is not blank, so the command is
                // refreshed on every change.
                SubmitGlobalEditCommand.NotifyCanExecuteChanged();
            }
        }

        public int TriesAtOnce
        {
            // Only TriesToMake reads this, and only while the developer tools are shown. Otherwise
            // the default tries are sent.
            get => triesAtOnce;
            set
            {
                if (triesAtOnce == value)
                {
                    return;
                }

                triesAtOnce = value;
                NotifyPropertyChanged();
            }
        }

        public int Retries
        {
            get => retries;
            set
            {
                if (retries == value)
                {
                    return;
                }

                retries = value;
                NotifyPropertyChanged();
            }
        }

        public Command SelectEditCommand { get; }

        public Command DeleteSelectedEditCommand { get; }

        public Command MinimizeSelectedEditCommand { get; }

        public Command SelectMaskShapeCommand { get; }

        public Command SubmitGlobalEditCommand { get; }

        public Command RegenerateCommand { get; }

        public Command AcceptCommand { get; }

        public Command RejectCommand { get; }

        public Command PreviousVariantCommand { get; }

        public Command NextVariantCommand { get; }

        public Command SnapshotCommand { get; }

        public Command CompareCommand { get; }

        public Command SelectVersionCommand { get; }

        public Command ReplaceCommand { get; }

        public Command InsertCommand { get; }

        public Command AddToMediaLibraryCommand { get; }

        public Command UndoCommand { get; }

        public Command RedoCommand { get; }

        public Command ZoomInCommand { get; }

        public Command ZoomOutCommand { get; }

        public AiImageEditDialogViewModel(
            BitmapSource image,
            IAiImageLiveEditor liveEditor,
            IAiImageEditOutput output,
            IImageEditRequestSaving requestSaving,
            JoinableTaskFactory joinableTaskFactory,
            ILogger logger)
        {
            // The commands are created before the menu items and the replace button that wrap
            // them. Versions are filled last, so Versions[0] is the original and the editable copy
            // made by EditCopyOfOriginal becomes the current version.
            this.liveEditor = liveEditor;
            this.output = output;
            this.requestSaving = requestSaving;
            this.joinableTaskFactory = joinableTaskFactory;
            this.logger = logger.ForContext<AiImageEditDialogViewModel>();
            output.CanReplaceChanged += OnCanReplaceChanged;

            SubmitGlobalEditCommand = new Command(SubmitGlobalEdit, () => CanSubmitGlobalEdit);

            RegenerateCommand = new Command(Regenerate, () => CanRegenerate);
            AcceptCommand = new Command(AcceptSelectedEdit, () => CanAccept);
            RejectCommand = new Command(RejectSelectedEdit, () => SelectedEdit is not null);
            PreviousVariantCommand = new Command(() => CycleVariant(-1), () => CanCycleVariants);
            NextVariantCommand = new Command(() => CycleVariant(1), () => CanCycleVariants);
            SnapshotCommand = new Command(SnapshotChanges, () => CanTakeSnapshot);

            // With live changes, a new version is built for the comparison but is not added to
            // Versions. The canvas is left as it is.
            CompareCommand = new Command(() =>
                ComparisonRequested?.Invoke(this, HasLiveChanges ? CreateVersion() : CurrentVersion), () => CanUseResult);

            SelectVersionCommand = new Command(parameter => SwitchToVersion((AiImageEditVersionViewModel)parameter), _ => !IsFinishing);
            // TakeResult may first create a version from the canvas. Replace, insert and add to
            // library all act on that version rather than on the canvas.
            ReplaceCommand = new Command(() => Replace(TakeResult()), () => CanUseResult);
            InsertCommand = new Command(() => Insert(TakeResult()), () => CanUseResult);

            // With new changes, adding waits until no edit is working. Without them, adding is
            // allowed only if the version already showing the canvas is not in the library.
            AddToMediaLibraryCommand = new Command(
                () => AddToMediaLibrary(TakeResult()),
                () => CanUseResult && !isAdding && (HasNewChanges ? !IsAnyEditWorking : !(FindVersionShowing() ?? CurrentVersion).IsAddedToMediaLibrary));

            SelectEditCommand = new Command(parameter => SelectEdit((AiImageEditRegionViewModel)parameter));
            DeleteSelectedEditCommand = new Command(DeleteSelectedEdit, () => SelectedEdit is not null);
            MinimizeSelectedEditCommand = new Command(() => SelectEdit(null), () => SelectedEdit is not null);
            SelectMaskShapeCommand = new Command(parameter => { MaskShape = (AiImageEditMaskShape)parameter; ActiveTool = AiImageEditTool.Mask; });
            // Undo and redo are enabled by the stacks of the current version, which
            // SwitchToVersion swaps in and out.
            UndoCommand = new Command(Undo, () => undoSnapshots.Count > 0);
            RedoCommand = new Command(Redo, () => redoSnapshots.Count > 0);
            // The tolerance keeps floating-point noise from leaving zoom-in enabled at the top
            // level. A level of 7.9995 counts as the maximum, so the command is disabled there.
            ZoomInCommand = new Command(ZoomIn, () => ZoomLevel < MaximumZoomLevelValue - ZoomComparisonTolerance);
            ZoomOutCommand = new Command(ZoomOut, () => ZoomLevel > MinimumZoomLevelValue + ZoomComparisonTolerance);

            insertMenuItem = new ToolMenuItemViewModel(
                InsertCommand,
                ElbeLia.AI.Properties.Resources.GenerateImageToolInsertButtonText);

            addToMediaLibraryMenuItem = new ToolMenuItemViewModel(
                AddToMediaLibraryCommand,
                ElbeLia.AI.Properties.Resources.GenerateImageDialogAddToMediaLibrary);

            ReplaceButton = new ToolButtonViewModel(
                ReplaceCommand,
                ElbeLia.AI.Properties.Resources.GenerateImageToolReplaceImageButtonText,
                ElbeLia.AI.Properties.Resources.GenerateImageToolReplaceImageButtonToolTip)
            {
                DropDownPartToolTip = ElbeLia.AI.Properties.Resources.EditImageReplaceSplitMenuOpenButtonToolTip,
                DropDownMenuItems =
                {
                    insertMenuItem,
                    addToMediaLibraryMenuItem
                }
            };

            Versions.Add(new AiImageEditVersionViewModel(image));
            EditCopyOfOriginal();
        }

        /// <summary>
        /// Paints an area onto the picture with the color of the edit being changed, or a new color
        /// </summary>
        public void PaintMask(Geometry area, double tolerance)
        {
            // Painting goes to the selected edit when it can take paint, and otherwise starts a
            // new edit.
            AiImageEditRegionViewModel target = SelectedPaintTarget;

            // A target that already has a mask only grows, so it needs no free slot. A new edit or
            // a maskless target needs one.
            if ((target is null || !target.HasMask) && FreeSlots < 1)
            {
                return;
            }

            Geometry onImage = ClipToImage(area, tolerance);

            // A stroke that falls wholly outside the picture creates no new edit. An existing
            // target still gets the union, which leaves its mask as it was.
            if (target is null && CoversNothing(onImage))
            {
                return;
            }

            // The undo point is taken before AddEdit, so undoing also removes the edit that was
            // just created.
            RecordUndoPoint();

            AiImageEditRegionViewModel edit = target ?? AddEdit();
            // New paint is merged with the edit's mask, so strokes build up one area.
            Geometry mask = edit.HasMask ? Geometry.Combine(edit.Mask, onImage, GeometryCombineMode.Union, null, tolerance, ToleranceType.Absolute) : onImage;

            SetMask(edit, mask);
        }

        /// <summary>
        /// Erases an area from the picture
        /// </summary>
        public void Erase(Geometry area, double tolerance)
        {
            // Erasing takes one of three routes: it grows the selected erased part, trims the
            // selected painted mask, or starts a new erased part on the picture.
            Rect eraserBounds = area.Bounds;
            AiImageEditRegionViewModel selectedEdit = SelectedEdit;

            if (selectedEdit is not null)
            {
                if (selectedEdit.IsErasure)
                {
                    // The area added to an erased part is clipped to the picture, and nothing
                    // happens if none of it lies on the picture.
                    AiImageEditRegionViewModel hole = selectedEdit;
                    Geometry onImage = ClipToImage(area, tolerance);

                    if (CoversNothing(onImage))
                    {
                        return;
                    }

                    RecordUndoPoint();

                    // The grown hole is frozen before it is stored, because it becomes both the
                    // hole and the mask.
                    Geometry grown = Geometry.Combine(hole.Hole, onImage, GeometryCombineMode.Union, null, tolerance, ToleranceType.Absolute);
                    ((Freezable)grown).Freeze();

                    // Any fill under way and the fill already shown belong to the smaller hole, so
                    // both are dropped. ApplyIfChanged starts a new fill when the edit is
                    // finished.
                    hole.HoleJob?.Cancel();
                    hole.HoleJob = null;
                    hole.IsFillingHole = false;
                    hole.ShowHoleFill(null, default, null, null);
                    hole.Hole = grown;
                    SetMask(hole, grown);
                    OnLiveStateChanged();
                    return;
                }

                // The mask is trimmed only when the selected edit is the paint target and the
                // eraser's bounds touch the mask. A stroke elsewhere falls through and erases the
                // picture instead.
                if (selectedEdit.HasMask && selectedEdit == SelectedPaintTarget && selectedEdit.Mask.Bounds.IntersectsWith(eraserBounds))
                {
                    RecordUndoPoint();

                    Geometry removed = Geometry.Combine(
                        selectedEdit.Mask,
                        area,
                        GeometryCombineMode.Exclude,
                        null,
                        tolerance,
                        ToleranceType.Absolute);

                    if (CoversNothing(removed))
                    {
                        // A mask erased away completely takes the edit off the picture. It is
                        // marked removed rather than deleted from the history.
                        RemoveEdit(selectedEdit);
                        return;
                    }

                    SetMask(selectedEdit, removed);
                    return;
                }
            }

            EraseImage(area, tolerance);
        }

        /// <summary>
        /// Stops looking at the kept part of an edit, and changes it again only if it was changed
        /// </summary>
        public bool FinishSelectedEdit()
        {
            // The held-back markers are refreshed first, so an edit sitting over changes that are
            // not yet accepted stays selected and the caller gets false.
            AiImageEditRegionViewModel edit = SelectedEdit;
            RefreshHeldBack();

            if (edit?.IsHeldBack is true)
            {
                logger.Information("Held back edit {Number} over changes {Numbers}, which aren't accepted yet", edit.Number, edit.HeldBackBy);
                return false;
            }

            SelectEdit(null);

            // SelectEdit may have removed a maskless edit, so the edit is sent again only if it is
            // still among the edits.
            if (edit is not null && Edits.Contains(edit))
            {
                ApplyIfChanged(edit);
            }

            return true;
        }

        /// <summary>
        /// Keeps the kept part of an edit on the canvas to look at or change its mask
        /// </summary>
        public void EditSelectedMask()
        {
            AiImageEditRegionViewModel edit = SelectedEdit;

            // Only an edit with a result can go back to mask editing. SelectedPaintTarget then
            // returns it again, and the brush color follows.
            if (edit is not { HasResult: true })
            {
                return;
            }

            edit.IsEditingMask = true;
            NotifyPropertyChanged(nameof(BrushColor));
            NotifyPropertyChanged(nameof(IsEditLimitReached));
        }

        /// <summary>
        /// Called when painting or erasing begins, so the mask of a kept edit isn't taken
        /// off it by the click that also selects the edit
        /// </summary>
        public void StartStroke()
        {
            // Setting the flag at the start of the stroke makes SelectedPaintTarget keep returning
            // this edit for the whole stroke, even if it has a result.
            AiImageEditRegionViewModel target = SelectedPaintTarget;

            if (target is not null)
            {
                target.IsEditingMask = true;
            }
        }

        /// <summary>
        /// Carries on editing a version
        /// </summary>
        public void KeepEditing(AiImageEditVersionViewModel version)
        {
            // A version that is no longer in Versions is ignored.
            if (Versions.Contains(version))
            {
                SwitchToVersion(version);
            }
        }

        /// <summary>
        /// Replaces the selected picture with a version, or inserts the version when it can't
        /// </summary>
        public void Replace(AiImageEditVersionViewModel version)
        {
            // Replace falls back to insert when nothing can be replaced, or when the selected
            // picture already shows this version's image. That keeps a replacement from swapping a
            // picture for itself.
            if (!CanReplace || output.SelectedPictureShows(version.Image))
            {
                Insert(version);
                return;
            }

            Finish(
                version,
                cancellationToken => output.ReplaceAsync(version.Image, CreateGenerationData(version), cancellationToken),
                ElbeLia.Properties.Resources.AiImageEditImageReplaced);
        }

        public void Insert(AiImageEditVersionViewModel version)
        {
            Finish(
                version,
                cancellationToken => output.InsertAsync(version.Image, CreateGenerationData(version), cancellationToken),
                ElbeLia.Properties.Resources.AiImageEditImageInserted);
        }

        public void AddToMediaLibrary(AiImageEditVersionViewModel version)
        {
            // A version already in the library, or an add still running, makes this call do
            // nothing. The flag is set and the commands are refreshed before the work starts, so
            // the command is disabled at once.
            if (version.IsAddedToMediaLibrary || isAdding)
            {
                return;
            }

            isAdding = true;
            RefreshCommands();

            joinableTaskFactory.RunAsync(() => AddToMediaLibraryAsync(version)).Forget();
        }

        private async Task AddToMediaLibraryAsync(AiImageEditVersionViewModel version)
        {
            // Both messages are cleared first, so only the outcome of this attempt is shown.
            OutputProblem = null;
            OutputStatus = null;

            try
            {
                // Resuming on the captured context lets the version flag and the messages be set
                // where the bindings expect them.
                if (await output.AddToMediaLibraryAsync(version.Image, CreateGenerationData(version), CancellationToken.None).ConfigureAwait(true))
                {
                    version.IsAddedToMediaLibrary = true;
                    OutputStatus = ElbeLia.AI.Properties.Resources.AiImageAddedToMediaLibraryToolTip;
                }
                else
                {
                    logger.Warning("The edited image could not be added to the media library");
                    OutputProblem = ElbeLia.Properties.Resources.AiImageEditFailed;
                }
            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception exception)
            {
                logger.Error(exception, "Adding the edited image to the media library failed");
                OutputProblem = ElbeLia.Properties.Resources.AiImageEditFailed;
            }
            finally
            {
                // The flag is released in every case, so the command becomes available again after
                // a failure or a cancellation.
                isAdding = false;
                RefreshCommands();
            }
        }

        /// <summary>
        /// Cancels every edit still being made, so the window closing doesn't wait on them
        /// </summary>
        public void CancelAllWork()
        {
            // The whole history is walked rather than just the current edits, so jobs on edits of
            // parked versions are cancelled too.
            foreach (AiImageEditRegionViewModel edit in EditHistory)
            {
                edit.CancelJobs();
            }
        }

        /// <summary>
        /// Records exactly which edits made the image
        /// </summary>
        private static AiImageGenerationData CreateGenerationData(AiImageEditVersionViewModel version)
        {
            // Follows the Source links up to the root, and the stack turns them around so the
            // oldest version comes first. For example, with an original, then a version asking for
            // "sky", then one asking for "hat" and a blank prompt, the result is "sky; hat".
            // Versions without a request, such as the editable copy, add nothing.
            Stack<AiImageEditVersionViewModel> chain = [];
            for (AiImageEditVersionViewModel step = version; step is not null; step = step.Source)
            {
                chain.Push(step);
            }

            IEnumerable<string> changes = chain
                .Where(source => source.Request is not null)
                .SelectMany(source => source.Request.Regions)
                .Select(region => region.Prompt)
                .Where(change => !string.IsNullOrWhiteSpace(change));

            return new AiImageGenerationData(string.Join("; ", changes), string.Empty, string.Empty, string.Empty, string.Empty);
        }

        /// <summary>
        /// Puts a version in the project
        /// </summary>
        private void Finish(AiImageEditVersionViewModel version, Func<CancellationToken, Task<bool>> putInProject, string done)
        {
            // Runs in the background without waiting. FinishAsync reports the result through
            // OutputStatus and OutputProblem.
            joinableTaskFactory.RunAsync(() => FinishAsync(version, putInProject, done)).Forget();
        }

        private async Task FinishAsync(AiImageEditVersionViewModel version, Func<CancellationToken, Task<bool>> putInProject, string done)
        {
            // Setting IsFinishing first disables the commands that check it until the work is
            // done.
            IsFinishing = true;
            OutputProblem = null;
            OutputStatus = null;

            try
            {
                if (await putInProject(CancellationToken.None).ConfigureAwait(true))
                {
                    // The version is marked as in the project only on success, and HasChanges
                    // stops counting it after that.
                    version.IsInProject = true;
                    OutputStatus = done;
                }
                else
                {
                    logger.Warning("The edited image could not be put in the project");
                    OutputProblem = ElbeLia.Properties.Resources.AiImageEditFailed;
                }
            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception exception)
            {
                logger.Error(exception, "Putting the edited image in the project failed");
                OutputProblem = ElbeLia.Properties.Resources.AiImageEditFailed;
            }
            finally
            {
                IsFinishing = false;
            }
        }

        /// <summary>
        /// A global edit needs a free slot, because it adds an edit with a mask over the whole
        /// picture.
        /// </summary>
        private bool CanSubmitGlobalEdit => !IsFinishing && FreeSlots >= 1 && !string.IsNullOrWhiteSpace(GlobalPrompt);
        /// <summary>
        /// A result can be used when the canvas shows more than the current version, or when the
        /// current version itself came from edits.
        /// </summary>
        private bool CanUseResult => !IsFinishing && (HasLiveChanges || CurrentVersion.IsMade);
        /// <summary>
        /// With new changes there is no image yet, so null is passed to SelectedPictureShows.
        /// Otherwise the version already showing the canvas is checked.
        /// </summary>
        private bool ReplacesPicture => CanReplace && !output.SelectedPictureShows(HasNewChanges ? null : (FindVersionShowing() ?? CurrentVersion).Image);

        private void SubmitGlobalEdit()
        {
            // The whole picture is tested against pending edits, so a global edit waits until
            // every edit that is not yet accepted has been dealt with.
            if (!CanSubmitGlobalEdit || IsOverPendingEdit([new RectangleGeometry(new Rect(0, 0, ImageWidth, ImageHeight))], null))
            {
                return;
            }

            RecordUndoPoint();

            OutputStatus = null;

            // AddEdit selects the new edit. The prompt is copied and the mask set before the edit
            // is deselected, so SelectEdit keeps it rather than removing it as maskless.
            AiImageEditRegionViewModel edit = AddEdit();
            edit.Prompt = GlobalPrompt.Trim();
            SetMask(edit, new RectangleGeometry(new Rect(0, 0, ImageWidth, ImageHeight)));

            GlobalPrompt = string.Empty;
            SelectEdit(null);
            StartAreaEdit(edit);
        }

        /// <summary>
        /// Makes everything up to a keep-or-reject choice.
        /// After that, the change is only added to the picture when it's accepted
        /// </summary>
        private void ApplyIfChanged(AiImageEditRegionViewModel edit)
        {
            // An edit without a mask has nothing to send.
            if (!edit.HasMask)
            {
                return;
            }

            if (edit.IsErasure)
            {
                // An erased part is filled again when its prompt or hole changed since the last
                // fill, or when no fill was ever made and none is running. It waits while it
                // overlaps pending edits.
                if (!IsApplied(edit) || (!edit.IsMade && edit.HoleJob is null))
                {
                    if (!IsOverPendingEdit([edit.Hole], edit))
                    {
                        StartHoleFill(edit);
                    }
                }

                return;
            }

            // An area edit is sent only when it has a prompt, differs from what was last sent, and
            // is not over another pending edit.
            if (edit.Prompt.Trim().Length == 0 || IsApplied(edit) || IsOverPendingEdit([edit.Mask], edit))
            {
                return;
            }

            StartAreaEdit(edit);
        }

        private void StartAreaEdit(AiImageEditRegionViewModel edit)
        {
            // A running job is cancelled first. Its callbacks then see that their job is no longer
            // the edit's job and drop their results.
            edit.Job?.Cancel();

            CancellationTokenSource job = new();
            edit.Job = job;
            // The area preview is rendered from every other edit over the current image. The edit
            // itself is excluded, so it does not show through its own preview.
            BeginMaking(edit, liveEditor.RenderArea(CreatePicture(edit, false), Image, edit.Mask));

            //// An edit near erased parts that are still being filled in waits for those fills first
            List<JoinableTask> holes = FindHolesBeingFilled(edit.Mask);
            // The version, mask, prompt, tries and save flag are read now because the person may
            // change them before the request is built. The picture itself is read later, after
            // nearby fills have finished.
            AiImageEditVersionViewModel version = CurrentVersion;
            Geometry mask = edit.Mask;
            string words = edit.AppliedPrompt;
            AiImageEditTries tries = TriesToMake;
            bool canBeSaved = ShowsDeveloperTools;

            // The request is built only after the awaited fills end. GetWorkingPicture takes the
            // captured version's picture then, even if another version is current by that time.
            joinableTaskFactory.RunAsync(() => MakeAreaEditAsync(edit, version, () =>
            {
                (BitmapSource pictureForEdit, IReadOnlyList<AiImageEditRegionViewModel> edits) = GetWorkingPicture(version);

                return new AiImageAreaEdit(CreatePicture(pictureForEdit, edits, edit), pictureForEdit, mask, ImageAreaEditKind.Area, words, 0)
                {
                    Tries = tries,
                    CanBeSaved = canBeSaved
                };
            }, holes, job)).Forget();
        }

        private List<JoinableTask> FindHolesBeingFilled(Geometry mask)
        {
            // The mask's bounds are widened by a share of the picture. For example, bounds from
            // 100 to 200 on a 1000-wide picture cover −100 to 400 after widening, and unfinished
            // fills there are returned.
            Rect near = mask.Bounds;
            near.Inflate(ImageWidth * NearHoleShare, ImageHeight * NearHoleShare);

            return Edits
                .Where(other => other.HoleWork is { IsCompleted: false } && other.Hole is not null && other.Hole.Bounds.IntersectsWith(near))
                .Select(other => other.HoleWork)
                .ToList();
        }

        private async Task MakeAreaEditAsync(
            AiImageEditRegionViewModel edit,
            AiImageEditVersionViewModel version,
            Func<AiImageAreaEdit> createRequest,
            IReadOnlyList<JoinableTask> holes,
            CancellationTokenSource job)
        {
            Stopwatch stopwatch = Stopwatch.StartNew();

            try
            {
                // Each nearby fill is awaited with this job's token, so cancelling the edit stops
                // the wait.
                foreach (JoinableTask hole in holes)
                {
                    await hole.JoinAsync(job.Token).ConfigureAwait(true);
                }

                AiImageAreaEdit request = createRequest();
                AiImageAreaPlan plan = await liveEditor.PlanAsync(request, job.Token).ConfigureAwait(true);
                // Each try reported during the work is shown at once through ShowTryAsync, before
                // the final result arrives.
                DelegateProgress<AiImageLiveLayer> progress = new(attempt => joinableTaskFactory.RunAsync(() => ShowTryAsync(edit, version, attempt, job)).Forget());
                AiImageLiveResult result = await liveEditor.MakeAsync(plan, progress, job.Token).ConfigureAwait(true);

                // The result of a cancelled job is dropped, even if the editor finished anyway.
                if (job.IsCancellationRequested)
                {
                    return;
                }

                AddVariants(edit, version, result);

                logger.Information("Made a {Kind} area edit in {ElapsedMs} ms, from {TryCount} tries",
                    ImageAreaEditKind.Area,
                    stopwatch.ElapsedMilliseconds,
                    result.Tries.Count);
            }
            catch (OperationCanceledException) when (job.IsCancellationRequested)
            {
            }
            catch (Exception exception)
            {
                logger.Error(exception, "Making a {Kind} area edit failed after {ElapsedMs} ms", ImageAreaEditKind.Area, stopwatch.ElapsedMilliseconds);

                // The problem is recorded only if this job still belongs to the edit. Clearing
                // AppliedPrompt makes IsApplied false, so the edit can be sent again.
                if (edit.Job == job && !job.IsCancellationRequested)
                {
                    edit.AppliedPrompt = null;
                    edit.Problem = DescribeFailure(exception);
                }
            }
            finally
            {
                // FinishJob always disposes the job, but resets the status only if the job is
                // still the edit's own.
                FinishJob(edit, job);
            }
        }

        /// <summary>
        /// Marks an edit as being made with what it asks for now
        /// </summary>
        private void BeginMaking(AiImageEditRegionViewModel edit, BitmapSource areaPicture)
        {
            // The applied prompt and mask are what IsApplied later compares against, so an edit
            // that is unchanged since sending is not sent twice.
            edit.AppliedPrompt = edit.Prompt.Trim();
            edit.AppliedMask = edit.Mask;
            edit.AreaPicture = areaPicture;
            edit.IsEditingMask = false;
            edit.Problem = null;
            edit.Status = AiImageEditLiveStatus.Working;
            AddToHistory(edit);
            OnLiveStateChanged();
        }

        /// <summary>
        /// Adds every try to the edit's variants and shows the best one
        /// </summary>
        private void AddVariants(AiImageEditRegionViewModel edit, AiImageEditVersionViewModel version, AiImageLiveResult result)
        {
            // New tries are added after the variants already there. For example, with 2 variants
            // and 3 new tries whose best is at index 1, variant 3 is shown. A best that is not
            // found counts as index 0.
            int firstAdded = edit.Variants.Count;

            foreach (AiImageLiveLayer layer in result.Tries)
            {
                edit.Variants.Add(new AiImageEditVariant(layer.Image, layer.Bounds, edit.AppliedMask, layer.SentPrompt, layer.Mistakes, layer.Cut, layer.KeptUnderCut));
            }

            ShowVariant(edit, firstAdded + Math.Max(0, IndexOf(result.Tries, result.Best)));
            OnResultShown(edit, version);
        }

        /// <summary>
        /// The position of a try in the list that was made, compared by reference
        /// </summary>
        private static int IndexOf(IReadOnlyList<AiImageLiveLayer> layers, AiImageLiveLayer layer)
        {
            // Compared by reference, so a try that equals another by value is not mistaken for the
            // best one.
            for (int index = 0; index < layers.Count; index++)
            {
                if (ReferenceEquals(layers[index], layer))
                {
                    return index;
                }
            }

            return -1;
        }

        private async Task ShowTryAsync(AiImageEditRegionViewModel edit, AiImageEditVersionViewModel version, AiImageLiveLayer layer, CancellationTokenSource job)
        {
            // Progress can be reported off the main thread, so this switches to it before touching
            // the edit.
            await joinableTaskFactory.SwitchToMainThreadAsync();

            // A try from a cancelled job, or from a job that has since been replaced, is ignored.
            if (job.IsCancellationRequested || edit.Job != job)
            {
                return;
            }

            edit.ShowResult(layer.Image, layer.Bounds, layer.Cut, layer.KeptUnderCut);
            edit.SentPrompt = layer.SentPrompt;
            OnResultShown(edit, version);
        }

        /// <summary>
        /// Starts a new erased part of the picture, to be filled in later
        /// </summary>
        private void EraseImage(Geometry area, double tolerance)
        {
            // A new erased part needs an area on the picture and a free slot. Its fill is not
            // started here; ApplyIfChanged starts it when the edit is finished.
            Geometry onImage = ClipToImage(area, tolerance);

            if (CoversNothing(onImage) || FreeSlots < 1)
            {
                return;
            }

            ((Freezable)onImage).Freeze();
            RecordUndoPoint();

            AiImageEditRegionViewModel hole = AddEdit(isErasure: true);
            hole.Hole = onImage;
            SetMask(hole, onImage);
        }

        /// <summary>
        /// Has the image service fill in an erased part of the picture
        /// </summary>
        private void StartHoleFill(AiImageEditRegionViewModel edit)
        {
            // Replacing the hole job cancels the earlier fill, so only the newest fill's callbacks
            // pass their job check.
            edit.HoleJob?.Cancel();

            CancellationTokenSource job = new();
            edit.HoleJob = job;
            edit.IsFillingHole = true;
            edit.AppliedPrompt = edit.Prompt.Trim();
            edit.AppliedMask = edit.Hole;

            // With refillsHole set, CreatePicture leaves out this edit's current fill, so the
            // editor sees the hole itself and not the old fill.
            Drawing picture = CreatePicture(edit, refillsHole: true);
            edit.AreaPicture = liveEditor.RenderArea(picture, Image, edit.Hole);
            edit.Problem = null;
            AddToHistory(edit);
            OnLiveStateChanged();

            //// The filled part grows by a small share of the picture's size
            double framing = Math.Max(ImageWidth, ImageHeight) * HoleGrowShare;

            // Unlike an area edit, this request is built at once from the current image, because
            // the fill does not wait on other work.
            AiImageAreaEdit request = new(picture, Image, edit.Hole, ImageAreaEditKind.Fill, edit.AppliedPrompt, framing)
            {
                Tries = TriesToMake,
                CanBeSaved = ShowsDeveloperTools
            };

            AiImageEditVersionViewModel version = CurrentVersion;

            // HoleWork is stored so that area edits nearby can find it in FindHolesBeingFilled and
            // await it.
            edit.HoleWork = joinableTaskFactory.RunAsync(() => FillHoleAsync(edit, version, request, job));
        }

        private async Task FillHoleAsync(AiImageEditRegionViewModel edit, AiImageEditVersionViewModel version, AiImageAreaEdit request, CancellationTokenSource job)
        {
            Stopwatch stopwatch = Stopwatch.StartNew();

            try
            {
                AiImageAreaPlan plan = await liveEditor.PlanAsync(request, job.Token).ConfigureAwait(true);
                DelegateProgress<AiImageLiveLayer> progress = new(attempt => joinableTaskFactory.RunAsync(() => ShowHoleTryAsync(edit, version, attempt, job)).Forget());
                AiImageLiveResult result = await liveEditor.MakeAsync(plan, progress, job.Token).ConfigureAwait(true);

                if (!job.IsCancellationRequested)
                {
                    // Only the best try is shown for a fill; fills keep no variants. The mistakes
                    // of the best try become the edit's problem text.
                    edit.ShowHoleFill(result.Best.Image, result.Best.Bounds, result.Best.Cut, result.Best.KeptUnderCut);
                    edit.SentPrompt = result.Best.SentPrompt;
                    edit.Problem = DescribeMistakes(result.Best.Mistakes);
                    OnResultShown(edit, version);

                    logger.Information("Filled an erased part in {ElapsedMs} ms, from {TryCount} tries", stopwatch.ElapsedMilliseconds, result.Tries.Count);
                }
            }
            catch (OperationCanceledException) when (job.IsCancellationRequested)
            {
            }
            catch (Exception exception)
            {
                logger.Error(exception, "Filling an erased part failed after {ElapsedMs} ms", stopwatch.ElapsedMilliseconds);

                if (edit.HoleJob == job && !job.IsCancellationRequested)
                {
                    edit.Problem = DescribeFailure(exception);
                    edit.AppliedPrompt = null;
                }
            }
            finally
            {
                // The hole job and the filling flag are cleared only if no newer fill has replaced
                // this one. The job is disposed either way.
                if (edit.HoleJob == job)
                {
                    edit.HoleJob = null;
                    edit.IsFillingHole = false;
                }

                job.Dispose();
                OnLiveStateChanged();
            }
        }

        private async Task ShowHoleTryAsync(AiImageEditRegionViewModel edit, AiImageEditVersionViewModel version, AiImageLiveLayer layer, CancellationTokenSource job)
        {
            await joinableTaskFactory.SwitchToMainThreadAsync();

            if (job.IsCancellationRequested || edit.HoleJob != job)
            {
                return;
            }

            // Shows each try of the fill as it arrives, as long as the fill is still the edit's
            // current one.
            edit.ShowHoleFill(layer.Image, layer.Bounds, layer.Cut, layer.KeptUnderCut);
            OnResultShown(edit, version);
        }

        /// <summary>
        /// If the change an edit asks for is the one being shown already, and wasn't redone
        /// </summary>
        private static bool IsApplied(AiImageEditRegionViewModel edit) => edit.Prompt.Trim() == edit.AppliedPrompt
            && (edit.IsErasure ? edit.Hole : edit.Mask) == edit.AppliedMask;

        /// <summary>
        /// If the canvas shows work that no version holds yet
        /// </summary>
        /// <param name="accepted">The accepted part of the image, or <see langword="null"/> if nothing was accepted yet</param>
        /// <param name="edits">The options shown</param>
        /// <param name="globalPrompt">The global prompt being typed</param>
        private bool IsUnsaved(BitmapSource accepted, IReadOnlyCollection<AiImageEditRegionViewModel> edits, string globalPrompt)
        {
            // Unsaved work is checked in order: typed global prompt; masked edits that changed
            // since sending or whose result is in no version; maskless edits that show something
            // or have a prompt; shown results that were never snapshotted as a set; and finally
            // the accepted picture.
            if (!string.IsNullOrWhiteSpace(globalPrompt))
            {
                return true;
            }

            //// An option whose wish was changed, that covers a different part, or that asks for
            //// a totally different change is not the one that would be put in the final image
            if (edits.Any(edit =>
                edit.HasMask
                    ? !IsApplied(edit) || !IsInVersion(edit)
                    : IsShown(edit) || !string.IsNullOrWhiteSpace(edit.Prompt)))
            {
                return true;
            }

            // A shown edit contributes its result, or else its hole fill. These are matched as a
            // set against the snapshots taken.
            List<BitmapSource> shownResults = [.. edits.Where(IsShown).Select(edit => edit.Result ?? edit.HoleFill)];

            //// Shown results that no snapshot was taken of together are not in any version yet
            if (shownResults.Count > 0 && !snapshotsTaken.Any(taken => taken.Shown.SetEquals(shownResults)))
            {
                return true;
            }

            //// Accepted changes are unsaved unless a version shows them, or a remembered change was made over them
            return accepted is not null
                && !edits.Any(edit =>
                {
                    // An accepted picture counts as kept when some shown result was remembered
                    // over it. That means a version was taken of it, so it is not unsaved.
                    if (edit.HasMask)
                    {
                        BitmapSource shown = edit.Result ?? edit.HoleFill;

                        return shown is not null
                            && changesInVersions.TryGetValue(shown, out (BitmapSource Before, BitmapSource After) change)
                            && change.Before == accepted;
                    }

                    return false;
                })
                && Versions.All(version => version.Image != accepted);
        }

        private static void ShowVariant(AiImageEditRegionViewModel edit, int index)
        {
            // The index must point at an existing variant. The variant's mistakes are shown as the
            // edit's problem.
            AiImageEditVariant variant = edit.Variants[index];
            edit.VariantIndex = index;
            edit.ShowResult(variant.Image, variant.Bounds, variant.Cut, variant.KeptUnderCut);
            edit.SentPrompt = variant.SentPrompt;
            edit.Problem = DescribeMistakes(variant.Mistakes);
        }

        private void OnResultShown(AiImageEditRegionViewModel edit, AiImageEditVersionViewModel version)
        {
            // Work for the current version refreshes the canvas state, but only while the edit is
            // still among the current edits.
            if (version == CurrentVersion)
            {
                if (Edits.Contains(edit))
                {
                    OnLiveStateChanged();
                }

                return;
            }

            //// Another version is being worked on - its thumbnail follows the work being done on it
            (BitmapSource pictureForEdit, IReadOnlyList<AiImageEditRegionViewModel> edits) = GetWorkingPicture(version);

            // The thumbnail of a parked version is updated only if the edit is among that
            // version's parked edits. It falls back to the accepted picture when nothing is shown.
            if (workingStates.TryGetValue(version, out WorkingState state) && edits.Contains(edit))
            {
                version.Thumbnail = CreateThumbnail(pictureForEdit, edits)
                    ?? state.Edits.AcceptedImage;
            }
        }

        private void Regenerate()
        {
            if (!CanRegenerate)
            {
                return;
            }

            AiImageEditRegionViewModel edit = SelectedEdit;

            // Making an edit again is held back, with a notice, while it overlaps other pending
            // edits.
            if (IsOverPendingEdit([edit.IsErasure ? edit.Hole : edit.Mask], edit))
            {
                return;
            }

            logger.Information("Making edit {Number} again", edit.Number);

            if (edit.IsErasure)
            {
                StartHoleFill(edit);
                return;
            }

            StartAreaEdit(edit);
        }

        private void CycleVariant(int step)
        {
            if (!CanCycleVariants)
            {
                return;
            }

            RecordUndoPoint();
            AiImageEditRegionViewModel edit = SelectedEdit;
            int count = edit.Variants.Count;
            // Wraps around in both directions. For example, with 3 variants at index 0, a step of
            // −1 gives ((0 − 1) % 3 + 3) % 3 = 2.
            ShowVariant(edit, ((edit.VariantIndex + step) % count + count) % count);
            OnResultShown(edit, CurrentVersion);
        }

        private void AcceptSelectedEdit()
        {
            if (!CanAccept)
            {
                return;
            }

            //// Accepting can be undone
            RecordUndoPoint();

            // When a version was taken of this result alone over the current image, its picture is
            // reused. Otherwise the edit is rendered over the image on its own.
            AiImageEditRegionViewModel edit = SelectedEdit;

            //// A version already taken of just this change is reused as the accepted picture
            BitmapSource after = TryGetSnapshotOf(edit, out BitmapSource snapshot)
                ? snapshot
                : liveEditor.Render(CreatePicture(Image, [edit], null), Image);

            // The record keeps the region, description and sent prompt, which CreateVersion later
            // puts in a version's request and notes.
            AcceptedChange change = new(edit, new AiImageEditRegion(edit.Color, edit.Mask, edit.Prompt.Trim()), DescribeEdit(edit), edit.SentPrompt);

            logger.Information("Accepted edit {Number} into the picture", edit.Number);

            // The edit is deselected and taken off the canvas before it is marked accepted. It
            // stays in the history, and the accepted picture now includes it.
            SelectedEdit = null;
            TakeOffPicture(edit);
            edit.IsAccepted = true;

            //// Only the variant that was accepted is kept
            if (edit.VariantIndex >= 0)
            {
                // Keeping only the chosen variant means Overlaps and any later restore see just
                // that one.
                AiImageEditVariant shown = edit.Variants[edit.VariantIndex];
                edit.Variants.Clear();
                edit.Variants.Add(shown);
                edit.VariantIndex = 0;
            }

            // A new list is built so that snapshots already taken keep the list without this
            // change.
            acceptedChanges = [.. acceptedChanges, change];
            SetAcceptedImage(after);
            ClearNotice();
            OnLiveStateChanged();
        }

        private void RejectSelectedEdit()
        {
            AiImageEditRegionViewModel edit = SelectedEdit;

            if (edit is null)
            {
                return;
            }

            logger.Information("Rejected edit {Number}", edit.Number);
            DeleteSelectedEdit();
            ClearNotice();
        }

        private void DeleteSelectedEdit()
        {
            // Unlike erasing a mask away, deleting also takes the edit out of the history.
            AiImageEditRegionViewModel edit = SelectedEdit;

            if (edit is null)
            {
                return;
            }

            RecordUndoPoint();
            SelectedEdit = null;
            RemoveEdit(edit);
            EditHistory.Remove(edit);
            OnLiveStateChanged();
        }

        private void FinishJob(AiImageEditRegionViewModel edit, CancellationTokenSource job)
        {
            // The status is reset only if no newer job has replaced this one. An edit with a
            // result becomes Ready, and one without becomes Idle.
            if (edit.Job == job)
            {
                edit.Job = null;
                edit.Status = edit.HasResult ? AiImageEditLiveStatus.Ready : AiImageEditLiveStatus.Idle;
            }

            job.Dispose();
            OnLiveStateChanged();
        }

        private string DescribeFailure(Exception exception)
        {
            // The error types are read from the exception as thrown, before it may be swapped for
            // its inner HTTP exception below.
            IReadOnlyCollection<AiImageErrorType> errors = AiConnectImagesHelper.GetErrorTypes(exception);

            if (exception.InnerException is HttpClientException inner)
            {
                exception = inner;
            }

            // The response body is preferred as the detail when the HTTP exception carries one
            // that is not blank. Otherwise the exception message is used.
            string detail = exception is HttpClientException http && http.Data["ResponseBody"] is string body && !string.IsNullOrWhiteSpace(body)
                ? body
                : exception.Message;

            // Splitting on null splits on any whitespace, so runs of spaces and line breaks become
            // single spaces. For example, "a\n   b" becomes "a b".
            detail = string.Join(" ", (detail ?? string.Empty).Split((char[])null, StringSplitOptions.RemoveEmptyEntries));

            // Long details are cut to 300 characters with an ellipsis added. The detail is only
            // logged; the person sees one of the fixed messages below.
            if (detail.Length > MaximumProblemDetail)
            {
                detail = detail[..MaximumProblemDetail] + "…";
            }

            logger.Warning("The image service said {Detail}", detail);

            // The cases are checked in order: timeout or cancellation, then refusal, then rate
            // limit or server error, then the generic failure.
            if (exception is OperationCanceledException or TimeoutException)
            {
                return ElbeLia.Properties.Resources.AiImageEditFailedTimeout;
            }

            if (errors.Any(RefusalErrors.Contains))
            {
                return ElbeLia.Properties.Resources.AiImageEditFailedRefused;
            }

            if (errors.Contains(AiImageErrorType.RateLimited)
                || exception is HttpClientException { IsRateLimited: true } or HttpClientException { IsServerError: true })
            {
                return ElbeLia.Properties.Resources.AiImageEditFailedBusy;
            }

            return ElbeLia.Properties.Resources.AiImageEditFailed;
        }

        /// <summary>
        /// What a picture was checked against, as something a person can act on
        /// </summary>
        private static string DescribeMistakes(IReadOnlyList<string> mistakes)
        {
            // Returns null for a null or empty list, which clears the problem shown. Otherwise
            // each mistake becomes a trimmed bullet line under the format's heading.
            if (mistakes is not { Count: > 0 })
            {
                return null;
            }

            IEnumerable<string> lines = mistakes.Select(mistake => "• " + mistake.Trim());

            return string.Format(CultureInfo.CurrentCulture, ElbeLia.Properties.Resources.AiImageEditMistakesFormat, Environment.NewLine + string.Join(Environment.NewLine, lines));
        }

        private AiImageEditVersionViewModel TakeResult()
        {
            // Without new changes, the version already showing the canvas is returned, or else the
            // current version.
            if (!HasNewChanges)
            {
                return FindVersionShowing() ?? CurrentVersion;
            }

            //// While edits are still being made, the version is added without switching to it
            if (IsAnyEditWorking)
            {
                // The new version is remembered and added, but the canvas stays on the current
                // version so that running edits are not parked.
                AiImageEditVersionViewModel pending = CreateVersion();
                RememberVersionOf(pending);
                Versions.Add(pending);
                return pending;
            }

            // With every edit finished, the canvas becomes a version and editing carries on from
            // it.
            TakeSnapshot();
            return CurrentVersion;
        }

        /// <summary>
        /// Puts the changes made so far into their own version,
        /// then carries on editing that version
        /// </summary>
        private void SnapshotChanges()
        {
            // The version's name is read after TakeSnapshot, because by then the current version
            // is the new one.
            OutputProblem = null;
            TakeSnapshot();
            OutputStatus = string.Format(
                CultureInfo.CurrentCulture,
                ElbeLia.Properties.Resources.AiImageEditVersionAddedFormat,
                CurrentVersion.Name);
        }

        private void TakeSnapshot()
        {
            // RememberVersionOf must run before SwitchToVersion, which clears the edits and the
            // accepted picture that it records.
            AiImageEditVersionViewModel version = CreateVersion();
            RememberVersionOf(version);
            logger.Information("Took a snapshot of {EditCount} changes made one area at a time", DescribeEdits().Count);

            Versions.Add(version);
            SwitchToVersion(version);
        }

        /// <summary>
        /// Remembers which shown results a version was taken of, and over which picture.
        /// A version taken of a single result is remembered as that result's own picture.
        /// </summary>
        private void RememberVersionOf(AiImageEditVersionViewModel version)
        {
            // With a single shown result, the result maps to the new version's picture. With
            // several, each maps to a null After, unless an entry over the same picture already
            // has a version picture, which is kept.
            List<AiImageEditRegionViewModel> shown = [.. Edits.Where(IsShown)];

            foreach (AiImageEditRegionViewModel edit in shown)
            {
                BitmapSource changed = edit.Result ?? edit.HoleFill;

                if (shown.Count == 1 || !changesInVersions.TryGetValue(changed, out (BitmapSource Before, BitmapSource After) taken) || taken.Before != Image || taken.After is null)
                {
                    changesInVersions[changed] = (Image, shown.Count == 1 ? version.Image : null);
                }
            }

            if (shown.Count > 0)
            {
                // The set of shown results is recorded so that IsUnsaved and FindVersionShowing
                // can tell the same combination apart from a different one later.
                snapshotsTaken.Add((Image, [.. shown.Select(edit => edit.Result ?? edit.HoleFill)], version.Image));
            }
        }

        /// <summary>
        /// The version the current changes are already taken in, if any - so a change already
        /// put in the project doesn't get taken twice
        /// </summary>
        private AiImageEditVersionViewModel FindVersionShowing()
        {
            // A canvas that shows nothing beyond the current version has no version to find.
            if (!HasLiveChanges)
            {
                return null;
            }

            List<AiImageEditRegionViewModel> shownEdits = [.. Edits.Where(IsShown)];
            // With no shown edits, the accepted picture itself is looked up. With one, its
            // single-result version is used. With several, the latest snapshot of exactly that set
            // over the current image is used; when none matches, the default entry gives a null
            // After.
            BitmapSource shown = shownEdits.Count switch
            {
                0 => Image,
                1 => TryGetSnapshotOf(shownEdits[0], out BitmapSource single) ? single : null,
                _ => snapshotsTaken.LastOrDefault(taken => taken.Before == Image && taken.Shown.SetEquals(shownEdits.Select(edit => edit.Result ?? edit.HoleFill))).After
            };

            // Versions are matched by their image reference, so only a picture that was actually
            // taken matches.
            return shown is null ? null : Versions.FirstOrDefault(version => version.Image == shown);
        }

        /// <summary>
        /// If the shown result of an edit was taken into a version
        /// </summary>
        private bool IsInVersion(AiImageEditRegionViewModel edit)
        {
            // Any remembered entry counts, whatever picture it was taken over.
            BitmapSource shown = edit.Result ?? edit.HoleFill;
            return shown is not null && changesInVersions.ContainsKey(shown);
        }

        /// <summary>
        /// Looks up the version picture taken of just this edit's shown result over the current picture
        /// </summary>
        private bool TryGetSnapshotOf(AiImageEditRegionViewModel edit, out BitmapSource snapshot)
        {
            // The remembered version must have been taken over the current image, and After must
            // be set, which happens only for single-result versions.
            BitmapSource shown = edit.Result ?? edit.HoleFill;
            snapshot = shown is not null && changesInVersions.TryGetValue(shown, out (BitmapSource Before, BitmapSource After) change) && change.Before == Image
                ? change.After
                : null;

            return snapshot is not null;
        }

        private AiImageEditVersionViewModel CreateVersion()
        {
            // With nothing shown, the version reuses the current image as it is. Otherwise every
            // edit is rendered over it.
            List<AiImageEditRegionViewModel> shownEdits = [.. Edits.Where(IsShown)];

            BitmapSource finalImage = shownEdits.Count == 0
                ? Image
                : liveEditor.Render(CreatePicture(excludeEdit: null), Image);

            // The request lists the accepted regions first, then one region per shown edit, and
            // CreateGenerationData reads these later.
            AiImageEditRequest request = new(
                [.. acceptedChanges.Select(change => change.Region), .. shownEdits.Select(edit => new AiImageEditRegion(edit.Color, edit.Mask, edit.Prompt.Trim()))]);

            IEnumerable<string> changeDetails = acceptedChanges
                .Where(change => !string.IsNullOrEmpty(change.SentPrompt))
                .Select(change => "Accepted change:" + Environment.NewLine + change.SentPrompt)
                .Concat(shownEdits
                    .Where(edit => !string.IsNullOrEmpty(edit.SentPrompt))
                    .Select(edit => $"Change {edit.Number}:{Environment.NewLine}{edit.SentPrompt}"));

            string notes = string.Join(Environment.NewLine + Environment.NewLine,
                changeDetails.Prepend(DescribeDraft(DescribeEdits())));

            // The version is numbered by the current count of versions and records the current
            // version as its source.
            return new AiImageEditVersionViewModel(
                finalImage,
                Versions.Count,
                CurrentVersion,
                request,
                notes);
        }

        private static bool IsShown(AiImageEditRegionViewModel edit) => edit.HasResult || edit.HoleFill is not null;

        private IReadOnlyList<string> DescribeEdits()
        {
            // Accepted changes are listed first, then the shown edits, in their current order.
            List<string> edits = [];
            edits.AddRange(acceptedChanges.Select(change => change.Description));
            edits.AddRange(Edits.Where(IsShown).Select(DescribeEdit));
            return edits;
        }

        private string DescribeEdit(AiImageEditRegionViewModel edit)
        {
            // A blank prompt is left out. An erased part reads as a fill of that place, and a
            // painted edit without a prompt reads as the area painted.
            string prompt = string.IsNullOrWhiteSpace(edit.Prompt) ? null : edit.Prompt.Trim();

            if (edit.IsErasure)
            {
                return $"erased part of the picture {DescribePlace(edit.Hole.Bounds)} and filled it in"
                    + (prompt is null ? string.Empty : ": " + prompt);
            }

            return (prompt ?? "the area painted") + " " + DescribePlace(edit.HasResult ? edit.ResultBounds : edit.Mask.Bounds);
        }

        /// <summary>
        /// Gives edges as shares of the picture, clamped to 0 to 100. For example, bounds from 100
        /// to 300 across on a 400-wide picture read as 25% to 75% across.
        /// </summary>
        private string DescribePlace(Rect bounds) =>
            string.Format(
                CultureInfo.InvariantCulture,
                "(at {0:0}% to {1:0}% across and {2:0}% to {3:0}% down)",
                Math.Clamp(bounds.Left / ImageWidth, 0, 1) * 100,
                Math.Clamp(bounds.Right / ImageWidth, 0, 1) * 100,
                Math.Clamp(bounds.Top / ImageHeight, 0, 1) * 100,
                Math.Clamp(bounds.Bottom / ImageHeight, 0, 1) * 100);

        /// <summary>
        /// Describes how the changes were made, followed by each change
        /// </summary>
        private static string DescribeDraft(IReadOnlyList<string> edits) =>
            "Each change made on its own with Qwen Image, on just the area and a margin around it, and checked for mistakes."
            + Environment.NewLine
            + string.Join(Environment.NewLine, edits);

        /// <summary>
        /// Draws the current image with the current edits, leaving out the given edit.
        /// </summary>
        private Drawing CreatePicture(AiImageEditRegionViewModel excludeEdit, bool refillsHole = false)
            => CreatePicture(Image, Edits, excludeEdit, refillsHole);

        private static Drawing CreatePicture(BitmapSource image, IEnumerable<AiImageEditRegionViewModel> edits, AiImageEditRegionViewModel excludeEdit, bool refillsHole = false)
        {
            // The base image fills the picture's full size, and the edits' bounds are placed in
            // the same coordinates.
            Rect imageBounds = new(0, 0, image.Width, image.Height);
            DrawingGroup picture = new();
            picture.Children.Add(new ImageDrawing(image, imageBounds));

            foreach (AiImageEditRegionViewModel edit in edits)
            {
                //// Edits are layered in the order they were made, each hole fill under its edit's own result;
                //// a hole that is being filled again is left out
                if (edit.HoleFill is not null && (!refillsHole || !ReferenceEquals(edit, excludeEdit)))
                {
                    //// A cut edit masks what is under it before its own picture goes on top
                    if (edit.HasCut)
                    {
                        // The cut is applied to everything drawn so far, so the picture under the
                        // edit shows only where the cut mask keeps it.
                        picture = CutAway(picture, edit.CreateCutMask(imageBounds));
                    }

                    picture.Children.Add(new ImageDrawing(edit.HoleFill, edit.HoleFillBounds));
                }

                if (!ReferenceEquals(edit, excludeEdit) && edit.HasResult)
                {
                    if (edit.HasCut)
                    {
                        picture = CutAway(picture, edit.CreateCutMask(imageBounds));
                    }

                    picture.Children.Add(new ImageDrawing(edit.Result, edit.ResultBounds));
                }
            }

            // The drawing is frozen before it is returned, so it cannot be changed afterwards.
            picture.Freeze();
            return picture;

            //// Masks the picture so far and wraps it in a new group
            static DrawingGroup CutAway(DrawingGroup picture, Brush kept)
            {
                // The mask goes on the group drawn so far, which is then wrapped in a new group.
                // Layers added later are therefore not masked.
                picture.OpacityMask = kept;

                DrawingGroup cut = new();
                cut.Children.Add(picture);
                return cut;
            }
        }

        /// <summary>
        /// A small picture with every shown edit on it
        /// </summary>
        private BitmapSource CreateThumbnail(BitmapSource image, IReadOnlyCollection<AiImageEditRegionViewModel> edits)
        {
            //// Nothing finished yet means the option has nothing to show
            if (!edits.Any(IsShown))
            {
                return null;
            }

            // The thumbnail uses every edit, so it matches what the canvas shows.
            return liveEditor.RenderThumbnail(CreatePicture(image, edits, null), image);
        }

        /// <summary>
        /// The picture an edit belongs to, for a version that is being worked on in the background
        /// </summary>
        private (BitmapSource Image, IReadOnlyList<AiImageEditRegionViewModel> Edits) GetWorkingPicture(AiImageEditVersionViewModel version)
        {
            // For the current version, the live canvas is used. A copy of the edits is returned,
            // so later changes do not affect the caller.
            if (version == CurrentVersion)
            {
                return (Image, [.. Edits]);
            }

            if (!workingStates.TryGetValue(version, out WorkingState state))
            {
                // A version that is neither current nor parked has only its own picture and no
                // edits.
                return (version.Image, []);
            }

            BitmapSource image = state.Edits.AcceptedImage ?? version.Image;
            List<AiImageEditRegionViewModel> edits = [.. state.Edits.Edits.Select(kept => kept.Edit)];

            return (image, edits);
        }

        private Geometry ClipToImage(Geometry area, double tolerance)
        {
            // Keeps only the part of the area that lies on the picture, so strokes past its edge
            // add nothing outside it.
            RectangleGeometry imageBounds = new(new Rect(0, 0, ImageWidth, ImageHeight));
            return Geometry.Combine(area, imageBounds, GeometryCombineMode.Intersect, null, tolerance, ToleranceType.Absolute);
        }

        private static bool CoversNothing(Geometry area) => area.IsEmpty() || area.GetArea() <= 0;

        /// <summary>
        /// The mask is frozen before it is stored. Held-back markers and slot counts depend on
        /// masks, so both are refreshed.
        /// </summary>
        private void SetMask(AiImageEditRegionViewModel edit, Geometry mask)
        {
            ((Freezable)mask)?.Freeze();
            edit.Mask = mask;
            OnMasksChanged();
        }

        private void OnLiveStateChanged()
        {
            // Called whenever the working state of an edit or the set of edits changes. It
            // refreshes the working flag, the held-back markers, the thumbnail and the slot-based
            // state.
            NotifyPropertyChanged(nameof(IsAnyEditWorking));
            RefreshHeldBack();
            RefreshThumbnail();
            OnSlotsChanged();
        }

        private void OnMasksChanged()
        {
            RefreshHeldBack();
            OnSlotsChanged();
        }

        private void OnSlotsChanged()
        {
            //// A new edit uses the next free color, and the free slots change when an edit is added, removed or layered
            NotifyPropertyChanged(nameof(BrushColor));
            NotifyPropertyChanged(nameof(IsEditLimitReached));
            RefreshCommands();
        }

        private void SetAcceptedImage(BitmapSource image)
        {
            // Setting the same picture again does nothing. A new one refreshes the size, the
            // thumbnail and the commands.
            if (acceptedImage == image)
            {
                return;
            }

            acceptedImage = image;
            NotifyPropertyChanged(nameof(Image));
            NotifyPropertyChanged(nameof(ImageWidth));
            NotifyPropertyChanged(nameof(ImageHeight));
            RefreshThumbnail();
            RefreshCommands();
        }

        private void RefreshThumbnail()
        {
            // The current version's thumbnail shows the live edits, or the accepted picture when
            // nothing is shown. It can be null when neither exists.
            CurrentVersion.Thumbnail = CreateThumbnail(Image, Edits) ?? acceptedImage;
        }

        private void SelectEdit(AiImageEditRegionViewModel edit)
        {
            // Leaving an edit that never got a mask removes it, so empty edits do not pile up and
            // take colors.
            AiImageEditRegionViewModel previous = SelectedEdit;
            SelectedEdit = edit;

            if (previous is not null && previous != edit && !previous.HasMask)
            {
                RemoveEdit(previous);
            }
        }

        private AiImageEditRegionViewModel AddEdit(bool isErasure = false)
        {
            //// The original is never edited itself - edits go on a copy of it
            if (CurrentVersion.IsOriginal)
            {
                EditCopyOfOriginal();
            }

            // The color is chosen before the edit is added, so it skips every color already in
            // use. Prompt changes are watched for the held-back markers.
            AiImageEditRegionViewModel edit = new(GetNextMaskColor(), isErasure);
            edit.PropertyChanged += OnEditPropertyChanged;
            Edits.Add(edit);
            RenumberEdits();
            SelectEdit(edit);
            return edit;
        }

        private void RemoveEdit(AiImageEditRegionViewModel edit)
        {
            // The edit leaves the canvas but stays in the history, marked as removed.
            TakeOffPicture(edit);
            edit.IsRemoved = true;
        }

        /// <summary>
        /// Takes an edit off the picture, so the other edits can be checked against what the picture shows now -
        /// a removed edit is kept in the history, but not in the final image
        /// </summary>
        private void TakeOffPicture(AiImageEditRegionViewModel edit)
        {
            // Its jobs are cancelled first, so no late result lands on an edit that is no longer
            // shown. Later edits are renumbered.
            edit.CancelJobs();

            if (SelectedEdit == edit)
            {
                SelectedEdit = null;
            }

            Edits.Remove(edit);
            RenumberEdits();
            OnMasksChanged();
            RefreshThumbnail();
        }

        private void OnEditPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // A prompt change can turn an edit from applied into one with a change to make, and
            // that changes which edits are held back.
            if (e.PropertyName == nameof(AiImageEditRegionViewModel.Prompt))
            {
                RefreshHeldBack();
            }
        }

        //// Every edit keeps its place in the order it was sent, so removing or adding one doesn't change the rest
        private void AddToHistory(AiImageEditRegionViewModel edit)
        {
            // The && parts bind before the ||. An edit is skipped when it was never sent and is
            // not making, made or failed, or when it is already in the history.
            if (edit.SentOrder <= 0 && !edit.IsMaking && !edit.IsMade && !edit.HasProblem || EditHistory.Contains(edit))
            {
                return;
            }

            // The send order is given once. An edit put back by undo keeps its old place.
            if (edit.SentOrder == 0)
            {
                edit.SentOrder = ++sentCount;
            }

            // Inserting before the first entry with an equal or higher order keeps the history
            // sorted. For example, orders 1, 2, 4 and a new 3 put it at index 2.
            EditHistory.Insert(EditHistory.TakeWhile(sent => sent.SentOrder < edit.SentOrder).Count(), edit);
        }

        /// <summary>
        /// Stops an edit being started over a part that isn't accepted yet
        /// </summary>
        /// <param name="areas">The parts the edit would be made over</param>
        /// <param name="edit">The edit being started, or <see langword="null"/> for a new edit</param>
        private bool IsOverPendingEdit(IReadOnlyList<Geometry> areas, AiImageEditRegionViewModel edit)
        {
            // Returns false with no notice when nothing pending lies under the areas.
            List<int> under = FindPendingUnder(areas, edit);

            if (under.Count == 0)
            {
                return false;
            }

            logger.Information("Held back an edit over changes {Numbers}, which aren't accepted yet", under);

            // One edit in the way gets the singular message, and several get a comma-separated
            // list of their numbers.
            ShowNotice(under.Count == 1
                ? string.Format(CultureInfo.CurrentCulture, ElbeLia.Properties.Resources.AiImageEditPendingEditFormat, under[0])
                : string.Format(CultureInfo.CurrentCulture, ElbeLia.Properties.Resources.AiImageEditPendingEditsFormat, string.Join(", ", under)));

            return true;
        }

        private List<int> FindPendingUnder(IReadOnlyList<Geometry> areas, AiImageEditRegionViewModel edit)
        {
            // Null areas are ignored, so an erased edit without a hole checks nothing.
            List<Geometry> shapes = [.. areas.Where(area => area is not null)];

            return Edits
                .Where(other => !ReferenceEquals(other, edit) && other.IsPending && Overlaps(other, shapes))
                .Select(other => other.Number)
                .ToList();
        }

        /// <summary>
        /// Keeps every option's "held back" marker up to date with the edits it is over,
        /// so the person can see which one another part is waiting on
        /// </summary>
        private void RefreshHeldBack()
        {
            // Only edits that have a change to make are checked. The others get an empty list,
            // which clears their marker.
            foreach (AiImageEditRegionViewModel edit in Edits)
            {
                edit.HeldBackBy = HasChangeToMake(edit)
                    ? FindPendingUnder([edit.Mask], edit)
                    : [];
            }
        }

        /// <summary>
        /// An edit has a change to make when it has a mask and is either not pending, or pending
        /// with a prompt or mask that differs from what was sent.
        /// </summary>
        private static bool HasChangeToMake(AiImageEditRegionViewModel edit)
            => edit.HasMask && (!edit.IsPending || !IsApplied(edit));

        /// <summary>
        /// If an edit's mask, applied mask or shown variant covers one of the shapes
        /// to a noticeable degree - a few pixels shared between the edges don't count
        /// </summary>
        private static bool Overlaps(AiImageEditRegionViewModel other, IReadOnlyList<Geometry> shapes)
        {
            // The variant being shown counts too, since its footprint may reach beyond the mask.
            Geometry showing = other.VariantIndex >= 0 ? other.Variants[other.VariantIndex].Footprint : null;

            foreach (Geometry covered in new[] { other.Mask, other.AppliedMask, showing }.Where(covered => covered is not null).Distinct())
            {
                foreach (Geometry shape in shapes.Where(shape => shape.Bounds.IntersectsWith(covered.Bounds)))
                {
                    // The test uses the smaller of the two areas. For example, a mask of 1000 and
                    // a shape of 200 must share at least 20 to count, and edges that only touch
                    // share nothing.
                    double shared = Geometry.Combine(covered, shape, GeometryCombineMode.Intersect, null).GetArea();

                    if (shared > 0 && shared >= PendingOverlapShare * Math.Min(covered.GetArea(), shape.GetArea()))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        private void ShowNotice(string notice)
        {
            // The number taken here is checked when the delay ends. Only a notice that is still
            // the latest one is cleared.
            int shown = ++noticeCount;
            Notice = notice;

            joinableTaskFactory.RunAsync(async () =>
            {
                await Task.Delay(NoticeDuration).ConfigureAwait(true);

                if (noticeCount == shown)
                {
                    Notice = null;
                }
            }).Forget();
        }

        private void ClearNotice()
        {
            // Bumping the counter turns any pending timer into a no-op, so it cannot clear a
            // notice shown later.
            noticeCount++;
            Notice = null;
        }

        /// <summary>
        /// Puts the work being made so far aside, and brings the work made on another version back
        /// </summary>
        private void SwitchToVersion(AiImageEditVersionViewModel version)
        {
            // The edit is deselected before the state is parked, so a maskless edit is dropped
            // rather than saved.
            if (version == CurrentVersion)
            {
                return;
            }

            SelectEdit(null);
            // Everything about the version being left, including its undo and redo stacks, is
            // parked so that it can be brought back.
            workingStates[CurrentVersion] = new WorkingState(CreateSnapshot(), GlobalPrompt, undoSnapshots, redoSnapshots);

            ZoomLevel = MinimumZoomLevelValue;
            // The accepted picture is cleared directly. The CurrentVersion setter that follows
            // raises Image and its size.
            acceptedImage = null;
            acceptedChanges = [];
            Edits.Clear();
            ClearNotice();
            CurrentVersion = version;

            // Removing the parked state means that coming back takes it out of workingStates, so
            // it is not counted twice as parked work.
            if (workingStates.Remove(version, out WorkingState state))
            {
                //// The edits' state is taken again, as work on them may have gone on since the version was left
                EditsSnapshot work = state.Edits with { };
                // Each edit's state is read again from the edit itself, so results that arrived
                // while the version was parked are restored rather than lost.
                work = work with { Edits = [.. state.Edits.Edits.Select(kept => CreateEditState(kept.Edit))] };
                RestoreSnapshot(work);
                GlobalPrompt = state.GlobalPrompt;
                undoSnapshots = state.UndoSnapshots;
                redoSnapshots = state.RedoSnapshots;
            }
            else
            {
                GlobalPrompt = string.Empty;
                undoSnapshots = [];
                redoSnapshots = [];
            }

            // The markers, thumbnail and commands are refreshed for the restored edits.
            OnMasksChanged();
            RefreshThumbnail();
            NotifyPropertyChanged(nameof(IsAnyEditWorking));
            RefreshCommands();
        }

        /// <summary>
        /// Starts a new version, based on the original picture
        /// </summary>
        private void EditCopyOfOriginal()
        {
            // The copy shares the original's picture, has the original as its source and has no
            // request. CreateGenerationData therefore adds nothing for it.
            AiImageEditVersionViewModel version = new(OriginalVersion.Image, Versions.Count, OriginalVersion, null, null);
            Versions.Add(version);
            CurrentVersion = version;
        }

        private void Undo()
        {
            // The present state goes onto the other stack before the saved one is restored, so
            // each step can be reversed.
            redoSnapshots.Push(CreateSnapshot());
            RestoreSnapshotAndHistory(undoSnapshots.Pop());
        }

        private void Redo()
        {
            undoSnapshots.Push(CreateSnapshot());
            RestoreSnapshotAndHistory(redoSnapshots.Pop());
        }

        private void RestoreSnapshotAndHistory(EditsSnapshot snapshot)
        {
            // Edits present now but in neither the snapshot's edits nor its accepted changes are
            // taken out of the history. The edits that remain are put back in it in send order.
            System.Collections.Generic.HashSet<AiImageEditRegionViewModel> kept =
                [.. snapshot.Edits.Select(state => state.Edit), .. snapshot.AcceptedChanges.Select(change => change.Edit)];

            List<AiImageEditRegionViewModel> added = Edits
                .Concat(acceptedChanges.Select(change => change.Edit))
                .Where(edit => !kept.Contains(edit))
                .ToList();

            RestoreSnapshot(snapshot);

            foreach (AiImageEditRegionViewModel edit in added)
            {
                EditHistory.Remove(edit);
            }

            foreach (AiImageEditRegionViewModel edit in Edits.Concat(acceptedChanges.Select(change => change.Edit)))
            {
                AddToHistory(edit);
            }
        }

        private void RecordUndoPoint()
        {
            // Any new change clears the redo stack, so redo cannot jump over it.
            undoSnapshots.Push(CreateSnapshot());
            redoSnapshots.Clear();
        }

        private EditsSnapshot CreateSnapshot()
        {
            // The snapshot keeps the edit objects along with copies of their live state, so later
            // work on an edit can be told apart from what the snapshot saw.
            List<EditState> editStates = [];
            editStates.AddRange(Edits.Select(CreateEditState));
            return new EditsSnapshot([.. editStates], SelectedEdit, SelectedEdit?.IsEditingMask ?? false, acceptedImage, acceptedChanges);
        }

        /// <summary>
        /// The variant list is copied, so adding or clearing variants later does not change the
        /// snapshot.
        /// </summary>
        private static EditState CreateEditState(AiImageEditRegionViewModel edit) => new(
            edit,
            edit.Mask,
            new LiveState(edit.Result, edit.ResultBounds, edit.ResultCut, edit.KeptUnderCut, edit.SentPrompt, edit.Hole, edit.HoleFill, edit.HoleFillBounds, edit.HoleFillCut, edit.AppliedPrompt, edit.AppliedMask)
            {
                Variants = [.. edit.Variants],
                VariantIndex = edit.VariantIndex,
                Problem = edit.Problem
            });

        private void RestoreSnapshot(EditsSnapshot snapshot)
        {
            // Jobs are cancelled on edits that the snapshot does not hold, because they are about
            // to leave the canvas.
            HashSet<AiImageEditRegionViewModel> restoredEdits = [.. snapshot.Edits.Select(state => state.Edit)];

            foreach (AiImageEditRegionViewModel edit in Edits.Where(edit => !restoredEdits.Contains(edit)))
            {
                edit.CancelJobs();
            }

            SelectedEdit = null;
            Edits.Clear();
            acceptedChanges = snapshot.AcceptedChanges;
            SetAcceptedImage(snapshot.AcceptedImage);
            ClearNotice();

            foreach (AcceptedChange change in acceptedChanges)
            {
                change.Edit.IsAccepted = true;
            }

            // Every accepted change is marked accepted, and every restored edit is marked neither
            // accepted nor removed.
            foreach ((AiImageEditRegionViewModel edit, Geometry mask, LiveState live) in snapshot.Edits)
            {
                edit.IsAccepted = false;
                edit.IsRemoved = false;

                // The edit's live state is kept when it still matches the snapshot: same hole,
                // same mask, or a finished area edit whose newer variants came from the same
                // applied mask. In that case only the variant choice may be restored.
                if (edit.Hole == live.Hole && (edit.Mask == mask || (!edit.IsErasure && !edit.IsWorking && edit.Variants.Count > live.Variants.Count && edit.AppliedMask == mask))
                    && edit.Variants.Count >= live.Variants.Count)
                {
                    //// The same work as a snapshot remembered - still only return to the choice that was shown
                    if (live.Variants.Count == edit.Variants.Count && live.VariantIndex >= 0 && live.VariantIndex != edit.VariantIndex
                        && live.VariantIndex < edit.Variants.Count && ReferenceEquals(edit.Variants[live.VariantIndex], live.Variants[live.VariantIndex]))
                    {
                        ShowVariant(edit, live.VariantIndex);
                    }
                }
                else
                {
                    //// Otherwise the remembered state is put back
                    edit.CancelJobs();
                    // Restoring a result cancels any work on the edit and puts back its results,
                    // prompts, problem and variants exactly as the snapshot saw them.
                    edit.ShowResult(live.Result, live.ResultBounds, live.ResultCut, live.KeptUnderCut);
                    edit.SentPrompt = live.SentPrompt;
                    edit.Hole = live.Hole;
                    edit.ShowHoleFill(live.HoleFill, live.HoleFillBounds, live.HoleFillCut, live.KeptUnderCut);
                    edit.AppliedPrompt = live.AppliedPrompt;
                    edit.AppliedMask = live.AppliedMask;
                    edit.Problem = live.Problem;
                    edit.Variants.Clear();
                    foreach (AiImageEditVariant variant in live.Variants)
                    {
                        edit.Variants.Add(variant);
                    }
                    edit.VariantIndex = live.VariantIndex;
                    edit.Status = edit.HasResult ? AiImageEditLiveStatus.Ready : AiImageEditLiveStatus.Idle;
                }

                // An area edit with no running job and no result has its applied prompt cleared,
                // so ApplyIfChanged sends it again.
                if (!edit.IsErasure && edit.Job is null && !edit.IsMade)
                {
                    edit.AppliedPrompt = null;
                }

                // The mask is restored last, after any shown result, so it matches the snapshot.
                edit.Mask = mask;
                Edits.Add(edit);
            }

            RenumberEdits();
            // The selection is restored only if that edit is back among the edits.
            SelectedEdit = Edits.Contains(snapshot.SelectedEdit) ? snapshot.SelectedEdit : null;

            if (snapshot.IsEditingMask)
            {
                EditSelectedMask();
            }

            OnMasksChanged();
            OnLiveStateChanged();
        }

        /// <summary>
        /// Takes the first step above the current level, or the maximum. For example, at 1.3
        /// zooming in gives 1.5.
        /// </summary>
        private void ZoomIn() => ZoomLevel = ZoomSteps.FirstOrDefault(step => step > ZoomLevel + ZoomComparisonTolerance, MaximumZoomLevelValue);

        /// <summary>
        /// Takes the last step below the current level, or the minimum. For example, at 1.3 zooming
        /// out gives 1.25.
        /// </summary>
        private void ZoomOut() => ZoomLevel = ZoomSteps.LastOrDefault(step => step < ZoomLevel - ZoomComparisonTolerance, MinimumZoomLevelValue);

        private void RefreshCommands()
        {
            SubmitGlobalEditCommand.NotifyCanExecuteChanged();
            RegenerateCommand.NotifyCanExecuteChanged();
            AcceptCommand.NotifyCanExecuteChanged();
            RejectCommand.NotifyCanExecuteChanged();
            PreviousVariantCommand.NotifyCanExecuteChanged();
            NextVariantCommand.NotifyCanExecuteChanged();
            SnapshotCommand.NotifyCanExecuteChanged();
            CompareCommand.NotifyCanExecuteChanged();
            SelectVersionCommand.NotifyCanExecuteChanged();
            ReplaceCommand.NotifyCanExecuteChanged();
            InsertCommand.NotifyCanExecuteChanged();
            AddToMediaLibraryCommand.NotifyCanExecuteChanged();
            DeleteSelectedEditCommand.NotifyCanExecuteChanged();
            MinimizeSelectedEditCommand.NotifyCanExecuteChanged();
            UndoCommand.NotifyCanExecuteChanged();
            RedoCommand.NotifyCanExecuteChanged();
            ZoomInCommand.NotifyCanExecuteChanged();
            ZoomOutCommand.NotifyCanExecuteChanged();
            // The split button is updated last, so it reads the refreshed command states.
            UpdateReplaceButton();
        }

        private void RenumberEdits()
        {
            // Edits are numbered from 1 in their current order. These numbers appear in notices
            // and log messages.
            for (int index = 0; index < Edits.Count; index++)
            {
                Edits[index].Number = index + 1;
            }
        }

        private Color GetNextMaskColor()
        {
            HashSet<Color> usedColors = [.. Edits.Select(edit => edit.Color)];
            // For example, with the first two colors in use, the third is returned. When all
            // colors are used, one is picked by the edit count modulo the number of colors.
            return MaskColors.Where(color => !usedColors.Contains(color)).DefaultIfEmpty(MaskColors[Edits.Count % MaskColors.Count]).First();
        }

        private static Color ToColor(string hexColor) => (Color)ColorConverter.ConvertFromString(hexColor);

        /// <summary>
        /// An edit can be accepted, or made again, only once it has a result and no work is running
        /// on it.
        /// </summary>
        private bool CanAccept => SelectedEdit is { IsMade: true, IsWorking: false, IsFillingHole: false };
        private bool CanRegenerate => SelectedEdit is { IsMade: true, IsWorking: false, IsFillingHole: false };
        private bool CanCycleVariants => SelectedEdit is { HasVariants: true, IsWorking: false };
        /// <summary>
        /// A snapshot needs every edit to be finished and something on the canvas that no version
        /// holds yet.
        /// </summary>
        private bool CanTakeSnapshot => !IsFinishing && !IsAnyEditWorking && HasNewChanges;

        /// <summary>
        /// Only edits with a mask use a slot. For example, 20 masked edits and 2 maskless ones
        /// leave 24 − 20 = 4 slots.
        /// </summary>
        private int FreeSlots => MaximumSlotsValue - Edits.Count(edit => edit.HasMask);

        /// <summary>
        /// The edit whose color is used when painting
        /// </summary>
        private AiImageEditRegionViewModel SelectedPaintTarget
        {
            get
            {
                AiImageEditRegionViewModel selectedEdit = SelectedEdit;

                // Erased parts and an empty selection cannot be painted, so new paint starts a new
                // edit.
                if (selectedEdit is null || selectedEdit.IsErasure)
                {
                    return null;
                }

                // An edit with a result takes paint only while its mask is being edited. Otherwise
                // painting starts a new edit.
                return selectedEdit.HasResult && !selectedEdit.IsEditingMask ? null : selectedEdit;
            }
        }

        /// <summary>
        /// If the image has any edits accepted into it
        /// </summary>
        private bool HasAcceptedChanges => acceptedImage is not null;

        /// <summary>
        /// The chosen tries are used only while the developer tools are shown.
        /// </summary>
        private AiImageEditTries TriesToMake => ShowsDeveloperTools
            ? new AiImageEditTries(TriesAtOnce, Retries)
            : AiImageEditTries.Default;

        /// <summary>
        /// If the canvas shows more than the current version: accepted changes or shown edits
        /// </summary>
        private bool HasLiveChanges => HasAcceptedChanges || Edits.Any(IsShown);

        /// <summary>
        /// If the canvas shows changes that no version was taken of yet
        /// </summary>
        private bool HasNewChanges => HasLiveChanges && FindVersionShowing() is null;

        private bool showsDeveloperTools;
        private string notice;

        /// <summary>
        /// One edit, with its mask and live state, as a snapshot saw it.
        /// </summary>
        private sealed record EditState(AiImageEditRegionViewModel Edit, Geometry Mask, LiveState Live);

        private sealed record LiveState(
            BitmapSource Result,
            Rect ResultBounds,
            BitmapSource ResultCut,
            BitmapSource KeptUnderCut,
            string SentPrompt,
            Geometry Hole,
            BitmapSource HoleFill,
            Rect HoleFillBounds,
            BitmapSource HoleFillCut,
            string AppliedPrompt,
            Geometry AppliedMask)
        {
            /// <summary>
            /// These properties sit outside the positional list. A state with no variants keeps an
            /// empty list and an index of −1.
            /// </summary>
            public IReadOnlyList<AiImageEditVariant> Variants { get; init; } = [];

            public int VariantIndex { get; init; } = -1;

            public string Problem { get; init; }
        }

        /// <summary>
        /// A whole canvas state used for undo, redo and parking a version: the edits, the
        /// selection, whether the mask was being edited, and the accepted picture with its changes.
        /// </summary>
        private sealed record EditsSnapshot(
            IReadOnlyList<EditState> Edits,
            AiImageEditRegionViewModel SelectedEdit,
            bool IsEditingMask,
            BitmapSource AcceptedImage,
            IReadOnlyList<AcceptedChange> AcceptedChanges);

        /// <summary>
        /// An accepted edit, with the region and text that go into later versions' requests and
        /// notes.
        /// </summary>
        private sealed record AcceptedChange(AiImageEditRegionViewModel Edit, AiImageEditRegion Region, string Description, string SentPrompt);

        /// <summary>
        /// The parked work of a version that is not current, including its global prompt and its
        /// own undo and redo stacks.
        /// </summary>
        private sealed record WorkingState(EditsSnapshot Edits, string GlobalPrompt, Stack<EditsSnapshot> UndoSnapshots, Stack<EditsSnapshot> RedoSnapshots);
    }
}
