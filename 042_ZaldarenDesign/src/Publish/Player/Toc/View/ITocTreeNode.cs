/*
 * Table-of-contents node whose Entries hold further nodes of the same type, so nodes nest into a
 * tree.
 */
using System;
using System.Collections.Generic;

namespace Zaldaren.Design.Publish.Player.Toc.View
{
    public interface ITocTreeNode
    {
        Guid CorrelationGuid { get; set; }
        string Name { get; set; }
        string PublishName { get; }
        string PublishId { get; }
        bool IsExpanded { get; }
        bool IsHidden { get; }
        IList<ITocTreeNode> Entries { get; }
    }
}
