/*
 * A JSON command that can produce another IJsonCommand from a type-keyed lookup.
 */
using System;

namespace Zaldaren.Bridgewater.Serialization.Json
{
    interface IConvertibleToJsonCommand : IJsonCommand
    {
        IJsonCommand ConvertToJsonCommand(Func<Type, object> additionalPropRetrievalFunc);
    }
}
