using Zaldaren.Design.TextToSpeech;
using System.Threading.Tasks;

namespace Zaldaren.Design.ThreeSixtyDegreeMedia.Model;

/// <summary>
/// Audio that can be edited for each language; UpdateAssetsAsync replaces both the output asset and
/// the source asset together.
/// </summary>
public interface IEditableAudio
{
    /// <summary>
    /// Gets the asset set on the owner.
    /// </summary>
    /// <value>
    /// The asset created by shape.
    /// </value>
    IAsset Asset { get; }

    /// <summary>
    /// Gets the source asset for the speech.
    /// </summary>
    /// <value>
    /// The source asset.
    /// </value>
    IAsset SourceAsset { get; }

    /// <summary>
    /// Sets the new audio asset and its source asset together.
    /// </summary>
    Task UpdateAssetsAsync(IAsset newAudioAsset, IAsset sourceAsset);

    /// <summary>
    /// Text and voice used to synthesize the audio in the given translation language.
    /// </summary>
    string GetSynthesizedTextForLanguage(Zaldaren.Translation.ILanguage language);

    IVoice GetVoiceForLanguage(Zaldaren.Translation.ILanguage language);
}
