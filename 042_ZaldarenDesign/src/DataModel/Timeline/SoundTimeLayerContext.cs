/*
 * Connects a sound shape on the timeline to an audio engine object that is created lazily, loaded
 * from the asset's working wave file and disposed with the context. BindToAsset creates the
 * AudioApi from the current project's temp directory, subscribes to its events and opens the file
 * either directly or through the shape's sound task server. Engine events then come back through
 * api_OnAudioApiEvent, which updates the layer duration, marks the renderer and the project dirty
 * and toggles PathReady. The audio start offset is kept on the model and is also restored from
 * legacy serialized data.
 */
namespace Zaldaren.Design.DataModel.Timeline {
    using Zaldaren.Audio;
    using Zaldaren.Design.Shapes;
    using Zaldaren.DataModel.SimpleTypes;
    using Zaldaren.DataModel.Timeline;
    using Zaldaren.Runtime.Serialization;
    using Zaldaren.Timeline.DataModel.Model;
    using Zaldaren.Timeline.Model.Collections;
    using Zaldaren.Diagnostics;
    using Microsoft.Extensions.Logging;
    using Zaldaren.Translation;
    using Zaldaren.Windows.Forms.Forms;

    using System;
    using System.IO;
    using System.Runtime.Serialization;

    using Zaldaren.Timeline.View.Layers;
    using DisposableBase = Zaldaren.Model.DisposableBase;

    [Serializable]
    public sealed class SoundTimeLayerContext : TimeLayerContext<SoundTimeLayerContextModel>, ISoundTimeLayerContext {

        private AudioApi api;

        public SoundTimeLayerContext(SoundTimeLayerContextModel model, ITimeLayerContextCollection contexts)
            : base(model, contexts) {
        }

        public SoundTimeLayerContext(SoundTimeLayerContextModel model, ITimeLayerContextCollection contexts, int startTime, int duration)
            : base(model, contexts, startTime, duration) {
        }

        private SoundTimeLayerContext(SerializationInfo info, StreamingContext context)
            : base(info, context) {
        }

        /// <summary>
        /// Every read calls BindToAsset with the default asynchronous load. The returned engine can
        /// therefore be null when no project is current, or not yet loaded while a queued open is
        /// still pending.
        /// </summary>
        public AudioApi AudioAPI {
            get {
                this.BindToAsset();
                return this.api;
            }
        }

        public bool HasAudioAPI => this.api != null || (this.api != null && !this.api.IsLoaded);

        public bool IsLoaded =>
            this.api != null && this.api.IsLoaded;

        /// <summary>
        /// Does nothing when no engine exists or nothing is loaded; the silent flag is handed
        /// straight to Close.
        /// </summary>
        public void CloseAudio(bool silent = true) {
            if (this.api != null && this.api.IsLoaded) {
                this.api.Close(silent);
            }
        }

        private SoundTimeLayerRenderer renderer;
        /// <summary>
        /// Created on first access and kept until disposal, so Renderer and the event handler share
        /// one instance.
        /// </summary>
        public SoundTimeLayerRenderer SoundTimeLayerRenderer => this.renderer ?? (this.renderer = new SoundTimeLayerRenderer(this));

        public override TimeLayerRenderer Renderer => SoundTimeLayerRenderer;

        public override Type LayerType => typeof(SoundTimeLayer);

        public int AudioStart {
            get {
                return this.Model.AudioStart;
            }
            set {
                this.Model.AudioStart = value;
            }
        }

        /// <summary>
        /// The layer length cannot be resized here; Duration is set from the engine's
        /// DurationChanged events instead.
        /// </summary>
        public override bool CanResize => false;

        public void BindToAsset(bool async = true) {
            Loggers.Shapes.LogDebug("Binding to the asset.");
            // The engine is created once per context, and only when a project is current, because
            // its constructor needs the project's temp directory. Without a project nothing below
            // runs.
            if (this.api == null && ProjectProvider.Current != null) {
                this.api = new AudioApi(ProjectProvider.Current.TempDirectory);
                this.api.OnAudioApiEvent += new AudioApi.AudioApiEventHandler(this.api_OnAudioApiEvent);
            }

            Loggers.Shapes.LogDebug("Checking if the audio API is loaded.");
            // An engine that is already loaded needs no further work, so repeated calls, such as
            // every AudioAPI read, stop here.
            if (this.api != null && !this.api.IsLoaded) {
                if (this.Time is ISound s) {
                    s.BindEvents();
                    if (((IShape)s).Asset is IMutableAudioAsset audioAsset) {
                        // With a main form present, the open is queued on the shape's sound task
                        // server, asynchronously or as a blocking call when async is false.
                        // Without one, the working wave is opened at once on the calling thread
                        // and no file-existence check is made.
                        if (MainFormBase.Current != null) {
                            if (async) {
                                s.SoundTaskServer.RunTaskAsync(
                                    new Func<object>(() => {
                                        return OnWorkingWaveReady(audioAsset);
                                    })).Ready();
                            }
                            else {
                                s.SoundTaskServer.RunTask(
                                    new Func<object>(() => {
                                        return OnWorkingWaveReady(audioAsset);
                                    }));
                            }
                        }
                        else {
                            this.api.OpenFile(audioAsset.WorkingWave);
                            return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Call back when working wave is ready
        /// </summary>
        private object OnWorkingWaveReady(IMutableAudioAsset audioAsset) {
            // Reads the field once so that the check and the open use the same engine instance,
            // even if disposal clears the field in the meantime.
            AudioApi audioApi = this.api;
            if (audioApi != null && !audioApi.IsLoaded) {
                // The flag is switched off only while the file opens, and the finally block sets
                // it back to true even if OpenFile throws.
                audioAsset.ShowWaitCursor = false;
                try {
                    // A missing file leaves the engine unloaded, so a later BindToAsset call will
                    // try the open again.
                    if (File.Exists(audioAsset.WorkingWave)) {
                        audioApi.OpenFile(audioAsset.WorkingWave);
                    }
                }
                finally {
                    audioAsset.ShowWaitCursor = true;
                }
            }
            // The value is unused; returning an object only satisfies the Func<object> that the
            // task server takes.
            return null;
        }

        private void api_OnAudioApiEvent(AudioApiEventArgs e) {
            // Every event clears PathReady first, and only VolumeChanged sets it back to true.
            this.PathReady = false;
            switch (e.MessageType) {
                case AudioApiEventType.DurationChanged:
                    // Converts the engine's duration to whole milliseconds by multiplying by 1000
                    // and truncating, so 2.5 becomes 2500 and 2.0004 becomes 2000.
                    int num = (int)(e.Duration * 1000f);
                    // The duration is reassigned when it changed or when the event reports a dirty
                    // path, so a dirty path makes the setter run even for an equal value.
                    if (this.Duration != num || e.PathDirty) {
                        this.Duration = num;
                        return;
                    }
                    return;
                case AudioApiEventType.PathDataChanged:
                case AudioApiEventType.AudioChanged:
                    // Both kinds of change redraw the layer, but only AudioChanged also marks the
                    // project file as modified.
                    this.SoundTimeLayerRenderer?.MakeDirty();
                    if (e.MessageType != AudioApiEventType.AudioChanged)
                        break;
                    ProjectFile.Current.MakeDirty(false);
                    break;
                case AudioApiEventType.VolumeChanged:
                    this.PathReady = true;
                    break;
            }
        }

        public bool PathReady { get; set; }

        protected override void LegacySetObjectData(SerializationInfo info, StreamingContext context) {
            base.LegacySetObjectData(info, context);
            // Restores the offset stored under "audioStart" and passes the current model value as
            // the fallback argument.
            AudioStart = info.TryGetInt32("audioStart", AudioStart);
        }

        protected override void DisposeManagedResources() {
            // Disposing and clearing the engine makes CloseAudio a no-op afterwards. Clearing the
            // renderer means a later access builds a new one. This context's own resources are
            // released before the base class releases its own.
            this.api?.Dispose();
            this.api = null;
            ((DisposableBase)this.renderer)?.Dispose();
            this.renderer = null;
            base.DisposeManagedResources();
        }
    }
}
