/*
 * A JSON command that can enumerate further IJsonCommand definitions.
 */
using System.Collections.Generic;

namespace Zaldaren.Bridgewater.Serialization.Json
{
    interface IJsonDefinitionProvider : IJsonCommand
    {
        IEnumerable<IJsonCommand> GetDefinitions();
    }
}
