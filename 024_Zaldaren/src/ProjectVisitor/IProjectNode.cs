using System.Collections.Generic;

namespace Zaldaren.ProjectVisitor;

/// <summary>
/// Will be the root 'project' or 'root return' of all chunked zaldaren nodes
///
/// Could be 'zaldaren node'
/// </summary>
public interface IProjectNode
{
    /// <summary>
    /// Item nodes are typically parts
    /// </summary>
    /// <returns></returns>
    IEnumerable<IProjectNode> GetNodes();
}
