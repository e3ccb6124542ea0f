/*
 * Visitor that counts every visited node. OnTraversalStart does not reset Count, so reusing an
 * instance keeps adding to it.
 */
using Zaldaren.ProjectVisitor;

namespace Zaldaren.Globalization.Internal.Word;

internal sealed class NodeCounter : IProjectNodeVisitor<ITranslationNode>
{
    public int Count { get; set; }

    public void OnTraversalStart()
    {
    }

    public void Visit(ITranslationNode node)
    {
        this.Count++;
    }
}
