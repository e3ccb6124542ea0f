/*
 * Uploads a file by path asynchronously, reporting integer progress, honoring cancellation and
 * yielding a string.
 */
using System.Threading;
using System.Threading.Tasks;

namespace Zaldaren
{
    public interface IUploadClient
    {
        Task<string> UploadFileAsync(string filePath, System.IProgress<int> progress, CancellationToken cancellationToken);
    }
}
