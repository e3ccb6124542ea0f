using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Audio;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Timeline.Model.Collections;
using Zaldaren.Timeline.View.Layers;
using Zaldaren.Translation;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Forms;

namespace Zaldaren.Design.Shapes;

[Serializable]
/// <summary>
/// Time layer that uses the sound object as a reference
/// </summary>
public sealed class SoundTimeLayerContext : ShapeTimeLayerContext, ISoundTimeLayerContext
{
    /// <summary>
    /// Gets the audio API to use with a particular media object
    /// </summary>
    /// <returns></returns>
    private AudioApi GetAudioApiForAsset(IAsset? audioAsset)
    {
        // A null asset can't be used as a dictionary key, so it is answered before the lookup.
        if (audioAsset == null) return null;
        return apis.TryGetValue(audioAsset, out var api) ? api : null;
    }

    AudioApi ISoundTimeLayerContext.GetAudioApiForLanguage(ILanguage language) => Time is ISound sound ? GetAudioApiForAsset(((IShape)sound).GetAssetForLanguage(language)) : null;


    /// <summary>
    /// Gets the AudioAPI this layer uses with it's parent sound object
    /// </summary>
    public AudioApi AudioAPI {
        get {
            // The asset is read once so that binding and lookup use the same asset, even if the
            // language changes between the two calls.
            var audioAsset = AudioAsset; //keep for events below
            BindToAsset(audioAsset, true);

            return GetAudioApiForAsset(audioAsset);
        }
    }

    private IAudioAsset? AudioAsset => (Time is ISound sound) ? ((IShape)sound).Asset as IAudioAsset : null;

    /// <summary>
    /// Gets if this layer has an AudioAPI being used
    /// </summary>
    public bool HasAudioAPI => !(GetAudioApiForAsset(AudioAsset) == null);

    /// <summary>
    /// Gets if this layer has audio loaded
    /// </summary>
    public bool IsLoaded => HasAudioAPI;

    /// <summary>
    /// Closes the media
    /// </summary>
    public void CloseAudio(bool silent = true)
    {
        if (GetAudioApiForAsset(AudioAsset) is { } api && api.IsLoaded) {
            api.Close(silent);
        }
    }

    private SoundTimeLayerRenderer renderer;

    /// <summary>
    /// Gets the renderer for this time layer context
    /// </summary>
    public SoundTimeLayerRenderer SoundTimeLayerRenderer {
        get {
            return renderer ??= new SoundTimeLayerRenderer(this);
        }
    }

    public override TimeLayerRenderer Renderer => SoundTimeLayerRenderer;

    public override Type LayerType => typeof(SoundTimeLayer);

    private int audioStart = 0;

    /// <summary>
    /// Gets or sets the audio start time
    /// </summary>
    public int AudioStart {
        get { return audioStart; }
        set { audioStart = value; }
    }


    public override bool CanResize => false;

    protected override bool IsDurationFromMedia => true;

    protected override int GetDefaultDurationForLanguage(ILanguage language)
    {
        //update duration
        if (Time is ISound sound && ((IShape)sound).GetAssetForLanguage(language) is IAudioAsset audioAsset
            && audioAsset.AudioProperties != null) {
            // Audio length is in seconds and the layer works in milliseconds, so 3.25 s becomes
            // 3250. The cast truncates any fraction of a millisecond.
            return (int)(audioAsset.AudioProperties.Duration * 1000.0f);
        }

        return base.GetDefaultDurationForLanguage(language);
    }

    /// <summary>
    /// Binds this time layer context to the backing sound file
    /// </summary>
    /// <param name="async"></param>
    public void BindToAsset(bool async = true)
    {
        BindToAsset(AudioAsset, async);
    }

    /// <summary>
    /// Binds the audio API associated with the provided asset to the backing sound file.
    /// </summary>
    /// <param name="audioAsset">The asset for which the audio API should be bound.</param>
    /// <param name="async">A value indicating whether the media should be loaded asynchronously.</param>
    public void BindToAsset(IAsset? audioAsset, bool async = false)
    {
        if (audioAsset == null) return;
        var api = GetAudioApiForAsset(audioAsset);
        // One API is created per asset and kept for the life of the layer. Without a current
        // project there's no temp directory, so nothing is created and the method ends without
        // loading.
        if (api == null && ProjectProvider.Current != null) {
            //setup API
            api = new AudioApi(((IProjectBase)ProjectProvider.Current).TempDirectory);
            var sender = api;
            api.OnAudioApiEvent += e => api_OnAudioApiEvent(sender, e);
            apis[audioAsset] = api;
        }

        if (api != null && !api.IsLoaded) {
            if (Time is ISound sound) {
                //needs to be bounded for state updated to work
                sound.BindEvents();

                //load this async only if its not already loaded
                if (audioAsset is IMutableAudioAsset asset) {
                    // The sound's task server is only usable once the main form exists. Before
                    // that the file is opened directly on the calling thread.
                    if (MainFormBase.Current != null) {
                        //only available to main form after it completes loading
                        if (async)
                            sound.SoundTaskServer.RunTaskAsync<object>(() => OnWorkingWaveReady(asset)).Ready();
                        else
                            sound.SoundTaskServer.RunTask<object>(() => OnWorkingWaveReady(asset));
                    }
                    else {
                        //just open the file right now
                        api.OpenFile(asset.WorkingWave);
                    }
                }
            }
        }
    }

    private object? OnWorkingWaveReady(IMutableAudioAsset audioAsset)
    {
        var api = GetAudioApiForAsset(audioAsset as IAsset);
        //check status - it may have been loaded via another async
        if (api != null && !api.IsLoaded && File.Exists(audioAsset.WorkingWave)) {
            // The wait cursor is turned off during the open and always restored by the finally
            // block, even if OpenFile throws.
            audioAsset.ShowWaitCursor = false;
            try {
                api.OpenFile(audioAsset.WorkingWave);
            } finally {
                audioAsset.ShowWaitCursor = true;
            }
        }
        return null;
    }

    private void api_OnAudioApiEvent(object? sender, AudioApiEventArgs e)
    {
        // Any audio event makes the cached path stale; only ReadyToPlay marks it ready again, so a
        // Started or Closed event leaves the waveform waiting for the next ReadyToPlay.
        PathReady = false;
        switch (e.MessageType) {
            case AudioApiEventType.Started:
                // Events from the APIs of other language versions are ignored here, so only the
                // current language's audio sets Duration. Reading AudioAPI also binds the current
                // asset if it isn't bound yet.
                if (sender == AudioAPI) {
                    //set the duration
                    var dur = (int)(e.Duration * 1000.0f);
                    // The duration is reassigned when the path is dirty even if it's unchanged, so
                    // that dependants refresh. For example, 2.5 seconds becomes 2500 ms.
                    if (duration != dur || e.PathDirty) {
                        //update the duration in ms
                        Duration = dur;
                    }
                }
                break;
            case AudioApiEventType.Closed:
            case AudioApiEventType.ZoomChanged:
                //path has changed
                SoundTimeLayerRenderer?.MakeDirty();
                if (e.MessageType == AudioApiEventType.Closed) {
                    //record that the project is dirty
                    ProjectFile.Current.MakeDirty(false);
                }
                break;
            case AudioApiEventType.ReadyToPlay:
                PathReady = true;
                SoundTimeLayerRenderer?.MakeDirty();
                break;
        }
    }

    /// <summary>
    /// Gets a value indicating whether the path is ready
    /// </summary>
    public bool PathReady { get; set; }

    private Dictionary<IAsset, AudioApi> apis = new Dictionary<IAsset, AudioApi>();

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="contexts">The containing collecting</param>
    public SoundTimeLayerContext(ITimeLayerContextCollection contexts)
        : base(contexts)
    {

    }

    public SoundTimeLayerContext(ITimeLayerContextCollection contexts, int startTime, int duration)
        : base(contexts, startTime, duration)
    {

    }

    /// <summary>
    /// Copy constructor
    /// </summary>
    /// <param name="other"></param>
    /// <param name="copyOptions"></param>
    public SoundTimeLayerContext(SoundTimeLayerContext other, CopyOptions copyOptions)
        : base(other, copyOptions)
    {
        // Only the offset is copied. Audio APIs and the renderer aren't shared, so the copy builds
        // its own on first use.
        audioStart = other.audioStart;
    }

    protected override void DisposeManagedResources()
    {
        // Each API was subscribed to api_OnAudioApiEvent when it was created, and disposing it
        // here ends its events along with its resources.
        foreach (var api in apis.Values) {
            api?.Dispose();
        }
        apis.Clear();
        renderer?.Dispose();
        renderer = null;
        base.DisposeManagedResources();
    }

    protected override XName XName => "sndTmCtx";
    protected override bool ShouldAddFeatureReference => HasLocalizedStartTime;

    #region XML Load/Save

    public override XElement CreateXElement(IXWriter writer)
    {
        var xml = base.CreateXElement(writer);

        //add audio start time
        xml.Add(
 new XAttribute("audioStart", audioStart));

        return xml;
    }

    public override void ReadXElement(XElement xelement, IXContext context)
    {
        base.ReadXElement(xelement, context);

        //read the audio start time
        audioStart = (int)(xelement.Attribute("audioStart")!);
    }

    public SoundTimeLayerContext(XElement xelement, IXContext context)
        : base(xelement, context)
    {

    }

    #endregion

    #region Serialization
    private SoundTimeLayerContext(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
        // Older serialized data may lack this value, in which case it keeps its default of 0.
        audioStart = info.TryGetInt32("audioStart", audioStart);
    }


    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        base.GetObjectData(info, context);

        info.AddValue("audioStart", audioStart);
    }

    #endregion
}
