/*
 * Event arguments that carry the affected TreeNode, set once when the args are created.
 */
using System;
using System.Windows.Forms;

namespace Zaldaren.Design.Publish.Player.Toc.View
{
    public sealed class TreeNodeEventArgs : EventArgs
    {
        public TreeNode TreeNode { get; }

        public TreeNodeEventArgs(TreeNode node)
        {
            TreeNode = node;
        }
    }
}
