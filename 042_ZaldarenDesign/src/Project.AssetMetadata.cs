using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace Zaldaren.Design
{
    /// <summary>
    /// The project's asset metadata (kept as JSON in the property store) and the questions asked of
    /// its assets.
    /// </summary>
    public abstract partial class Project
    {
        /// <summary>
        /// A copy of the stored map; a change is kept by writing the map back.
        /// </summary>
        public IDictionary<string, string> AssetMetadata
        {
            get
            {
                var json = Properties.GetString(PropAssetMetadataMap, string.Empty);
                return string.IsNullOrEmpty(json)
                    ? new Dictionary<string, string>()
                    : JsonConvert.DeserializeObject<Dictionary<string, string>>(json) ?? new Dictionary<string, string>();
            }
        }

        /// <summary>
        /// Whether any audio or video of the project carries closed captions.
        /// </summary>
        public bool ContainsCaptions() => Assets.OfType<IMediaAsset>().Any(asset => asset.HasClosedCaptions);

        /// <summary>
        /// Everything that uses one of the assets, each once.
        /// </summary>
        public IEnumerable<Zaldaren.Model.IAssetConsumer> GetAllConsumersOfAssets(params IAsset[] assets)
        {
            return assets.Where(asset => asset != null).SelectMany(asset => asset.Consumers).Distinct();
        }
    }
}
