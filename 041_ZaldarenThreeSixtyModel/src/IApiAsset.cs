using System;

namespace Zaldaren.ThreeSixty.Model
{
    /// <summary>
    /// Asset that are stored as part of API.
    /// With this interface we no longer withhold the url of the asset as it is part of API anyway and not sensitive information.
    /// </summary>
    public interface IApiAsset
    {
        /// <summary>
        /// The checksum of an asset.
        /// </summary>
        string Md5Checksum { get; }

        /// <summary>
        /// The uri of the server from where the asset can be downloaded.
        /// </summary>
        Uri Url { get; }
    }
}
