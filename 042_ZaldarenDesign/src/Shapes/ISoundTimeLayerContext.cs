/*
 * Declares the time layer context for a sound, with history and XML serialization support. It
 * binds to an audio asset, reports whether audio is loaded, gives the audio API per language and
 * closes the audio.
 */
using Zaldaren.Audio;
using Zaldaren.Model;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Timeline.Interfaces.Model;
using Zaldaren.Translation;

namespace Zaldaren.Design.Shapes;

public interface ISoundTimeLayerContext : ITimeLayerContext, IHistoryData, IXSerializable
{
    /// <summary>
    /// The default AudioAPI for the base language.
    /// </summary>
    AudioApi AudioAPI { get; }
    bool HasAudioAPI { get; }
    bool IsLoaded { get; }

    SoundTimeLayerRenderer SoundTimeLayerRenderer { get; }

    AudioApi GetAudioApiForLanguage(ILanguage language);
    /// <summary>
    /// The parameterless overload binds asynchronously by default, while the asset overload binds
    /// synchronously by default.
    /// </summary>
    void BindToAsset(bool async = true);
    void BindToAsset(IAsset audioAsset, bool async = false);
    void CloseAudio(bool silent = true);
}
