using System.Collections.Generic;
using System.Threading.Tasks;
using Zaldaren.Design.Shapes;

namespace Zaldaren.Design.Ai
{
    /// <summary>
    /// Provides AI audio generation capabilities
    /// </summary>
    public interface IAiAudioProvider
    {
        /// <summary>
        /// Gets audio assets for the selected audio asset
        /// </summary>
        Task<IList<IAsset>> GetAudioAssetsAsync(IAudioAsset selectedAsset);

        /// <summary>
        /// Generates audio from the given generation data
        /// </summary>
        Task<IAiSound> GenerateAudioAsync(IAiGenerationData data, bool generateOnLaunch);
    }
}
