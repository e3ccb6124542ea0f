using System.Collections.Generic;
using System.Threading.Tasks;
using Zaldaren.Design.Shapes;

namespace Zaldaren.Design.Ai.Audio;

/// <summary>
/// Interface for AI audio providers that can generate audio assets.
/// </summary>
public interface IAiAudioProvider
{
    /// <summary>
    /// Lists assets relative to the currently selected audio asset.
    /// </summary>
    Task<IList<IAsset>> GetAudioAssetsAsync(IAudioAsset selectedAsset);

    /// <summary>
    /// triggeredFrom is optional and defaults to null.
    /// </summary>
    Task<IAiSound> GenerateAudioAsync(IAiGenerationData data, bool generateOnLaunch, string triggeredFrom = null);
}
