// Part of the 360 cloud stand-in (see ThreeSixtyStandIn.cs): JSON in and out of its routes.
using System.Collections.Generic;
using System.Web.Script.Serialization;

namespace Zaldaren.Stubs.ThreeSixty
{
    /// <summary>Reads and writes JSON as dictionaries, lists and plain values.</summary>
    internal static class Json
    {
        private static readonly JavaScriptSerializer Serializer = new JavaScriptSerializer();

        public static string Write(object value) => Serializer.Serialize(value);

        public static Dictionary<string, object> ReadObject(string json) => Serializer.Deserialize<Dictionary<string, object>>(json);
    }
}
