/*
 * Declares an audio shape backed by an asset, played through Play and Stop with Playing and
 * Stopped events. It has publish options such as compression, looping, mute and volume, plus a
 * time layer context that gives the audio API per language. It is initialized from an audio asset
 * or from a file name, and its asset can later be swapped with ChangeAsset.
 */
using Zaldaren.Audio;
using Zaldaren.Enums;
using Zaldaren.Model;
using Zaldaren.Threading;
using Path=System.IO.Path;
using System;

namespace Zaldaren.Design.Shapes;

public interface ISound : IShape, IAssetUser
{
    string OriginalFilename { get; set; }
    AdvanceMode AdvanceMode { get; set; }
    bool IsPlaying { get; }
    bool SupportsCompressOnPublish { get; }
    AsyncTaskWorker SoundTaskServer { get; }
    bool IsPathDirty { get; set; }
    bool CompressOnPublish { get; set; }
    bool Loop { get; set; }
    bool Mute { get; set; }

    bool PlayAll { get; set; }

    int Volume { get; set; }

    /// <summary>
    /// Returns the audio API from the default language.
    /// GetAudioApiForLanguage will return the correct language.
    /// </summary>
    AudioApi AudioAPI { get; }

    ISoundTimeLayerContext SoundTimeLayerContext { get; }
    SoundSourceType SoundSourceType { get; }
    IAsset ClosedCaptionsAsset { get; set; }

    event EventHandler Playing;
    event EventHandler Stopped;

    void Play();
    void Stop();
    void DirtyForPublish();
    void Initialize(ISlideBase slide, IAudioAsset asset, IGenerationData generationData = null);
    /// <summary>
    /// Every parameter after fileName has a default, so this overload can be called with only a
    /// slide and a file name.
    /// </summary>
    void Initialize(ISlideBase slide, string fileName, string customName = null, AudioImportSource importSource = AudioImportSource.File, IGenerationData generationData = null,
                    Zaldaren.Design.Ai.Captions.WordTiming[] wordTimings = null);

    void ChangeAsset(IAsset asset);

    void LoadTimeline();
    void BindEvents();
    void OnAssetChanged(string oldName);
    void NotifyClosedCaptionsChanged();
}
