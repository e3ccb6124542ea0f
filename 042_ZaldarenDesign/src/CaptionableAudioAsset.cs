using System;
using Zaldaren.Audio;
using Zaldaren.Translation;

namespace Zaldaren.Design;

/// <summary>
/// Represents an audio asset that can be captioned.
/// </summary>
public class CaptionableAudioAsset : CaptionableMediaAsset
{
    private readonly Func<ILanguage, AudioApi> audioApiFunc;

    /// <summary>
    /// Initializes a new instance of the <see cref="CaptionableAudioAsset"/> class with a simple audio API function.
    /// </summary>
    /// <param name="asset">The audio asset.</param>
    /// <param name="audioApiFunc">Function to get the audio API.</param>
    public CaptionableAudioAsset(IAsset asset, Func<AudioApi> audioApiFunc)
        : this(asset, _ => audioApiFunc())
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="CaptionableAudioAsset"/> class with a language-aware audio API function.
    /// </summary>
    /// <param name="asset">The audio asset.</param>
    /// <param name="audioApiFunc">Function to get the audio API for a specific language.</param>
    public CaptionableAudioAsset(IAsset asset, Func<ILanguage, AudioApi> audioApiFunc)
        : base(asset)
    {
        this.audioApiFunc = audioApiFunc;
    }

    /// <inheritdoc/>
    public override string GetTempFilePath()
    {
        // A null language lets the language-aware function pick its default.
        return GetTempFilePath((ILanguage) null!);
    }

    /// <inheritdoc/>
    public override string GetTempFilePath(ILanguage language)
    {
        // Every call writes a new temp file; callers own and clean up the returned path.
        return audioApiFunc(language).SaveAsTempFile();
    }
}
