/*
 * Wraps one interaction shape as a grid-list group, so an editor grid can show and edit its
 * choices, title text, feedback, audio, media and drag-and-drop settings. The constructor builds
 * one GridListChoiceTranslator row per choice shape or per choice. It also builds a feedback
 * translator and copies the sound shape and the title's hyperlinks and triggers. Most properties
 * then read and write straight through to the interaction. Adding a choice opens an undo group
 * that stays open across AddItem, NotifyAddComplete or NotifyChoiceTextChanged, and RemoveItem, so
 * a new choice that is never filled in can be rolled back. Audio, submission type and variable
 * changes are held locally and raise Changing and Changed around the update.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Zaldaren.Collections;
using Zaldaren.Design;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Controls;
using Zaldaren.Design.Triggers;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Drawing.Text;
using Zaldaren.Enums;
using Zaldaren.IO;
using Zaldaren.Model;
using ElbeLia.Properties;
using Resources = ElbeLia.Properties.Resources;
using ElbeLia.Shapes;
using ElbeLia.Shapes.Interactions;
using Zaldaren.Timeline.Interfaces.Model;
using Zaldaren.Undo;
using Zaldaren.Video.Design;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Spelling;
using Zaldaren;

namespace ElbeLia.Forms.FormView.GridListTranslators;

[Serializable]
public sealed class GridListInteractionTranslator : CollectionItem, IGridListGroup, IDocument, IGenericTextBlockClient, IHyperlinkSource
{
    #region fields

    /// <summary>
    /// Placeholder row returned by GridListItems only while there are no rows; it stays null when
    /// the one-argument constructor is used.
    /// </summary>
    private readonly IGridListItem emptyitem;
    private readonly InteractionFeedbackTranslator feedbacktranslator;
    /// <summary>
    /// Rows in display order. AddItem and InternalRemoveItem keep them in step with the
    /// interaction's choices, and UpdateMovedItems replaces the whole list.
    /// </summary>
    private List<GridListChoiceTranslator> items = [];
    private readonly IInteractionBaseShape interaction;
    private string title = string.Empty;
    /// <summary>
    /// Undo group opened by AddItem and held open until the new choice is confirmed
    /// (NotifyAddComplete, NotifyChoiceTextChanged), rolled back (RemoveItem) or discarded
    /// (KillAddHistory); null when no add is pending.
    /// </summary>
    private IUndoGroup undoGroup;
    /// <summary>
    /// True only while RemoveItem rolls back the pending group, so KillAddHistory leaves that group
    /// alone if it is reached during the rollback.
    /// </summary>
    private bool rollingBackUndoGroup;

    private readonly string characterexpression = string.Empty;
    private readonly string characterpose = string.Empty;

    private readonly IHyperlinkList hyperlinks;
    private readonly List<ITriggerBase> triggers;

    /// <summary>
    /// Guid of the video whose frame is held in videocache, so a cached frame is reused only for
    /// that same video shape.
    /// </summary>
    private Guid videoguid = Guid.Empty;
    private readonly string videofile = string.Empty;
    private readonly string videoimportedfile = string.Empty;

    private readonly PlayMovie videoplaymovie = PlayMovie.Custom;

    /// <summary>
    /// Frame captured by GetVideoImage. It is owned here, disposed before being replaced, and
    /// disposed again in DisposeManagedResources.
    /// </summary>
    private Image videocache;
    private const VideoDisplayMode Videodisplaymode = VideoDisplayMode.InSlide;
    public IEncodingPackage videoencodingpackage;
    private const bool Videomute = false;
    private bool videoshowcontrols;
    private int videovolume;
    private string audiomp3File = string.Empty;
    private string audiosourcefile = string.Empty;
    /// <summary>
    /// Set by SetNewAudio and RemoveAudio. From then on HasAudio answers from audiosourcefile
    /// instead of from the sound shape found at construction.
    /// </summary>
    private bool audiochanged;
    private ISound soundshape;
    /// <summary>
    /// Copied from the interaction at construction. The SubmissionType setter changes only this
    /// copy and raises events; it does not write back to the interaction.
    /// </summary>
    private InteractionSubmissionType submissiontype;
    /// <summary>
    /// Copied from a free-form text-entry interaction at construction, otherwise Guid.Empty; the
    /// VariableGuid setter changes only this copy.
    /// </summary>
    private Guid variableGuid;
    /// <summary>
    /// Marker values compared in the SubmitGuid setter: assigning either one makes the text-entry
    /// shape create a submit button or hotspot instead of storing the guid.
    /// </summary>
    private readonly Guid newButtonGuid = new Guid("5355B13A-98C7-46B9-AB33-53DAC063A0FB");
    private readonly Guid newHotspotGuid = new Guid("5355B13A-98C7-46B9-AB33-53DAC063A0FA");

    #endregion

    #region ctor

    /// <summary>
    /// Choice shapes are used when the interaction has any and is not free-form; otherwise rows
    /// come from Choices. For example, a free-form interaction with three choice shapes still gets
    /// its rows from Choices. The feedback translator, sound shape and title hyperlinks are loaded
    /// only after the rows exist.
    /// </summary>
    public GridListInteractionTranslator(IInteractionBaseShape interaction)
    {
        this.interaction = interaction;
        var shapes = interaction.ChoiceShapes;
        if (shapes.Count > 0 && interaction is not IFreeFormInteractionBaseShape)
        {
            foreach (var shape in shapes)
            {
                var item = new GridListChoiceTranslator(shape, interaction, this);
                items.Add(item);
            }
        }
        else
        {
            foreach (var choice in interaction.Choices)
            {
                var item = new GridListChoiceTranslator(choice, interaction, this);
                items.Add(item);
            }
        }
        // The hyperlink table must exist before LoadHyperlinks fills it at the end of the
        // constructor.
        hyperlinks = new HyperlinkTable(this);
        triggers = [];
        submissiontype = interaction.SubmissionType;
        SupportedFeedbackTypes = interaction.SupportedFeedbackTypes;
        SupportedScoreTypes = interaction.SupportedScoreTypes;
        if (interaction is IFreeFormTextEntryInteractionShape freeFormInteraction)
        {
            variableGuid = freeFormInteraction.VariableGuid;
        }

        feedbacktranslator = new InteractionFeedbackTranslator(interaction, this);
        LoadAudioFile();
        LoadHyperlinks();
    }

    /// <summary>
    /// Runs the main constructor first, so every row is built before the placeholder is stored.
    /// </summary>
    public GridListInteractionTranslator(IInteractionBaseShape interaction, IGridListItem emptyItem) : this(interaction)
    {
        this.emptyitem = emptyItem;
    }

    #endregion

    #region ISpellCheckHelper

    /// <summary>
    /// Built fresh on each read, so spell checking always sees the current title, row and feedback
    /// text.
    /// </summary>
    public BlockCollection Blocks
    {
        get
        {
            var blocks = new BlockCollection();
            AddBlocksToSpellCheck(blocks);
            return blocks;
        }
    }

    public Guid BlockGuid => Guid;
    public string SpellingLink => string.Empty;

    public void SpellingLinkClicked(SpellingLinkClickedEventArgs e)
    {
    }

    #endregion

    #region IGridListGroup

    public IGridListItem[] GridListItems
    {
        get
        {
            // With no rows and a placeholder set, a one-element array holding the placeholder is
            // returned. Otherwise the result is a copy of items, so changing the array does not
            // change the list.
            if (items.Count == 0 && emptyitem != null)
            {
                return [emptyitem];
            }
            var ret = items.ToArray();
            return ret;
        }
    }

    public string ID => interaction.UniqueKey;

    /// <summary>
    /// Any earlier pending group is disposed first. A new group then records the slide's shape
    /// collection, each shape, and each choice that has history data, all before the choice is
    /// created, so the whole add can be rolled back. The group is left open after this returns.
    /// </summary>
    public IGridListItem AddItem()
    {
        undoGroup?.Dispose();
        undoGroup = interaction.UndoManager.BeginUndoGrouping(Resources.AddChoice);
        undoGroup.Add(interaction.Slide.Shapes);
        foreach (var shape in interaction.Slide.Shapes)
        {
            undoGroup.Add(shape);
        }

        foreach (var choice in interaction.Choices)
        {
            if (choice is IHistoryData data)
            {
                undoGroup.Add(data);
            }
        }

        ((IShape)interaction).Slide.RootSlide.SetSelectedTimeManager(interaction.Slide as ITimeManager, TimeManagerChangeReason.Selected);
        var realChoice = interaction.AddChoice();
        var item = new GridListChoiceTranslator(realChoice, interaction, this);
        ((IShape)interaction).Slide.RootSlide.SetSelectedTimeManager(interaction.Slide as ITimeManager, TimeManagerChangeReason.Selected);
        items.Add(item);
        // ChoiceAdded carries the interaction's new choice, not the row wrapping it.
        ChoiceAdded?.Invoke(this, new ChoiceEventArgs(realChoice));
        return item;
    }

    public GdiFont DefaultRTFFont => interaction.DefaultFont;

    public Color DefaultRTFColor => interaction.DefaultForeColor.Color;

    public GdiFont AlternateRTFFont => DefaultRTFFont;

    public Color AlternateRTFColor => DefaultRTFColor;

    /// <summary>
    /// Does nothing when the interaction is null or disposed. If an add is still pending, its group
    /// is rolled back first, undoing the added choice, and only then is the item removed. The
    /// rollback flag is cleared in finally even if Rollback throws.
    /// </summary>
    public void RemoveItem(IGridListItem item)
    {
        if (Interaction != null && !Interaction.IsDisposed)
        {
            if (undoGroup != null)
            {
                rollingBackUndoGroup = true;
                try
                {
                    undoGroup.Rollback();
                    if (undoGroup != null)
                    {
                        undoGroup.Dispose();
                        undoGroup = null;
                    }
                }
                finally
                {
                    rollingBackUndoGroup = false;
                }
            }
            InternalRemoveItem(item);
        }
    }

    /// <summary>
    /// Only GridListChoiceTranslator rows are removed; anything else, such as the placeholder, is
    /// ignored. Afterwards the drag reveal order is rebuilt so it no longer lists the removed
    /// choice's shape.
    /// </summary>
    private void InternalRemoveItem(IGridListItem item)
    {
        if (item is GridListChoiceTranslator choice)
        {
            items.Remove(choice);
            Interaction.RemoveChoice(choice.Choice, false);
            AdjustDragDropDragOrder();
        }
    }

    public bool Randomize
    {
        get => interaction.Shuffle;
        set { }
    }

    public int IncludeCount
    {
        get => 1;
        set { }
    }

    public string Title
    {
        get => title;
        set => title = value;
    }

    public bool Expanded
    {
        get => true;
        set { }
    }

    public event EventHandler Changing;

    public void NotifyChanging()
    {
        Changing?.Invoke(this, EventArgs.Empty);
    }

    public event EventHandler Changed;

    /// <summary>
    /// Raises Changed, then marks this item dirty through MakeDirty.
    /// </summary>
    public void NotifyChange()
    {
        Changed?.Invoke(this, EventArgs.Empty);
        MakeDirty();
    }

    public event EventHandler ItemCorrectChanged;

    private void NotifyItemCorrectChange()
    {
        ItemCorrectChanged?.Invoke(this, EventArgs.Empty);
    }

    public event EventHandler HistoryChanged;

    public void NotifyHistoryChange()
    {
        HistoryChanged?.Invoke(this, EventArgs.Empty);
    }

    public event EventHandler<ChoiceEventArgs> ChoiceAdded;

    public event EventHandler<ChoiceEventArgs> ChoiceTextChanged;

    public event EventHandler<ChoiceEventArgs> ChoicesMoved;

    public RectangleF Bounds => RectangleF.Empty;

    public IImageContext ImageContext => ((Zaldaren.Drawing.Imaging.Layer)interaction.Layer).Layers.StageContext;

    public void PaintText(PaintLayerEventArgs e)
    {
    }

    /// <summary>
    /// If any of the sender's values sits in a radio-display column, rows are treated as mutually
    /// exclusive: when the sender is checked, every other row is unchecked. ItemCorrectChanged is
    /// raised in every case.
    /// </summary>
    public void NotifyCorrectChanged(GridListChoiceTranslator sender)
    {
        var foundCorrectResponse = false;
        foreach (GridListItemValue ival in sender.Values)
        {
            if (ival.Item != null && ival.Item.Column.DisplayType == GridListItemDisplayType.Radio)
            {
                foundCorrectResponse = true;
                break;
            }
        }
        if (foundCorrectResponse)
        {
            foreach (var choice in items)
            {
                if (choice != sender && sender.Checked)
                {
                    choice.Checked = false;
                }
            }
        }
        NotifyItemCorrectChange();
    }

    /// <summary>
    /// The new order replaces items, all inside one undo group. Each choice that is a shape is then
    /// stacked at the interaction's left edge, starting at its top, with each shape placed at the
    /// previous one's bottom. For example, a top of 100 and heights of 30 and 40 give tops of 100
    /// and 130.
    /// </summary>
    public void UpdateMovedItems(List<GridListChoiceTranslator> newOrder)
    {
        using (var undoGroup = Interaction.UndoManager.BeginUndoGrouping(Resources.MoveChoices))
        {
            items = newOrder;
            float top = Interaction.Top;
            foreach (var choice in items)
            {
                // ReSharper disable once SuspiciousTypeConversion.Global
                if (choice.Choice is IShape choiceShape)
                {
                    undoGroup.Add(choiceShape);
                    choiceShape.Location = new RectangleF(Interaction.Left, top, choiceShape.Width, choiceShape.Height);
                    top = choiceShape.Bottom;
                    // Clearing the user-defined flag lets ForceChoiceLayout place the shape from
                    // the new order.
                    choiceShape.UserDefinedLocation = false;
                }
            }
            Interaction.ForceChoiceLayout();
            // Raised with a null choice, because the whole order changed rather than one choice.
            ChoicesMoved?.Invoke(this, new ChoiceEventArgs(null));
        }
    }

    /// <summary>
    /// The pending add group is closed, making the add permanent, unless the new row is free-form
    /// or has text whose plain form is empty. In those cases the group stays open, so a later
    /// RemoveItem can still roll the add back. A row whose Text is null closes the group.
    /// </summary>
    public void NotifyAddComplete(IGridListItem item)
    {
        if (undoGroup != null)
        {
            var clearundogroup = true;
            if (item is GridListChoiceTranslator t)
            {
                if (t.Choice is IInteractionFreeFormChoice)
                {
                    clearundogroup = false;
                }
                else if ((t.Text != null) && (string.IsNullOrEmpty(GridList.GetPlainText(t.Text))))
                {
                    clearundogroup = false;
                }
            }
            if (clearundogroup)
            {
                undoGroup.Dispose();
                undoGroup = null;
            }
        }
    }

    /// <summary>
    /// For free-form choices the pending add group closes here only once IsValidFreeFormChoice
    /// passes, since NotifyAddComplete leaves it open for them.
    /// </summary>
    public void NotifyChoiceTextChanged(GridListChoiceTranslator choice)
    {
        ChoiceTextChanged?.Invoke(this, new ChoiceEventArgs(choice.Choice));
        // ReSharper disable once SuspiciousTypeConversion.Global
        if (choice?.Choice is IInteractionFreeFormChoice && undoGroup != null && IsValidFreeFormChoice(choice))
        {
            undoGroup.Dispose();
            undoGroup = null;
        }
    }

    /// <summary>
    /// A choice is invalid only when a value with the data id "dataIDInteractionText" has a null
    /// Value; a choice with no such value counts as valid.
    /// </summary>
    private bool IsValidFreeFormChoice(GridListChoiceTranslator choice)
    {
        foreach (var val in choice.Values)
        {
            if (val.DataID == "dataIDInteractionText" && val.Value == null)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Builds a row with no choice and applies the hotspot settings inside its own undo group,
    /// which records the interaction's shapes. The group is disposed when the method returns.
    /// Returns null when there is no interaction.
    /// </summary>
    public GridListChoiceTranslator AddHotspotItem(bool correct, HotspotType type, RectangleF pctRect)
    {
        using (var undoGroup = UndoManager.BeginUndoGrouping(Resources.AddHotspot))
        {
            if (Interaction != null)
            {
                undoGroup.Add(Interaction.Shapes);
                var result = new GridListChoiceTranslator(null, interaction, this);
                result.SetHotspotProperties(correct, type, pctRect);
                items.Add(result);
                return result;
            }
            return null;
        }
    }

    #endregion

    #region protected overrides

    /// <summary>
    /// Frees the cached video frame and discards any pending add before base disposal.
    /// </summary>
    protected override void DisposeManagedResources()
    {
        videocache?.Dispose();
        videocache = null;
        KillAddHistory();
        base.DisposeManagedResources();
    }

    #endregion

    /// <summary>
    /// Discards the pending group with undo registration turned off, so discarding records nothing
    /// new. It is skipped while RemoveItem is rolling back.
    /// </summary>
    internal void KillAddHistory()
    {
        if (undoGroup != null && !rollingBackUndoGroup)
        {
            using (UndoManager.DisableUndoRegistration())
            {
                undoGroup.Discard();
                undoGroup.Dispose();
                undoGroup = null;
            }
        }
    }

    /// <summary>
    /// Considers the current audio source and MP3 paths plus any extra files; null extraFiles is
    /// allowed. A file is deleted only if its path begins with the project's temp directory and it
    /// exists.
    /// </summary>
    public void DeleteTempFiles(List<string> extraFiles)
    {
        string tempfolder = StoryFile.CurrentProject.TempDirectory.ToLower();
        var files = new List<string>();
        files.Add(audiosourcefile);
        files.Add(audiomp3File);
        if (extraFiles != null)
        {
            files.AddRange(extraFiles);
        }
        foreach (string filename in files)
        {
            if (filename.ToLower().StartsWith(tempfolder, StringComparison.OrdinalIgnoreCase) && System.IO.File.Exists(filename))
            {
                Zaldaren.IO.FileHelper.TryDelete(filename);
            }
        }
    }


    /// <summary>
    /// Block order is: the title block bound under the name "Text", then each row's blocks, then
    /// each feedback item's blocks.
    /// </summary>
    private void AddBlocksToSpellCheck(global::Zaldaren.Windows.Forms.Spelling.BlockCollection blocks)
    {
        // interaction text
        blocks.Add(new GenericTextBlock(this, "Text"));

        //interaction choices
        foreach (var giItem in items)
        {
            giItem.AddBlocksToSpellCheck(blocks);
        }

        //interaction feedback
        foreach (InteractionFeedbackItemTranslator fbItem in feedbacktranslator.GridListItems)
        {
            fbItem.AddBlocksToSpellCheck(blocks);
        }
    }

    public bool CaseSensitive
    {
        // Reads false for interactions that are not free-form text entry, and the setter ignores
        // them.
        get => Interaction is IFreeFormTextEntryInteractionShape shape ? shape.CaseSensitive : false;
        set
        {
            if (Interaction is IFreeFormTextEntryInteractionShape shape)
            {
                shape.CaseSensitive = value;
            }
        }
    }

    public List<Guid> RevealOrder
    {
        // Returns a copy of the drag-drop reveal order, or an empty list for other interactions.
        get => DragDropInteraction?.RevealOrder.ToList() ?? [];
        set
        {
            if (DragDropInteraction != null)
            {
                DragDropInteraction.RevealOrder = value;
            }
        }
    }

    public bool SnapToTargets
    {
        get => DragDropInteraction is { SnapToTargets: true };
        set
        {
            if (DragDropInteraction != null)
            {
                DragDropInteraction.SnapToTargets = value;
            }
        }
    }

    /// <summary>
    /// Null unless the interaction is drag-drop. The settings around it then read fixed defaults
    /// (false, SnapToCenter, OutsideDropTarget, an empty order) and ignore writes.
    /// </summary>
    private IDragDropInteractionShape DragDropInteraction => Interaction as IDragDropInteractionShape;

    public DragDropSnapLocation SnapLocation
    {
        get => DragDropInteraction?.SnapLocation ?? DragDropSnapLocation.SnapToCenter;
        set
        {
            if (DragDropInteraction != null)
            {
                DragDropInteraction.SnapLocation = value;
            }
        }
    }

    public bool ReturnToStartPoint
    {
        get => DragDropInteraction is { ReturnToStartPoint: true };
        set
        {
            if (DragDropInteraction != null)
            {
                DragDropInteraction.ReturnToStartPoint = value;
            }
        }
    }

    public DragDropReturnMode ReturnMode
    {
        get => DragDropInteraction?.ReturnMode ?? DragDropReturnMode.OutsideDropTarget;
        set
        {
            if (DragDropInteraction != null)
            {
                DragDropInteraction.ReturnMode = value;
            }
        }
    }

    public bool RevealDragOneAtTime
    {
        get => DragDropInteraction is { RevealDragOneAtTime: true };
        set
        {
            if (DragDropInteraction != null)
            {
                DragDropInteraction.RevealDragOneAtTime = value;
            }
        }
    }

    public bool DelayFeedback
    {
        get => DragDropInteraction is { DelayFeedback: true };
        set
        {
            if (DragDropInteraction != null)
            {
                DragDropInteraction.DelayFeedback = value;
            }
        }
    }

    public bool AllowOnlyOneDropItem
    {
        get => DragDropInteraction is { AllowOnlyOneDropItem: true };
        set
        {
            if (DragDropInteraction != null)
            {
                DragDropInteraction.AllowOnlyOneDropItem = value;
            }
        }
    }

    /// <summary>
    /// Collects, from every row, the shape guids of free-form values with the given data id. Guids
    /// already in currentOrder keep their existing order, guids that are gone are dropped, and new
    /// ones are appended in row order. For example, a current order of A, B, C with rows giving C,
    /// D, A yields A, C, D.
    /// </summary>
    private List<Guid> AdjustDragOrder(string dataId, List<Guid> currentOrder)
    {
        var list = new List<Guid>();
        foreach (GridListChoiceTranslator choice in GridListItems)
        {
            foreach (GridListItemValue val in choice.Values)
            {
                if (val.DataID == dataId)
                {
                    if (val.Value is FreeFormItemValue freeform && freeform.Shape != null)
                    {
                        list.Add(freeform.Shape.Guid);
                    }
                }
            }
        }
        var newORder = new List<Guid>();
        foreach (var guid in currentOrder)
        {
            if (list.Contains(guid))
            {
                newORder.Add(guid);
            }
        }
        foreach (var guid in list)
        {
            if (!newORder.Contains(guid))
            {
                newORder.Add(guid);
            }
        }
        return newORder;
    }

    public void AdjustDragDropDragOrder()
    {
        // ReSharper disable once SuspiciousTypeConversion.Global
        if (interaction is IDragDropInteractionShape)
        {
            // Reads the current order, rebuilds it from the rows' text values, and writes it back
            // to the drag-drop shape.
            RevealOrder = AdjustDragOrder("dataIDInteractionText", RevealOrder);
        }
    }

    /// <summary>
    /// The setter returns early when the interaction is disposed, or when the text is empty and
    /// there is no title box. Otherwise, within one undo group, local hyperlinks and triggers are
    /// pushed to the title box before the text is assigned.
    /// </summary>
    public string Text
    {
        get => Interaction.TitleText;
        set
        {
            if (Interaction.IsDisposed) { return; }
            if (string.IsNullOrEmpty(value) && (Interaction.TitleBox == null)) { return; }
            using (Interaction.UndoManager.BeginUndoGrouping(Resources.TitleText))
            {
                SaveHyperlinks();
                Interaction.TitleText = value;
            }
        }
    }

    public IHyperlinkList Hyperlinks => hyperlinks;
    public List<ITriggerBase> Triggers => triggers;

    /// <summary>
    /// Replaces the local hyperlinks and triggers with copies of the title box's own. Nothing
    /// changes when the title box is not an ITextBox.
    /// </summary>
    private void LoadHyperlinks()
    {
        // ReSharper disable once SuspiciousTypeConversion.Global
        if (Interaction.TitleBox is ITextBox textBox)
        {
            hyperlinks.Clear();
            foreach (ITextHyperlink h in textBox.Hyperlinks)
            {
                hyperlinks.Add(h);
            }

            Triggers.Clear();
            foreach (ITriggerBase t in textBox.Triggers)
            {
                Triggers.Add(t);
            }
        }
    }

    /// <summary>
    /// Reverse of LoadHyperlinks: the title box's lists are cleared and refilled from the local
    /// ones, and its hyperlinks are marked dirty.
    /// </summary>
    public void SaveHyperlinks()
    {

        // ReSharper disable once SuspiciousTypeConversion.Global
        if (Interaction.TitleBox is ITextBox textBox)
        {
            textBox.Hyperlinks.Clear();
            foreach (ITextHyperlink h in Hyperlinks)
            {
                textBox.Hyperlinks.Add(h);
            }
            textBox.Hyperlinks.MakeDirty();
            textBox.Triggers.Clear();
            foreach (ITriggerBase t in Triggers)
            {
                textBox.Triggers.Add(t);
            }
        }
    }

    public int MaxEssayChars
    {
        get
        {
            // ReSharper disable once SuspiciousTypeConversion.Global
            return Interaction is IEssayInteractionShape shape ? shape.MaxEssayCharacters : 0;
        }
        set
        {
            // ReSharper disable once SuspiciousTypeConversion.Global
            if (Interaction is IEssayInteractionShape shape)
            {
                shape.MaxEssayCharacters = value;
            }
        }
    }

    public string CharacterPose => characterpose;

    public string CharacterExpression => characterexpression;

    public bool HasMedia => Interaction.MediaShape != null;

    /// <summary>
    /// Tries, in order: the picture's image, the vector graphic's first image, the video's
    /// thumbnail, the video layer's background, that background after seeking to time 0, the cached
    /// frame if it belongs to this same video, and finally a new screenshot from the movie. Returns
    /// null when there is no media shape or it is another kind.
    /// </summary>
    internal IImageContainer CachedMediaThumbnail
    {
        get
        {
            var shape = Interaction.MediaShape;
            if (shape != null)
            {
                // ReSharper disable SuspiciousTypeConversion.Global
                if (shape is IPictureShape pictureShape)
                {
                    return pictureShape.GetImage();
                }

                if (shape is IVectorGraphicShape vgshape)
                {
                    return vgshape.Asset.GetImage(0, false);
                }

                if (shape is IVideoShape videoShape)
                {
                    var thumb = videoShape.GetThumbnail();
                    if (thumb != null)
                    {
                        return thumb;
                    }
                    var layer = (VideoLayer)videoShape.Layer;
                    if (layer.BackgroundImage != null)
                    {
                        return new CachedImageContainer(layer.BackgroundImage, true);
                    }

                    layer.UpdateBackgroundFromPlayheadTime(0, false);
                    if (layer.BackgroundImage != null)
                    {
                        return new CachedImageContainer(layer.BackgroundImage, true);
                    }
                    if ((videoShape.Guid == videoguid) && (videocache != null))
                    {
                        return new CachedImageContainer(videocache, true);
                    }
                    // The old frame is disposed before GetVideoImage replaces it with a frame from
                    // this video.
                    videocache?.Dispose();
                    return new CachedImageContainer(GetVideoImage(videoShape), true);
                }
                // ReSharper restore SuspiciousTypeConversion.Global
            }
            return null;
        }
    }

    public string VideoFile => videofile;

    public string VideoImportedFile => videoimportedfile;

    public bool VideoShowControls => videoshowcontrols;

    public bool VideoMute => Videomute;

    public int VideoVolume => videovolume;


    public Zaldaren.Enums.BrowserControls BrowserControls => Zaldaren.Enums.BrowserControls.NoControls;

    public PlayMovie VideoPlayMovie => videoplaymovie;

    public VideoDisplayMode VideoDisplayMode => Videodisplaymode;

    public IEncodingPackage VideoEncodingPackage => videoencodingpackage;

    /// <summary>
    /// Grabs the frame at time 0 and records the video's guid so later reads can reuse it, then
    /// invalidates the video shape.
    /// </summary>
    private Image GetVideoImage(IVideoShape video)
    {
        var layer = (VideoLayer)video.Layer;
        videocache = layer.GetScreenshotFromMovie(0);
        videoguid = video.Guid;
        video.Invalidate();
        return videocache;
    }

    public ISound SoundShape => soundshape;

    /// <summary>
    /// Before any audio change, this reflects the sound shape found at construction; afterwards, it
    /// depends on whether a source file path is set.
    /// </summary>
    public bool HasAudio
    {
        get
        {
            if (audiochanged)
            {
                return (!string.IsNullOrEmpty(audiosourcefile));
            }
            return soundshape != null;
        }
    }

    public bool AudioChanged => audiochanged;

    public string AudioSouceFile => audiosourcefile;

    public string AudioMp3File => audiomp3File;

    /// <summary>
    /// Looks up the sound by the interaction's SoundGuid on its slide; soundshape stays null when
    /// no ISound matches.
    /// </summary>
    private void LoadAudioFile()
    {
        if (((IShape)interaction).Slide.GetShape(interaction.SoundGuid) is ISound shape)
        {
            soundshape = shape;
        }
    }

    /// <summary>
    /// Only records the file paths; Changing is raised before and Changed after, so listeners see
    /// the update as one step.
    /// </summary>
    public void SetNewAudio(string sourceFile, string mp3File)
    {
        NotifyChanging();
        audiosourcefile = sourceFile;
        audiomp3File = mp3File;
        audiochanged = true;
        NotifyChange();
    }

    /// <summary>
    /// Setting empty paths together with the changed flag makes HasAudio return false.
    /// </summary>
    public void RemoveAudio()
    {
        NotifyChanging();
        audiosourcefile = string.Empty;
        audiomp3File = string.Empty;
        audiochanged = true;
        NotifyChange();
    }

    public InteractionFeedbackType SupportedFeedbackTypes { get; private set; }
    public InteractionFeedbackType FeedbackType
    {
        get => interaction.FeedbackType;
        set => interaction.FeedbackType = value;
    }

    public InteractionSubmissionType SubmissionType
    {
        get => submissiontype;
        set
        {
            // Assigning the current value raises no events.
            if (submissiontype != value)
            {
                NotifyChanging();
                submissiontype = value;
                NotifyChange();
            }
        }
    }

    public System.Windows.Forms.Keys ShortcutKeys
    {
        get => Interaction.ShortcutKeys;
        set => Interaction.ShortcutKeys = value;
    }

    public InteractionScoreType SupportedScoreTypes { get; private set; }
    public InteractionScoreType ScoreType
    {
        get => interaction.ScoreType;
        set => interaction.ScoreType = value;
    }

    public bool Shuffle
    {
        get => interaction.Shuffle;
        set => interaction.Shuffle = value;
    }

    public InteractionAttempts Attempts
    {
        get => interaction.Attempts;
        set => interaction.Attempts = value;
    }

    public bool UserMaySkip
    {
        get => interaction.UserMaySkip;
        set => interaction.UserMaySkip = value;
    }

    public Guid TextEntryGuid
    {
        get
        {
            return Interaction is IFreeFormTextEntryInteractionShape shape ? shape.TextEntryGuid : Guid.Empty;
        }
        set
        {
            if (Interaction is IFreeFormTextEntryInteractionShape shape)
            {
                shape.TextEntryGuid = value;
            }
        }
    }

    public Guid VariableGuid
    {
        get => variableGuid;
        set
        {
            // Same as SubmissionType: an unchanged value raises no events and the interaction
            // itself is not updated.
            if (variableGuid != value)
            {
                NotifyChanging();
                variableGuid = value;
                NotifyChange();
            }
        }
    }

    /// <summary>
    /// Reads Guid.Empty for interactions that are not free-form text entry, and the setter ignores
    /// them. The two marker guids create a hotspot or button submit control; any other value first
    /// removes the existing submit button and then stores the value.
    /// </summary>
    public Guid SubmitGuid
    {
        get
        {
            return Interaction is IFreeFormTextEntryInteractionShape shape ? shape.SubmitGuid : Guid.Empty;
        }
        set
        {
            if (Interaction is IFreeFormTextEntryInteractionShape shape)
            {
                if (value == newHotspotGuid)
                {
                    shape.CreateSubmitButton(TextEntrySubmitButtonType.Hotspot);
                }
                else if (value == newButtonGuid)
                {
                    shape.CreateSubmitButton(TextEntrySubmitButtonType.Button);
                }
                else
                {
                    shape.RemoveSubmitButton();
                    shape.SubmitGuid = value;
                }
            }
        }
    }

    public IInteractionBaseShape Interaction => interaction;

    public InteractionFeedbackTranslator FeedbackTranslator => feedbacktranslator;

    public bool IsSurvey => interaction.IsSurvey;

    /// <summary>
    /// Exposes whether RemoveItem is rolling back the pending add group, for code outside this
    /// class.
    /// </summary>
    internal bool RollingBackUndoGroup => rollingBackUndoGroup;
}
