/*
 * A language identified by a code and a description, extending IXElementCreator.
 */
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Capture.Recording;

public interface ILanguage : IXElementCreator
{
    string Code { get; }
    string Description { get; }
}
