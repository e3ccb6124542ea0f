using Zaldaren.Model;

namespace Zaldaren.History;

/// <summary>
/// Copies between objects that take each other's data through their history states.
/// </summary>
public static class History
{
    /// <summary>
    /// Gives <paramref name="target"/> the data of <paramref name="source"/>.
    /// </summary>
    public static void Assign(IAssignData source, IAssignData target)
    {
        target.AssignData(source.CopyData());
    }
}
