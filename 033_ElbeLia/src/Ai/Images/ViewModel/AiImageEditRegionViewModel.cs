/*
 * Holds the state of one marked region in an AI image edit: its mask, prompt, number, job status,
 * any problem, and what Make returned. That is either result variants for an edit or a hole fill
 * for an erasure. Property setters skip unchanged values, and they also raise change notices for
 * the computed properties that depend on them, so bindings stay in step. ShowResult and
 * ShowHoleFill set bounds, cut and kept pixels before the image itself. They also clear the cached
 * brush that CreateCutMask builds from those values. Cancellation sources and a joinable task are
 * held here for callers that start and cancel work.
 */
using System.Collections.ObjectModel;
using System.Globalization;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Zaldaren.Design.Accessibility;
using Zaldaren.Design.Ai;
using Microsoft.VisualStudio.Threading;
using System.Collections.Generic;
using System.Threading;
using System;
using System.Linq;

namespace ElbeLia.Ai.Images.ViewModel;

internal sealed class AiImageEditRegionViewModel : NotifyPropertyChangedSource
{
    private string prompt = string.Empty;
    private Geometry? mask;
    private int number;
    private bool isSelected;
    private AiImageEditLiveStatus status;
    private string? problem;
    private BitmapSource? areaPicture;
    private bool isAccepted;
    private bool isRemoved;
    private BitmapSource? result;
    private Rect resultBounds;
    private BitmapSource? resultCut;
    /// <summary>
    /// Starts at -1, before any variant is chosen; VariantText adds one, so index 0 shows as 1.
    /// </summary>
    private int variantIndex = -1;
    private bool isEditingMask;
    private Geometry? hole;
    private BitmapSource? holeFill;
    private BitmapSource? holeFillCut;
    private bool isFillingHole;
    private Rect holeFillBounds;
    /// <summary>
    /// Starts as an empty list rather than null, so Count and SequenceEqual work before anything
    /// sets it.
    /// </summary>
    private IReadOnlyList<int> heldBackBy = Array.Empty<int>();

    /// <summary>
    /// Cache for CreateCutMask, valid only for the image bounds in cutMaskBounds; ShowResult and
    /// ShowHoleFill reset it to force a rebuild.
    /// </summary>
    private Brush? cutMask;
    private Rect cutMaskBounds;

    /// <summary>
    /// Builds frozen brushes from the region color once: a solid stroke, a number color chosen by
    /// contrast, and two translucent fills. Variants changes are hooked here so the flags that
    /// depend on the variant count refresh whenever variants are added or removed.
    /// </summary>
    public AiImageEditRegionViewModel(Color color, bool isErasure = false)
    {
        Color = color;
        IsErasure = isErasure;
        StrokeBrush = CreateFrozenBrush(color);
        NumberBrush = ChooseNumberBrush(color);
        FillBrush = CreateFrozenBrush(Color.FromArgb(MaskFillAlpha, color.R, color.G, color.B));
        MadeFillBrush = CreateFrozenBrush(Color.FromArgb(MadeMaskFillAlpha, color.R, color.G, color.B));
        Variants.CollectionChanged += (_, _) => OnVariantsChanged();
    }

    /// <summary>
    /// Alpha out of 255, so MadeFillBrush is half as opaque as FillBrush (45 against 90).
    /// </summary>
    private const byte MaskFillAlpha = 90;
    private const byte MadeMaskFillAlpha = 45;

    public Color Color { get; }

    public Brush StrokeBrush { get; }

    public Brush NumberBrush { get; }

    public Brush EdgeHaloBrush => NumberBrush;

    public Brush FillBrush { get; }

    public Brush MadeFillBrush { get; }

    public bool IsErasure { get; }

    /// <summary>
    /// True when an edit job or hole fill is running, or when a result, any variant or a hole fill
    /// image exists.
    /// </summary>
    public bool IsPending => IsWorking || IsFillingHole || HasResult || Variants.Count > 0 || holeFill != null;

    public Geometry? Mask
    {
        get => mask;
        set
        {
            // Geometry is compared by reference here, so an equal but new geometry still replaces
            // the old one and notifies.
            if (mask == value)
                return;
            mask = value;
            NotifyPropertyChanged(nameof(Mask));
            NotifyPropertyChanged(nameof(HasMask));
            NotifyPropertyChanged(nameof(IsAwaitingSubmit));
        }
    }

    public bool HasMask => Mask != null;

    public int Number
    {
        get => number;
        set
        {
            if (number == value)
                return;
            number = value;
            NotifyPropertyChanged(nameof(Number));
            NotifyPropertyChanged(nameof(HistoryEntryName));
        }
    }

    public bool IsSelected
    {
        get => isSelected;
        set
        {
            if (isSelected == value)
                return;
            isSelected = value;
            NotifyPropertyChanged(nameof(IsSelected));
        }
    }

    public string Prompt
    {
        get => prompt;
        set
        {
            if (prompt == value)
                return;
            prompt = value;
            NotifyPropertyChanged(nameof(Prompt));
            NotifyPropertyChanged(nameof(HistoryText));
            NotifyPropertyChanged(nameof(HistoryEntryName));
        }
    }

    /// <summary>
    /// An erasure with a blank prompt shows the erase text; any other region shows its prompt as
    /// typed, which may be blank.
    /// </summary>
    public string? HistoryText => IsErasure && string.IsNullOrWhiteSpace(Prompt) ? Properties.Resources.AiImageEditErase : Prompt;

    public string HistoryEntryName
    {
        get
        {
            // Blank text falls back to the no-description text. Accepted or removed regions drop
            // the number. For example, region 3 with prompt "sky" passes 3 and "sky" to the
            // format, but once accepted it is just "sky".
            var description = string.IsNullOrWhiteSpace(HistoryText) ? Properties.Resources.AiImageEditNoDescription : HistoryText;
            return IsHistoryOnly
                ? description
                : string.Format(CultureInfo.CurrentCulture, Properties.Resources.AiImageEditHistoryEntryNameFormat, Number, description);
        }
    }

    public AiImageEditLiveStatus Status
    {
        get => status;
        set
        {
            if (status == value)
                return;
            status = value;
            NotifyPropertyChanged(nameof(Status));
            NotifyPropertyChanged(nameof(IsWorking));
            NotifyPropertyChanged(nameof(IsMaking));
        }
    }

    public bool IsWorking => Status == AiImageEditLiveStatus.Working;

    /// <summary>
    /// Covers both kinds of work, an edit job and a hole fill, so a binding needs only this one
    /// flag.
    /// </summary>
    public bool IsMaking => IsWorking || IsFillingHole;

    /// <summary>
    /// Follows the system client-area animation setting, so the activity animation stops when that
    /// setting is off.
    /// </summary>
    public bool ActivityAnimationEnabled => SystemParameters.ClientAreaAnimation;

    public string? Problem
    {
        get => problem;
        set
        {
            if (problem == value)
                return;
            problem = value;
            NotifyPropertyChanged(nameof(Problem));
            NotifyPropertyChanged(nameof(HasProblem));
        }
    }

    /// <summary>
    /// An empty string counts as no problem, the same as null.
    /// </summary>
    public bool HasProblem => !string.IsNullOrEmpty(Problem);

    public BitmapSource? AreaPicture
    {
        get => areaPicture;
        set
        {
            if (areaPicture == value)
                return;
            areaPicture = value;
            NotifyPropertyChanged(nameof(AreaPicture));
        }
    }

    public bool IsAccepted
    {
        get => isAccepted;
        set
        {
            if (isAccepted == value)
                return;
            isAccepted = value;
            NotifyPropertyChanged(nameof(IsAccepted));
            NotifyPropertyChanged(nameof(IsHistoryOnly));
            NotifyPropertyChanged(nameof(HistoryEntryName));
        }
    }

    public bool IsRemoved
    {
        get => isRemoved;
        set
        {
            if (isRemoved == value)
                return;
            isRemoved = value;
            NotifyPropertyChanged(nameof(IsRemoved));
            NotifyPropertyChanged(nameof(IsHistoryOnly));
            NotifyPropertyChanged(nameof(HistoryEntryName));
        }
    }

    public bool IsHistoryOnly => IsAccepted || IsRemoved;

    public BitmapSource? Result
    {
        get => result;
        // Result, its bounds and its cut are set only through ShowResult, which keeps the three in
        // step.
        private set
        {
            if (result == value)
                return;
            result = value;
            NotifyPropertyChanged(nameof(Result));
            NotifyPropertyChanged(nameof(HasResult));
        }
    }

    public bool HasResult => Result != null;

    public Rect ResultBounds
    {
        get => resultBounds;
        private set
        {
            if (resultBounds == value)
                return;
            resultBounds = value;
            NotifyPropertyChanged(nameof(ResultBounds));
        }
    }

    public BitmapSource? ResultCut
    {
        get => resultCut;
        private set
        {
            if (resultCut == value)
                return;
            resultCut = value;
            NotifyPropertyChanged(nameof(ResultCut));
            NotifyPropertyChanged(nameof(HasCut));
        }
    }

    /// <summary>
    /// Erasures read the hole fill's cut and edits read the result cut. CreateCutMask makes the
    /// same choice and needs that cut to be non-null.
    /// </summary>
    public bool HasCut => (IsErasure ? holeFillCut : ResultCut) != null;

    /// <summary>
    /// Shared by the result and the hole fill; whichever Show method ran last sets it, and
    /// CreateCutMask draws it around the cut.
    /// </summary>
    internal BitmapSource? KeptUnderCut { get; private set; }

    public int VariantIndex
    {
        get => variantIndex;
        set
        {
            if (variantIndex == value)
                return;
            variantIndex = value;
            NotifyPropertyChanged(nameof(VariantIndex));
            NotifyPropertyChanged(nameof(VariantText));
        }
    }

    /// <summary>
    /// True only with two or more variants, so a single variant offers nothing to switch between.
    /// </summary>
    public bool HasVariants => Variants.Count > 1;

    /// <summary>
    /// Example: VariantIndex 0 with three variants passes 1 and 3 to the format.
    /// </summary>
    public string VariantText => string.Format(CultureInfo.CurrentCulture, Properties.Resources.AiImageEditVariantFormat, VariantIndex + 1, Variants.Count);

    // Whether Make has produced anything: an edit made, or an erasure hole-filled.
    public bool IsMade => Variants.Count > 0 || (IsErasure && holeFill != null);

    public ObservableCollection<AiImageEditVariant> Variants { get; } = new();

    internal Geometry? AppliedMask { get; set; }

    public string? SentPrompt { get; set; }

    internal int SentOrder { get; set; }

    public bool IsEditingMask
    {
        get => isEditingMask;
        set
        {
            if (isEditingMask == value)
                return;
            isEditingMask = value;
            NotifyPropertyChanged(nameof(IsEditingMask));
        }
    }

    public Geometry? Hole
    {
        get => hole;
        set
        {
            if (hole == value)
                return;
            hole = value;
            NotifyPropertyChanged(nameof(Hole));
        }
    }

    public BitmapSource? HoleFill
    {
        get => holeFill;
        private set
        {
            if (holeFill == value)
                return;
            holeFill = value;
            NotifyPropertyChanged(nameof(HoleFill));
            NotifyPropertyChanged(nameof(IsHoleOpen));
            NotifyPropertyChanged(nameof(IsMade));
            NotifyPropertyChanged(nameof(IsAwaitingSubmit));
        }
    }

    public Rect HoleFillBounds
    {
        get => holeFillBounds;
        private set
        {
            if (holeFillBounds == value)
                return;
            holeFillBounds = value;
            NotifyPropertyChanged(nameof(HoleFillBounds));
        }
    }

    public BitmapSource? HoleFillCut
    {
        get => holeFillCut;
        private set
        {
            if (holeFillCut == value)
                return;
            holeFillCut = value;
            NotifyPropertyChanged(nameof(HoleFillCut));
            NotifyPropertyChanged(nameof(HasCut));
        }
    }

    public bool IsFillingHole
    {
        get => isFillingHole;
        set
        {
            if (isFillingHole == value)
                return;
            isFillingHole = value;
            NotifyPropertyChanged(nameof(IsFillingHole));
            NotifyPropertyChanged(nameof(IsAwaitingSubmit));
            NotifyPropertyChanged(nameof(IsMaking));
        }
    }

    public bool IsHoleOpen => holeFill == null;

    /// <summary>
    /// Only erasures wait here: an erasure with a mask, no hole fill or variant yet, and no fill
    /// running. Changes to Mask, HoleFill, IsFillingHole and Variants each renotify it.
    /// </summary>
    public bool IsAwaitingSubmit => IsErasure && HasMask && !IsMade && !IsFillingHole;

    public IReadOnlyList<int> HeldBackBy
    {
        get => heldBackBy;
        internal set
        {
            // Compares contents, not references, so assigning an equal new list raises no notice;
            // the value must not be null, because SequenceEqual rejects null.
            if (heldBackBy.SequenceEqual(value))
                return;
            heldBackBy = value;
            NotifyPropertyChanged(nameof(HeldBackBy));
            NotifyPropertyChanged(nameof(IsHeldBack));
            NotifyPropertyChanged(nameof(HeldBackMessage));
        }
    }

    public bool IsHeldBack => HeldBackBy.Count > 0;

    /// <summary>
    /// Example: [2] uses the single-edit format with 2, while [2, 5] uses the plural format with
    /// "2, 5".
    /// </summary>
    public string? HeldBackMessage => HeldBackBy.Count switch
    {
        0 => null,
        1 => string.Format(CultureInfo.CurrentCulture, Properties.Resources.AiImageEditPendingEditFormat, HeldBackBy[0]),
        _ => string.Format(CultureInfo.CurrentCulture, Properties.Resources.AiImageEditPendingEditsFormat, string.Join(", ", HeldBackBy)),
    };

    internal string? AppliedPrompt { get; set; }

    /// <summary>
    /// Cancellation sources for the edit job and the hole fill; CancelJobs cancels and clears both.
    /// </summary>
    internal CancellationTokenSource? Job { get; set; }

    internal CancellationTokenSource? HoleJob { get; set; }

    internal JoinableTask? HoleWork { get; set; }

    /// <summary>
    /// Sets bounds, cut and kept pixels before Result, so handlers of the Result notice find them
    /// already set. Clearing cutMask makes the next CreateCutMask rebuild from the new cut.
    /// </summary>
    public void ShowResult(BitmapSource image, Rect bounds, BitmapSource cut, BitmapSource keptUnderCut)
    {
        ResultBounds = bounds;
        ResultCut = cut;
        KeptUnderCut = keptUnderCut;
        cutMask = null;
        Result = image;
    }

    /// <summary>
    /// Follows the same order for an erasure; HoleFill is set last, and that renotifies IsHoleOpen,
    /// IsMade and IsAwaitingSubmit.
    /// </summary>
    public void ShowHoleFill(BitmapSource image, Rect bounds, BitmapSource cut, BitmapSource keptUnderCut)
    {
        HoleFillBounds = bounds;
        HoleFillCut = cut;
        KeptUnderCut = keptUnderCut;
        cutMask = null;
        HoleFill = image;
    }

    /// <summary>
    /// Cancels and drops both sources and ends any hole fill. The status falls back to Done when a
    /// result is shown, else to Idle. HoleWork is left as it is.
    /// </summary>
    public void CancelJobs()
    {
        Job?.Cancel();
        Job = null;
        HoleJob?.Cancel();
        HoleJob = null;
        IsFillingHole = false;
        Status = HasResult ? AiImageEditLiveStatus.Done : AiImageEditLiveStatus.Idle;
    }

    /// <summary>
    /// Builds a frozen brush the size of the image: opaque black outside the cut bounds, plus the
    /// kept original pixels drawn slightly past the cut's edges. The brush is cached and reused
    /// while imageBounds stays the same.
    /// </summary>
    public Brush CreateCutMask(Rect imageBounds)
    {
        if (cutMask != null && cutMaskBounds == imageBounds)
            return cutMask;

        BitmapSource cut;
        Rect cutBounds;
        // Erasures use the hole fill's cut and edits use the result's; the chosen cut must already
        // have been set by a Show method.
        if (IsErasure)
        {
            cut = holeFillCut!;
            cutBounds = holeFillBounds;
        }
        else
        {
            cut = resultCut!;
            cutBounds = resultBounds;
        }

        // The first child covers the image rectangle minus the cut rectangle, in black.
        var group = new DrawingGroup();
        group.Children.Add(new GeometryDrawing(
            System.Windows.Media.Brushes.Black,
            null,
            Geometry.Combine(new RectangleGeometry(imageBounds), new RectangleGeometry(cutBounds), GeometryCombineMode.Exclude, null)));
        // Overlapping the cut edges, to fill their antialiasing.
        var overlap = cutBounds;
        // Grows the rectangle by two source pixels per side, in image units. Example: bounds 100
        // wide over a cut 50 pixels wide grow by 4 on each side horizontally.
        overlap.Inflate(2 * overlap.Width / cut.PixelWidth, 2 * overlap.Height / cut.PixelHeight);
        group.Children.Add(new ImageDrawing(KeptUnderCut, overlap));
        group.Freeze();
        // An absolute viewbox and viewport both equal to imageBounds map the drawing one to one
        // onto the image's coordinates.
        var brush = new DrawingBrush(group)
        {
            ViewboxUnits = BrushMappingMode.Absolute,
            Viewbox = imageBounds,
            ViewportUnits = BrushMappingMode.Absolute,
            Viewport = imageBounds,
            Stretch = Stretch.Fill,
        };
        // Frozen so the cached brush is read-only and can be handed out again unchanged.
        brush.Freeze();
        cutMask = brush;
        cutMaskBounds = imageBounds;
        return brush;
    }

    /// <summary>
    /// The variant count drives all four properties, so each one is renotified on any change to the
    /// collection.
    /// </summary>
    private void OnVariantsChanged()
    {
        NotifyPropertyChanged(nameof(HasVariants));
        NotifyPropertyChanged(nameof(VariantText));
        NotifyPropertyChanged(nameof(IsMade));
        NotifyPropertyChanged(nameof(IsAwaitingSubmit));
    }

    /// <summary>
    /// Freezing makes the brush read-only, so the instance can be shared.
    /// </summary>
    private static SolidColorBrush CreateFrozenBrush(Color color)
    {
        var brush = new SolidColorBrush(color);
        brush.Freeze();
        return brush;
    }

    // White when it meets the minimum WCAG contrast on the region's color, black otherwise
    private static Brush ChooseNumberBrush(Color color) =>
        WcagColorContrast.MeetsMinimumContrast(WcagColorContrast.GetContrastRatio(
            System.Drawing.Color.White,
            System.Drawing.Color.FromArgb(color.R, color.G, color.B)), true)
            ? System.Windows.Media.Brushes.White
            : System.Windows.Media.Brushes.Black;
}
