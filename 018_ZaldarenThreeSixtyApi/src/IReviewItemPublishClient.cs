/*
 * Publishes review items in two styles. JSON-content calls create or update an item or a single
 * package and return a string. File-based calls upload a package and a thumbnail, each with its
 * own progress reporter. CreatePackageAsync uploads a package file alone with progress. The
 * file-based create returns an IReviewItemCreateResponse, and the file-based update returns
 * nothing.
 */
using Zaldaren.Model;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Zaldaren.ThreeSixty.Api
{
    public interface IReviewItemPublishClient
    {
        Task<string> CreatePackageAsync (string packagePath, IProgress<int> progress, CancellationToken cancellationToken);

        Task<string> CreateAsync (ObjectContentJson contentJson);

        Task<string> UpdateAsync (ObjectId itemId, ObjectContentJson contentJson);

        Task<string> CreateSinglePackageAsync (ObjectContentJson contentJson, CancellationToken cancellationToken);

        Task<string> UpdateSinglePackageAsync (ObjectId itemId, ObjectContentJson contentJson, CancellationToken cancellationToken);

        Task<IReviewItemCreateResponse> CreateAsync (string title, Product product, string projectId, string packageFilePath, string thumbnailFilePath, IProgress<int> packageProgress, IProgress<int> thumbnailProgress, CancellationToken cancellationToken);

        Task UpdateAsync (string title, string itemId, string packageFilePath, string thumbnailFilePath, IProgress<int> packageProgress, IProgress<int> thumbnailProgress, CancellationToken cancellationToken);
    }
}
