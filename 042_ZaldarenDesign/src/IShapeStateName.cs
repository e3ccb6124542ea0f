using Zaldaren.ProjectVisitor;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design;

/// <summary>
/// Pairs a state's Name with a separate LocalName string.
/// </summary>
public interface IShapeStateName
{
    string Name { get; }

    string LocalName { get; }
}
