/*
 * Fetches team users using a dictionary of string parameters and returns the result as a string.
 */
using System.Collections.Generic;

namespace Zaldaren.ThreeSixty.Remoting.Model
{
    public interface ITeam
    {
        void GetUsersAsync(
            IDictionary<string, string> parameters,
            MarshalableCompletionSource<string> marshalableCompletionSource);
    }
}
