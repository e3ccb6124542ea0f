/*
 * Makes a slide shape that holds a table model and hands layout, selection, painting, borders,
 * cell shapes and in-place editing to a set of manager objects that InitializeComponentsInternal
 * builds around it. Most changes go through a manager and then call OnTableOperationComplete,
 * which runs the managers in a fixed order, sets the shape's Size from the table and refreshes the
 * view. Changes made one cell at a time feed three throttled Rx subjects, so a burst of calls
 * produces one refresh on the main form. The table is saved as an XElement for both binary and XML
 * serialization, and the managers are rebuilt after load, copy and paste. Live preview saves the
 * history state on its first begin call and restores it when the nesting count drops back to zero.
 */
using System.Linq;
using CaptureResources = ElbeLia.Properties.CaptureResources;
using ElbeLia.Shapes.Controls.Tables.Model;
using ElbeLia.Shapes.Controls.Tables.Region;
using ElbeLia.Tables;
using System.Drawing;
using System.Runtime.Serialization;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;
using Zaldaren;
using Zaldaren.Bridgewater.Player.Accessibility;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Bridgewater.Player.Objects.StageObjects;
using Zaldaren.Design;
using Zaldaren.Design.FindReplace;
using Zaldaren.Design.Localization;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Controls.Dials;
using Zaldaren.Design.TextStyles.Model;
using Zaldaren.Design.Toolbox.Tools;
using Zaldaren.Design.Triggers;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Globalization;
using Zaldaren.Globalization.HumanTranslationReview;
using Zaldaren.History;
using Zaldaren.Model;
using Zaldaren.Model.Text;
using Zaldaren.Player;
using Zaldaren.ProjectVisitor;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Timeline.Model;
using Zaldaren.Undo;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Forms;
using Zaldaren.Windows.Forms.Spelling;
using System;
using System.Collections.Generic;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Zaldaren.Design.Commands;
using Zaldaren.Enums;
using Zaldaren.Translation;
using TextBoxBase = Zaldaren.Design.Shapes.TextBoxBase;
namespace ElbeLia.Shapes.Controls.Tables;

/// <summary>
/// The two member names match the keys that GetObjectData writes for the table model and the
/// selected cell locations.
/// </summary>
[IncludeDuringShallowCopy("table", "selectedTableCells")]
[Serializable]
public sealed class TableShape : 
    TextBoxBase,
    IDialConversionMetaData,
    ITableObjectsProvider,
    ICopyPaste,
    ITableShape,
    IShapeWithDummyChildren,
    ISupportsSearching,
    INotifyLivePreview
{
    /// <summary>
    /// Fed by PumpCellAltTextChanged; its throttled subscription is created lazily and stored in
    /// altTextChangedEventSubscription.
    /// </summary>
    private readonly Subject<bool> altTextChangedSubject = new Subject<bool>();

    /// <summary>
    /// Fed by PumpTextStyleChangedNotification to group bursts of per-cell direction, shadow and
    /// alignment changes into one TextStyleChanged refresh.
    /// </summary>
    private readonly Subject<bool> textStyleChangedSubject = new Subject<bool>();

    /// <summary>
    /// Fed by PumpCellEditTextChanged, so repeated cell text edits lead to a single deferred Edit
    /// refresh.
    /// </summary>
    private readonly Subject<bool> editTextSubject = new Subject<bool>();

    /// <summary>
    /// Serves as the shape's XName, the child element name for the table in CreateXElement and the
    /// serialization key for the table element.
    /// </summary>
    public const string LocalName = "table";
    private static class SerializationConstants
    {
        public const string Table = "table";
        public const string SelectedTableCells = "selectedTableCells";
    }
    
    /// <summary>
    /// Stays null until the first cell alt text change that happens while a main form exists; it is
    /// disposed in DisposeManagedResources.
    /// </summary>
    private IDisposable? altTextChangedEventSubscription;
    /// <summary>
    /// The alt text lives on the table model and not on the shape, so it reads as empty while Table
    /// is unassigned.
    /// </summary>
    public override string AltText
    {
        get => Table?.AltText ?? string.Empty;
        set => SetAltText(value);
    }

    public override string GetAltTextForLanguage(ILanguage? language)
    {
        return Table?.GetAltTextForLanguage(language) ?? string.Empty;
    }

    /// <summary>
    /// Snapshot taken by OnBeginLivePreview at nesting depth zero and restored by OnEndLivePreview
    /// when the depth returns to zero.
    /// </summary>
    private IHistoryState? liveState;
    /// <summary>
    /// Nesting depth of live preview calls; BeforePreview acts only when exactly one begin call is
    /// outstanding.
    /// </summary>
    private int livePreviewCount;
    private IDisposable? textStyleChangeEventSubscription;
    private IDisposable? editTextEventSubscription;
    /// <summary>
    /// Recreated on every InitializeComponentsInternal call, so that a project size change rescales
    /// the table to the shape bounds.
    /// </summary>
    private IDisposable? projectSizeChangedSubscription;

    public override bool SupportsEmphasisAnimation => false;

    public override Autofit Autofit => Autofit.None;

    public override bool CanChangeShapeType => false;

    public override bool CanGroup => false;

    public override bool CanFlip => false;
    
    public override bool CanInlineEdit => false;

    public override string PluralTriggerDescription => CaptureResources.Resources.TheTables;
    
    protected override string DefaultTypeName => ((TimeManagerCollectionItem)this).Name;

    public override bool DefaultWrapText => true;

    public override bool DeleteIfEmpty => false;

    /// <summary>
    /// Adds the tables feature name to whatever set the base returns and hands back that same set.
    /// </summary>
    public override ISet<string> ManifestFeatureNames
    {
        get
        {
            var manifestFeatures = base.ManifestFeatureNames;
            manifestFeatures.Add(ManifestFeatures.Tables.FeatureName);
            return manifestFeatures;
        }
    }

    /// <summary>
    /// Reads the text of the first unmerged selected cell, falls back to the first cell of the
    /// table, then to an empty string; the setter ignores assignments because text is set per cell.
    /// </summary>
    public override string EditText
    {
        get => (Table.SelectedCells.WhereNotMerged().FirstOrDefault() ?? Table.AllCells.FirstOrDefault())?.Text ?? string.Empty;
        set { }
    }

    /// <summary>
    /// Only the alignment and internal margin sections of the text format tab are enabled, because
    /// other formatting applies per cell.
    /// </summary>
    public override TextTabSection EnabledTextFormatSections =>
        TextTabSection.Aligment | TextTabSection.InternalMargin;
    
    public override bool CanReference => true;

    /// <summary>
    /// True only while Resize is running OnShapeLocationChanged; it is reset in a finally block
    /// even if scaling throws.
    /// </summary>
    public bool Resizing { get; private set; }
    /// <summary>
    /// Clearing the variable cache makes the next lookup scan the cells again through
    /// GetVariablesUsedInText.
    /// </summary>
    public void NotifyTableCellTextChanged()
    {
         ClearTextVariablesCache();
         MakeDirty();
    }
    /// <summary>
    /// The text argument is not used. Each cell's text goes through the base scan and the results
    /// are joined, so a variable used in two cells appears twice in the list.
    /// </summary>
    protected override List<VariableReferenceItem> GetVariablesUsedInText(string text)
    {
        // for tables we need to look in the text of ALL of the cells
        return Table.AllCells.SelectMany(cell => base.GetVariablesUsedInText(cell.Text)).ToList();
    }
    
    /// <summary>
    /// The shape has no plain text of its own; cell text is reached through the cells, the spell
    /// checker and find/replace targets.
    /// </summary>
    public override string GetPlainTextCore(ILanguage? language = null)
    {
        return string.Empty;
    }

    public override bool IsVectored => false;

    protected override Type LayerType => typeof(TableShapeLayer);

    /// <summary>
    /// A negative width or height is dropped silently, and the previous location stays in place.
    /// </summary>
    public override RectangleF Location
    {
        get => base.Location;
        set
        {
            if (value.Width < 0 || value.Height < 0)
                return;
            
            base.Location = value;
        }
    }

    /// <summary>
    /// Each dimension is the count of columns or rows times the smaller of the fixed minimum and
    /// the smallest current size. Example: 4 columns with the narrowest at 10 gives 4 × min(15, 10)
    /// = 40; 3 rows with the shortest at 20 gives 3 × min(5, 20) = 15.
    /// </summary>
    public override Size MinimumSize
    {
        get
        {
            if (Table == null)
            {
                return base.MinimumSize;
            }
        
            float minColWidth = Math.Min(MinimumColumnWidth, Table.Columns.Min(column => column.Dimension));
            float minRowHeight = Math.Min(MinimumRowHeight, Table.Rows.Min(row => row.Dimension));
        
            return new Size(Convert.ToInt32(Table.Columns.Count * minColWidth),Convert.ToInt32(Table.Rows.Count * minRowHeight));
        }
    }

    public override string Name => CaptureResources.Resources.Table;

    public override QuickStyleType QuickStyleType => QuickStyleType.Table;

    public override Type RendererType => typeof (TableShapeRenderer);

    public override bool SupportsStates => false;
    
    
    /// <summary>
    /// The getter returns the shared direction of the unmerged selected cells (or of all cells when
    /// none are selected), or (TextDirection)(-1) when they differ or there are no cells. The
    /// setter writes every cell inside one undo group.
    /// </summary>
    public override TextDirection TextDirection
    {
        get
        {
            var values = GetUnmergedCellsForSelection().Select(cell => cell.Style.TextDirection).ToList();
            return values.Distinct().Count() == 1 ? values.First() : (TextDirection)(-1);
        }

        set
        {
            using (var group = UndoManager.BeginUndoGrouping(Zaldaren.Design.Properties.Resources.TextDirectionTransactionName))
            {
                group.Add(this);
                foreach (var cell in GetUnmergedCellsForSelection())
                {
                    cell.Style.TextDirection = value;
                }

                OnTableOperationComplete(TableOperation.TextStyleChanged);
            }
        }
    }

    /// <summary>
    /// The getter returns int.MaxValue when the cells have differing bottom margins. The setter
    /// writes every target cell and then does a single TextStyleChanged refresh, without its own
    /// undo group.
    /// </summary>
    public override int TextMarginBottom
    {
        get
        {
            var values = GetUnmergedCellsForSelection().Select(cell => cell.Style.Margins.Bottom).ToList();
            return values.Distinct().Count() == 1 ? values.First() : int.MaxValue;
        }

        set
        {
            foreach (var cell in GetUnmergedCellsForSelection())
            {
                cell.Style.Margins.Bottom = value;
            }

            OnTableOperationComplete(TableOperation.TextStyleChanged);
        }
    }

    /// <summary>
    /// The left margin follows the same rule: one shared value, or int.MaxValue when mixed, with
    /// one refresh after all cells are written.
    /// </summary>
    public override int TextMarginLeft
    {
        get
        {
            var values = GetUnmergedCellsForSelection().Select(cell => cell.Style.Margins.Left).ToList();
            return values.Distinct().Count() == 1 ? values.First() : int.MaxValue;
        }

        set
        {
            foreach (var cell in GetUnmergedCellsForSelection())
            {
                cell.Style.Margins.Left = value;
            }

            OnTableOperationComplete(TableOperation.TextStyleChanged);
        }
    }

    /// <summary>
    /// The right margin follows the same rule: one shared value, or int.MaxValue when mixed, with
    /// one refresh after all cells are written.
    /// </summary>
    public override int TextMarginRight
    {
        get
        {
            var values = GetUnmergedCellsForSelection().Select(cell => cell.Style.Margins.Right).ToList();
            return values.Distinct().Count() == 1 ? values.First() : int.MaxValue;
        }

        set
        {
            foreach (var cell in GetUnmergedCellsForSelection())
            {
                cell.Style.Margins.Right = value;
            }

            OnTableOperationComplete(TableOperation.TextStyleChanged);
        }
    }

    /// <summary>
    /// The top margin follows the same rule: one shared value, or int.MaxValue when mixed, with one
    /// refresh after all cells are written.
    /// </summary>
    public override int TextMarginTop
    {
        get
        {
            var values = GetUnmergedCellsForSelection().Select(cell => cell.Style.Margins.Top).ToList();
            return values.Distinct().Count() == 1 ? values.First() : int.MaxValue;
        }

        set
        {
            foreach (var cell in GetUnmergedCellsForSelection())
            {
                cell.Style.Margins.Top = value;
            }

            OnTableOperationComplete(TableOperation.TextStyleChanged);
        }
    }

    /// <summary>
    /// Reports true only when every target cell has a shadow; with no target cells, All returns
    /// true.
    /// </summary>
    public override bool TextShadow
    {
        get => GetUnmergedCellsForSelection().All(cell => cell.TextShadow);

        set
        {
            using (var group = UndoManager.BeginUndoGrouping(Zaldaren.Design.Properties.Resources.TextShadowTransactionName))
            {
                group.Add(this);
                foreach (var cell in GetUnmergedCellsForSelection())
                {
                    cell.TextShadow = value;
                }
                OnTableOperationComplete(TableOperation.TextStyleChanged);
            }
        }
    }

    /// <summary>
    /// Returns (VerticalAlign)(-1) to mean mixed alignment. The setter updates each cell inside one
    /// undo group before the refresh.
    /// </summary>
    public override VerticalAlign VerticalAlign
    {
        get
        {
            var values = GetUnmergedCellsForSelection().Select(cell => cell.Style.VerticalAlign).ToList();
            return values.Distinct().Count() == 1 ? values.First() : (VerticalAlign)(-1);
        }

        set
        {
            using (var group = UndoManager.BeginUndoGrouping(Zaldaren.Design.Properties.Resources.AlignObjectsTransactionName))
            {
                group.Add(this);
                foreach (var cell in GetUnmergedCellsForSelection())
                {
                    cell.Style.VerticalAlign = value;
                }

                OnTableOperationComplete(TableOperation.TextStyleChanged);
            }
        }
    }

    /// <summary>
    /// Walks the text elements computed by the paint calculator and not Table.AllCells, so it
    /// yields plain text only for cells that currently have a text element, in the calculator's
    /// order.
    /// </summary>
    public override IEnumerable<string> AiSubInputText
    {
        get
        {
            foreach (var tableCellTextElement in TablePaintElementCalculator.TableCellTextElements)
            {
                var tableCell = Table.ElementAt(tableCellTextElement.CellId);
                yield return TextEditor.GetPlainText(tableCell.Text);
            }
        }
    }

    public override Image TimeLayerImage => ElbeLia.Shared.SR.GetSharedImage(ElbeLia.Shared.SharedImages.TableTimeline16x16);

    protected override XName XName => LocalName;

    /// <summary>
    /// Null until Initialize, a copy, deserialization or ReadXElement assigns it, and many members
    /// dereference it without a check.
    /// </summary>
    public ITable Table { get; private set; }

    public ITableAppearanceManager TableAppearanceManager { get; private set; }

    public ITableBorderManager TableBorderManager { get; private set; }

    /// <summary>
    /// May be null between OnRemoved or disposal and the next InitializeComponentsInternal call.
    /// </summary>
    public ITableCellShapeManager? TableCellShapeManager { get; private set; }

    /// <summary>
    /// Null when no SlideView exists at initialization, after OnRemoved, and after disposal.
    /// </summary>
    public ITableInplaceEditorManager? TableInplaceEditorManager { get; private set; }

    /// <summary>
    /// Replaced on every InitializeComponentsInternal call; OnRemoved cancels its subscriptions
    /// without disposing it.
    /// </summary>
    public ITableNotificationPump? TableNotificationPump { get; private set; }

    public ITableOperationsManager TableOperationsManager { get; private set; }

    public ITablePaintElementCalculator TablePaintElementCalculator { get; private set; }

    public ITableRegionProvider TableRegionProvider { get; private set; }

    public ITableSelectionManager TableSelectionManager { get; private set; }

    public ITableTextFormatterDelegate TableTextFormatterDelegate { get; private set; }

    public IEnumerable<ITextObject> TextObjects => Table.AllCells;

    /// <summary>
    /// Lower bound used by MinimumSize and by column drag resizing, which refuses to shrink a
    /// column below it.
    /// </summary>
    public static readonly uint MinimumColumnWidth = 15;

    /// <summary>
    /// Lower bound that MinimumSize uses for rows; row drag resizing does not apply it.
    /// </summary>
    public static readonly uint MinimumRowHeight = 5;

    public ITextBaseFormat TextBaseFormat => this;

    /// <summary>
    /// Leaves Table and the managers unset; one of the Initialize overloads must run before the
    /// shape is usable.
    /// </summary>
    public TableShape()
    {
    }


    public TableShape(SerializationInfo info, StreamingContext context)
      : base(info, context)
    {
    }

    /// <summary>
    /// Only the table model and the selection manager are cloned here; the other managers are built
    /// later, when UpdateAfterCopy calls InitializeComponentsInternal.
    /// </summary>
    public TableShape(TableShape other, CopyOptions copyOptions)
      : base(other, copyOptions)
    {
        Table = ObjectCloner.CloneMember(other.Table, copyOptions, null);
        Size = other.Size;
        TableSelectionManager = ObjectCloner.CloneMember(other.TableSelectionManager, copyOptions, null);
    }

    public TableShape(XElement xelement, IXContext context)
      : base(xelement, context)
    {
    }

    /// <summary>
    /// Disposes the three throttled subscriptions and the disposable managers, nulling them so that
    /// later null checks see them as gone.
    /// </summary>
    protected override void DisposeManagedResources()
    {
        base.DisposeManagedResources();
        altTextChangedEventSubscription?.Dispose();
        altTextChangedEventSubscription = null;
        textStyleChangeEventSubscription?.Dispose();
        textStyleChangeEventSubscription = null;
        editTextEventSubscription?.Dispose();
        editTextEventSubscription = null;
        TableNotificationPump?.Dispose();
        TableNotificationPump = null;
        TableCellShapeManager?.Dispose();
        TableCellShapeManager = null;
        TableInplaceEditorManager?.Dispose();
        TableInplaceEditorManager = null;
        projectSizeChangedSubscription?.Dispose();
    }
    
    /// <summary>
    /// Order matters here: the model must exist before the base Initialize and the Location
    /// assignment, and the managers must exist before SetDefaultShapeAppearance, which uses
    /// TableAppearanceManager.
    /// </summary>
    public void Initialize(ISlideBase slide, TableDimensions tableDimensions)
    {
      var tableLocation = TableFactory.ComputeInitialTableLocation(slide.Size, tableDimensions);
      Table = TableFactory.Create(tableDimensions, tableLocation);
      Initialize(slide);
      Location = tableLocation;
      InitializeComponentsInternal();
      SetDefaultShapeAppearance();
      SelectOnly(ShapeSelectionReason.Added);
      OnTableOperationComplete(TableOperation.Initialize);
    }

    /// <summary>
    /// The paste location is computed last because ComputePastedTableLocation receives this shape,
    /// whose managers and size are already set up by then.
    /// </summary>
    public void Initialize(ISlideBase slide, ITableCellsClipboardData tableCellsClipboardData, bool pasteInPlace)
    {
        Table = tableCellsClipboardData.Table;        
        Initialize(slide);
        InitializeComponentsInternal();
        SelectOnly(ShapeSelectionReason.Added);
        OnTableOperationComplete(TableOperation.Initialize);
        Location = TableFactory.ComputePastedTableLocation(slide, this, tableCellsClipboardData, pasteInPlace);
    }
    
    /// <summary>
    /// The copied table model needs fresh managers bound to this instance before it is selected and
    /// refreshed.
    /// </summary>
    public override void UpdateAfterCopy()
    {
      base.UpdateAfterCopy();
      Initialize(Slide);
      InitializeComponentsInternal();
      SelectOnly(ShapeSelectionReason.Added);
      OnTableOperationComplete(TableOperation.Initialize);
    }
    
    /// <summary>
    /// The pasted shape gets its cell selection cleared and its managers rebuilt; with no table
    /// model there is nothing to set up.
    /// </summary>
    public override void Paste(ShapePasteEventArgs e)
    {
        base.Paste(e);
        if (Table == null)
            return;
        Table.ResetCellSelection();
        InitializeComponentsInternal();
    }
    /// <summary>
    /// Stops notifications and drops the in-place editor when the shape leaves the slide; the other
    /// managers are kept.
    /// </summary>
    protected override void OnRemoved(System.EventArgs e)
    {
        base.OnRemoved(e);
        TableNotificationPump?.CancelSubscriptions();
        TableInplaceEditorManager?.Dispose();
        TableInplaceEditorManager = null;
    }

    /// <summary>
    /// The key is ignored; every default appearance uses the default table quick style from the
    /// loaded collection.
    /// </summary>
    protected override IAppearance CreateDefaultShapeAppearanceInstance(object key)
    {
      var quickStyles = QuickStyles.Load();
      var appearance = AppearanceCreator.Create();
      appearance.QuickStyle = quickStyles[TableQuickStyleBuilder.DefaultTableStyle];
            return appearance;
    }

    /// <summary>
    /// After the base sets the appearance, its quick style is pushed down to the cells, which
    /// requires TableAppearanceManager to exist.
    /// </summary>
    public override void SetDefaultShapeAppearance()
    {
      base.SetDefaultShapeAppearance();
      TableAppearanceManager.ApplyQuickStyle(Appearance.QuickStyle);
      OnTableOperationComplete(TableOperation.CellStyleChanged);
    }

    /// <summary>
    /// Returns a single fixed key, which CreateDefaultShapeAppearanceInstance does not look at.
    /// </summary>
    public override IList<object> GetDefaultShapeAppearanceKeys()
    {
      return new object[1] { "Table" };
    }

    /// <summary>
    /// One BlockStyle, built from the slide's text style factory, is shared by every cell while its
    /// text is scaled.
    /// </summary>
    public override void ScaleText(float scale)
    {
        base.ScaleText(scale);
        TextStyleFactory textStyleFactory = new TextStyleFactory(Slide);
        Zaldaren.Text.Xml.BlockStyle blockStyle = new Zaldaren.Text.Xml.BlockStyle()
        {
            LineSpacingRule = DefaultLineSpacingRule,
            TextStyleFactory = textStyleFactory
        };

        foreach (var tableCell in Table.AllCells)
        {
            tableCell.ScaleText(scale, blockStyle);
        } 
    }

    public void ApplyQuickStyle(IQuickStyle quickStyle)
    {
        TableAppearanceManager.ApplyQuickStyle(quickStyle);
        OnTableOperationComplete(TableOperation.CellStyleChanged);
    }

    /// <summary>
    /// Only the outermost begin call takes a snapshot, after disposing any stale one; nested calls
    /// just raise the count.
    /// </summary>
    public override void OnBeginLivePreview()
    {
        if (livePreviewCount == 0)
        {
            DisposeLivePreviewState();
            liveState = this.Save();
        }

        Interlocked.Increment(ref livePreviewCount);
    }

    /// <summary>
    /// The snapshot is restored only when the count returns to zero. Example: begin, begin, end,
    /// end moves the count 1, 2, 1, 0, and the restore happens once. An extra end call resets the
    /// count to zero without restoring.
    /// </summary>
    public override void OnEndLivePreview()
    {
        int count = Interlocked.Decrement(ref livePreviewCount);
        if (count < 0)
        {
            // Defensive: unbalanced call. Reset to zero and exit.
            livePreviewCount = 0;
            return;
        }

        if (count == 0 && liveState != null)
        {
            RestoreLiveState();
            DisposeLivePreviewState();
            MakeDirty();
        }
    }

    /// <summary>
    /// Appearance stays suspended during the restore and is resumed in finally, so a failing
    /// restore still leaves it resumed.
    /// </summary>
    private void RestoreLiveState()
    {
        if (liveState == null)
            return;

        try
        {
            Appearance.Suspend();
            base.Restore(liveState);
        }
        finally
        {
            Appearance.Resume();
        }
    }
    
    private void DisposeLivePreviewState()
    {
        liveState?.Dispose();
        liveState = null;
    }

    /// <summary>
    /// The table goes in as an XElement under LocalName and the selection as an array of cell
    /// locations; the selection manager then adds its own entries.
    /// </summary>
    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        base.GetObjectData(info, context);
        info.AddValue(LocalName, Table?.CreateXElement(new Zaldaren.Design.Document.EmptyWriter(), "tableModel"));
        info.AddValue(SerializationConstants.SelectedTableCells, Table?.SelectedCells.Select(Table.IndexOf).ToArray());
        ((TableSelectionManager)TableSelectionManager)?.GetObjectData(info, context);
    }
    

    /// <summary>
    /// When no table element is stored, the method stops after the base restore. Otherwise the
    /// selection manager restores its state and the managers are initialized without forcing, so
    /// existing ones are kept.
    /// </summary>
    public override void SetObjectData(SerializationInfo info, StreamingContext context)
    {
        base.SetObjectData(info, context);
        if (!RestoreTableState(info))
        {
            return;
        }
        ((TableSelectionManager)TableSelectionManager)?.SetObjectData(info);
        InitializeComponentsInternal(false);
        BaseCommand.Stage.RtfEditor.Update(true);
    }

    /// <summary>
    /// Returns false when the info holds no table element. The element is deep-copied before
    /// parsing, and the saved selected cells are flagged on the new model before it replaces Table;
    /// a missing selection key gives an empty array.
    /// </summary>
    internal bool RestoreTableState(SerializationInfo info)
    {
        XElement? element = info.TryGetValue(LocalName, (XElement?)null);
        if (element == null)
        {
            return false;
        }
        
        Table tableModel;
        using (var context = new Zaldaren.Design.Document.EmptyStreamingContext(false))
        {
            tableModel = new Table(new XElement(element), context);
        }
        
        TableCellLocation[] selectedCellLocations = info.TryGetValue<TableCellLocation[]>(SerializationConstants.SelectedTableCells, []);
        foreach (TableCellLocation tableCellLocation in selectedCellLocations)
                tableModel.ElementAt(tableCellLocation).Selected = true;
        Table = tableModel;
        Table.OnDeserializationComplete(this);
        return true;

    }
    
    /// <summary>
    /// The table model is written as a child element named by LocalName inside the shape's element.
    /// </summary>
    public override XElement CreateXElement(IXWriter writer)
    {
      var xelement = base.CreateXElement(writer);
      xelement.Add(Table.CreateXElement(writer, LocalName));
      return xelement;
    }

    /// <summary>
    /// Only the model is read here; the managers are built later by the deserialization callbacks.
    /// </summary>
    public override void ReadXElement(XElement xelement, IXContext context)
    {
      base.ReadXElement(xelement, context);
      Table = new Table(xelement.Element(LocalName), context);
    }

    /// <summary>
    /// Manager setup is skipped when the table is missing or has no rows or no columns; otherwise
    /// existing managers are kept.
    /// </summary>
    public override void OnDeserialization(object? sender)
    {
      base.OnDeserialization(sender);
      Table?.OnDeserializationComplete(this);
      if (Table?.Rows.Any() != true || !Table.Columns.Any())
        return;
      InitializeComponentsInternal(false);
    }

    /// <summary>
    /// Unlike OnDeserialization, this forces every manager to be rebuilt.
    /// </summary>
    public override void OnDeserializationComplete(object? sender)
    {
      base.OnDeserializationComplete(sender);
      InitializeComponentsInternal();
    }

    /// <summary>
    /// Only the selected unmerged cells (or all of them) are scaled, and the results are truncated.
    /// Example: a left margin of 7 with ratioX 1.5 becomes (int)10.5 = 10.
    /// </summary>
    protected override void ScaleTextMargins(float ratioX, float ratioY)
    {
      foreach (var cell in GetUnmergedCellsForSelection())
      {
        cell.Style.Margins.Left = (int) (cell.Style.Margins.Left * ratioX);
        cell.Style.Margins.Right = (int) (cell.Style.Margins.Right * ratioX);
        cell.Style.Margins.Bottom = (int) (cell.Style.Margins.Bottom * ratioY);
        cell.Style.Margins.Top = (int) (cell.Style.Margins.Top * ratioY);
      }
    }

    /// <summary>
    /// The drag point is made relative to the table origin, and the summed sizes of units 0 through
    /// resizedCellIndex give the current edge position; the difference is the delta. Row example:
    /// rows 20, 30, 40 at Y=100 with a drag to Y=160 gives 60 − 50 = 10, so row 1 becomes 40.
    /// </summary>
    public void ResizeTableUnitOnDrag(DragEdge dragEdge, int resizedCellIndex, Point newDragLocation)
    {
      switch (dragEdge)
      {
        case DragEdge.TableRow:
          Table.Rows[resizedCellIndex].Dimension += (newDragLocation.Y - Location.Y) - Table.Rows.GetRange(0, resizedCellIndex + 1).Sum(row => row.Dimension);
          OnTableOperationComplete(TableOperation.ResizeRow);
          break;
        case DragEdge.TableColumn:
          {
            // A positive delta moves the edge right and shrinks the column after the edge; a
            // negative delta shrinks the column at resizedCellIndex. Example: columns 50, 40 at
            // X=0 with a drag to X=80 gives a delta of 30; column 1 would drop to 10, below 15, so
            // the delta is clamped to 25 and the result is 75, 15.
            var newWidth = newDragLocation.X - Location.X - Table.Columns.GetRange(0, resizedCellIndex + 1).Sum(column => column.Dimension);
            var leftOfEdge = newWidth > 0 ? resizedCellIndex + 1 : resizedCellIndex;
            var leftOfEdgeWidth = Table.Columns[leftOfEdge].Dimension - MinimumColumnWidth;
            // A shrinking column already at or below the minimum blocks the drag completely.
            if (leftOfEdgeWidth <= 0)
              return;
            if (Table.Columns[leftOfEdge].Dimension - Math.Abs(newWidth) < MinimumColumnWidth)
            {
              var availableShrinkWidth = Table.Columns[leftOfEdge].Dimension - MinimumColumnWidth;
              newWidth = newWidth < 0 ? -availableShrinkWidth : availableShrinkWidth;
            }

            // The two adjacent columns change by equal and opposite amounts, so the total table
            // width stays the same; a column must exist after resizedCellIndex.
            Table.Columns[resizedCellIndex].Dimension += newWidth;
            Table.Columns[resizedCellIndex + 1].Dimension -= newWidth;
            OnTableOperationComplete(TableOperation.ResizeColumn);
            break;
          }
      }
    }

    /// <summary>
    /// Glow, soft edges, shadow and outline are enabled here on top of whatever the base allows.
    /// </summary>
    public override bool SupportsEffect(VisualEffect effect)
    {
      switch (effect)
      {
        case VisualEffect.Glow:
        case VisualEffect.SoftEdges:
        case VisualEffect.Shadow:
        case VisualEffect.Outline:
            return true;
        default:
          return base.SupportsEffect(effect);
      }
    }

    /// <summary>
    /// Resize handles are always shown and the rotation handle is always removed.
    /// </summary>
    public override void GetSizeHandles(ref Handles handles)
    {
      base.GetSizeHandles(ref handles);
      handles |= Handles.Resize;
      handles &= ~Handles.Rotation;
    }

    /// <summary>
    /// Leaving the shape clears any cell selection, which also triggers a SelectionChange refresh
    /// once managers exist.
    /// </summary>
    protected override void OnLostFocus(EventArgs e)
    {
      base.OnLostFocus(e);
      if (Table?.SelectedCells != null && Table.SelectedCells.Any())
      {
        ClearTableSelection();
      }
    }

    /// <summary>
    /// Moving the shape rescales the table to fit the new bounds.
    /// </summary>
    public override void OnMoved(MoveReason moveReason)
    {
      base.OnMoved(moveReason);
      OnShapeLocationChanged();
    }

    /// <summary>
    /// The table is rescaled only when the slide's resize calculator mode is 0; Resizing marks the
    /// span during which this happens.
    /// </summary>
    public override void Resize(Size oldSize, Size newSize)
    {
      base.Resize(oldSize, newSize);
      if (Slide.ResizeCalculator.Mode != 0)
        return;
      Resizing = true;
      try
      {
        OnShapeLocationChanged();
      }
      finally
      {
        Resizing = false;
      }
    }
    
    /// <summary>
    /// An unchanged value does nothing; otherwise the value is stored on the model, the shape is
    /// marked dirty and listeners are notified.
    /// </summary>
    public override void SetAltText(string? value)
    {
      if (value == AltText) return;
        Table.AltText = value;
        MakeDirty();
        NotifyAltTextChanged();
    }

    /// <summary>
    /// The scale factors are the shape size divided by the summed column and row sizes. Example: a
    /// width of 300 over columns totalling 200 gives an x factor of 1.5.
    /// </summary>
    private void OnShapeLocationChanged()
    {
        this.TableOperationsManager.ScaleTable(new SizeF(Location.Width / Table.Columns.Sum(column => column.Dimension), Location.Height / Table.Rows.Sum(row => row.Dimension)));
        OnTableOperationComplete(TableOperation.Move);
    }

    public override ITextFormatter GetTextFormatter(EditEventArgs? e) => TableTextFormatterDelegate;

    /// <summary>
    /// Always exported, whatever the service, stage object or state.
    /// </summary>
    protected override bool ShouldExport(IPlayerService service, bwStageObject stageObject,
        IShapeStateInfo shapeState)
    {
        return true;
    }

    /// <summary>
    /// The base text export is turned off because TableShapePublisher.BuildText writes the cell
    /// text onto the table object.
    /// </summary>
    protected override bool ShouldExportText()
    {
        return false;
    }

    /// <summary>
    /// The base stage object is placed at 0, 0 inside a new table object that carries row, column
    /// and header row counts; the table object is the one returned, with tab stops disabled and the
    /// table accessibility role.
    /// </summary>
    public override bwStageObject GetStageObject(IPlayerService service, bwSlideBase slide)
    {
        bwStageObject baseStageObject = base.GetStageObject(service, slide);
        baseStageObject.Depth = Index;
        baseStageObject.XPos = 0;
        baseStageObject.YPos = 0;
        bwTableObject tableObject = new bwTableObject()
        {
            Tag = this,
            RowsCount = Table.Rows.Count,
            ColsCount = Table.Columns.Count,
            HeaderRows = Table.HeaderRow
        };

        InitializeStageObjectArgs args = new InitializeStageObjectArgs(tableObject, service, slide);
        InitializeStageObject(args);
        PublishTriggers(service, tableObject, slide);
        TableShapePublisher.BuildText(service, tableObject, this, slide);
        tableObject.AddObject(baseStageObject);
        tableObject.TabEnabled = false;
        tableObject.AccType = eAccType.table;
        return tableObject;
    }

    /// <summary>
    /// Show actions are added only for shapes shown in the timeline, keyed relative to that
    /// timeline.
    /// </summary>
    protected override void AddPlayerEventsCore(
        IPlayerService service,
        IPlayerTimeline timeline,
        bwStageObject stageObj)
    {
      base.AddPlayerEventsCore(service, timeline, stageObj);
      if (!ShowInTimeline)
        return;
      string relativeKey = Slide.GetRelativeKey(this, timeline);
      TableShapePublisher.AddShowActions(stageObj, relativeKey, timeline);
    }

    /// <summary>
    /// When there is no selection, or the selection covers every column, the whole shape is deleted
    /// instead. Example: 3 of 3 columns selected removes the table.
    /// </summary>
    public void DeleteSelectedColumns()
    {
      TableInplaceEditorManager.CancelInplaceEdit();
      TableCellSelectionBounds? currentSelection = TableSelectionManager.CurrentSelection;
      if (!currentSelection.HasValue || currentSelection.Value.ColumnCount == Table.Columns.Count)
      {
        base.Delete();
      }
      else
      {
        TableOperationsManager.DeleteColumns();
        OnTableOperationComplete(TableOperation.DeleteColumn);
      }
    }

    /// <summary>
    /// When there is no selection, or the selection covers every row, the whole shape is deleted
    /// instead.
    /// </summary>
    public void DeleteSelectedRows()
    {
      TableInplaceEditorManager.CancelInplaceEdit();
      TableCellSelectionBounds? currentSelection = TableSelectionManager.CurrentSelection;
      if (!currentSelection.HasValue || currentSelection.Value.RowCount == Table.Rows.Count)
      {
        base.Delete();
      }
      else
      {
        TableOperationsManager.DeleteRows();
        OnTableOperationComplete(TableOperation.DeleteRow);
      }
    }

    /// <summary>
    /// The direction is passed on to OnTableOperationComplete so the selection manager can account
    /// for where the row went in.
    /// </summary>
    public void InsertRow(bool insertAboveSelectedRow)
    {
      TableInplaceEditorManager.CancelInplaceEdit();
      TableOperationDirection direction = insertAboveSelectedRow ? TableOperationDirection.Above : TableOperationDirection.Below;
      TableOperationsManager.InsertRows(direction);
      OnTableOperationComplete(TableOperation.InsertRow, direction);
    }

    /// <summary>
    /// The direction is passed on to OnTableOperationComplete so the selection manager can account
    /// for where the column went in.
    /// </summary>
    public void InsertColumn(bool insertLeftOfSelectedColumn)
    {
      TableInplaceEditorManager.CancelInplaceEdit();
      TableOperationDirection direction = insertLeftOfSelectedColumn ? TableOperationDirection.Left : TableOperationDirection.Right;
      TableOperationsManager.InsertColumns(direction);
      OnTableOperationComplete(TableOperation.InsertColumn, direction);
    }

    public void MergeCells()
    {
        TableOperationsManager.MergeSelectedCells();
        NotifyCellsMerged();
    }

    /// <summary>
    /// Public so that callers that merged cells in some other way can trigger the same refresh.
    /// </summary>
    public void NotifyCellsMerged()
    {
        OnTableOperationComplete(TableOperation.MergeCells);
    }
    
    public void SplitCells()
    {
      TableInplaceEditorManager.CancelInplaceEdit();
      TableOperationsManager.SplitSelectedCell();
      OnTableOperationComplete(TableOperation.SplitCells);
    }

    public void DistributeRows()
    {
      TableOperationsManager.DistributeRows();
      OnTableOperationComplete(TableOperation.DistributeRows);
    }

    public void DistributeColumns()
    {
      TableOperationsManager.DistributeColumns();
      OnTableOperationComplete(TableOperation.DistributeColumns);
    }

    /// <summary>
    /// When the selection manager does not handle the key, no refresh happens and false tells the
    /// caller the key was not used.
    /// </summary>
    public bool OnKeyboardSelectionChanged(Keys keyData)
    {
      if (!TableSelectionManager.OnKeyboardSelectionChanged(keyData))
        return false;
      OnTableOperationComplete(TableOperation.SelectionChange);
      return true;
    }

    /// <summary>
    /// Converts slide coordinates to table-relative ones. Example: mouse (250, 130) with the table
    /// at (200, 100) becomes (50, 30).
    /// </summary>
    public bool OnMouseSelectionChanged(
      PointF mouseLocation,
      TableSelectionUnit tableSelectionUnit,
      TableSelectionMode selectionMode)
    {
      PointF location = new PointF(mouseLocation.X - Location.X, mouseLocation.Y - Location.Y);
      if (!TableSelectionManager.OnMouseSelectionChanged(location, tableSelectionUnit, selectionMode))
        return false;
      OnTableOperationComplete(TableOperation.SelectionChange);
      return true;
    }

    public void NotifySelectionChanged()
    {
      OnTableOperationComplete(TableOperation.SelectionChange);
    }

    /// <summary>
    /// Before the managers exist, only the model's selection flags are reset and no refresh runs.
    /// </summary>
    public void ClearTableSelection()
    {
        if (TableSelectionManager == null)
      {
        var table = Table;
        table?.ResetCellSelection();
      }
      else
      {
        TableSelectionManager.ClearSelection();
        OnTableOperationComplete(TableOperation.SelectionChange);
      }
    }
    
    /// <summary>
    /// When the selection holds no unmerged cells, every unmerged cell is used, so the style
    /// properties act on the whole table.
    /// </summary>
    private IEnumerable<ITableCell> GetUnmergedCellsForSelection()
    {
      var list = Table.SelectedCells.WhereNotMerged().ToList();
      return !list.Any() ? Table.AllCells.WhereNotMerged() : (IEnumerable<ITableCell>) list;
    }

    /// <summary>
    /// The paint elements are recalculated here and again inside OnTableOperationComplete.
    /// </summary>
    public void SetBandedRowState(bool enabledState)
    {
      TableAppearanceManager.OnBandedRowsChanged(enabledState);
      TablePaintElementCalculator.RecalculateTablePaintElements(TableOperation.BandedRowsChange);
      OnTableOperationComplete(TableOperation.BandedRowsChange);
    }

    /// <summary>
    /// Only the first selected cell is checked. If it is being edited in row 0, the editor is
    /// committed before the header change and reopened afterwards, while the token keeps the caret
    /// position.
    /// </summary>
    public void SetHeaderRowState(bool enabledState)
    {
      ITableCell selectedCell = Table.SelectedCells.FirstOrDefault();
      bool recreateInlineEditor = IsEditing && selectedCell != null && Table.IndexOf(selectedCell).Row == 0;
      using (TableInplaceEditorManager.GetInplaceEditorCaretRestoreToken(recreateInlineEditor))
      {
        if (recreateInlineEditor)
          BaseCommand.SlideView.Commit();
        TableAppearanceManager.OnHeaderRowChanged(enabledState);
        TablePaintElementCalculator.RecalculateTablePaintElements(TableOperation.HeaderRowChange);
        OnTableOperationComplete(TableOperation.HeaderRowChange);
        if (recreateInlineEditor)
          TableInplaceEditorManager.BeginInlineEdit(false);
      }
    }

    /// <summary>
    /// The notification pump and the in-place editor are always recreated, and the editor only when
    /// a SlideView exists. Forcing rebuilds every manager; otherwise only missing ones are created.
    /// Regions are recalculated before the editor bounds, which read them.
    /// </summary>
    private void InitializeComponentsInternal(bool forceReinitialization = true)
    {
      TableNotificationPump?.Dispose();
      TableNotificationPump = new TableNotificationPump();
      TableInplaceEditorManager?.Dispose();
      TableInplaceEditorManager = BaseCommand.SlideView == null ? null : new TableInplaceEditorManager(this);
      if (forceReinitialization)
      {
        TableCellShapeManager?.Dispose();
        TableCellShapeManager = null;
        TableAppearanceManager = new TableAppearanceManager(this);
        TableBorderManager = new TableBorderManager(this);
        TableCellShapeManager = new TableCellShapeManager(this);
        TableOperationsManager = new TableOperationsManager(this);
        TablePaintElementCalculator = new TablePaintElementCalculator(this);
        TableRegionProvider = new TableRegionProvider(this);
        TableSelectionManager = new TableSelectionManager(this);
        TableTextFormatterDelegate = new TableTextFormatterDelegate(this);
      }
      else
      {
          TableAppearanceManager = TableAppearanceManager ?? new TableAppearanceManager(this);
          TableBorderManager = TableBorderManager ?? new TableBorderManager(this);
          TableCellShapeManager = TableCellShapeManager ?? new TableCellShapeManager(this);
          TableOperationsManager = TableOperationsManager ?? new TableOperationsManager(this);
          TablePaintElementCalculator = TablePaintElementCalculator ?? new TablePaintElementCalculator(this);
          TableRegionProvider = TableRegionProvider ?? new TableRegionProvider(this);
          TableSelectionManager = TableSelectionManager ?? new TableSelectionManager(this);
          TableTextFormatterDelegate = TableTextFormatterDelegate ?? new TableTextFormatterDelegate(this);
      }
      TablePaintElementCalculator.RecalculateTablePaintElements(TableOperation.Initialize);
      TableCellShapeManager.OnOperationComplete(TableOperation.Initialize);
      TableRegionProvider.Recalculate(TableOperation.Initialize);
      RecalculateCellEditorBounds(TableOperation.Initialize);
      // Removing the handler before adding it keeps repeated initialization from subscribing
      // HandleEdited twice.
      Edited -= HandleEdited;
      Edited += HandleEdited;
      projectSizeChangedSubscription?.Dispose();
      if (Project != null)
      {
          var p = Project;
          
          projectSizeChangedSubscription = Observable
              .FromEventPattern<EventArgs>(
                  handler => p.ProjectSizeChanged += handler,
                  handler => p.ProjectSizeChanged -= handler)
              .Subscribe(a =>
              {
                  OnShapeLocationChanged();
              });
      }        
    }

    /// <summary>
    /// After an edit, the cell shapes are updated and the editor bounds are recomputed from the
    /// current regions.
    /// </summary>
    private void HandleEdited(object? sender, EventArgs e)
    {
      TableCellShapeManager.OnOperationComplete(TableOperation.Edit);
      RecalculateCellEditorBounds(TableOperation.Edit);
    }

    /// <summary>
    /// Does nothing until the table and the core managers exist. The order matters: natural row
    /// heights are updated before Size is copied from the table, and regions are recalculated
    /// before the editor bounds that depend on them, all with layout suspended.
    /// </summary>
    private void OnTableOperationComplete(TableOperation operation, TableOperationDirection direction = TableOperationDirection.None)
    {
        if (Table == null || TableAppearanceManager == null || TableCellShapeManager == null ||
            TableOperationsManager == null || TablePaintElementCalculator == null || TableRegionProvider == null ||
            TableSelectionManager == null)
            return;
        
      var invalidateAll = false;
      SuspendLayout();
      try
        {
            switch (operation)
            {
                case TableOperation.BandedRowsChange:
                case TableOperation.BorderChanged:
                case TableOperation.CellStyleChanged:
                case TableOperation.ClearCells:
                case TableOperation.DistributeColumns:
                case TableOperation.DistributeRows:
                case TableOperation.Edit:
                case TableOperation.HeaderRowChange:
                case TableOperation.MergeCells:
                case TableOperation.Paste:
                case TableOperation.ResizeCell:
                case TableOperation.SelectionChange:
                case TableOperation.SplitCells:
                case TableOperation.TextStyleChanged:
                    // These operations can change any cell's look, so the whole shape is repainted
                    // and the inline editor refreshed.
                    invalidateAll = true;
                    break;
            }

            TableCellShapeManager.OnOperationComplete(operation);
            TableOperationsManager.UpdateNaturalRowHeights(operation);
            Size = Table.Size;
            TableSelectionManager.UpdateSelectionForOperation(operation, direction);
            TableAppearanceManager.UpdateAppearenceForOperation(operation);
            TablePaintElementCalculator.RecalculateTablePaintElements(operation);
            TableRegionProvider.Recalculate(operation);
            RecalculateCellEditorBounds(operation);
        }
        finally
        {
            ResumeLayout();
        }

     if (invalidateAll)
     {
         Invalidate();
         TableInplaceEditorManager?.RefreshInlineEditor();
     }
     // Inserts and deletes change the stage extent, so autoscroll is recalculated. An insert also
     // scrolls to the first selected cell's layer, which needs at least one selected cell.
     if (operation != TableOperation.InsertColumn && operation != TableOperation.InsertRow)
     {
       if (operation != TableOperation.DeleteColumn && operation != TableOperation.DeleteRow)
         return;
       ResizeStage();
     }
     else
     {
       ResizeStage();
       BaseCommand.Stage.ScrollLayerIntoView(TableCellShapeManager.ShapeAt(Table.SelectedCells.First(), true).Layer);
     }

     static void ResizeStage()
     {
          BaseCommand.Stage?.CalcAutoScroll();
     }
    }

    /// <summary>
    /// Only the regions covering cell content, not drag edges, define where cell editors go.
    /// </summary>
    private void RecalculateCellEditorBounds(TableOperation tableOperation)
    {
      TablePaintElementCalculator.RecalculateTableCellTextElements(tableOperation, 
          TableRegionProvider.TableRegions.Where(region => region.DragEdge == DragEdge.Content));
    }

    /// <summary>
    /// An active edit is committed first, so the size change applies to the committed text.
    /// </summary>
    public void SetCellSize(IEnumerable<ITableCell> tableCells, SizeF size)
    {
      if (IsEditing)
        BaseCommand.SlideView.Commit();
      TableOperationsManager.SetCellSize(tableCells, size);
      OnTableOperationComplete(TableOperation.ResizeCell);
    }

    public void AdjustCellSizeForEditor(ITableCell cell, float newSize)
    {
      TableOperationsManager.AdjustCellSizeForEditor(cell, newSize);
      OnTableOperationComplete(TableOperation.ResizeCell);
    }

    /// <summary>
    /// While text is hidden, the Editing flag of the cell being edited follows HideText.
    /// </summary>
    protected override void OnHideTextChanged(EventArgs e)
    {
      base.OnHideTextChanged(e);
      if (TableTextFormatterDelegate.CellBeingEdited == null)
        return;
      TableTextFormatterDelegate.CellBeingEdited.Editing = HideText;
    }

    /// <summary>
    /// Every cell gets its own spelling block, merged cells included.
    /// </summary>
    public override void AddBlocksToSpellCheck(BlockCollection blocks)
    {
      foreach (ITableCell cell in Table.AllCells)
        blocks.Add(new TableCellTextBlock(new TableCellSpellingProvider(this, cell)));
    }

    protected override IEnumerable<IFindReplaceTextTarget> GetFindReplaceTextTargets()
    {
      return Table.AllCells.Select(cell => new TableCellFindReplaceTextTarget(cell, this));
    }

    /// <summary>
    /// With cells selected, only their contents are cleared, as a single Cut undo step; the shape
    /// itself is deleted only when no cells are selected.
    /// </summary>
    public override void Delete()
    {
        if (Table.SelectedCells.Any())
        {
            using (var undoGroup = UndoManager.BeginUndoGrouping(Zaldaren.Design.Properties.Resources.Cut))
            {
                undoGroup.Add(this);
                TableOperationsManager.ClearCells(Table.SelectedCells);
                OnTableOperationComplete(TableOperation.ClearCells);
            }
        }
        else
        {
            base.Delete();
        }
    }

    public void SetBorder(
      TableBorders borders,
      float weight,
      DashType dashType,
      ThemeColor themeColor)
    {
      SetBorder(borders, new TableBorderStyle()
      {
        DashType = dashType,
        ThemeColor = themeColor,
        Weight = weight
      });
    }

    /// <summary>
    /// Unsetting writes a style with no dash, weight 1 and the quick style's horizontal border
    /// color, instead of removing the style.
    /// </summary>
    public void UnsetBorder(TableBorders borders)
    {
      TableBorderStyle tableBorderStyle = new TableBorderStyle()
      {
        DashType = DashType.None,
        ThemeColor = Appearance.QuickStyle.TableStyle.HorizontalTableBorderColor,
        Weight = 1f
      };
      SetBorder(borders, tableBorderStyle);
    }

    /// <summary>
    /// The border change and its refresh share one undo group, so they undo together.
    /// </summary>
    private void SetBorder(TableBorders borders, ITableBorderStyle tableBorderStyle)
    {
      using (var group = UndoManager.BeginUndoGrouping(CaptureResources.Resources.Borders))
      {
        group.Add(this);
        TableBorderManager.SetBorderStyle(borders, tableBorderStyle);
        OnTableOperationComplete(TableOperation.BorderChanged);
      }
    }

    public IEnumerable<ITableBorderStyle> GetBorderStyles(TableBorders borders)
    {
      return TableBorderManager.GetBorderStyles(borders);
    }
    /// <summary>
    /// Unlike the text properties, this includes merged cells; it uses the selected cells, or all
    /// cells when none are selected.
    /// </summary>
    public IEnumerable<ITableCellBackgroundStyle> GetBackgroundStyles()
    {
        var selectedCells = Table.SelectedCells.ToList();
        return (!selectedCells.Any() ? Table.AllCells : selectedCells).Select(cell => cell.Style.Background);
    }

    public void SetCellStyle(ThemeColor fillColor, IGradient selectedGradient = null)
    {
      TableAppearanceManager.ApplyFill(fillColor, selectedGradient);
      OnTableOperationComplete(TableOperation.CellStyleChanged);
    }

    /// <summary>
    /// Restores are ignored. A solid or empty fill sets every target cell's color (empty for no
    /// fill) and clears its gradient; a gradient fill sets only the gradient; other fill types
    /// change nothing.
    /// </summary>
    public override void OnAppearanceChanged(AppearanceChangeEventArgs e)
    {
      if (e.Restore)
        return;
      base.OnAppearanceChanged(e);
      IEnumerable<ITableCellBackgroundStyle> tableCellBackgroundStyles = GetBackgroundStyles();
      if (Appearance.FillType == FillType.Solid || Appearance.FillType == FillType.None)
      {
        ThemeColor themeColor = Appearance.FillType == FillType.None ? ThemeColor.Empty : Appearance.SolidFill.Color;
        foreach (ITableCellBackgroundStyle backgroundStyle in tableCellBackgroundStyles)
        {
          backgroundStyle.FillColor = themeColor;
          backgroundStyle.Gradient = null;
        }
        OnTableOperationComplete(TableOperation.CellStyleChanged);
      }
      else
      {
        if (Appearance.FillType != FillType.Gradient)
          return;
        foreach (ITableCellBackgroundStyle backgroundStyle in tableCellBackgroundStyles)
          backgroundStyle.Gradient = Appearance.GradientFill;
        OnTableOperationComplete(TableOperation.CellStyleChanged);
      }
    }

    /// <summary>
    /// Writes the cell's alt text directly, with no undo group, and defers the refresh through the
    /// throttled alt text subject.
    /// </summary>
    public void SetAltTextOnCell(string cellId, string value)
    {
        var cell = Table.ElementAt(cellId);
      if (cell.AltText == value)
        return;
      cell.AltText = value;
      PumpCellAltTextChanged();
    }

    /// <summary>
    /// The subscription is created on the first call that finds a main form. Throttle waits for 50
    /// ms without new signals, and ObserveOn runs the refresh on the main form. Example: five calls
    /// within 20 ms produce one Edit refresh about 50 ms after the last one.
    /// </summary>
    private void PumpCellAltTextChanged()
    {
        if (altTextChangedEventSubscription == null && MainFormBase.Current != null)
        {
            altTextChangedEventSubscription = altTextChangedSubject
                .Throttle(TimeSpan.FromMilliseconds(50))
                .ObserveOn(MainFormBase.Current)
                .Subscribe(subject =>
                {
                    OnTableOperationComplete(TableOperation.Edit);
                });
        }

        altTextChangedSubject.OnNext(true);
    }
    
    /// <summary>
    /// Returns false without any undo entry when the text is unchanged. The variable cache is
    /// cleared and the shape marked dirty right away, while the layout refresh is throttled.
    /// </summary>
    public bool SetEditTextOnCell(string cellId, string value)
    {
      var cell = Table.ElementAt(cellId);
      if (cell.Text == value)
        return false;
      
      using (var group = UndoManager.BeginUndoGrouping(Zaldaren.Design.Properties.Resources.TypingTransationName))
      {
        group.Add(this);
        cell.Text = value;
        NotifyTableCellTextChanged();
        PumpCellEditTextChanged();
      }
      return true;
    }

    /// <summary>
    /// Same lazy, 50 ms throttled pattern as the alt text pump, raising an Edit refresh.
    /// </summary>
    private void PumpCellEditTextChanged()
    {
        if (editTextEventSubscription == null && MainFormBase.Current != null)
        {
            editTextEventSubscription = editTextSubject
                .Throttle(TimeSpan.FromMilliseconds(50))
                .ObserveOn(MainFormBase.Current)
                .Subscribe(subject =>
                {
                    OnTableOperationComplete(TableOperation.Edit);
                });
        }

        editTextSubject.OnNext(true);
    }
    
    /// <summary>
    /// Returns false when the cell already has this direction; otherwise the change is undoable and
    /// the refresh is throttled.
    /// </summary>
    public bool SetTextDirectionOnCell(string cellId, TextDirection value)
    {
        var cell = Table.ElementAt(cellId);
        if (cell.Style.TextDirection == value)
            return false;

        using (var group = UndoManager.BeginUndoGrouping(Zaldaren.Design.Properties.Resources.TextDirectionTransactionName))
        {
            group.Add(this);
            cell.Style.TextDirection = value;
            PumpTextStyleChangedNotification();
        }
        return true;
    }

    /// <summary>
    /// Returns false when nothing changes; otherwise one undo step and a throttled TextStyleChanged
    /// refresh.
    /// </summary>
    public bool SetTextShadowOnCell(string cellId, bool value)
    {
        var cell = Table.ElementAt(cellId);
        if (cell.TextShadow == value)
            return false;

        using (var group = UndoManager.BeginUndoGrouping(Zaldaren.Design.Properties.Resources.TextShadowTransactionName))
        {
            group.Add(this);
            cell.TextShadow = value;
            PumpTextStyleChangedNotification();
        }

        return true;
    }

    /// <summary>
    /// Returns false when nothing changes; otherwise one undo step and a throttled TextStyleChanged
    /// refresh.
    /// </summary>
    public bool SetVerticalAlignOnCell(string cellId, VerticalAlign value)
    {
        var cell = Table.ElementAt(cellId);
        if (cell.Style.VerticalAlign == value)
            return false;

        using (var group = UndoManager.BeginUndoGrouping(Zaldaren.Design.Properties.Resources.AlignObjectsTransactionName))
        {
            group.Add(this);
            cell.Style.VerticalAlign = value;
            PumpTextStyleChangedNotification();
        }

        return true;
    }

    /// <summary>
    /// Shared by the three per-cell style setters, so that mixed bursts of changes end in a single
    /// TextStyleChanged refresh.
    /// </summary>
    private void PumpTextStyleChangedNotification()
    {
        if (textStyleChangeEventSubscription == null && MainFormBase.Current != null)
        {
            textStyleChangeEventSubscription = textStyleChangedSubject
                .Throttle(TimeSpan.FromMilliseconds(50))
                .ObserveOn(MainFormBase.Current)
                .Subscribe(subject =>
                {
                    OnTableOperationComplete(TableOperation.TextStyleChanged);
                });
        }

        textStyleChangedSubject.OnNext(true);
    }

    /// <summary>
    /// Yields the table's alt text node first, then the shape of every cell, merged ones included,
    /// that is also a project node.
    /// </summary>
    public override IEnumerable<IProjectNode> GetNodes()
    {
        yield return TranslatableStringFactory.Create(this, UniqueKey, nameof(AltText), AltText, Slide.DisplayName, string.Format(Zaldaren.Design.Properties.Resources.AltTextForFormatString, DisplayName),
            Zaldaren.Globalization.TranslationTarget.AltText, Table.LocalizedAltTextString!);
        
        foreach (IProjectNode node in Table.AllCells.Select(IShape (cell) => TableCellShapeManager.ShapeAt(cell, true)).OfType<IProjectNode>())
            yield return node;
    }

    protected override IEnumerable<ITranslationTextUnit> GetTranslationTextItemsForTarget(
        TranslationTarget target,
        ILanguage? language)
    {
        // Screen reader script targets take the primary language alt text and skip it when it is
        // blank; other targets always get the current alt text.
        if (target == Zaldaren.Globalization.TranslationTarget.NvdaScript || target == Zaldaren.Globalization.TranslationTarget.JawsScript || target == Zaldaren.Globalization.TranslationTarget.SnaViaAltTextScript)
        {
            var altText = GetAltTextForLanguage(Project.Languages.PrimaryLanguage);
            if (!string.IsNullOrWhiteSpace(altText))
            {
                yield return TranslatableStringFactory.Create(this, UniqueKey, nameof(AltText), altText, Slide.DisplayName,
                    string.Format(Zaldaren.Design.Properties.Resources.AltTextForFormatString, DisplayName),
                    target, Table.LocalizedAltTextString, false,
                    TranslationsPathFactory.Create(PlayerObjectType.AltText, Slide, UniqueKey, nameof(AltText)),
                    new TranslationMetaData(this){Type = "altText"});
            }
        }
        else
        {
            yield return (ITranslationTextUnit)new TranslatableString(this, UniqueKey, nameof(AltText), AltText,
                Slide.DisplayName, string.Format(Zaldaren.Design.Properties.Resources.AltTextForFormatString, DisplayName));
        }
        foreach (ITranslationTextUnit triggerUnit in GetTranslatableTriggerUnits(target, language))
            yield return triggerUnit;
        // Ends with the items from each unmerged cell's shape, after the alt text and trigger
        // units.
        foreach (ITranslationTextUnit item in (from cell in Table.AllCells.WhereNotMerged() select TableCellShapeManager.ShapeAt(cell, true)).SelectMany(shape => ((ITranslationItemsProvider) shape).GetTranslationTextItemsForTarget(target)))
            yield return item;
    }
    bool ICopyPaste.CanCopy
    {
      get
      {
        // Copying is possible when the shape itself is selected or any of its cells is.
        return Layer.Selected || 
               Table.SelectedCells.Any();
      }
    }

    void ICopyPaste.Copy()
    {
        // A single selected cell is copied as its own rich text through a temporary editor. Any
        // other count, zero included, copies the table's cell XML together with an image of the
        // shape.
        if (Table.SelectedCells.Count() == 1)
        {
            using (var editor = new TextEditor())
            {
                editor.LoadRtfOrState(Table.SelectedCells.First().Text, null, null);
                editor.Control.SelectAll();
                editor.Copy();
            }
        }
        else
        {
            var cellsClipboardData = new TableCellsClipboardData(this);
            var dataObject = new DataObject();
            dataObject.SetData(TableCellsClipboardData.XmlDataFormat.Name, false, cellsClipboardData.GenerateXmlData());
            dataObject.AddShapesAsImage([this]);
            ClipboardEx.SetDataObject(dataObject, true);
        }
    }

    bool ICopyPaste.CanPaste
    {
      get
      {
        // Pasting needs at least one selected cell as the target.
        return Table.SelectedCells.Any();
      }
    }

    void ICopyPaste.Paste(PasteFormatting pasteFormatting)
    {
      TableInplaceEditorManager.CancelInplaceEdit();
      using (IUndoGroup undoGroup = UndoManager.BeginUndoGrouping(CaptureResources.Resources.PasteToTable))
      {
        undoGroup.Add(this);
        // When nothing is pasted, the undo group is closed without a refresh.
        if (!TableOperationsManager.PasteClipboardContent(pasteFormatting))
          return;
        OnTableOperationComplete(TableOperation.Paste);
      }
    }

    bool IDialConversionMetaData.CanConvertToDial => false;

    IEnumerable<IShape> IShapeWithDummyChildren.GetSelectedChildren()
    {
      // Cell children are offered only when this table is the single selected shape on the current
      // slide.
      if (ProjectProvider.CurrentSlideBase?.SelectedShapes.Count != 1 || !Selected)
        return Enumerable.Empty<IShape>();
      return GetUnmergedCellsForSelection().Select(cell => TableCellShapeManager.ShapeAt(cell, true));
    }

    /// <summary>
    /// Any in-place edit is cancelled first; the unmerged cells' shapes are given in the table's
    /// cell order.
    /// </summary>
    IEnumerable<IShape> IShapeWithDummyChildren.GetChildrenForTabOrder()
    {
      try
      {
        TableInplaceEditorManager?.CancelInplaceEdit();
        return Table.AllCells.WhereNotMerged().Select(cell => TableCellShapeManager.ShapeAt(cell, true));
      }
      catch (NullReferenceException ex)
      {
        // Notes which references were null in the exception data before rethrowing with the
        // original stack.
        ex.Data["Table null?"] = Table == null;
        ex.Data["AllCells null?"] = Table?.AllCells == null;
        ex.Data["TableCellShapeManager null?"] = TableCellShapeManager == null;
        ex.Data["TableInplaceEditorManager null?"] = TableInplaceEditorManager == null;
        throw;
      }
    }

    string ISupportsSearching.SearchString
    {
        get
        {
            // A new provider is built on each read, so the search text always reflects the current
            // cells.
            var tableSearchStringProvider = new TableSearchStringProvider(this);
            return tableSearchStringProvider.SearchString;
        }
    }

    string ISupportsSearching.SearchStringForLanguage(ILanguage language)
    {
        var tableSearchStringProvider = new TableSearchStringProvider(this);
        return tableSearchStringProvider.SearchStringForLanguage(language);
      
    }

    ITableShape ITableObjectsProvider.TableShape => this;

    /// <summary>
    /// When this is the only selected shape, the refresh after a preview runs as a cell resize.
    /// </summary>
    void INotifyLivePreview.AfterPreview()
    {
      if (!Selected || ProjectProvider.CurrentSlideBase.SelectedShapes.Count != 1)
        return;
      OnTableOperationComplete(TableOperation.ResizeCell);
    }

    void INotifyLivePreview.BeforePreview()
    {
      if (!Selected || ProjectProvider.CurrentSlideBase.SelectedShapes.Count != 1)
        return;
      // Editing is cancelled, the selection cleared and focus moved to the stage only when exactly
      // one live preview begin is outstanding.
      if (livePreviewCount == 1)
      {
        TableInplaceEditorManager.CancelInplaceEdit();
        TableSelectionManager.ClearSelection();
        BaseCommand.Stage.Focus();
      }

    }
}
