/*
 * An IXElementCreator that also reports validity, optionally against a given project.
 */
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design.Ai;

public interface IAiReference : IXElementCreator
{
    bool IsValid(IProject project = null);
}
