/*
 * Lets a command hand over nodes to be gathered into a definitions section.
 */
using System.Collections.Generic;

namespace Zaldaren.Bridgewater.Serialization.Json
{
    internal interface IJsonDefinitionProvider
    {
        IEnumerable<IJsonCommand> GetDefinitions();
    }
}
