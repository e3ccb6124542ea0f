using System;
using System.Linq;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.Api.Internal.Clients
{
    /// <summary>
    /// Reads a server value back into the enum member whose API string it is.
    /// </summary>
    internal static class ApiStringValues
    {
        public static bool TryParse<T>(string value, out T result) where T : struct, Enum
        {
            foreach (T member in Enum.GetValues(typeof(T)).Cast<T>())
            {
                if (string.Equals(member.GetApiString(), value, StringComparison.OrdinalIgnoreCase))
                {
                    result = member;
                    return true;
                }
            }

            result = default;
            return false;
        }
    }
}
