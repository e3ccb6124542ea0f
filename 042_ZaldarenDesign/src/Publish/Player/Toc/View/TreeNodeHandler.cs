/*
 * Delegate signature for tree-node events that carry TreeNodeEventArgs.
 */
namespace Zaldaren.Design.Publish.Player.Toc.View
{
    public delegate void TreeNodeHandler(object sender, TreeNodeEventArgs args);
}
