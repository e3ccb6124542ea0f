/*
 * Downloads a user's avatar into a caller-supplied stream and returns the HTTP response.
 */
using Zaldaren.Doubles.Net.Http;
using System.IO;
using System.Threading.Tasks;

namespace Zaldaren.ThreeSixty.Api
{
    public interface IAvatarClient
    {
        Task<IHttpResponseMessage> DownloadAsync (string userId, Stream stream);
    }
}
