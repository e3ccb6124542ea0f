/*
 * Uploads a file by path with int progress and cancellation, and yields a string.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Zaldaren.ThreeSixty.Model
{
    public interface ILiftFileUploader
    {
        Task<string> UploadFileAsync(string filePath, IProgress<int> progress, CancellationToken cancellationToken);
    }
}
