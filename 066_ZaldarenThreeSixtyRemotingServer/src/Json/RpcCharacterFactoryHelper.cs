/*
 * Exposes a character factory, and the library, renderers and sub-factories it supplies, as
 * task-returning methods for a remote caller. Each method calls the matching synchronous member
 * and wraps its result with Task.FromResult, or returns Task.CompletedTask. The constructor builds
 * the factory from the client's culture and a manifest provider. It also re-raises the library's
 * download, removal and unpublish events from this object and caches the renderer and sub-factory
 * references that later calls use. Model objects become Rpc types or lists, and rendered streams
 * become byte arrays, before they are returned. No method awaits anything, so all work and any
 * exception happen during the call itself.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Zaldaren.IO;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.ThreeSixty.Remoting.Model.Json;

namespace Zaldaren.ThreeSixty.Remoting.Server.Json
{
    // provides methods to invoke the ICharacterFactory and related services from the remote add-in
    public sealed class RpcCharacterFactoryHelper : IRpcCharacterFactoryHelper, IRpcRendererHelper, IRpcPhotographicCharacterFactoryHelper, IRpcIllustratedCharacterFactoryHelper
    {
        /// <summary>
        /// Root factory. Every other field is read from it once in the constructor, and library,
        /// localizer and map calls go through it on each request.
        /// </summary>
        private readonly ICharacterFactory characterFactory;
        /// <summary>
        /// These renderers and sub-factories are captured at construction. If the factory later
        /// exposes different instances, this helper keeps using the ones read here.
        /// </summary>
        private readonly ICharacterMetaRenderer meta;
        private readonly IPhotographicCharacterRenderer photographic;
        private readonly IIllustratedCharacterRenderer illustrated;
        private readonly IPhotographicCharacterFactory photoFactory;
        private readonly IIllustratedCharacterFactory illustratedFactory;

        public RpcCharacterFactoryHelper(IClientInfo clientInfo,
            Func<CultureInfo, IPackageManifestDataProvider, ILocalizer> consolidatedLocalizerFactory,
            ICharacterManifestDataProvider characterManifestDataProvider,
            Func<ILocalizer, ICharacterFactory> characterFactoryFactory
        )
        {
            // The localizer is built first from the client's culture and the character manifest
            // provider, then handed to the factory delegate, so localized strings follow the
            // culture the client reported.
            characterFactory = characterFactoryFactory(consolidatedLocalizerFactory(clientInfo.CultureInfo,
                characterManifestDataProvider));
            // Each library event is forwarded with this helper as sender. Download arguments are
            // rebuilt into the Download*Args types from the created event's Value and the first
            // two tuple items of progress and completion. The null-conditional Invoke makes a
            // forward with no subscribers here a no-op.
            characterFactory.Library.TypedDownloadCreated +=
                (_, args) => TypedDownloadCreated?.Invoke(this, new DownloadCreatedArgs(args.Value));
            characterFactory.Library.TypedDownloadProgressed += (_, args) =>
                TypedDownloadProgressed?.Invoke(this, new DownloadProgressArgs(args.Item1, args.Item2));
            characterFactory.Library.TypedDownloadCompleted += (_, args) =>
                TypedDownloadCompleted?.Invoke(this, new DownloadCompletedArgs(args.Item1, args.Item2));
            // Removed and Unpublished pass the library's arguments through unchanged, only
            // replacing the sender.
            characterFactory.Library.Unpublished += (_, args) => Unpublished?.Invoke(this, args);
            characterFactory.Library.Removed += (_, args) => Removed?.Invoke(this, args);

            meta = characterFactory.CharacterMetaRenderer;
            illustrated = characterFactory.IllustratedCharacterRenderer;
            photographic = characterFactory.PhotographicCharacterRenderer;
            photoFactory = characterFactory.PhotographicCharacterFactory;
            illustratedFactory = characterFactory.IllustratedCharacterFactory;
        }

        /// <summary>
        /// Only handlers attached after construction receive these events; anything the library
        /// raises while nobody has subscribed here is dropped.
        /// </summary>
        public event EventHandler<DownloadCreatedArgs> TypedDownloadCreated;
        public event EventHandler<DownloadProgressArgs> TypedDownloadProgressed;
        public event EventHandler<DownloadCompletedArgs> TypedDownloadCompleted;
        public event EventHandler<EventArgs<string>> Removed;
        public event EventHandler<EventArgs<string>> Unpublished;

        #region ICharacterFactoryHelper

        /// <summary>
        /// Reports the root factory's validity. The photographic and illustrated helpers have their
        /// own explicit GetIsValidAsync below, and the one that runs depends on the interface type
        /// the caller holds.
        /// </summary>
        public Task<bool> GetIsValidAsync()
        {
            return Task.FromResult(characterFactory.IsValid);
        }

        public Task<bool> HasLocalizationAsync(string name)
        {
            return Task.FromResult(characterFactory.Localizer.HasLocalization(name));
        }

        public Task<string> GetLocalizationAsync(string name)
        {
            return Task.FromResult(characterFactory.Localizer.GetLocalization(name));
        }
        #endregion

        #region IPackageLibrary<ICharacterMeta>

        public Task<bool> IsPublishedAsync(string packageId)
        {
            return Task.FromResult(characterFactory.Library.IsPublished(packageId));
        }

        public Task<bool> IsDownloadedAsync(string packageId)
        {
            return Task.FromResult(characterFactory.Library.IsDownloaded(packageId));
        }

        public Task<bool> IsDownloadingAsync(string packageId)
        {
            return Task.FromResult(characterFactory.Library.IsDownloading(packageId));
        }

        public Task<Download> GetDownloadAsync(string packageId)
        {
            return Task.FromResult(characterFactory.Library.GetDownload(packageId));
        }

        /// <summary>
        /// The returned task is already complete once CreateDownload returns. Download progress and
        /// completion are reported through the TypedDownload events forwarded in the constructor.
        /// </summary>
        public Task CreateDownloadAsync(string packageId)
        {
            characterFactory.Library.CreateDownload(packageId);
            return Task.CompletedTask;
        }

        public Task CancelDownloadAsync(string packageId)
        {
            characterFactory.Library.CancelDownload(packageId);
            return Task.CompletedTask;
        }
        #endregion

        #region IContentLibraryPackageLibrary

        /// <summary>
        /// Converts every meta into an RpcCharacterMeta and copies the result into a new list at
        /// call time, so the reply is a snapshot rather than a live view of the library.
        /// </summary>
        public Task<List<RpcCharacterMeta>> GetMetasAsync()
        {
            return Task.FromResult(characterFactory.Library.Metas.Select(meta => new RpcCharacterMeta(meta)).ToList());
        }

        public Task<List<RpcFilter>> GetFiltersAsync()
        {
            return Task.FromResult(characterFactory.Library.Filters.Select(filter => new RpcFilter(filter)).ToList());
        }

        public Task<List<RpcFilter>> GetPoseFiltersAsync()
        {
            return Task.FromResult(characterFactory.Library.PoseFilters.Select(filter => new RpcFilter(filter)).ToList());
        }

        public Task<bool> CanRemoveAsync(string packageId)
        {
            return Task.FromResult(characterFactory.Library.CanRemove(packageId));
        }

        /// <summary>
        /// Removal happens before the completed task is returned. Any exception from the library is
        /// thrown directly from this call rather than through the task.
        /// </summary>
        public Task RemoveAsync(string packageId)
        {
            characterFactory.Library.Remove(packageId);
            return Task.CompletedTask;
        }

        public Task NotifyInUseAsync(string packageId)
        {
            characterFactory.Library.NotifyInUse(packageId);
            return Task.CompletedTask;
        }

        public Task<bool> IsValidAsync(string packageId)
        {
            return Task.FromResult(characterFactory.Library.IsValid(packageId));
        }
        #endregion

        #region ICharacterMap

        public Task<string> MapAsync(string characterId)
        {
            return Task.FromResult(characterFactory.CharacterMap.Map(characterId));
        }
        #endregion

        #region ICharacterConfigurationFactory
        /// <summary>
        /// Builds the configuration through the root factory's configuration factory and wraps it
        /// in the Rpc type for transport.
        /// </summary>
        public Task<RpcIllustratedCharacterConfiguration> CreateIllustratedAsync(string characterId, IllustratedCharacterExpression expression, IllustratedCharacterPose pose,
            IllustratedCharacterPerspective perspective)
        {
            return Task.FromResult(new RpcIllustratedCharacterConfiguration(characterFactory.CharacterConfigurationFactory.CreateIllustrated(characterId, expression, pose, perspective)));
        }

        public Task<RpcPhotographicCharacterConfiguration> CreatePhotographicAsync(string characterId, string poseId)
        {
            return Task.FromResult(new RpcPhotographicCharacterConfiguration(characterFactory.CharacterConfigurationFactory.CreatePhotographic(characterId, poseId)));
        }
        #endregion

        /// <summary>
        /// Looks up each requested name in turn. An empty array gives an empty dictionary and a
        /// repeated name overwrites its own entry. A null array makes the foreach throw, and a null
        /// element throws when used as a dictionary key.
        /// </summary>
        public Task<Dictionary<string, string>> GetLocalizationsAsync(string[] names)
        {
            var result = new Dictionary<string,string>();

            foreach (var name in names)
            {
                result[name] = characterFactory.Localizer.GetLocalization(name);
            }

            return Task.FromResult(result);
        }

        /// <summary>
        /// Downloaded is checked before downloading, so a package both calls report true for is
        /// Downloaded. For example, IsDownloaded false and IsDownloading true gives Downloading,
        /// and both false gives Available.
        /// </summary>
        public Task<DownloadState> GetDownloadStateAsync(string packageMetaId)
        {
            return Task.FromResult(characterFactory.Library.IsDownloaded(packageMetaId) ?
                DownloadState.Downloaded : characterFactory.Library.IsDownloading(packageMetaId) ?
                    DownloadState.Downloading : DownloadState.Available
            );
        }

        /// <summary>
        /// A null stream from the renderer becomes a null byte array rather than an exception.
        /// Every render method below follows the same pattern.
        /// </summary>
        public Task<byte[]> RenderAsync(string characterId, CropType cropType)
        {
            var stream = meta.Render(characterId, cropType);
            return Task.FromResult(stream?.ToArray());
        }

        #region IRpcIllustratedRendererHelper

        public Task<byte[]> RenderHeadMetafileAsync(string characterId,
            IllustratedCharacterExpression expression,
            IllustratedCharacterPerspective perspective)
        {
            var stream = illustrated.RenderHeadMetafile(characterId, expression, perspective);
            return Task.FromResult(stream?.ToArray());
        }

        public Task<byte[]> RenderMetafileAsync(string characterId, IllustratedCharacterExpression expression,
            IllustratedCharacterPose pose, IllustratedCharacterPerspective perspective, CropType cropType)
        {
            var stream = illustrated.RenderMetafile(characterId, expression, pose, perspective, cropType);
            return Task.FromResult(stream?.ToArray());
        }

        /// <summary>
        /// maxDimension is passed through unchanged to the illustrated renderer's bitmap call.
        /// </summary>
        public Task<byte[]> RenderHeadBitmapAsync(string characterId, IllustratedCharacterExpression expression,
            IllustratedCharacterPerspective perspective, int maxDimension)
        {
            var stream = illustrated.RenderHeadBitmap(characterId, expression, perspective, maxDimension);
            return Task.FromResult(stream?.ToArray());
        }

        public Task<byte[]> RenderBitmapAsync(string characterId, IllustratedCharacterExpression expression,
            IllustratedCharacterPose pose, IllustratedCharacterPerspective perspective, CropType cropType, int maxDimension)
        {
            var stream = illustrated.RenderBitmap(characterId, expression, pose, perspective, cropType, maxDimension);
            return Task.FromResult(stream?.ToArray());
        }
        #endregion

        #region IPhotographicCharacterRenderer

        /// <summary>
        /// Takes a string and a CropType and passes both to the photographic renderer in that
        /// order.
        /// </summary>
        public Task<byte[]> RenderAsync(string characterId, string cropType, CropType cropType1)
        {
            Stream stream = photographic.Render(characterId, cropType, cropType1);
            return Task.FromResult(stream?.ToArray());
        }

        /// <summary>
        /// Thumbnail counterpart of the previous render, keyed by characterId, poseId and crop
        /// type.
        /// </summary>
        public Task<byte[]> RenderThumbnailAsync(string characterId, string poseId, CropType cropType)
        {
            Stream stream = photographic.RenderThumbnail(characterId, poseId, cropType);
            return Task.FromResult(stream?.ToArray());
        }
        #endregion

        #region IRpcPhotographicCharacterFactoryHelper

        /// <summary>
        /// Explicit implementation, reachable only through an
        /// IRpcPhotographicCharacterFactoryHelper reference. It reports the photographic
        /// sub-factory's validity instead of the root factory's.
        /// </summary>
        Task<bool> IRpcPhotographicCharacterFactoryHelper.GetIsValidAsync()
        {
            return Task.FromResult(photoFactory.IsValid);
        }

        Task<string> IRpcPhotographicCharacterFactoryHelper.GetDefaultPoseAsync(string characterId)
        {
            return Task.FromResult(photoFactory.GetDefaultPose(characterId));
        }

        /// <summary>
        /// Poses are copied into a list so the reply carries a concrete collection.
        /// </summary>
        Task<List<string>> IRpcPhotographicCharacterFactoryHelper.GetPosesAsync(string characterId)
        {
            return Task.FromResult(photoFactory.GetPoses(characterId).ToList());
        }

        Task<string> IRpcPhotographicCharacterFactoryHelper.GetNameAsync(string characterId)
        {
            return Task.FromResult(photoFactory.GetName(characterId));
        }

        /// <summary>
        /// This overload takes a CropType value under the parameter name characterId and calls the
        /// sub-factory's GetName overload for that type.
        /// </summary>
        Task<string> IRpcPhotographicCharacterFactoryHelper.GetNameAsync(CropType characterId)
        {
            return Task.FromResult(photoFactory.GetName(characterId));
        }

        Task<List<Tuple<string, string>>> IRpcPhotographicCharacterFactoryHelper.GetFiltersAsync(string characterId,
            string poseId)
        {
            return Task.FromResult(photoFactory.GetFilters(characterId, poseId).ToList());
        }

        /// <summary>
        /// The nullable result is passed through as is, so a null from the sub-factory reaches the
        /// caller as null.
        /// </summary>
        Task<CropType?> IRpcPhotographicCharacterFactoryHelper.GetLegacyCropTypeAsync(string poseId)
        {
            return Task.FromResult(photoFactory.GetLegacyCropType(poseId));
        }

        Task<RectangleF> IRpcPhotographicCharacterFactoryHelper.GetCropRectangleAsync(string characterId, string poseId,
            CropType cropType)
        {
            return Task.FromResult(photoFactory.GetCropRectangle(characterId, poseId, cropType));
        }

        /// <summary>
        /// Maps a character and pose pair through the sub-factory's PoseMap. The MapAsync above
        /// instead uses the root factory's CharacterMap with a character id alone.
        /// </summary>
        Task<string> IRpcPhotographicCharacterFactoryHelper.MapAsync(string characterId, string poseId)
        {
            return Task.FromResult(photoFactory.PoseMap.Map(characterId, poseId));
        }
        #endregion

        #region IRpcIllustratedCharacterFactoryHelper

        /// <summary>
        /// Explicit implementation for IRpcIllustratedCharacterFactoryHelper references, reporting
        /// the illustrated sub-factory's validity.
        /// </summary>
        Task<bool> IRpcIllustratedCharacterFactoryHelper.GetIsValidAsync()
        {
            return Task.FromResult(illustratedFactory.IsValid);
        }

        Task<List<IllustratedCharacterExpression>> IRpcIllustratedCharacterFactoryHelper.GetExpressionsAsync()
        {
            return Task.FromResult(illustratedFactory.GetExpressions().ToList());
        }

        Task<List<IllustratedCharacterPose>> IRpcIllustratedCharacterFactoryHelper.GetPosesAsync(
            IllustratedCharacterPerspective perspective)
        {
            return Task.FromResult(illustratedFactory.GetPoses(perspective).ToList());
        }


        Task<string> IRpcIllustratedCharacterFactoryHelper.GetNameAsync(string characterId)
        {
            return Task.FromResult(illustratedFactory.GetName(characterId));
        }

        /// <summary>
        /// The sub-factory's GetName overloads are exposed under separate method names per
        /// parameter type, so each remote call picks one overload by name rather than by argument
        /// type.
        /// </summary>
        Task<string> IRpcIllustratedCharacterFactoryHelper.GetNameAsync(
            IIllustratedCharacterConfiguration illustratedCharacterConfiguration, CropType cropType)
        {
            return Task.FromResult(illustratedFactory.GetName(illustratedCharacterConfiguration, cropType));
        }

        Task<string> IRpcIllustratedCharacterFactoryHelper.GetNameByExpressionAsync(
            IllustratedCharacterExpression illustratedCharacterConfiguration)
        {
            return Task.FromResult(illustratedFactory.GetName(illustratedCharacterConfiguration));
        }

        Task<string> IRpcIllustratedCharacterFactoryHelper.GetNameByPoseAndCropTypeAsync(
            IllustratedCharacterPose illustratedCharacterConfiguration, CropType cropType)
        {
            return Task.FromResult(illustratedFactory.GetName(illustratedCharacterConfiguration, cropType));
        }

        Task<string> IRpcIllustratedCharacterFactoryHelper.GetNameByPerspectiveAsync(
            IllustratedCharacterPerspective illustratedCharacterConfiguration)
        {
            return Task.FromResult(illustratedFactory.GetName(illustratedCharacterConfiguration));
        }

        Task<string> IRpcIllustratedCharacterFactoryHelper.GetNameByCropTypeAsync(
            CropType illustratedCharacterConfiguration)
        {
            return Task.FromResult(illustratedFactory.GetName(illustratedCharacterConfiguration));
        }

        /// <summary>
        /// The three parse methods delegate to the sub-factory's FileNameParser and return its
        /// results, tuples included, unchanged.
        /// </summary>
        Task<IllustratedCharacterPartType> IRpcIllustratedCharacterFactoryHelper.ParseTypeAsync(string fileName)
        {
            return Task.FromResult(illustratedFactory.FileNameParser.ParseType(fileName));
        }

        Task<Tuple<IllustratedCharacterPose, IllustratedCharacterPerspective>>
            IRpcIllustratedCharacterFactoryHelper.ParseBodyAsync(string fileName)
        {
            return Task.FromResult(illustratedFactory.FileNameParser.ParseBody(fileName));
        }

        Task<Tuple<IllustratedCharacterExpression, IllustratedCharacterPerspective, IllustratedCharacterStance>>
            IRpcIllustratedCharacterFactoryHelper.ParseHeadAsync(string fileName)
        {
            return Task.FromResult(illustratedFactory.FileNameParser.ParseHead(fileName));
        }
        #endregion
    }
}
