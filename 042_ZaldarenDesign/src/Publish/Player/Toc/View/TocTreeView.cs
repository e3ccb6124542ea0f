using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Zaldaren.Design.UI.PlayerProperties;

namespace Zaldaren.Design.Publish.Player.Toc.View;

using Resources = Zaldaren.Design.Properties.Resources;

/// <summary>
/// The tree of the table of contents that the player properties' menu tab edits: headings, scenes
/// and slides. A checked node is a visible entry; unchecking a node hides its subtree. The buttons
/// of TocView move, indent (promote under the node above), outdent (demote to the parent's level),
/// insert, rename and remove the selected node; nodes may also be dragged.
/// </summary>
public class TocTreeView : TreeView
{
    private bool updatingChecks;
    private readonly HashSet<string> changes = new HashSet<string>(StringComparer.Ordinal);

    public TocTreeView()
    {
        CheckBoxes = true;
        LabelEdit = true;
    }

    public event EventHandler TocUpdated;

    public event SelectionChangedEventHandler SelectionChanged;

    public event EventHandler ItemOrderChanged;

    public event TreeNodeHandler ItemAdded;

    public event TreeNodeHandler ItemRemoved;

    /// <summary>The node a context menu was opened on.</summary>
    public TreeNode ContextNode { get; set; }

    /// <summary>The node under the cursor while dragging.</summary>
    public TreeNode DropTarget { get; set; }

    public TreeNode HoveredPlusMinus { get; set; }

    public TreeNode NodeToCut { get; set; }

    /// <summary>When set, a dragged heading or scene is not dropped into another one.</summary>
    public bool RestrictFolderInFolderDuringDrag { get; set; }

    private TocTreeNode SelectedTocNode => SelectedNode as TocTreeNode;

    /// <summary>Sets the checked state of the nodes and of all their descendants.</summary>
    public static void UpdateChecked(bool isChecked, TreeNodeCollection nodes)
    {
        foreach (TreeNode node in nodes)
        {
            node.Checked = isChecked;
            if (node.Nodes.Count > 0)
            {
                UpdateChecked(isChecked, node.Nodes);
            }
        }
    }

    public void InvalidateNode(TreeNode node)
    {
        if (node?.TreeView == this && IsHandleCreated)
        {
            Invalidate(node.Bounds);
        }
    }

    internal void AddChangedAnalytics(PlayerPropertiesDialogChangedAnalytics changedAnalytics)
    {
        foreach (var change in changes)
        {
            changedAnalytics.Add(change);
        }
    }

    public void InsertHeadingAtSelectedNode()
    {
        var heading = new TocTreeNode(Resources.Heading) { Checked = true };
        heading.Name = heading.Text;
        heading.NameInPrimaryLanguage = heading.Text;
        InsertAtSelectedNode(heading);
        changes.Add("toc-heading-added");
        OnItemOrderChanged();
        SelectedNode = heading;
        heading.BeginEdit();
    }

    public void InsertItemsAtSelectedNode(List<TocTreeNode> items)
    {
        TreeNode anchor = SelectedNode;
        foreach (var item in items)
        {
            InsertAfter(anchor, item);
            anchor = item;
            ItemAdded?.Invoke(this, new TreeNodeEventArgs(item));
        }

        changes.Add("toc-items-inserted");
        SelectedNode = anchor;
        OnTocUpdated();
    }

    /// <summary>
    /// Moves the node above its previous sibling; a first child moves out, before its parent.
    /// </summary>
    public void MoveSelectedNodeUp()
    {
        var node = SelectedTocNode;
        if (node == null)
            return;

        TreeNode previous = node.PrevNode;
        TreeNode parent = node.Parent;
        if (previous != null)
        {
            var siblings = Siblings(node);
            int index = previous.Index;
            node.Remove();
            siblings.Insert(index, node);
        }
        else if (parent != null)
        {
            var siblings = Siblings(parent);
            int index = parent.Index;
            node.Remove();
            siblings.Insert(index, node);
        }
        else
        {
            return;
        }

        AfterMove(node, "toc-item-moved");
    }

    /// <summary>
    /// Moves the node below its next sibling; a last child moves out, after its parent.
    /// </summary>
    public void MoveSelectedNodeDown()
    {
        var node = SelectedTocNode;
        if (node == null)
            return;

        TreeNode next = node.NextNode;
        TreeNode parent = node.Parent;
        if (next != null)
        {
            var siblings = Siblings(node);
            int index = next.Index;
            node.Remove();
            siblings.Insert(index + 1, node);
        }
        else if (parent != null)
        {
            var siblings = Siblings(parent);
            int index = parent.Index;
            node.Remove();
            siblings.Insert(index + 1, node);
        }
        else
        {
            return;
        }

        AfterMove(node, "toc-item-moved");
    }

    /// <summary>
    /// Nests the node as the last child of the visible node above it (when that is not its parent).
    /// </summary>
    public void PromoteNode()
    {
        var node = SelectedTocNode;
        TreeNode above = node?.PrevVisibleNode;
        if (node == null || above == null || above == node.Parent)
            return;

        // The node above may be a descendant of the previous sibling: the node goes under the
        // sibling's level nearest to it, i.e. the node above itself.
        node.Remove();
        above.Nodes.Add(node);
        above.Expand();
        AfterMove(node, "toc-item-promoted");
    }

    /// <summary>
    /// Moves the node out of its parent, right after it.
    /// </summary>
    public void DemoteSelectedNode()
    {
        var node = SelectedTocNode;
        TreeNode parent = node?.Parent;
        if (parent == null)
            return;

        var siblings = Siblings(parent);
        int index = parent.Index;
        node.Remove();
        siblings.Insert(index + 1, node);
        AfterMove(node, "toc-item-demoted");
    }

    public void StartLabelEdit()
    {
        SelectedNode?.BeginEdit();
    }

    /// <summary>
    /// Removes the selected node. A heading with children asks whether its children stay (moved to
    /// the heading's place) or go with it.
    /// </summary>
    public void RemoveSelectedItem()
    {
        var node = SelectedTocNode;
        if (node == null)
            return;

        var siblings = Siblings(node);
        int index = node.Index;
        if (node.IsHeader && node.HasChildren)
        {
            DeleteHeaderPromptResult result;
            using (var prompt = new DeleteHeaderPrompt())
            {
                prompt.ShowDialog(FindForm());
                result = prompt.HeaderPromptResult;
            }

            if (result == DeleteHeaderPromptResult.None)
                return;

            if (result == DeleteHeaderPromptResult.KeepChildren)
            {
                var children = new List<TreeNode>();
                foreach (TreeNode child in node.Nodes)
                    children.Add(child);
                node.Remove();
                foreach (var child in children)
                {
                    child.Remove();
                    siblings.Insert(index++, child);
                }

                changes.Add("toc-item-removed");
                ItemRemoved?.Invoke(this, new TreeNodeEventArgs(node));
                OnTocUpdated();
                return;
            }
        }

        node.Remove();
        changes.Add("toc-item-removed");
        RemoveWithDescendants(node);
        SelectedNode = siblings.Count == 0 ? null : siblings[Math.Min(index, siblings.Count - 1)];
        OnTocUpdated();
    }

    private void RemoveWithDescendants(TreeNode node)
    {
        ItemRemoved?.Invoke(this, new TreeNodeEventArgs(node));
        foreach (TreeNode child in node.Nodes)
        {
            RemoveWithDescendants(child);
        }
    }

    private void InsertAtSelectedNode(TreeNode node)
    {
        InsertAfter(SelectedNode, node);
    }

    /// <summary>
    /// Inserts after the anchor among its siblings; with no anchor, at the end of the roots.
    /// </summary>
    private void InsertAfter(TreeNode anchor, TreeNode node)
    {
        if (anchor == null)
        {
            Nodes.Add(node);
        }
        else
        {
            Siblings(anchor).Insert(anchor.Index + 1, node);
        }
    }

    private TreeNodeCollection Siblings(TreeNode node)
    {
        return node.Parent?.Nodes ?? Nodes;
    }

    private void AfterMove(TreeNode node, string change)
    {
        changes.Add(change);
        SelectedNode = node;
        OnItemOrderChanged();
        OnSelectionChanged();
    }

    protected virtual void OnItemOrderChanged()
    {
        ItemOrderChanged?.Invoke(this, EventArgs.Empty);
        OnTocUpdated();
    }

    protected virtual void OnTocUpdated()
    {
        TocUpdated?.Invoke(this, EventArgs.Empty);
    }

    protected virtual void OnSelectionChanged()
    {
        SelectionChanged?.Invoke(this, new SelectionChangedEventArgs(SelectedTocNode));
    }

    protected override void OnAfterSelect(TreeViewEventArgs e)
    {
        base.OnAfterSelect(e);
        OnSelectionChanged();
    }

    /// <summary>
    /// Hiding or showing a node does the same to its subtree.
    /// </summary>
    protected override void OnAfterCheck(TreeViewEventArgs e)
    {
        base.OnAfterCheck(e);
        if (updatingChecks)
            return;

        updatingChecks = true;
        try
        {
            UpdateChecked(e.Node.Checked, e.Node.Nodes);
        }
        finally
        {
            updatingChecks = false;
        }

        changes.Add("toc-visibility-changed");
        OnTocUpdated();
    }

    protected override void OnAfterLabelEdit(NodeLabelEditEventArgs e)
    {
        base.OnAfterLabelEdit(e);
        if (!e.CancelEdit)
        {
            changes.Add("toc-item-renamed");
            OnTocUpdated();
        }
    }

    /// <summary>
    /// Hidden (unchecked) nodes are drawn in the grey of disabled text.
    /// </summary>
    protected override void OnDrawNode(DrawTreeNodeEventArgs e)
    {
        if (e.Node.Checked || (e.State & TreeNodeStates.Selected) != 0)
        {
            e.DrawDefault = true;
            base.OnDrawNode(e);
            return;
        }

        TextRenderer.DrawText(e.Graphics, e.Node.Text, e.Node.NodeFont ?? Font, e.Bounds, ColorTable.TreeNodeHiddenForecolor,
            TextFormatFlags.VerticalCenter | TextFormatFlags.NoPrefix);
        base.OnDrawNode(e);
    }

    protected override void OnItemDrag(ItemDragEventArgs e)
    {
        base.OnItemDrag(e);
        if (e.Item is TocTreeNode)
        {
            DoDragDrop(e.Item, DragDropEffects.Move);
        }
    }

    protected override void OnDragOver(DragEventArgs e)
    {
        base.OnDragOver(e);
        var dragged = e.Data.GetData(typeof(TocTreeNode)) as TocTreeNode;
        DropTarget = GetNodeAt(PointToClient(new Point(e.X, e.Y)));
        e.Effect = CanDrop(dragged, DropTarget) ? DragDropEffects.Move : DragDropEffects.None;
    }

    protected override void OnDragLeave(EventArgs e)
    {
        base.OnDragLeave(e);
        DropTarget = null;
    }

    /// <summary>
    /// A node dropped on a heading or scene becomes its last child; dropped on a slide, it goes
    /// right after the slide.
    /// </summary>
    protected override void OnDragDrop(DragEventArgs e)
    {
        base.OnDragDrop(e);
        var dragged = e.Data.GetData(typeof(TocTreeNode)) as TocTreeNode;
        var target = GetNodeAt(PointToClient(new Point(e.X, e.Y))) as TocTreeNode;
        DropTarget = null;
        if (!CanDrop(dragged, target))
            return;

        dragged.Remove();
        if (target == null)
        {
            Nodes.Add(dragged);
        }
        else if (target.IsContainer && !(RestrictFolderInFolderDuringDrag && dragged.IsContainer))
        {
            target.Nodes.Add(dragged);
            target.Expand();
        }
        else
        {
            Siblings(target).Insert(target.Index + 1, dragged);
        }

        AfterMove(dragged, "toc-item-dragged");
    }

    private static bool CanDrop(TreeNode dragged, TreeNode target)
    {
        if (dragged == null)
            return false;

        // A node is not dropped onto itself or into its own subtree.
        for (var node = target; node != null; node = node.Parent)
        {
            if (node == dragged)
                return false;
        }

        return true;
    }
}
