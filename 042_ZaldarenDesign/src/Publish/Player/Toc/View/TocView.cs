/*
 * A WinForms control for editing a player's table of contents as a tree of headings, scenes and
 * slides, which keeps a preview in step with the edits. Entries from TocController are turned into
 * TocTreeNode objects by RenderToc and turned back into entries by CreateTocFromTreeViewNodes.
 * Add, remove and reorder events from the tree hand the rebuilt entries to the controller. Preview
 * refreshes rebuild playerData.Outline through BuildToc and send it to PreviewTab as navigation
 * data. Label edits keep state in four fields between the before-edit and after-edit events.
 * SaveData writes the tree snapshot taken when the hosting form closes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using Zaldaren.Design.Properties;
using Zaldaren.Design.Publish.Player.Toc.Model;
using Zaldaren.Design.UI.PlayerProperties;
using Zaldaren.Design.UI.PlayerTemplate;
using Zaldaren.Model.Player;
using Zaldaren.Player;
using Zaldaren.Utility;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Metro;
using Zaldaren.Drawing;
using Zaldaren.Resources;
using HtmlAgilityPack;
using Microsoft.VisualStudio.Threading;

namespace Zaldaren.Design.Publish.Player.Toc.View;

using Resources = Zaldaren.Design.Properties.Resources;

public class TocView : UserControl, IBasePlayerPropertiesTab, ITocView
{
    /// <summary>
    /// Set by TreeView_BeforeLabelEdit and cleared by ClearLabelEditState. labelEditText is the
    /// text the editor actually shows once outline numbers are stripped, and it is what an
    /// unchanged edit is detected against.
    /// </summary>
    private TocTreeNode labelEditNode;
    private string labelEditOriginalName;
    private string labelEditOriginalText;
    private string labelEditText;

    private IContainer components = null;
    protected Panel panelContent;
    protected TocTreeViewPanel panelTocTreeView;
    protected MetroToolButton buttonNew;
    protected MetroToolButton buttonReset;
    protected MetroToolButton buttonDelete;
    protected MetroToolButton buttonDemote;
    protected MetroToolButton buttonPromote;
    protected MetroToolButton buttonMoveDown;
    protected MetroToolButton buttonMoveUp;
    protected MetroLabel labelMenuHeader;
    protected MetroToolButton buttonOptions;
    /// <summary>
    /// Shown only in debug mode. It lists the storyboard sync state followed by the entries the
    /// controller remembers as deleted.
    /// </summary>
    private MetroListBox listBoxDeleted;
    protected MetroToolButton buttonInsertFromProject;
    protected readonly ToolTipEx tooltip = new ToolTipEx();

    /// <summary>
    /// The order matters. InitializeTreeViewPanel may swap in another panel, so the tree events are
    /// subscribed only afterwards, through the TreeView property, to reach the final tree.
    /// BackupEntries records the controller's entries so RevertChanges can restore them later.
    /// </summary>
    public TocView(IPlayerData playerData)
    {
        InitializeComponent();
        InitializeTreeViewPanel();
        DebugMode(false);
        this.playerData = playerData;
        panelContent.BringToFront();
        TreeView.TocUpdated += TreeView_TocUpdated;
        TreeView.SelectionChanged += TreeView_SelectionChanged;
        TreeView.ItemOrderChanged += TreeView_ItemOrderChanged;
        TreeView.BeforeLabelEdit += TreeView_BeforeLabelEdit;
        TreeView.AfterLabelEdit += TreeView_AfterLabelEdit;
        TreeView.ItemAdded += TreeView_ItemAdded;
        TreeView.ItemRemoved += TreeView_ItemRemoved;
        SetToolTips();
        SetButtonImages();
        controller.BackupEntries();
    }

    /// <summary>
    /// Puts a panel from CreateTreeViewPanelInstance in place of the designer panel, copying its
    /// dock, location, size and anchor, then disposes the old one. When the factory returns null,
    /// as the base does, the designer panel stays.
    /// </summary>
    private void InitializeTreeViewPanel()
    {
        TocTreeViewPanel replacement = CreateTreeViewPanelInstance();
        if (replacement != null)
        {
            panelContent.Controls.Add(replacement);
            replacement.Dock = panelTocTreeView.Dock;
            replacement.Location = panelTocTreeView.Location;
            replacement.Size = panelTocTreeView.Size;
            replacement.Anchor = panelTocTreeView.Anchor;
            panelTocTreeView.Dispose();
            panelTocTreeView = replacement;
        }
    }

    /// <summary>
    /// Hook for derived views to supply a customised tree panel. Returning null keeps the panel
    /// that InitializeComponent created.
    /// </summary>
    protected virtual TocTreeViewPanel CreateTreeViewPanelInstance()
    {
        return null;
    }

    /// <summary>
    /// Only builds the controls: it subscribes no tree events, leaves playerData null and backs up
    /// no entries.
    /// </summary>
    public TocView()
    {
        InitializeComponent();
    }

    /// <summary>
    /// Debug mode shortens the tree panel from 461 to 281 pixels and shows the deleted-items list.
    /// Normal mode restores the height and hides the list.
    /// </summary>
    public void DebugMode(bool debug)
    {
        if (debug)
        {
            panelTocTreeView.Height = 281;
            listBoxDeleted.Visible = true;
        }
        else
        {
            panelTocTreeView.Height = 461;
            listBoxDeleted.Visible = false;
        }
    }

    /// <summary>
    /// A removed scene or slide is remembered as deleted only when nothing left in the tree refers
    /// to it. The whole tree is then pushed back to the controller.
    /// </summary>
    private void TreeView_ItemRemoved(object sender, TreeNodeEventArgs args)
    {
        TocTreeNode node = (TocTreeNode)args.TreeNode;
        if (ShouldRememberDeletedItem(node))
        {
            controller.RememberDeletedItem(CreateTocEntryFromTreeNode(node));
        }

        UpdateItemOrderChangedByUser();
    }

    /// <summary>
    /// Flattens the tree's current contents into entries and looks for one whose ReferenceGuid
    /// matches the node's scene or slide Guid. The result is true only when there is no match.
    /// Headers and untagged nodes always give false, so they are never remembered.
    /// </summary>
    private bool ShouldRememberDeletedItem(TocTreeNode node)
    {
        List<ITocEntry> existingEntries = CreateTocFromTreeViewNodes(TreeView.Nodes).Flatten();
        if (node.Tag is IScene scene)
        {
            return existingEntries.Find(item => item.ReferenceGuid == scene.Guid) == null;
        }

        if (node.Tag is ISlide slide)
        {
            return existingEntries.Find(item => item.ReferenceGuid == slide.Guid) == null;
        }

        return false;
    }

    /// <summary>
    /// Forgets the added node's entry in the deleted list, so a scene or slide that is inserted
    /// again stops counting as deleted. Then it resyncs the whole tree.
    /// </summary>
    private void TreeView_ItemAdded(object sender, TreeNodeEventArgs args)
    {
        TocTreeNode node = (TocTreeNode)args.TreeNode;
        controller.ForgetDeletedItem(CreateTocEntryFromTreeNode(node));
        UpdateItemOrderChangedByUser();
    }

    /// <summary>
    /// Rebuilds the debug list every time, even while it is hidden. The first line reflects the
    /// model's ItemOrderChangedByUser flag, and one line per deleted entry follows.
    /// </summary>
    private void UpdateDebugView()
    {
        IList<ITocEntry> deletedEntries = controller.GetDeletedItems();
        listBoxDeleted.Items.Clear();
        if (controller.Model.ItemOrderChangedByUser)
        {
            listBoxDeleted.Items.Add(Resources.NoSyncedWithStoryboard);
        }
        else
        {
            listBoxDeleted.Items.Add(Resources.AreSyncedWithStoryboard);
        }

        foreach (ITocEntry entry in deletedEntries)
        {
            listBoxDeleted.Items.Add(entry.ToString());
        }

        listBoxDeleted.Invalidate();
    }

    public IPlayerData playerData { get; set; }

    /// <summary>
    /// Saves the node's original name and text before the editor opens, then strips any leading
    /// outline number so only the title can be edited. For example, "1.2 Intro" opens as "Intro",
    /// with OutlineNumber set to "1.2".
    /// </summary>
    private void TreeView_BeforeLabelEdit(object sender, NodeLabelEditEventArgs e)
    {
        TocTreeNode node = (TocTreeNode)e.Node;
        labelEditNode = node;
        labelEditOriginalName = node.Name;
        labelEditOriginalText = node.Text;
        node.Text = StripOutlineNumbers(node);
        labelEditText = node.Text;
    }

    /// <summary>
    /// Only scene and slide nodes are stripped, and the text must have at least two space-separated
    /// tokens whose first is an outline number. Apart from returning the new text, it writes the
    /// number into node.OutlineNumber and the remainder into node.Name. For example, "1.2 Intro
    /// Slide" yields "Intro Slide", while "Intro" or "1.2" alone come back unchanged.
    /// </summary>
    internal static string StripOutlineNumbers(TocTreeNode node)
    {
        if (!node.IsScene && !node.IsSlide)
        {
            return node.Text;
        }

        string text = node.Text;
        string[] parts = text.Split(' ');
        if (parts.Length <= 1)
        {
            return node.Text;
        }

        string outline = parts[0];
        if (!IsOutlineNumber(node, outline))
        {
            return node.Text;
        }

        // Skips the number and the single space after it; for "1.2 Intro Slide" this is
        // Substring(4).
        text = text.Substring(outline.Length + 1);
        node.OutlineNumber = outline;
        node.Name = text;
        return text;
    }

    /// <summary>
    /// A token counts as an outline number when it holds at least one digit and nothing else but
    /// dots. "1.2" and "3." pass; "..." and "1a" fail.
    /// </summary>
    internal static bool IsOutlineNumber(TocTreeNode node, string outline)
    {
        if (string.IsNullOrEmpty(outline))
        {
            return false;
        }

        // A token starting with the question-bank prefix is accepted only on a slide whose scene
        // is an IPlayerSlideBank. The prefix is cut off before the digit check, so a token that is
        // just the prefix is rejected.
        string questionPrefix = Resources.QuestionBankSlideNumberPrefix;
        if (!string.IsNullOrEmpty(questionPrefix) && outline.StartsWith(questionPrefix, StringComparison.Ordinal))
        {
            if (node.Tag is not ISlide slide || slide.Scene is not IPlayerSlideBank)
            {
                return false;
            }

            outline = outline.Substring(questionPrefix.Length);
        }

        if (string.IsNullOrEmpty(outline))
        {
            return false;
        }

        bool hasDigit = false;
        foreach (char ch in outline)
        {
            if (char.IsDigit(ch))
            {
                hasDigit = true;
                continue;
            }

            if (ch != '.')
            {
                return false;
            }
        }

        return hasDigit;
    }

    /// <summary>
    /// Three outcomes are possible. A cancelled edit (null label) or an unchanged one on the
    /// tracked node restores the original text. An empty label resets a slide or scene to its
    /// DisplayName, while a header keeps its text. Any other label becomes the new text with the
    /// saved outline number put back in front.
    /// </summary>
    private void TreeView_AfterLabelEdit(object sender, NodeLabelEditEventArgs e)
    {
        TocTreeNode node = (TocTreeNode)e.Node;
        if (ReferenceEquals(node, labelEditNode) &&
            (e.Label == null || string.Equals(e.Label, labelEditText, StringComparison.Ordinal)))
        {
            // CancelEdit keeps the tree from applying e.Label. The real restore is deferred
            // because the text still holds the stripped version set before the edit.
            e.CancelEdit = true;
            RestoreLabelEditTextAfterLabelEdit(node);
            ClearLabelEditState();
            return;
        }

        if (string.IsNullOrEmpty(e.Label))
        {
            if (node.Tag != null)
            {
                if (node.Tag is ISlide slide)
                {
                    node.Text = slide.DisplayName;
                    node.Name = slide.DisplayName;
                }

                if (node.Tag is IScene scene)
                {
                    node.Text = scene.DisplayName;
                    node.Name = scene.DisplayName;
                }
            }
        }
        else
        {
            // For example, OutlineNumber "1.2" and label "Intro 2" give "1.2 Intro 2".
            // OutlineNumber is then cleared so a later edit does not apply it again.
            node.Text = string.IsNullOrEmpty(node.OutlineNumber) ? e.Label : node.OutlineNumber + " " + e.Label;
            node.Name = node.Text;
            node.OutlineNumber = null;
        }

        ClearLabelEditState();
        // The preview is refreshed on the joinable task factory without awaiting; Forget drops the
        // task.
        ThreadHelper.JoinableTaskFactory.RunAsync(NotifyUpdatePreviewAsync).Forget();
    }

    /// <summary>
    /// The original name and text are copied into locals because ClearLabelEditState nulls the
    /// fields before the deferred work runs. alwaysYield: true makes the restore run only after
    /// this event handler has returned.
    /// </summary>
    private void RestoreLabelEditTextAfterLabelEdit(TocTreeNode node)
    {
        string originalName = labelEditOriginalName;
        string originalText = labelEditOriginalText;
        ThreadHelper.JoinableTaskFactory.RunAsync(async () =>
        {
            await ThreadHelper.JoinableTaskFactory.SwitchToMainThreadAsync(alwaysYield: true);
            RestoreLabelEditText(node, originalName, originalText);
        }).Forget();
    }

    /// <summary>
    /// OutlineNumber is cleared because the original text already contains the number.
    /// </summary>
    private static void RestoreLabelEditText(TocTreeNode node, string originalName, string originalText)
    {
        node.Text = originalText;
        node.Name = originalName;
        node.OutlineNumber = null;
    }

    private void ClearLabelEditState()
    {
        labelEditNode = null;
        labelEditOriginalName = null;
        labelEditOriginalText = null;
        labelEditText = null;
    }

    private void SetToolTips()
    {
        tooltip.SetToolTip(buttonMoveUp, Resources.MoveUp);
        tooltip.SetToolTip(buttonMoveDown, Resources.MoveDown);
        tooltip.SetToolTip(buttonNew, Resources.NewHeadingToolTip);
        tooltip.SetToolTip(buttonDelete, Resources.DeleteHeading);
        tooltip.SetToolTip(buttonInsertFromProject,Resources.InsertFromProject );
        tooltip.SetToolTip(buttonReset, Resources.ResetFromStory);
        tooltip.SetToolTip(buttonPromote, Resources.Promote);
        tooltip.SetToolTip(buttonDemote, Resources.Demote);
        tooltip.SetToolTip(buttonOptions, Resources.AdditionalOptions);
    }

    /// <summary>
    /// Any exception is swallowed. Buttons assigned before the failing call keep their images, and
    /// the ones after it get none.
    /// </summary>
    private void SetButtonImages()
    {
        try
        {
            buttonMoveUp.Image = StockResources.GetSharedImage(StockImages.ArrowUpLarge);
            buttonMoveDown.Image = StockResources.GetSharedImage(StockImages.ArrowDownLarge);
            buttonNew.Image = StockResources.GetSharedImage(StockImages.Toc);
            buttonDelete.Image = StockResources.GetSharedImage(StockImages.Delete);
            buttonInsertFromProject.Image = StockResources.GetSharedImage(StockImages.InsertFromProject);
            buttonReset.Image = StockResources.GetSharedImage(StockImages.Reset);
            buttonPromote.Image = StockResources.GetSharedImage(StockImages.ArrowLeftLarge);
            buttonDemote.Image = StockResources.GetSharedImage(StockImages.ArrowRightLarge);
            buttonOptions.Image = StockResources.GetSharedImage(StockImages.Settings);
        }
        catch
        {

        }
    }

    private void TreeView_SelectionChanged(object sender, SelectionChangedEventArgs args)
    {
        SetButtonStates(args);
    }

    /// <summary>
    /// Virtual, so derived views can change which buttons follow the selection. Delete, Insert from
    /// project and New all follow CanInsert.
    /// </summary>
    protected virtual void SetButtonStates(SelectionChangedEventArgs args)
    {
        buttonMoveUp.Enabled = args.CanMoveUp;
        buttonMoveDown.Enabled = args.CanMoveDown;
        buttonPromote.Enabled = args.CanPromote;
        buttonDemote.Enabled = args.CanDemote;
        buttonDelete.Enabled = args.CanInsert;
        buttonInsertFromProject.Enabled = args.CanInsert;
        buttonNew.Enabled = args.CanInsert;
    }

    private void TreeView_ItemOrderChanged(object sender, EventArgs e)
    {
        UpdateItemOrderChangedByUser();
    }

    /// <summary>
    /// Read through the panel each time, so it always points at the panel left in place by
    /// InitializeTreeViewPanel.
    /// </summary>
    public TocTreeView TreeView => panelTocTreeView.TreeView;

    /// <summary>
    /// A null TOC from the controller leaves the tree as it is. Otherwise the tree is cleared and
    /// rebuilt inside an update scope, whose counter was given OnEndUpdate as its end callback,
    /// which refreshes the preview.
    /// </summary>
    public void LoadToc()
    {
        ITocEntries toc = controller.GetToc();
        if (toc != null)
        {
            using (BeginTocUpdate("Toc Preview Update Suspend"))
            {
                TreeView.Nodes.Clear();
                RenderToc(TreeView, TreeView.Nodes, toc);
            }
        }
    }

    private readonly TocController controller = new TocController();

    private ReferenceCounter _updateCounter;
    /// <summary>
    /// Created lazily on first use, with OnBeginUpdate and OnEndUpdate as the begin and end
    /// callbacks of the counter.
    /// </summary>
    private ReferenceCounter UpdateCounter => _updateCounter ??= new ReferenceCounter("TocView", OnBeginUpdate, OnEndUpdate);

    private void OnBeginUpdate(object sender, EventArgs e)
    {
    }

    private async void OnEndUpdate(object sender, EventArgs e)
    {
        await NotifyUpdatePreviewAsync();
    }

    public IDisposable BeginTocUpdate()
    {
        return BeginTocUpdate(null);
    }
    /// <summary>
    /// The returned IDisposable is the counter reference; disposing it or passing the same state to
    /// EndTocUpdate releases it.
    /// </summary>
    public IDisposable BeginTocUpdate(object userState)
    {
        return UpdateCounter.AddRef(userState);
    }

    public void EndTocUpdate(object state)
    {
        UpdateCounter.Release(state);
    }

    public bool TocUpdating => UpdateCounter.Busy;

    private async void TreeView_TocUpdated(object sender, EventArgs e)
    {
        await NotifyUpdatePreviewAsync();
    }

    /// <summary>
    /// The hosting form is only reachable once the control is created, so the FormClosing hook that
    /// captures finalTree is attached here.
    /// </summary>
    protected override void OnCreateControl()
    {
        base.OnCreateControl();

        Form form = FindForm();
        if (form != null)
        {
            form.FormClosing += form_FormClosing;
        }
    }

    /// <summary>
    /// Snapshot of the tree taken in form_FormClosing. It stays null until then, and SaveData
    /// passes it to the controller as it is.
    /// </summary>
    ITocEntries finalTree;
    /// <summary>
    /// Set by BuildToc when a preview exists and some outline text has characters not embedded in
    /// the font. Only the OutlineString getter resets it.
    /// </summary>
    bool usedevicefont = false;

    void form_FormClosing(object sender, FormClosingEventArgs e)
    {
        // This will be called multipole times, so remove the handler.
        ((Form)sender).FormClosing -= form_FormClosing;

        // This is the final node tree...
        finalTree = CreateTocFromTreeViewNodes(TreeView.Nodes);
    }

    /// <summary>
    /// Depends on form_FormClosing having run first, since that is where finalTree gets its value.
    /// </summary>
    public virtual void SaveData()
    {
        controller.SetToc(finalTree);
    }

    internal void AddChangedAnalytics(PlayerPropertiesDialogChangedAnalytics changedAnalytics)
    {
        TreeView.AddChangedAnalytics(changedAnalytics);
    }

    /// <summary>
    /// Recursive: each entry becomes a node, and Checked is the inverse of Hidden. Scene and slide
    /// entries store their scene or slide in Tag; headers have no Tag. Expand or collapse is
    /// applied only after the children are added, and only when there are any.
    /// </summary>
    protected void RenderToc(TreeView treeView, TreeNodeCollection root, IEnumerable<ITocEntry> entries)
    {
        foreach (ITocEntry entry in entries)
        {
            TocTreeNode node = new TocTreeNode();
            node.CorrelationGuid = entry.CorrelationGuid;
            node.Name = node.Text = entry.Name;
            node.Checked = !entry.Hidden;
            node.NameInPrimaryLanguage = entry.GetNameForLanguage(ProjectProvider.Current.PrimaryLanguage);
            node.LocalizedNameString = entry.LocalizedNameString;

            if (entry is ITocSceneEntry sceneEntry)
            {
                node.Tag = sceneEntry.Scene;
            }

            if (entry is ITocSlideEntry slideEntry)
            {
                node.Tag = slideEntry.Slide;
                if (slideEntry is ITocSlideDrawEntry drawEntry)
                {
                    node.ShowSlideDrawContent = drawEntry.ShowSlideDrawContent;
                }
            }

            root.Add(node);
            if (entry.Entries != null)
            {
                RenderToc(treeView, node.Nodes, entry.Entries);
                if (entry.Entries.Count > 0)
                {
                    if (entry.IsExpanded)
                    {
                        node.Expand();
                    }
                    else
                    {
                        node.Collapse();
                    }
                }
            }
        }  

        // Let's make sure the nodes checked state matches the parent's checked state.
        if (treeView.Nodes == root)
        {
            foreach (TreeNode node in treeView.Nodes)
            {
                if (node.Nodes.Count > 0)
                {
                    TocTreeView.UpdateChecked(node.Checked, node.Nodes);
                }
            }
        }
    }

    /// <summary>
    /// The inverse of RenderToc. A node whose entry comes back null (neither header, slide nor
    /// scene) is dropped together with its subtree.
    /// </summary>
    protected ITocEntries CreateTocFromTreeViewNodes(TreeNodeCollection root)
    {
        TocEntries entries = new TocEntries();
        CreateTocFromTreeViewNodes(entries, root);
        return entries;
    }

    private void CreateTocFromTreeViewNodes(ITocEntries tocRoot, TreeNodeCollection treeRoot)
    {
        foreach (TocTreeNode node in treeRoot)
        {
            ITocEntry entry = CreateTocEntryFromTreeNode(node);
            if (entry != null)
            {
                tocRoot.ForceAdd(entry);
                if (node.Nodes != null)
                {
                    CreateTocFromTreeViewNodes(entry.Entries, node.Nodes);
                }
            }
        }
    }

    /// <summary>
    /// Headers always keep their text as the entry name. A slide or scene gets a null name when its
    /// text equals the DisplayName, so only a custom title is stored. IsExpanded is copied only for
    /// nodes with children, and every entry carries the node's CorrelationGuid.
    /// </summary>
    protected virtual ITocEntry CreateTocEntryFromTreeNode(TocTreeNode node)
    {
        ITocEntry entry = null;

        if (node.IsHeader)
        {
            entry = new TocHeaderEntry(node.NameInPrimaryLanguage, node.LocalizedNameString);
            entry.Name = node.Text;
        }
        else if (node.IsSlide)
        {
            ISlide slide = (ISlide)node.Tag;
            if (slide is IPlayerSlideDraw draw)
            {
                entry = new TocSlideDrawEntry(draw)
                {
                    ShowSlideDrawContent = node.ShowSlideDrawContent
                };
            }
            else
            {
                entry = new TocSlideEntry(slide, node.NameInPrimaryLanguage, node.LocalizedNameString);
            }

            entry.Name = node.Text == slide.DisplayName ? null : node.Text;
        }
        else if (node.IsScene)
        {
            IScene scene = (IScene)node.Tag;
            entry = new TocSceneEntry(scene, node.NameInPrimaryLanguage, node.LocalizedNameString);
            entry.Name = node.Text == scene.DisplayName ? null : node.Text;
        }

        if (entry != null)
        {
            entry.CorrelationGuid = node.CorrelationGuid;

            if (node.HasChildren)
            {
                entry.IsExpanded = node.IsExpanded;
            }
        }

        return entry;
    }

    /// <summary>
    /// Holds only the top-level nodes; BuildToc reaches the deeper levels through each node's
    /// Entries.
    /// </summary>
    public IList<ITocTreeNode> TableOfContents
    {
        get
        {
            List<ITocTreeNode> toc = new List<ITocTreeNode>();
            foreach (TocTreeNode node in TreeView.Nodes)
            {
                toc.Add(node);
            }

            return toc;
        }
    }

    private void buttonNew_Click(object sender, EventArgs e)
    {
        TreeView.InsertHeadingAtSelectedNode();
    }

    private void buttonMoveUp_Click(object sender, EventArgs e)
    {
        TreeView.MoveSelectedNodeUp();
    }

    private void buttonMoveDown_Click(object sender, EventArgs e)
    {
        TreeView.MoveSelectedNodeDown();
    }

    private void buttonPromote_Click(object sender, EventArgs e)
    {
        TreeView.PromoteNode();
    }

    private void buttonDemote_Click(object sender, EventArgs e)
    {
        TreeView.DemoteSelectedNode();
    }

    private void buttonEdit_Click(object sender, EventArgs e)
    {
        TreeView.StartLabelEdit();
    }

    /// <summary>
    /// The preview is refreshed straight after removal, on top of the resync done by the
    /// ItemRemoved handler.
    /// </summary>
    private async void buttonDelete_Click(object sender, EventArgs e)
    {
        OnRemoveSelectedItem();
        await NotifyUpdatePreviewAsync();
    }

    protected virtual void OnRemoveSelectedItem()
    {
        TreeView.RemoveSelectedItem();
    }

    /// <summary>
    /// Any dialog result other than Cancel counts. Nothing happens when no items were selected;
    /// otherwise the items are inserted at the selection, the tree is resynced and the preview is
    /// refreshed.
    /// </summary>
    private async void buttonInsertFromProject_Click(object sender, EventArgs e)
    {
        using InsertFromProjectDialog dialog = new InsertFromProjectDialog();
        dialog.StartPosition = FormStartPosition.CenterParent;
        if (dialog.ShowDialog(FindForm()) != DialogResult.Cancel)
        {
            List<TocTreeNode> items = dialog.GetSelectedItems();
            if (items.Count > 0)
            {
                TreeView.InsertItemsAtSelectedNode(items);
                UpdateItemOrderChangedByUser();
                await NotifyUpdatePreviewAsync();
            }
        }
    }

    /// <summary>
    /// Rebuilds the entries from the whole tree and hands them to the controller, then redraws the
    /// debug list. It runs after every add, remove and reorder.
    /// </summary>
    private void UpdateItemOrderChangedByUser()
    {
        ITocEntries toc = CreateTocFromTreeViewNodes(TreeView.Nodes);
        controller.SetToc(toc);
        UpdateDebugView();
    }

    /// <summary>
    /// MenuFlow is recorded before the dialog so a change can be detected. On OK the menu settings
    /// go to the preview, and the tree is reloaded only when the flow changed.
    /// </summary>
    private async void buttonOptions_Click(object sender, EventArgs e)
    {
        using var dialog = CreateAdditionalOptionsDialogInstance();
        MenuFlow previousFlow = playerData.MenuFlow;
        DialogResult result = dialog.ShowDialog();
        if (result == DialogResult.OK)
        {
            await NotifyUpdateMenuSettingsAsync();
            if (playerData.MenuFlow != previousFlow)
            {
                LoadToc();
            }
        }
    }

    private void buttonReset_Click(object sender, EventArgs e)
    {
        ResetSlides();
    }

    /// <summary>
    /// Only a Yes answer resets. The reset and reload run inside one update scope, and LoadToc
    /// opens a nested one of its own.
    /// </summary>
    protected virtual void ResetSlides()
    {
        DialogResult result = ShowResetSlidesPromptDialog();
        if (result == DialogResult.Yes)
        {
            using (BeginTocUpdate("Reset TOC to Project"))
            {
                controller.ResetToc();
                LoadToc();
                UpdateDebugView();
            }
        }
    }

    protected virtual DialogResult ShowResetSlidesPromptDialog()
    {
        return MessageBoxEx.Show(this.FindForm(), Resources.ResetMenuMessage, Resources.ResetMenu, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
    }

    protected virtual TocAdditionalOptionsDialog CreateAdditionalOptionsDialogInstance()
    {
        return new TocAdditionalOptionsDialog(playerData);
    }

    #region Player...

    /// <summary>
    /// Returns markup shaped like &lt;outline&gt;&lt;links&gt;…&lt;/links&gt;&lt;/outline&gt;.
    /// Because BuildToc also adds items to playerData.Outline, this getter appends to the outline
    /// without clearing it. It also resets usedevicefont first.
    /// </summary>
    public string OutlineString
    {
        get
        {
            TemplateOutLineItem parent = null;
            usedevicefont = false;

            StringBuilder xml = new StringBuilder();
            xml.Append("<outline>");
            xml.Append("<links>");
            BuildToc(xml, TableOfContents, parent);
            xml.Append("</links>");
            xml.Append("</outline>");
            return xml.ToString();
        }
    }

    /// <summary>
    /// Adds the visible nodes to playerData.Outline without producing markup; it does not clear the
    /// outline first.
    /// </summary>
    public void ApplyOutline()
    {
        TemplateOutLineItem parent = null;
        BuildToc(null, TableOfContents, parent);
    }

    /// <summary>
    /// Mirrors the player outline items into the navigation link tree. The slide name is filled
    /// only for ITocSlideEntry items, and the unique key only for ITocEntry items. Sub-items are
    /// added only when the item is a group and AddLink returned a link that can hold children.
    /// </summary>
    private void BuildBwNavOutlineData(IList<IPlayerOutlineItem> playerOutlineItems, Zaldaren.Bridgewater.Frame.IOutlineLink outlineLink)
    {
        foreach (IPlayerOutlineItem item in playerOutlineItems)
        {
            string slideName = item is ITocSlideEntry slideEntry ? slideEntry.Slide.Name : string.Empty;
            bool showSlideDrawContent = item is IPlayerOutlineSlideDrawItem slideDrawItem && slideDrawItem.ShowSlideDrawContent;
            var result = outlineLink.AddLink(item.Id, item.Text, slideName, item.Expand, showSlideDrawContent, item is ITocEntry tocEntry ? CommonUtils.GetUniqueKey(tocEntry.CorrelationGuid) : null);
            if (item.IsGroup && item.SubItems != null)
            {
                if (result is Zaldaren.Bridgewater.Frame.IOutlineLink groupOutlineLink)
                {
                    BuildBwNavOutlineData(item.SubItems.GetItems(), groupOutlineLink);
                }
            }
        }
    }

    /// <summary>
    /// Does nothing without a preview. Otherwise it clears the outline before rebuilding it, so
    /// items are not duplicated, then sends the result on as navigation data.
    /// </summary>
    private async Task NotifyUpdatePreviewAsync()
    {
        if (PreviewTab != null)
        {
            playerData.Outline.Clear();
            BuildToc(null, TableOfContents, null);
            await UpdatePlayerAsync();
        }
    }

    private async Task NotifyUpdateMenuSettingsAsync()
    {
        if (PreviewTab == null)
        {
            return;
        }

        await PreviewTab.UpdateOptionsAsync();
    }

    private string EscapeString(string value)
    {
        return Html.HtmlEncode(value);
    }

    /// <summary>
    /// Serves two purposes: when tocXml is not null it appends markup, and it always adds outline
    /// items, top-level ones to playerData.Outline and nested ones to their parent. A hidden node
    /// is skipped together with all its children.
    /// </summary>
    private void BuildToc(StringBuilder tocXml, IList<ITocTreeNode> entries, TemplateOutLineItem parentitem)
    {
        foreach (ITocTreeNode node in entries)
        {
            if (node.IsHidden)
            {
                continue;
            }

            // The item text is HTML-encoded here, and that encoded text is what the embedded-font
            // check below tests.
            TemplateOutLineItem item = new TemplateOutLineItem(node.PublishId, node.IsExpanded, EscapeString(node.PublishName), node.Entries.Count > 0);

            if (tocXml != null)
            {
                // A leaf closes itself, for example <slidelink slideid="s1" displaytext="Intro"
                // expand="false"/>. A node with children stays open and wraps them in <links>,
                // with both tags closed after the recursion.
                tocXml.Append($"<slidelink slideid=\"{EscapeString(node.PublishId)}\" displaytext=\"{EscapeString(node.PublishName)}\" expand=\"{(node.IsExpanded ? "true" : "false")}\"{(node.Entries.Count == 0 ? "/" : "")}>");
            }

            if (node.Entries.Count > 0 && tocXml != null)
            {
                tocXml.Append("<links>");
            }

            if (parentitem == null)
            {
                // Top-level text is checked against the bold font and nested text against the
                // regular one. Once a character is missing, the flag stays set.
                if (PreviewTab != null && !usedevicefont && !playerData.AllCharsEmbedded(item.Text, FontStyle.Bold))
                {
                    usedevicefont = true;
                }

                playerData.Outline.AddItem(item);
            }
            else
            {
                if (PreviewTab != null && !usedevicefont && !playerData.AllCharsEmbedded(item.Text, FontStyle.Regular))
                {
                    usedevicefont = true;
                }

                parentitem.AddSubItem(item);
            }

            // Setup sub-entries recursively...
            var entitries = node.Entries;
            if (entitries != null && entitries.Count > 0)
            {
                BuildToc(tocXml, entitries, item);
            }

            if (node.Entries.Count > 0 && tocXml != null)
            {
                tocXml.Append("</links>");
                tocXml.Append("</slidelink>");
            }
        }
    }

    #endregion Player...

    public PlayerTemplatePreview PreviewTab { get; set; }

    #region IBasePlayerPropertiesTab
    UserControl IBasePlayerPropertiesTab.UserControl => this;

    void IBasePlayerPropertiesTab.SaveData()
    {
        SaveData();
    }

    void IBasePlayerPropertiesTab.LoadData()
    {
        LoadToc();
    }

    void IBasePlayerPropertiesTab.Disconnect()
    {
        // Do nothing because no data was connected
    }

    /// <summary>
    /// Returns the fixed string "outline" as this tab's ActiveTabString value.
    /// </summary>
    string IBasePlayerPropertiesTab.ActiveTabString => "outline";

    /// <summary>
    /// Both name-editing events have empty accessors, so subscriptions are discarded and never
    /// raised.
    /// </summary>
    event EventHandler IBasePlayerPropertiesTab.StartEditingName
    {
        add {}
        remove {}
    }

    event EventHandler IBasePlayerPropertiesTab.EndEditingName
    {
        add {}
        remove {}
    }
    #endregion IBasePlayerPropertiesTab

    /// <summary>
    /// Restores the entries backed up by the playerData constructor.
    /// </summary>
    public void RevertChanges()
    {
        controller.RestoreEntries();
    }

    /// <summary>
    /// Returns early once disposal has started. Otherwise it converts playerData.Outline into
    /// navigation data and sends it to PreviewTab, which is used without a null check.
    /// </summary>
    internal async Task UpdatePlayerAsync()
    {
        if (Disposing)
        {
            return;
        }

        var navData = new Zaldaren.Bridgewater.Frame.bwNavData
        {
            OutlineData = new Zaldaren.Bridgewater.Frame.bwNavOutlineData()
        };
        BuildBwNavOutlineData(playerData.Outline.GetItems(), navData.OutlineData);
        await PreviewTab.UpdateNavDataAsync(navData);
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }

        base.Dispose(disposing);
    }

    /// <summary>
    /// Creates the controls, adds them to panelContent, applies layout from resources and wires
    /// each button's Click. Layout is suspended throughout and resumed at the end.
    /// </summary>
    private void InitializeComponent()
    {
        ComponentResourceManager resources = new ComponentResourceManager(typeof(TocView));
        panelContent = new Panel();
        buttonInsertFromProject = new MetroToolButton();
        listBoxDeleted = new MetroListBox();
        buttonOptions = new MetroToolButton();
        buttonReset = new MetroToolButton();
        buttonDelete = new MetroToolButton();
        labelMenuHeader = new MetroLabel();
        buttonPromote = new MetroToolButton();
        buttonDemote = new MetroToolButton();
        buttonNew = new MetroToolButton();
        buttonMoveUp = new MetroToolButton();
        buttonMoveDown = new MetroToolButton();
        panelTocTreeView = new TocTreeViewPanel();
        panelContent.SuspendLayout();
        SuspendLayout();

        panelContent.Controls.Add(buttonInsertFromProject);
        panelContent.Controls.Add(listBoxDeleted);
        panelContent.Controls.Add(buttonOptions);
        panelContent.Controls.Add(buttonReset);
        panelContent.Controls.Add(buttonDelete);
        panelContent.Controls.Add(labelMenuHeader);
        panelContent.Controls.Add(panelTocTreeView);
        panelContent.Controls.Add(buttonPromote);
        panelContent.Controls.Add(buttonDemote);
        panelContent.Controls.Add(buttonNew);
        panelContent.Controls.Add(buttonMoveUp);
        panelContent.Controls.Add(buttonMoveDown);
        resources.ApplyResources(panelContent, "panelContent");
        panelContent.Name = "panelContent";

        resources.ApplyResources(buttonInsertFromProject, "buttonInsertFromProject");
        buttonInsertFromProject.Name = "buttonInsertFromProject";
        buttonInsertFromProject.Click += buttonInsertFromProject_Click;

        resources.ApplyResources(listBoxDeleted, "listBoxDeleted");
        listBoxDeleted.FormattingEnabled = true;
        listBoxDeleted.Name = "listBoxDeleted";

        resources.ApplyResources(buttonOptions, "buttonOptions");
        buttonOptions.Name = "buttonOptions";
        buttonOptions.Click += buttonOptions_Click;

        resources.ApplyResources(buttonReset, "buttonReset");
        buttonReset.Name = "buttonReset";
        buttonReset.Click += buttonReset_Click;

        resources.ApplyResources(buttonDelete, "buttonDelete");
        buttonDelete.Name = "buttonDelete";
        buttonDelete.Click += buttonDelete_Click;

        resources.ApplyResources(labelMenuHeader, "labelMenuHeader");
        labelMenuHeader.LabelType = MetroLabelType.Header;
        labelMenuHeader.Name = "labelMenuHeader";

        resources.ApplyResources(buttonPromote, "buttonPromote");
        buttonPromote.Name = "buttonPromote";
        buttonPromote.Click += buttonPromote_Click;

        resources.ApplyResources(buttonDemote, "buttonDemote");
        buttonDemote.Name = "buttonDemote";
        buttonDemote.Click += buttonDemote_Click;

        resources.ApplyResources(buttonNew, "buttonNew");
        buttonNew.Name = "buttonNew";
        buttonNew.Click += buttonNew_Click;

        resources.ApplyResources(buttonMoveUp, "buttonMoveUp");
        buttonMoveUp.Name = "buttonMoveUp";
        buttonMoveUp.Click += buttonMoveUp_Click;

        resources.ApplyResources(buttonMoveDown, "buttonMoveDown");
        buttonMoveDown.Name = "buttonMoveDown";
        buttonMoveDown.Click += buttonMoveDown_Click;

        resources.ApplyResources(panelTocTreeView, "panelTocTreeView");
        panelTocTreeView.BackColor = Color.Gray;
        panelTocTreeView.Name = "panelTocTreeView";

        AutoScaleMode = AutoScaleMode.Inherit;
        BackColor = Color.Transparent;
        Controls.Add(panelContent);
        Name = "TocView";
        resources.ApplyResources(this, "$this");
        panelContent.ResumeLayout(false);
        panelContent.PerformLayout();
        ResumeLayout(false);
    }
}
