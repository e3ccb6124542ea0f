/*
 * Uploads a named stream using a JWT. It reports progress as a pair of longs, honors cancellation,
 * and returns an IYurlResult.
 */
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using YurlDotNet;

namespace Zaldaren.ThreeSixty.Api.Internal
{
    internal interface IYurlUploader
    {
        Task<IYurlResult> UploadAsync(string jwt, string fileName, Stream stream, IProgress<Tuple<long, long>> progress,
            CancellationToken cancellationToken);
    }
}
