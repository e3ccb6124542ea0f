/*
 * Declares CreateObject, which turns any object into a Newtonsoft JToken, given the active
 * JsonSerializer.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;

namespace Zaldaren.Bridgewater.Serialization.Json.Converters
{
    public interface IJsonObjectConverter
    {
        JToken CreateObject(Object obj, JsonSerializer serializer);
    }
}
