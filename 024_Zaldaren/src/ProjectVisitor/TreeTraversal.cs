using System.Collections.Generic;
using System.Threading;

namespace Zaldaren.ProjectVisitor;

/// <summary>
/// Walks a project node tree depth first, the parent before its children in GetNodes order, and
/// hands each node of the visitor's type to it after one OnTraversalStart; a cancelled token stops the
/// walk before the next node.
/// </summary>
public static class TreeTraversal
{
    public static void Traverse<T>(IProjectNodeVisitor<T> visitor, IProjectNode rootNode, CancellationToken cancellationToken = default)
        where T : IProjectNode
    {
        visitor.OnTraversalStart();

        var pending = new Stack<IProjectNode>();
        if (rootNode != null)
        {
            pending.Push(rootNode);
        }

        while (pending.Count > 0)
        {
            cancellationToken.ThrowIfCancellationRequested();
            var node = pending.Pop();
            if (node is T visited)
            {
                visitor.Visit(visited);
            }

            var children = new List<IProjectNode>();
            foreach (var child in node.GetNodes() ?? new IProjectNode[0])
            {
                if (child != null)
                {
                    children.Add(child);
                }
            }

            for (int i = children.Count - 1; i >= 0; i--)
            {
                pending.Push(children[i]);
            }
        }
    }
}
