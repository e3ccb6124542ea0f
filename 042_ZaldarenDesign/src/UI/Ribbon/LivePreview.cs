/*
 * Debounces ribbon live previews. Each ShowLivePreview or HideLivePreview call records a widget or
 * an ILivePreviewItem and restarts a 500 ms WinForms timer. Only when the timer fires does the
 * static LivePreview raise BeginPreview once per session, whose handlers supply a LivePreviewState
 * snapshot, and then Preview, whose handlers supply the RibbonLivePreviewOperation that applies
 * the change. When nothing is left to preview, or CancelLivePreview is called, the session counter
 * drops to zero and LivePreviewState.Restore puts back whatever its Save methods recorded. The
 * operation subclasses apply their change in their constructors.
 */
using System;
using System.Windows.Forms;
using Zaldaren.Diagnostics;
using Zaldaren.Ribbon.Controls;
using Zaldaren.Ribbon.Items;
using Zaldaren.Ribbon.Items.Menuing;
using Zaldaren.Windows.Forms.Ribbon;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Simple.Buttons;
using Zaldaren.Drawing.Theme;
using Zaldaren.Timeline.Model;
using Autofac;
using Microsoft.Extensions.Logging;
using Zaldaren.Windows.Forms;
using Zaldaren.Enums;
using Zaldaren.Undo;
using Zaldaren.Configuration;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Model.Text;
using Zaldaren.Model;
using Zaldaren.Drawing;
using Zaldaren.Design.Commands.Ribbon;
using System.Drawing;
using System.Collections.Generic;
using System.Linq;
using NumberingFormat = Zaldaren.Text.NumberingFormat;

namespace Zaldaren.Design.UI.Ribbon;

/// <summary>
/// Holds either a widget or an ILivePreviewItem, depending on which constructor was used, and the
/// other stays null. A Preview handler sets Operation, which NotifyPreview returns. If no handler
/// sets it, the result is null and PreviewItem stops the timer.
/// </summary>
public sealed class LivePreviewEventArgs : EventArgs
{
    public WidgetBase Widget { get; }

    public ILivePreviewItem PreviewItem { get; }

    public RibbonLivePreviewOperation Operation { get; set; }

    internal LivePreviewEventArgs(WidgetBase widget)
    {
        Widget = widget;
    }

    internal LivePreviewEventArgs(ILivePreviewItem item)
    {
        PreviewItem = item;
    }
}

/// <summary>
/// A BeginPreview handler sets State, which becomes the session snapshot. With no handler it stays
/// null, and EndLivePreview then skips the restore.
/// </summary>
public sealed class ShapeLivePreviewEventArgs : EventArgs
{
    public WidgetBase Widget { get; }

    public LivePreviewState State { get; set; }

    internal ShapeLivePreviewEventArgs(WidgetBase widget)
    {
        Widget = widget;
    }
}

/// <summary>
/// All working state is static. The single instance exists so the class can be handed out as
/// ILivePreviewService, and each explicit interface member forwards to the matching static member.
/// </summary>
public sealed class LivePreview : ILivePreviewService
{
    private static readonly object _syncRoot = new();

    private static readonly LivePreview _singleton = new();

    /// <summary>
    /// Session depth. The first BeginLivePreview captures the snapshot, and EndLivePreview restores
    /// it when the count returns to zero.
    /// </summary>
    private static int livepreviewcount = 0;

    private static Timer? timer = null;

    private static LivePreviewState? state = null;

    /// <summary>
    /// Operation returned by the latest Preview. PreviewItem compares it with the current widget
    /// and item on every tick, so an unchanged target is not previewed again.
    /// </summary>
    private static RibbonLivePreviewOperation? pendingoperation = null;

    public static LivePreview Instance
    {
        get
        {
            return _singleton;
        }
    }

    private static void BeginLivePreview(WidgetBase liveWidget)
    {
        if (livepreviewcount == 0)
        {
            state = NotifyBeginPreview(liveWidget);
        }
        livepreviewcount += 1;
    }

    /// <summary>
    /// A call made with no open session clamps the count at zero and returns without touching the
    /// timer or the state. The call that reaches zero stops the timer, forgets the operation and
    /// restores the snapshot, all under the lock.
    /// </summary>
    public static void EndLivePreview()
    {
        livepreviewcount -= 1;

        if (livepreviewcount < 0)
        {
            livepreviewcount = 0;
            return;
        }

        if (livepreviewcount == 0)
        {
            lock (_syncRoot)
            {
                StopTimer();
                pendingoperation = null;
                if (state != null)
                {
                    state.Restore();
                    state = null;
                }
            }
        }
    }

    public static bool LivePreviewing
    {
        get
        {
            return (livepreviewcount > 0);
        }
    }

    public static event BeginLivePreviewEventHandler? BeginPreview;

    private static LivePreviewState NotifyBeginPreview(WidgetBase widget)
    {
        var e = new ShapeLivePreviewEventArgs(widget);
        OnBeginPreview(e);
        return e.State;
    }

    private static void OnBeginPreview(ShapeLivePreviewEventArgs e)
    {
        if (BeginPreview != null)
        {
            BeginPreview(null, e);
        }
    }

    public static event LivePreviewEventHandler? Preview;

    private static RibbonLivePreviewOperation? NotifyPreview(WidgetBase widget)
    {
        var e = new LivePreviewEventArgs(widget);
        OnPreview(e);
        return e.Operation;
    }

    private static RibbonLivePreviewOperation? NotifyPreview(ILivePreviewItem item)
    {
        var e = new LivePreviewEventArgs(item);
        OnPreview(e);
        return e.Operation;
    }

    private static void OnPreview(LivePreviewEventArgs e)
    {
        if (Preview != null)
        {
            Preview(null, e);
        }
    }

    /// <summary>
    /// Disabling and then re-enabling a WinForms timer restarts its countdown, so every show or
    /// hide pushes the next tick 500 ms past the latest call. For example, if HideLivePreview(A)
    /// and ShowLivePreview(B) come 200 ms apart, a single tick fires 500 ms after the show and sees
    /// only B, so A is never previewed.
    /// </summary>
    private static void StartTimer()
    {
        lock (_syncRoot)
        {
            if (timer == null)
            {
                timer = new Timer();
                timer.Interval = 500;
                timer.Tick += timer_Tick;
            }
            StopTimer();
            timer.Enabled = true;
        }
    }

    private static void StopTimer()
    {
        lock (_syncRoot)
        {
            if (timer != null)
            {
                timer.Enabled = false;
                Loggers.LivePreview.LogInformation("StopTimer::Timer.Enabled = false");
            }
        }
    }

    /// <summary>
    /// The Enabled check drops a tick that was queued before StopTimer ran. C# locks are reentrant,
    /// so StopTimer and EndLivePreview can take _syncRoot again from inside this handler.
    /// </summary>
    private static void timer_Tick(object? sender, EventArgs e)
    {
        lock (_syncRoot)
        {
            if (timer != null && timer.Enabled)
            {
                // Undo registration stays disabled for the whole tick. As a result, the changes
                // made by Preview handlers and by operation constructors do not enter the
                // project's undo history.
                using var _ = ProjectProvider.Current?.UndoManager?.DisableUndoRegistration();

                Loggers.LivePreview.LogInformation("timer_Tick");
                PreviewItem();
            }
        }
    }

    private static void PreviewItem()
    {
        // Both targets have been hidden, so the session ends and the snapshot is restored.
        // EndLivePreview also clears pendingoperation, so the check below then stops the timer.
        if (LiveWidget == null && LivePreviewItem == null)
        {
            if (LivePreviewing)
            {
                Loggers.LivePreview.LogInformation("PreviewItem");
                EndLivePreview();
            }
        }
        else if (pendingoperation == null || pendingoperation.PreviewItem != LiveWidget || pendingoperation.LivePreviewItem != livePreviewItem)
        {
            // The target has changed. The outgoing operation gets its hook first, then a session
            // opens if none is open. Shapes implementing INotifyLivePreview are told before and
            // after the Preview handlers run.
            pendingoperation?.NotifyNewOperationStarting();
            if (!LivePreviewing)
            {
                Loggers.LivePreview.LogInformation("BeginLivePreview");
                BeginLivePreview(LiveWidget!);
            }
            state?.NotifyBeforePreview();
            pendingoperation = LiveWidget != null ? NotifyPreview(LiveWidget) : NotifyPreview(livePreviewItem);
            state?.NotifyAfterPreview();
            Loggers.LivePreview.LogInformation("Timer Live Preview");
        }

        // Without an operation there is nothing to poll. Otherwise the timer keeps ticking every
        // 500 ms, which keeps the mouse tracking below running.
        if (pendingoperation == null)
        {
            StopTimer();
        }

        // On each tick, the cursor is checked against the item under it in the operation's host
        // control. Once the cursor has left the previewed item, a gallery button loses its hot
        // state; any other item gets OnMouseLostCapture.
        if (TrackMouse)
        {

            if (pendingoperation != null && pendingoperation.PreviewItem != null)
            {
                SandRibbonControlBase? ribbonControl = pendingoperation.PreviewItem.HostControl;
                if (ribbonControl != null)
                {
                    var pt = Cursor.Position;
                    // Cursor.Position is in screen coordinates, while GetItemAt expects client
                    // coordinates of the host control.
                    pt = ribbonControl.PointToClient(pt);

                    var currentitem = ribbonControl.GetItemAt(pt);
                    if (currentitem != pendingoperation.PreviewItem)
                    {
                        if (LiveWidget is RibbonGalleryButton button)
                        {
                            (LiveWidget as RibbonGalleryButton)!.SetHot(false);
                        }
                        else
                        {
                            pendingoperation.PreviewItem.OnMouseLostCapture();
                        }
                    }
                }
            }
        }
    }

    public static WidgetBase? LiveWidget
    {
        get
        {
            return liveWidget;
        }
    }

    private static ILivePreviewItem? livePreviewItem = null;

    public static ILivePreviewItem? LivePreviewItem
    {
        get
        {
            return livePreviewItem;
        }
    }

    /// <summary>
    /// Nothing is applied here. The preview happens on the next tick, 500 ms after the last show or
    /// hide.
    /// </summary>
    public static void ShowLivePreview(ILivePreviewItem?item)
    {
        livePreviewItem = item;
        StartTimer();
        Loggers.LivePreview.LogInformation("ShowLivePreview::StartTimer");
    }

    private static WidgetBase? liveWidget;

    public static void ShowLivePreview(WidgetBase widget, bool trackMouse)
    {
        liveWidget = widget;
        StartTimer();
        Loggers.LivePreview.LogInformation("ShowLivePreview::StartTimer");
        TrackMouse = trackMouse;
    }

    /// <summary>
    /// The target is cleared only when the caller hides the current one, so a late hide from an
    /// earlier item cannot cancel a newer item. The restarted timer then ends the session on its
    /// tick, unless something else has been shown by then.
    /// </summary>
    public static void HideLivePreview(ILivePreviewItem? item)
    {
        if (livePreviewItem == item)
        {
            livePreviewItem = null;
            StartTimer();
            Loggers.LivePreview.LogInformation("HideLivePreview::StartTimer");
        }
    }

    public static void HideLivePreview(WidgetBase widget)
    {
        if (liveWidget == widget)
        {
            liveWidget = null;
            StartTimer();
            Loggers.LivePreview.LogInformation("HideLivePreview::StartTimer");
            TrackMouse = false;
        }
    }

    /// <summary>
    /// Ends the session immediately rather than on the next tick, and clears both targets. A tick
    /// still pending then finds nothing to preview and, with no operation left, stops the timer.
    /// </summary>
    public static void CancelLivePreview()
    {
        lock (_syncRoot)
        {
            if (LivePreviewing)
            {
                Loggers.LivePreview.LogInformation("CancelLivePreview");
                EndLivePreview();
            }
            liveWidget = null;
            livePreviewItem = null;
        }
    }

    private static bool trackmouse = false;

    public static bool TrackMouse
    {
        get
        {
            return trackmouse;
        }
        set
        {
            if (trackmouse != value)
            {
                trackmouse = value;
            }
        }
    }

    bool ILivePreviewService.LivePreviewing
    {
        get
        {
            return LivePreviewing;
        }
    }

    void ILivePreviewService.ShowLivePreview(WidgetBase widget, bool trackMouse)
    {
        ShowLivePreview(widget, trackMouse);
    }

    void ILivePreviewService.HideLivePreview(WidgetBase widget)
    {
        LivePreview.HideLivePreview(widget);
    }

    void ILivePreviewService.CancelLivePreview()
    {
        LivePreview.CancelLivePreview();
    }
}

/// <summary>
/// Snapshot of what a live preview may change. BeginPreview handlers call whichever Save methods
/// apply. Restore undoes only the parts that were saved and nulls each field it used, so a second
/// Restore does nothing.
/// </summary>
public sealed class LivePreviewState
{
    private List<IShape>? livepreviewshapes = null;

    private ITextEditor? livepreviewrtfeditor = null;

    private ISlideBase? livepreviewslide = null;

    private Zaldaren.Enums.ThemeColorScheme colorscheme;

    private ISlideBase? themeslide = null;

    private IMasterSlide? masterslide = null;

    private IThemeColors? themecolors = null;

    private IThemeFonts? themefonts = null;

    private Stage? stage;

    private IHistoryState? shapesCollectionHistory;

    private IReadOnlyList<IShape>? selectedShapes;

    /// <summary>
    /// Starts from FormatterContext.ShapesToFormat and adds the distinct parents of any dummy
    /// shapes in it. ToList builds the parent list before AddRange changes the list being read.
    /// Distinct removes repeats only among the parents, not against shapes already in the list. An
    /// editor still previewing from an earlier save is ended first, and the current editor starts
    /// previewing only when its Count is above zero.
    /// </summary>
    public void SaveShapes(ShapeLivePreviewEventArgs e)
    {
        livepreviewshapes = new List<IShape>(FormatterContext.ShapesToFormat);
        livepreviewshapes.AddRange(livepreviewshapes.OfType<IDummyShapeWithParent>().Select(dummyShape => dummyShape.Parent).Distinct().ToList());

        foreach (IShape shape in livepreviewshapes)
        {
            shape.OnBeginLivePreview();
        }

        if (livepreviewrtfeditor != null && livepreviewrtfeditor.LivePreviewing)
        {
            livepreviewrtfeditor.EndLivePreview();
        }

        livepreviewrtfeditor = FormatterContext.TextEditor;
        if (livepreviewrtfeditor != null && livepreviewrtfeditor.Count > 0)
        {
            livepreviewrtfeditor.BeginLivePreview();
        }
    }

    /// <summary>
    /// Keeps the current selection and a saved history of the current slide's shapes. If the slide
    /// itself implements IShapeState, its own save replaces the first one, which is disposed.
    /// </summary>
    public void SaveShapesCollection()
    {
        selectedShapes = FormatterContext.Shapes;
        shapesCollectionHistory = ProjectProvider.CurrentSlideBase.Shapes.Save();
        if (ProjectProvider.CurrentSlideBase is IShapeState p)
        {
            shapesCollectionHistory?.Dispose();
            shapesCollectionHistory = p.Save();
        }
    }

    /// <summary>
    /// Starts the slide's appearance preview and remembers its color scheme. Restore writes the
    /// scheme back through InternalColorScheme and ends the appearance preview.
    /// </summary>
    public void SaveSlides()
    {
        livepreviewslide = ProjectProvider.CurrentSlideBase;
        livepreviewslide.Appearance.BeginLivePreview();
        colorscheme = livepreviewslide.ColorScheme;
    }

    /// <summary>
    /// Keeps the slide and its current InternalColors reference so that Restore can assign it back.
    /// </summary>
    public void SaveThemeColors(ISlideBase slide)
    {
        themeslide = slide;
        themecolors = themeslide.InternalColors;
    }

    /// <summary>
    /// Keeps the master slide of the current slide and its Fonts reference, which Restore reassigns
    /// through InternalFonts.
    /// </summary>
    public void SaveThemeFonts()
    {
        masterslide = ProjectProvider.CurrentSlide!.MasterSlide;
        themefonts = masterslide.Fonts;
    }

    /// <summary>
    /// Restores in this order: shape notifications, editor preview, theme colors, slide color
    /// scheme, master fonts, shape collection, and last the stage redraw. Theme colors and the
    /// color scheme are each followed by MakeDirty(true).
    /// </summary>
    public void Restore()
    {
        if (livepreviewshapes != null)
        {
            foreach (IShape shape in livepreviewshapes)
            {
                shape.OnEndLivePreview();
            }

            livepreviewshapes = null;
        }

        if (livepreviewrtfeditor != null)
        {
            if (livepreviewrtfeditor.LivePreviewing)
            {
                livepreviewrtfeditor.EndLivePreview();
            }
            livepreviewrtfeditor = null;
        }

        if (themeslide != null)
        {
            themeslide.InternalColors = themecolors;
            themeslide.MakeDirty (true);
            themeslide = null;
            themecolors = null;
        }

        if (livepreviewslide != null)
        {
            livepreviewslide.InternalColorScheme = colorscheme;
            livepreviewslide.Appearance.EndLivePreview();

            livepreviewslide.MakeDirty(true);
            livepreviewslide = null;
        }

        if (masterslide != null)
        {
            if (themefonts != null)
            {
                masterslide.InternalFonts = themefonts;
                themefonts = null;
            }
            masterslide = null;
        }

        if (shapesCollectionHistory is not null)
        {
            // The history restore runs inside one BatchOperation. Afterwards every previously
            // selected shape is selected again with MultiSelect, so all of them end up selected,
            // and then the history is disposed.
            using var _ = new BatchOperation("LivePreviewRestore", ProjectProvider.Current, true, "Restore");
            shapesCollectionHistory.Restore();
            if (selectedShapes is not null)
            {
                foreach (IShape shape in selectedShapes)
                {
                    shape.Select(SelectionReason.MultiSelect);
                }
            }
            selectedShapes = null;
            shapesCollectionHistory.Dispose();
            shapesCollectionHistory = null;
        }

        stage?.Invalidate();
        stage = null;
    }

    public LivePreviewState(Stage? stage)
    {
        this.stage = stage;
    }

    public LivePreviewState()
    {
    }

    /// <summary>
    /// PreviewItem calls this just before raising Preview, and NotifyAfterPreview just after. It
    /// does nothing if SaveShapes was never called.
    /// </summary>
    public void NotifyBeforePreview()
    {
        if (livepreviewshapes == null)
        {
            return;
        }

        foreach (INotifyLivePreview shape in livepreviewshapes.OfType<INotifyLivePreview>())
        {
            shape.BeforePreview();
        }
    }

    public void NotifyAfterPreview()
    {
        if (livepreviewshapes == null)
        {
            return;
        }

        foreach (INotifyLivePreview shape in livepreviewshapes.OfType<INotifyLivePreview>())
        {
            shape.AfterPreview();
        }
    }
}

/// <summary>
/// Base for the objects that Preview handlers return. It keeps the event's preview item next to the
/// widget passed to the base constructor.
/// </summary>
public class RibbonLivePreviewOperation : LivePreviewOperation
{
    protected bool canrevert;

    private IUndoManagerProvider? undoManagerProvider;

    public ILivePreviewItem? LivePreviewItem { get;  }

    protected RibbonLivePreviewOperation(LivePreviewEventArgs e) : 
            base(e.Widget)
    {
        LivePreviewItem = e.PreviewItem;
    }

    /// <summary>
    /// Resolved from the container on first use and then cached in the field.
    /// </summary>
    private IUndoManagerProvider UndoManagerProvider
    {
        get
        {
            return (undoManagerProvider ??= ContainerFactoryBase.Container!.Resolve<IUndoManagerProvider>());
        }
    }

    public IUndoManager UndoManager
    {
        get
        {
            return UndoManagerProvider.UndoManager;
        }
    }

    /// <summary>
    /// PreviewItem calls this on the outgoing operation, before it opens any session and before it
    /// raises Preview for the new target.
    /// </summary>
    public void NotifyNewOperationStarting()
    {
        OnBeforeNewOperationStart();
    }

    protected virtual void OnBeforeNewOperationStart()
    {
    }

   

    /// <summary>
    /// Empty here. Only subclasses that override it undo their change.
    /// </summary>
    protected internal override void Revert()
    {
    }
}

/// <summary>
/// Each constructor immediately changes the ButtonAppearance of the radio button shapes in the list
/// and skips every other shape. There is no Revert override, so the base empty Revert applies.
/// </summary>
public sealed class RadioLivePreviewOperation : RibbonLivePreviewOperation
{
    private readonly IReadOnlyList<IShape> shapes;

    /// <summary>
    /// The disposable returned by DisableUndoRegistration is held until the loop ends.
    /// </summary>
    private void ForEach(Action<IAppearance> appearanceAction)
    {
        using var _ = UndoManager?.DisableUndoRegistration();
        foreach (IRadioButtonShape b in shapes.OfType<IRadioButtonShape>())
        {
            appearanceAction(b.ButtonAppearance);
        }
    }

    public RadioLivePreviewOperation(LivePreviewEventArgs e, IReadOnlyList<IShape> shapes) :
            base(e)
    {
        this.shapes = shapes;
    }

    public RadioLivePreviewOperation(LivePreviewEventArgs e, IReadOnlyList<IShape> shapes, FillType fillType, ThemeColor fillColor) :
            this(e, shapes)
    {
        ForEach((IAppearance appearance) =>
        {
            appearance.FillType = fillType;
            appearance.SolidFill.Color = fillColor;
        });
    }

    /// <summary>
    /// The image is loaded from fileName and tiled.
    /// </summary>
    public RadioLivePreviewOperation(LivePreviewEventArgs e, IReadOnlyList<IShape> shapes, FillType fillType, string fileName) :
            this(e, shapes)
    {
        ForEach((IAppearance appearance) =>
        {
            appearance.FillType = fillType;
            appearance.PictureFill.Tile = true;
            appearance.PictureFill.Image = Image.FromFile(fileName);
        });
    }

    /// <summary>
    /// The three colors become gradient stops at positions 0, 50 and 100 respectively.
    /// </summary>
    public RadioLivePreviewOperation(LivePreviewEventArgs e, IReadOnlyList<IShape> shapes, FillType fillType, GradientType type, int angle, ThemeColor color1, ThemeColor color2, ThemeColor color3) :
            this(e, shapes)
    {
        ForEach((IAppearance appearance) =>
        {
            appearance.FillType = fillType;
            appearance.GradientFill.Type = type;
            appearance.GradientFill.Angle = angle;
            appearance.GradientFill.SetStops((0, color1), (50, color2), (100, color3));
        });
    }

    public RadioLivePreviewOperation(LivePreviewEventArgs e, IReadOnlyList<IShape> shapes, LineType lineType, ThemeColor lineColor) :
            this(e, shapes)
    {
        ForEach((IAppearance appearance) =>
        {
            appearance.LineType = lineType;
            appearance.SolidLine.Color = lineColor;
        });
    }

    public RadioLivePreviewOperation(LivePreviewEventArgs e, IReadOnlyList<IShape> shapes, float lineWeight) :
            this(e, shapes)
    {
        ForEach((IAppearance appearance) =>
        {
            appearance.LineStyle.LineWidth = lineWeight;
        });
    }

    /// <summary>
    /// NotifyAppearanceChanged follows the assignment so that the new quick style is announced.
    /// </summary>
    public RadioLivePreviewOperation(LivePreviewEventArgs e, IReadOnlyList<IShape> shapes, IQuickStyle quickStyle) :
            this(e, shapes)
    {
        ForEach((IAppearance appearance) =>
        {
            appearance.QuickStyle = quickStyle;
            appearance.NotifyAppearanceChanged();
        });
    }
}

/// <summary>
/// At construction, sets PictogramColor on each IButtonShape in the list and leaves every other
/// shape unchanged.
/// </summary>
public sealed class PictogramLivePreviewOperation : RibbonLivePreviewOperation
{
    private readonly IReadOnlyList<IShape> shapes;

    public PictogramLivePreviewOperation(LivePreviewEventArgs e, IReadOnlyList<IShape> shapes) :
            base(e)
    {
        this.shapes = shapes;
    }

    public PictogramLivePreviewOperation(LivePreviewEventArgs e, IReadOnlyList<IShape> shapes, ThemeColor fillColor) :
            this(e, shapes)
    {
        foreach (IShape s in this.shapes)
        {
            if (s is IButtonShape b)
            {
                b.PictogramColor = fillColor;
            }
        }
    }
}

public sealed class NumberingFormatLivePreviewOperation : RibbonLivePreviewOperation
{
    private readonly ITextEditor textEditor;

    private readonly object saveState = string.Empty;

    /// <summary>
    /// Saves the editor state first, then sets the numbering format of the selection's paragraph
    /// while the editor's undo/redo history is paused. Revert restores the saved state.
    /// </summary>
    public NumberingFormatLivePreviewOperation(LivePreviewEventArgs e, ITextEditor textEditor, NumberingFormat numberingFormat) :
            base(e)
    {
        this.textEditor = textEditor;
        saveState = this.textEditor.Save();
        this.textEditor.Control.PauseUndoRedoHistory();
        this.textEditor.Control.Document.Selection.Paragraph.SetNumberingFormat(numberingFormat);
        this.textEditor.Control.RestartUndoRedoHistory();
    }

    protected internal override void Revert()
    {
        textEditor.Restore(saveState);
    }
}

internal sealed class MergeShapesLivePreviewOperation : RibbonLivePreviewOperation
{
    public MergeShapesLivePreviewOperation(LivePreviewEventArgs e, IList<IShape> shapesToMerge, RibbonMergeShapesBaseCommand command) :
            base(e)
    {
        // The merge runs with project undo registration disabled for the constructor's scope.
        using var _ = UndoManager?.DisableUndoRegistration();
        command.MergeShapes(shapesToMerge);
    }

    /// <summary>
    /// Ending the session here restores the pre-merge snapshot before the next target is previewed.
    /// Because LivePreviewing is then false, PreviewItem opens a fresh session and captures new
    /// state.
    /// </summary>
    protected override void OnBeforeNewOperationStart()
    {
        if (LivePreview.LivePreviewing)
        {
            LivePreview.EndLivePreview();
        }
    }
}
