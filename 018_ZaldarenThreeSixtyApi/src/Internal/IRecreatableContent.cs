/*
 * Gives a way to rebuild content as HttpContent for requests that need their body again.
 */
using System.Net.Http;

namespace Zaldaren.ThreeSixty.Api.Internal
{
    internal interface IRecreatableContent
    {
        HttpContent Recreate();
    }
}
