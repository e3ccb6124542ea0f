/*
 * Exposes a view's table of contents as a list of top-level tree nodes.
 */
using System.Collections.Generic;

namespace Zaldaren.Design.Publish.Player.Toc.View
{
    public interface ITocView
    {
        IList<ITocTreeNode> TableOfContents { get; }
    }
}
