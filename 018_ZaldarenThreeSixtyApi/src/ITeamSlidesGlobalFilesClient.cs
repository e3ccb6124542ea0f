/*
 * Lists team slides global files, and downloads one file by id into a caller-owned stream with
 * progress reporting and cancellation.
 */
using Zaldaren.ThreeSixty.Model;
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace Zaldaren.ThreeSixty.Api
{
    public interface ITeamSlidesGlobalFilesClient
    {
        Task<GlobalFilesResponse> GetGlobalFilesAsync (CancellationToken cancellationToken = default);

        Task DownloadAsync (string fileId, Stream destinationStream, IProgress<IDownloadProgress> progress, CancellationToken cancellationToken);
    }
}
