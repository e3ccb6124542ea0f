using System;
using System.Threading;
using System.Threading.Tasks;
using Zaldaren.IO;
using Zaldaren.ThreeSixty.Api;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.Core.Internal
{
    /// <summary>
    /// Team backups: the package goes up through the upload client (its key comes back), then
    /// the backup's metadata is posted to the backups endpoint.
    /// </summary>
    internal sealed class Backups : IBackups
    {
        private readonly Zaldaren.ThreeSixty.Api.IUploadClient uploadClient;
        private readonly IVersionedApiEndpoint backupsEndpoint;
        private readonly ISerializer serializer = new RubyCaseJsonConvertSerializer();

        public Backups(Zaldaren.ThreeSixty.Api.IUploadClient uploadClient, IApiUris apiUris, Func<VersionedUri, IVersionedApiEndpoint> versionedEndpointFactory)
        {
            this.uploadClient = uploadClient;
            backupsEndpoint = versionedEndpointFactory(apiUris.Backups);
        }

        public Task<string> UploadPackageAsync(string filePath, IProgress<int> progress, CancellationToken cancellationToken)
        {
            return uploadClient.UploadFileAsync(filePath, progress, cancellationToken);
        }

        public Task<string> CreateBackupAsync(BackupMetadata metadata)
        {
            return backupsEndpoint.PostAsync(new ObjectContentJson(serializer.Serialize(metadata)));
        }
    }
}
