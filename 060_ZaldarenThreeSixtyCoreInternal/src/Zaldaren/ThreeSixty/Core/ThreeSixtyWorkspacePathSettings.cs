/*
 * Supplies workspace folder names for ThreeSixty. It matches the Storyline settings except that
 * the API cache version folder is the fixed "v1", whatever the subscription channel.
 */
using Zaldaren.ThreeSixty.Core.Internal;
using Zaldaren.Model;

namespace Zaldaren.ThreeSixty.Core
{
    public sealed class ThreeSixtyWorkspacePathSettings : IWorkspacePathSettings
    {
        private readonly IProductInformation productInformation;

        public ThreeSixtyWorkspacePathSettings(IProductInformation productInformation)
        {
            this.productInformation = productInformation;
        }

        public string ApiCacheFolderName => "ApiCache";

        public string ApiCacheVersionFolderName => "v1";

        public string ZaldarenFolderName => "Zaldaren";

        public string VersionedPathSegment => this.productInformation.VersionedPathSegment;
    }
}
