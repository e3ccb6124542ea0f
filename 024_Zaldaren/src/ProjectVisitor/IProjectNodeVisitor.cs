namespace Zaldaren.ProjectVisitor;

/// <summary>
/// Visits each node context in an project source
/// </summary>
/// <typeparam name="T"></typeparam>
public interface IProjectNodeVisitor<in T> where T : IProjectNode
{
    /// <summary>
    /// Called once before any Visit, so state from an earlier traversal can be reset.
    /// </summary>
    void OnTraversalStart();
    void Visit(T node);
}
