/*
 * Carries the selected TocTreeNode and flags for which move, promote, demote, edit and insert
 * actions apply to it. The flags are computed once, from the node's position in the tree, when the
 * arguments are constructed.
 */
using System;

namespace Zaldaren.Design.Publish.Player.Toc.View
{
    /// <summary>
    /// Determines whether an item can or cannot be moved, promoted, demoted etc...
    /// </summary>
    public sealed class SelectionChangedEventArgs : EventArgs
    {
        #region Properties

        public TocTreeNode Node { get; }

        public bool CanMoveUp { get; private set; }

        public bool CanMoveDown { get; private set; }

        public bool CanPromote { get; private set; }

        public bool CanDemote { get; private set; }

        public bool HasChildren { get; private set; }

        public bool CanEdit { get; private set; }

        public bool CanInsert { get; private set; }

        #endregion

        #region Constructor

        public SelectionChangedEventArgs(TocTreeNode selected)
        {
            this.Node = selected;
            this.SetProperties();
        }

        #endregion

        #region Methods

        private void SetProperties()
        {
            // With a null selection every flag keeps its default of false.
            if (null == Node)
                return;

            // Any node that has a parent counts as movable in both directions. A top-level node
            // counts as movable only when it has a sibling on that side.
            this.CanMoveUp = null != Node.Parent || null != Node.PrevNode;
            this.CanMoveDown = null != Node.Parent || null != Node.NextNode;
            // Needs a visible node above that is not the parent. For a first child,
            // PrevVisibleNode is its parent, so CanPromote is false.
            this.CanPromote = null != Node.PrevVisibleNode && (Node.PrevVisibleNode != Node.Parent);
            this.CanDemote = null != Node.Parent;
            this.HasChildren = Node.HasChildren;

            // Edit and insert are enabled for any non-null selection.
            this.CanEdit = true;
            this.CanInsert = true;

        }
        #endregion
    }
}
