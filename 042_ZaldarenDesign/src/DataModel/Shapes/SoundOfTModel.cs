/*
 * Sound<TModel> is the designer sound shape whose settings live in Model.Properties of a
 * SoundShapeModel. Each property setter ignores an unchanged value and otherwise records undo and
 * marks the shape dirty. Playback, editing and timeline cuts go through the AudioApi of the
 * shape's sound time-layer context when there is one, and fall back to the IAudioAsset otherwise.
 * A project save turns audio still waiting to be stored as MP3 into a new recorded asset.
 * Publishing builds the player audio through AudioPublisher and attaches trigger events, and
 * sounds in pointer-click mode also get seek, play and volume actions on the timeline. Closed
 * captions are kept as an asset guid in the model, and the asset itself is cached after it is
 * first looked up.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Windows.Forms;
using Zaldaren.Animations;
using Zaldaren.Bridgewater.Player.Actions;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Bridgewater.Player.Objects.Media;
using Zaldaren.Bridgewater.Player.Objects.StageObjects;
using Zaldaren.Collections.Generic;
using Zaldaren.Design.Accessibility;
using Zaldaren.Design.Ai;
using Zaldaren.Design.ClosedCaptions;
using Zaldaren.Design.ErrorList.Issues;
using Zaldaren.Design.Properties;
using static Zaldaren.Design.Shape.Messages;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Controls.Dials;
using Zaldaren.Design.Triggers;
using Zaldaren.Globalization;
using Zaldaren.Model;
using Zaldaren.Player;
using Zaldaren.Resources;
using Zaldaren.Text;
using Zaldaren.Threading;
using Zaldaren.Timeline.Model;
using Zaldaren.Undo;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Audio;
using Zaldaren.ApplicationDispatcher;

namespace Zaldaren.Design.DataModel.Shapes
{
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using Zaldaren.DataModel.Design.Shapes;
    using Zaldaren.DataModel.Enums;
    using Zaldaren.DataModel.Timeline;
    using Zaldaren.Design.ClosedCaptions;
    using Zaldaren.Design.Shapes.Controls;
    using Zaldaren.Design.Triggers;
    using Zaldaren.Globalization;
    using Zaldaren.Licensing;
    using Zaldaren.Text;
    using Zaldaren.Threading;
    using Zaldaren.Timeline.Interfaces.Model;
    using Zaldaren.Undo;
    using P = Zaldaren.Bridgewater.Player.Objects;

    /// <summary>
    /// Abstract base for sound shapes backed by a TModel model; the model type must have a
    /// parameterless constructor.
    /// </summary>
    [Serializable]
    public abstract class Sound<TModel> : Shape<TModel>, Zaldaren.Design.Shapes.ISound
        where TModel : SoundShapeModel, new()
    {
        /// <summary>
        /// Cached waveform path; ClearWave disposes and clears it while holding wavelocker.
        /// </summary>
        private GraphicsPath wavepath;
        /// <summary>
        /// Lock object for wavepath; being internal, code elsewhere in the assembly can lock on the
        /// same object.
        /// </summary>
        internal object wavelocker = new object();
        /// <summary>
        /// Requested waveform size; Edit resets it to SizeF.Empty once a new asset is installed.
        /// </summary>
        private SizeF _desiredwavesize = SizeF.Empty;

        /// <summary>
        /// An old "vol" extended attribute on the model is folded into Properties.Volume before the
        /// project-saving hook is bound.
        /// </summary>
        protected Sound(TModel model) : base(model)
        {
            this.GetLegacyAudioVolume(model);
            BindEvents();
        }

        /// <summary>
        /// The serialization constructor neither reads the "vol" attribute nor calls BindEvents.
        /// </summary>
        protected Sound(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        /// <summary>
        /// Copies the integer "vol" extended attribute into Properties.Volume. Only 25 and 50 are
        /// raised by 25, so 25 becomes 50 and 50 becomes 75, while 75 or 100 is stored as read. A
        /// model without the attribute keeps its volume.
        /// </summary>
        private void GetLegacyAudioVolume(TModel model)
        {
            if(model.HasExtendedAttribute("vol"))
            {
                var volume = model.ExtendedInt32Attribute("vol");
                if(volume == 25 || volume == 50)
                {
                    volume += 25;
                }

                model.Properties.Volume = volume;
            }
        }

        /// <summary>
        /// Handles one serialized entry. The base class tries it first, then each known key is
        /// tried in order, and the first helper that reports handling the entry ends the chain with
        /// true. A result of false tells the caller that no key here applied.
        /// </summary>
        protected override bool LegacySetObjectData(System.Runtime.Serialization.SerializationEntry entry, System.Runtime.Serialization.IFormatterConverter c, System.Runtime.Serialization.StreamingContext context)
        {
            if(base.LegacySetObjectData(entry, c, context))
                return true;
            
            if(Zaldaren.Runtime.Serialization.Serialization.GetInt32(entry, c, SerializationConstants.Volume, Model.Properties.Volume))
                return true;

            if(Zaldaren.Runtime.Serialization.Serialization.GetBoolean(entry, c, SerializationConstants.Mute, Model.Properties.Mute))
                return true;

            if(Zaldaren.Runtime.Serialization.Serialization.GetBoolean(entry, c, SerializationConstants.Loop, Model.Properties.Loop))
                return true;

            if(Zaldaren.Runtime.Serialization.Serialization.GetBoolean(entry, c, SerializationConstants.PlayAll, Model.Properties.PlayAll))
                return true;

            if(Zaldaren.Runtime.Serialization.Serialization.GetString(entry, c, SerializationConstants.OriginalFilename, Model.Properties.OriginalFileName))
                return true;

            // The guid is filled in only when the entry is the captions key; Guid.Empty is just
            // the starting value.
            Guid closedCaptionsGuid = Guid.Empty;

            if (Zaldaren.Runtime.Serialization.Serialization.GetGuid(entry, c, SerializationConstants.ClosedCaptionsAssetGuid, ref closedCaptionsGuid))
            {
                // Listeners hear about captions only when the stored guid really changes, but the
                // entry counts as handled either way.
                if (Model.Properties.ClosedCaptionsAssetGuid != closedCaptionsGuid)
                {
                    Model.Properties.ClosedCaptionsAssetGuid = closedCaptionsGuid;
                    NotifyClosedCaptionsChanged();
                }
                return true;
            }

            if (Zaldaren.Runtime.Serialization.Serialization.GetEnumValue<AdvanceMode>(entry, SerializationConstants.AdvanceMode, Model.Properties.AdvanceMode))
                return true;

            if (Zaldaren.Runtime.Serialization.Serialization.GetBoolean(entry, c, SerializationConstants.CompressOnPublish, Model.Properties.CompressOnPublish))
                return true;

            return false;
        }

        /// <summary>
        /// Entry names for the serialized sound settings, matched against the names of incoming
        /// entries.
        /// </summary>
        private static class SerializationConstants
        {
            public const string Volume = "volume";
            public const string Mute = "mute";
            public const string Loop = "loop";
            public const string PlayAll = "playall";
            public const string OriginalFilename = "originalFilename";
            public const string ClosedCaptionsAssetGuid = "closedCaptionsAssetGuid";
            public const string AdvanceMode = "advancemode";
            public const string CompressOnPublish = "compressOnPublish";
        }
        
        /// <summary>
        /// Subscribes Project_Saving to the current project's Saving event at most once per
        /// instance. hooksaving is cleared even when no project is current, so a later call
        /// subscribes nothing.
        /// </summary>
        public void BindEvents()
        {
            if (this.hooksaving)
            {
                if (ProjectProvider.Current != null)
                {
                    ((IProjectBase)ProjectProvider.Current).Saving += this.Project_Saving;
                }
                this.hooksaving = false;
            }
        }
        
        /// <summary>
        /// Unhooks from the current project's Saving event and closes the audio of every time-layer
        /// context, passing true.
        /// </summary>
        protected override void DisposeManagedResources()
        {
            base.DisposeManagedResources();
            if (ProjectProvider.Current != null)
            {
                ((IProjectBase)ProjectProvider.Current).Saving -= this.Project_Saving;
            }
            
            TimeLayerContexts.ForEach(item =>
                                            {
                                                ((ISoundTimeLayerContext)item).CloseAudio(true);
                                            });
        }
        /// <summary>
        /// Stays true until the first BindEvents call.
        /// </summary>
        private bool hooksaving = true;
        /// <summary>
        /// On save, a loaded sound whose AudioApi still needs an MP3 is written to a temporary WAV
        /// and converted next to it at 44.1 kHz and 192 kbps. The MP3 is then added as a recorded
        /// audio asset that keeps the WAV as its working wave. A shape without an owner is skipped.
        /// </summary>
        private void Project_Saving(object sender, EventArgs e)
        {
            if (this.Owner == null) return;
            if (IsLoaded && AudioAPI.NeedsToSaveMp3)
            {
                var workingfile = AudioAPI.SaveAsTempFile();
                // The MP3 takes the temp file's path with only the extension changed, e.g. rec.wav
                // gives rec.mp3 in the same folder.
                var mp3 = Path.ChangeExtension(workingfile, ".mp3");
                // convert our file into mp3 and save it as a new asset
                var ok = Zaldaren.Audio.Design.AudioConversion.Wav2Mp3(workingfile, mp3,
                                                                         progress: null,
                                                                         frequency: Zaldaren.Audio.Design.Frequencies.Hz44100,
                                                                         encodingBitrate: Zaldaren.Audio.Design.EncodingBitrates.Kbitrate192);

                // If conversion fails, NeedsToSaveMp3 stays set, so the next save tries again.
                if (ok)
                {
                    var audioAsset = ((IProjectBase) this.Project).Assets.CreateAudioAsset(mp3, workingfile,
                                                                                            AudioImportSource.Recorded,
                        mutableAudioAsset =>
                                                                                                {
                                                        mutableAudioAsset.CalculateDisplayName(Resources.Recorded);
                                                        mutableAudioAsset.WorkingWave = workingfile;
                                                    }, workingfile);
                    // The current asset is replaced, and the flag cleared, only when an asset was
                    // actually created.
                    if (audioAsset != null)
                    {
                        Asset = audioAsset as IAudioAsset;
                        AudioAPI.NeedsToSaveMp3 = false;
                    }
                }
            }
        }
        /// <summary>
        /// OnMediaComplete is the only supported event id, compared without regard to case.
        /// </summary>
        public override bool SupportsEvent(string eventId)
        {
            if (string.Compare(eventId, "OnMediaComplete", StringComparison.OrdinalIgnoreCase) == 0)
            {
                return true;
            }

            return false;
        }
        /// <summary>
        /// Reads 0 while muted and the stored volume otherwise. The setter compares against the
        /// stored value, not the getter, so a muted sound storing 80 ignores a set to 80 but
        /// records a set to 0.
        /// </summary>
        public int Volume
        {
            get => Model.Properties.Mute ? 0 : (int)Model.Properties.Volume;
            set
            {
                if (Model.Properties.Volume != value)
                {
                    // RegisterUndo gets the write as a callback, plus a getter for the current
                    // value and the new value. The callback stores the volume and marks the shape
                    // dirty.
                    this.RegisterUndo(oldValue =>
                                        {
                                            Model.Properties.Volume = oldValue;
                                            this.MakeDirty();
                                        }, () => Model.Properties.Volume, value, Resources.Volume);
                }
            }
        }
        /// <summary>
        /// Mute, Loop, PlayAll and CompressOnPublish share one pattern: an equal value is ignored;
        /// otherwise an undo step with a resource name is recorded before the model is written, and
        /// the shape is then marked dirty.
        /// </summary>
        public bool Mute
        {
            get => Model.Properties.Mute;
            set
            {
                if (Model.Properties.Mute != value)
                {
                    this.RegisterUndo(Resources.Mute);
                    Model.Properties.Mute = value;
                    this.MakeDirty();
                }
            }
        }
        public bool Loop
        {
            get => Model.Properties.Loop;
            set
            {
                if (Model.Properties.Loop != value)
                {
                    this.RegisterUndo(Resources.Loop);
                    Model.Properties.Loop = value;
                    this.MakeDirty();
                }
            }
        }
        public bool PlayAll
        {
            get => Model.Properties.PlayAll;
            set
            {
                if (Model.Properties.PlayAll != value)
                {
                    this.RegisterUndo(Resources.PlayAcrossSlides);
                    Model.Properties.PlayAll = value;
                    this.MakeDirty();
                }
            }
        }
        public bool CompressOnPublish
        {
            get => Model.Properties.CompressOnPublish;
            set
            {
                if (Model.Properties.CompressOnPublish != value)
                {
                    this.RegisterUndo(Resources.CompressOnPublishTransactionName);
                    Model.Properties.CompressOnPublish = value;
                    this.MakeDirty();
                }
            }
        }

        /// <summary>
        /// Compares the extension of the asset's original file with the default MP3 extension,
        /// ignoring case, so track.MP3 qualifies and track.wav does not.
        /// </summary>
        public bool SupportsCompressOnPublish => Path.GetExtension(Asset.OriginalFilename).Equals(AudioDefaultsSettings.FileExtentionMp3, StringComparison.InvariantCultureIgnoreCase);

        public override bool SupportsMotionPathAnimation => false;
        
        public override bool SupportsStates => false;
        
        public override bool CanChangeShapeType => false;

        /// <summary>
        /// The caption strings of the captions asset serve as this shape's AI input text.
        /// </summary>
        public override IEnumerable<string> AiSubInputText => ClosedCaptionsAssetHelper.GetCaptionStrings(this.ClosedCaptionsAsset);

        public override AiSubInputType AiSubInputType => AiSubInputType.ClosedCaptions;

        #region IAdvanceMode Members
        /// <summary>
        /// Raised by NotifyAdvanceModeChanged.
        /// </summary>
        public event EventHandler AdvanceModeChanged;
        internal void NotifyAdvanceModeChanged()
        {
            AdvanceModeChanged?.Invoke(this, EventArgs.Empty);
        }
        /// <summary>
        /// The interface setter first goes through the AdvanceMode property, which records undo,
        /// marks dirty, notifies and invalidates the sound context. It then raises
        /// AdvanceModeChanged a second time, marks dirty with true, and invalidates each context
        /// layer that exists.
        /// </summary>
        AdvanceMode IAdvanceMode.Mode
        {
            get => AdvanceMode;
            set
            {
                if (AdvanceMode != value)
                {
                    AdvanceMode = value;
                    NotifyAdvanceModeChanged();
                    MakeDirty(true);
                    foreach (var item in TimeLayerContexts)
                    {
                        if (item.Layer != null)
                        {
                            item.Layer.Invalidate();
                        }
                    }
                }
            }
        }        
        bool IAdvanceMode.Supported => this.SupportsAdvanceMode;
        public bool SupportsAdvanceMode => true;
        #endregion    
        /// <summary>
        /// The start mode is stored in the model; a real change records a StartPlaying undo step
        /// before the write and then runs OnAdvancedModeChanged.
        /// </summary>
        public AdvanceMode AdvanceMode
        {
            get => Model.Properties.AdvanceMode;
            set
            {
                if (Model.Properties.AdvanceMode != value)
                {
                    this.RegisterUndo(Resources.StartPlaying);
                    Model.Properties.AdvanceMode = value;
                    this.OnAdvancedModeChanged(EventArgs.Empty);
                }
            }
        }
        /// <summary>
        /// Marks dirty with false, raises AdvanceModeChanged and invalidates the current context
        /// when it is a sound context.
        /// </summary>
        protected void OnAdvancedModeChanged(EventArgs e)
        {
            this.MakeDirty(false);
            NotifyAdvanceModeChanged();
            var tlc = this.TimeLayerContext as ISoundTimeLayerContext;
            tlc?.Invalidate();
        }
        /// <summary>
        /// Derives the start mode from the slide: OnPointerClick when no play-media trigger targets
        /// this shape's Guid, and WithPrevious when one does. A differing mode is applied through
        /// the AdvanceMode setter, and OnAdvancedModeChanged then runs again with the incoming
        /// args.
        /// </summary>
        public override void OnSlideTriggersChanged(EventArgs e)
        {
            base.OnSlideTriggersChanged(e);
            var mode = Slide.FindTriggerByAction(Zaldaren.Design.Triggers.Action.playMedia, Guid) == null ? AdvanceMode.OnPointerClick : AdvanceMode.WithPrevious;
            if (AdvanceMode != mode)
            {
                AdvanceMode = mode;
                OnAdvancedModeChanged(e);
            }
        }
        /// <summary>
        /// The cached captions asset is dropped before the base restore, so the next
        /// ClosedCaptionsAsset read looks up the model's guid again instead of returning the
        /// earlier cached asset.
        /// </summary>
        public override void Restore(IHistoryState state)
        {
            this.closedCaptionsAsset = null;
            base.Restore(state);
        }
        /// <summary>
        /// Sound contexts are built on SoundTimeLayerContextModel.
        /// </summary>
        protected override TimeLayerContextModel CreateTimeLayerContextModel() => new SoundTimeLayerContextModel();

        /// <summary>
        /// After the base timeline handling, the same cut is applied to the audio; the context is
        /// cast directly, so it must be a sound context.
        /// </summary>
        protected override void OnTimeRemoved(ITimeLayerContext context, TimeRemoveOperation operation, int start, int duration)
        {
            base.OnTimeRemoved(context, operation, start, duration);
            this.SyncAudioToRemove((ISoundTimeLayerContext)context, operation, start, duration);
        }

        /// <summary>
        /// Turns a timeline removal into a selection in the audio and deletes it.
        /// BeginDeleteOverride selects the first duration ms, AfterDeleteOverride the last duration
        /// ms, and Remove the span from start to start plus duration. For example, cutting 2000 ms
        /// from the end of a 10000 ms sound selects 8000 to 10000. Fade, Split and SplitAndSplice
        /// leave the audio as it is.
        /// </summary>
        public void SyncAudioToRemove(ISoundTimeLayerContext context, TimeRemoveOperation operation, int start, int duration)
        {
            bool wasRemoved = false;
            switch (operation)
            {
                case TimeRemoveOperation.BeginDeleteOverride:
                    context.AudioAPI.SelectionStartMilliseconds = 0;
                    context.AudioAPI.SelectionEndMilliseconds = duration;
                    wasRemoved = true;
                    break;
                case TimeRemoveOperation.AfterDeleteOverride:
                    context.AudioAPI.SelectionStartMilliseconds = context.AudioAPI.DurationInMs - duration;
                    context.AudioAPI.SelectionEndMilliseconds = context.AudioAPI.DurationInMs;
                    wasRemoved = true;
                    break;
                case TimeRemoveOperation.Remove:
                    context.AudioAPI.SelectionStartMilliseconds = start;
                    context.AudioAPI.SelectionEndMilliseconds = start + duration;
                    wasRemoved = true;
                    break;
                case TimeRemoveOperation.Fade:
                    break;
                case TimeRemoveOperation.SplitAndSplice:
                    break;
                case TimeRemoveOperation.Split:
                    break;
            }

            // Selection and playhead are zeroed only after a delete has run.
            if (wasRemoved)
            {
                context.AudioAPI.Delete();
                context.AudioAPI.SelectionStartMilliseconds = 0;
                context.AudioAPI.SelectionEndMilliseconds = 0;
                context.AudioAPI.PlayheadPositionMilliseconds = 0;
            }
        }
        /// <summary>
        /// Undo and redo of a time removal are repeated on the AudioApi's own history after the
        /// base has handled the timeline.
        /// </summary>
        protected override void OnRemoveTimeUndo(ITimeLayerContext context)
        {
            base.OnRemoveTimeUndo(context);
            UndoAudioApi(context);
        }
        
        protected override void OnRemoveTimeRedo(ITimeLayerContext context)
        {
            base.OnRemoveTimeRedo(context);
            RedoAudioApi(context);
        }

        /// <summary>
        /// A context that is not a sound context is skipped.
        /// </summary>
        private static void UndoAudioApi(ITimeLayerContext context)
        {
            var ap = context as ISoundTimeLayerContext;
            if (ap != null)
            {
                ap.AudioAPI.Undo();
            }
        }
        private static void RedoAudioApi(ITimeLayerContext context)
        {
            var ap = context as ISoundTimeLayerContext;
            if (ap != null)
            {
                ap.AudioAPI.Redo();
            }
        }

        public override bool IsNonVisual => true;

        public override bool CanChangeZOrder => false;

        public override bool CanHyperlink => false;

        /// <summary>
        /// Within one undo group, volume goes back to 50 and mute, loop and play-across-slides are
        /// switched off; compress-on-publish and start mode keep their values.
        /// </summary>
        public override void Reset()
        {
            using (this.UndoManager.BeginUndoGrouping(Resources.ResetSound))
            {
                this.Volume = 50;
                this.Mute = false;
                this.Loop = false;
                this.PlayAll = false;
            }
        }

        /// <summary>
        /// Shows the file name of the asset's original file, e.g. intro.wav, when one exists, and
        /// the stored name otherwise; the setter writes the stored name.
        /// </summary>
        public override string Name
        {
            get
            {
                var asset = this.Asset;
                if (asset != null && !string.IsNullOrEmpty(asset.OriginalFilename))
                {
                    return Path.GetFileName(asset.OriginalFilename);
                }
                return base.Name;
            }
            set => base.Name = value;
        }
        /// <summary>
        /// After the base handling, NotifyTimeChanged is raised for each asset change.
        /// </summary>
        protected override void OnAssetChanged(EventArgs e)
        {
            base.OnAssetChanged(e);
            this.NotifyTimeChanged();
        }
        internal void ClearWave()
        {
            lock (this.wavelocker)
            {
                if (this.wavepath != null)
                {
                    this.wavepath.Dispose();
                    this.wavepath = null;
                }
            }
        }
        /// <summary>
        /// Written only by Edit, which resets it to empty.
        /// </summary>
        private SizeF DesiredWaveSize
        {
            get => this._desiredwavesize;
            set => this._desiredwavesize = value;
        }

        /// <summary>
        /// Worker fetched from TaskServer under the name "Sound".
        /// </summary>
        public AsyncTaskWorker SoundTaskServer => TaskServer.GetInstance("Sound", false);

        public bool IsPathDirty { get; set; }

        protected override Type LayerType => typeof(SoundLayer);
        public override bool CanSize => false;
        
        /// <summary>
        /// Raised through NotifyPlaying when the AudioApi or the asset reports that playback
        /// started.
        /// </summary>
        public event EventHandler Playing;

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        private void OnPlaying(EventArgs e)
        {
            Playing?.Invoke(this, e);
        }
        internal void NotifyPlaying()
        {
            this.OnPlaying(EventArgs.Empty);
        }

        /// <summary>
        /// Raised through NotifyStopped from InternalStop.
        /// </summary>
        public event EventHandler Stopped;
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        private void OnStopped(EventArgs e)
        {
            Stopped?.Invoke(this, e);
        }
        internal void NotifyStopped()
        {
            this.OnStopped(EventArgs.Empty);
        }
        
        /// <summary>
        /// With an AudioApi, the audio is first saved to its temp file and then played. Without
        /// one, the asset plays at Volume, which is 0 when muted. Each handler is removed before it
        /// is added, so repeated calls leave one subscription.
        /// </summary>
        public void Play()
        {
            if (AudioAPI != null)
            {
                AudioAPI.SaveAsTempFile();
                AudioAPI.Play();
                AudioAPI.Playing -= this.asset_Playing;
                AudioAPI.Playing += this.asset_Playing;
                AudioAPI.Stopped -= this.asset_Stopped;
                AudioAPI.Stopped += this.asset_Stopped;
                AudioAPI.OnAudioApiEvent -= AudioAPI_OnAudioApiEvent;
                AudioAPI.OnAudioApiEvent += AudioAPI_OnAudioApiEvent;
            }
            else
            {
                if(this.Asset is IAudioAsset asset)
                {
                    asset.Playing -= this.asset_Playing;
                    asset.Playing += this.asset_Playing;
                    asset.Stopped -= this.asset_Stopped;
                    asset.Stopped += this.asset_Stopped;
                    asset.Play(this.Volume);
                }
            }
        }
        /// <summary>
        /// Stops the AudioApi only while it reports playing; when there is no AudioApi, the asset
        /// is stopped.
        /// </summary>
        public void Stop()
        {
            if (AudioAPI != null)
            {
                if(AudioAPI.IsPlaying)
                {
                    AudioAPI.Stop();
                }
            }
            else
            {
                if (this.Asset is IAudioAsset asset)
                {
                    asset.Stop();
                }
            }
        }

        /// <summary>
        /// Opens the asset's editor; deletesound stays false unless the editor sets it. A returned
        /// asset replaces the current one inside an undo group. After that, an existing AudioApi is
        /// closed, rebound to the asset with true and invalidated.
        /// </summary>
        public void Edit(out bool deletesound)
        {
            deletesound = false;
            if(this.Asset is IAudioAsset audioAsset)
            {
                var newasset = audioAsset.Edit(out deletesound);
                if(newasset != null)
                {
                    this.DesiredWaveSize = SizeF.Empty;
                    using (this.UndoManager.BeginUndoGrouping(Resources.SoundEdit))
                    {
                        this.Asset = newasset;
                    }
                    var tlc = this.SoundTimeLayerContext;
                    if(tlc != null && tlc.AudioAPI != null)
                    {
                        tlc.AudioAPI.Close();
                        tlc.BindToAsset(true);
                        tlc.Invalidate();
                    }
                }
            }
        }

        /// <summary>
        /// Asks the AudioApi first and the asset second, and returns false when neither exists.
        /// </summary>
        public bool IsPlaying
        {
            get
            {
                if (this.AudioAPI != null)
                {
                    return this.AudioAPI.IsPlaying;
                }
                else if (this.Asset is IAudioAsset audioAsset)
                {
                    return audioAsset.IsPlaying;
                }
                return false;
            }
        }

        /// <summary>
        /// Null when there is no sound context or when that context has no AudioApi.
        /// </summary>
        public AudioApi AudioAPI
        {
            get { return this.SoundTimeLayerContext != null && this.SoundTimeLayerContext.AudioAPI != null ? this.SoundTimeLayerContext.AudioAPI : null; }
        }

        /// <summary>
        /// False without a time-layer context; otherwise the context is cast to a sound context and
        /// its answer is returned.
        /// </summary>
        public bool HasAudioAPI
        {
            get { return this.TimeLayerContext != null && this.SoundTimeLayerContext.HasAudioAPI; }
        }

        public bool IsLoaded
        {
            get { return this.SoundTimeLayerContext != null ? this.SoundTimeLayerContext.IsLoaded : false; }
        }

        /// <summary>
        /// A Stop event from the AudioApi runs the same cleanup as Stopped, with the current
        /// AudioApi as sender.
        /// </summary>
        void AudioAPI_OnAudioApiEvent(AudioApiEventArgs e)
        {
            if(e.MessageType == AudioApiEventType.Stop)
            {
                this.InternalStop(this.AudioAPI);
            }
        }
        
        private void asset_Playing(object sender, EventArgs e)
        {
            this.NotifyPlaying();
        }
        private void asset_Stopped(object sender, EventArgs e)
        {
            InternalStop(sender);
        }

        /// <summary>
        /// Playing and Stopped are unhooked only when the sender is an AudioApi; an asset keeps its
        /// handlers until Play swaps them. The shape's Stopped event is raised in both cases.
        /// </summary>
        private void InternalStop(object sender)
        {
            if (sender is AudioApi apia)
            {
                apia.Playing -= this.asset_Playing;
                apia.Stopped -= this.asset_Stopped;
            }
            this.NotifyStopped();
        }

        /// <summary>
        /// Stacks sound icons upward, one icon height apart: total is the count of ISound shapes
        /// minus one, times the height. With 3 sounds of height 29, total is 58. On a plain slide x
        /// is -38, left of the slide, and y is slide height - 29 - 58. With a default shape, the
        /// icon sits 38 left of it with the stack ending at its bottom; with no default shape it is
        /// placed at (0, -58).
        /// </summary>
        private void SetDefaultLocation()
        {
            var size = Size;
            var total = -1.0f;
            foreach (IShape item in Slide.Shapes)
            {
                if (item is ISound)
                {
                    total += 1.0f;
                }
            }
            total = size.Height * total;
            var sd = this.Slide as IShapeState;
            if (sd != null)
            {
                var shape = sd.DefaultShape;
                if (shape != null)
                {
                    total = shape.Bottom - size.Height - total;
                    Location = new RectangleF(shape.Left - (size.Width + 8), total, size.Width, size.Height);
                }
                else
                {
                    Location = new RectangleF(0, -total, size.Width, size.Height);
                }
            }
            else
            {
                total = this.Slide.Size.Height - size.Height - total;
                Location = new RectangleF(-(size.Width + 8), total, size.Width, size.Height);
            }
        }

        /// <summary>
        /// Direct cast: a context of another type throws, and null stays null.
        /// </summary>
        public ISoundTimeLayerContext SoundTimeLayerContext => (ISoundTimeLayerContext)this.TimeLayerContext;

        /// <summary>
        /// The model is named after the type's default name and the shape takes the fixed 30 by 29
        /// size.
        /// </summary>
        protected override void InitializeShape()
        {
            base.InitializeShape();
            Model.Name = DefaultTypeName;
            Size = DefaultSize;
        }
        public override string PluralTriggerDescription => Resources.TheSounds;
        protected override string DefaultTypeName
        {
            get { return Resources.Sound; }
        }

        /// <summary>
        /// Creates an audio asset from fileName with the given import source. A non-blank
        /// customName becomes the display name with the asset's own extension, e.g. Intro gives
        /// Intro.mp3. The shape is then initialized from that asset.
        /// </summary>
        public void Initialize(ISlideBase slide, string fileName, string customName = null, AudioImportSource importSource = AudioImportSource.Encyclopedia)
        {
            if (fileName == null)
                throw new ArgumentNullException(nameof(fileName));

            var asset = ((IProjectBase) slide.Project).Assets.CreateAudioAsset(fileName, fileName, importSource,
                                                  mutableAudioAsset =>
                                                              {
                                                                  if (!string.IsNullOrWhiteSpace(customName))
                                                                  {
                                                                      mutableAudioAsset.DisplayName = Path.ChangeExtension(customName, mutableAudioAsset.AssetFileExtension);
                                                                  }
                                                              });
            this.Initialize(slide, asset);
        }

        /// <summary>
        /// The asset is set before Initialize(slide) runs.
        /// </summary>
        public void Initialize(ISlideBase slide, IAudioAsset asset, IGenerationData generationData = null)
        {
            if (asset == null)
                throw new ArgumentNullException(nameof(asset));
            
            Asset = asset;
            Initialize(slide);
        }

        /// <summary>
        /// A non-null asset also renames the model after its working file, e.g. folder/take1.wav
        /// gives take1.wav; null leaves the name alone.
        /// </summary>
        public override IAsset Asset 
        { 
            get => base.Asset; 
            set
            {
                base.Asset = value;
                if (value != null)
                    Model.Name = Path.GetFileName(Asset.WorkingFilename);
            }
        }

        /// <summary>
        /// Keeps the start time of the current context and removes all contexts, last first so the
        /// indices stay valid. A fresh context is created, added and given that start. It opens the
        /// working wave when the asset is audio, takes the audio's duration, and has its wave
        /// images rebuilt. This needs an existing context and, afterwards, an AudioApi.
        /// </summary>
        public void ChangeAsset(IAsset asset)
        {
            Asset = asset;
            OriginalFilename = null;
            var time = TimeLayerContext.StartTime;
            for (int i = TimeLayerContexts.Count - 1; i >= 0; i--)
            {
                TimeLayerContexts.Remove(TimeLayerContexts[i]);
            }
            var ctx = (ISoundTimeLayerContext)this.CreateTimeLayerContext(0, 0);
            TimeLayerContexts.Add(ctx);
            ctx.StartTime = time;
            if (asset is IAudioAsset ssa)
            {
                SoundTimeLayerContext.AudioAPI.OpenFile(ssa.WorkingWave);
            }
            ctx.Duration = SoundTimeLayerContext.AudioAPI.DurationInMs;
            ((SoundTimeLayer)ctx.Layer).UpdateWaveImages();
        }
        /// <summary>
        /// Sets the context duration from the audio, places the icon and selects only this shape;
        /// it needs an AudioApi to be present.
        /// </summary>
        public void LoadTimeline()
        {
            TimeLayerContext.Duration = SoundTimeLayerContext.AudioAPI.DurationInMs;
            SetDefaultLocation();
            SelectOnly(ShapeSelectionReason.Added);
        }

        protected override StockImages TimeLayerIconType => StockImages.SMALLML2MUSIC;

        /// <summary>
        /// Whatever value is passed, only the user-defined-location flag is cleared.
        /// </summary>
        protected override void SetUserDefinedSizeCore(bool value)
        {
            this.SetState(ShapeStateFlags.UserDefinedLocation, false);
        }

        /// <summary>
        /// Fixed 30 by 29 icon: minimum and maximum equal the default, and CanSize is false.
        /// </summary>
        public override Size DefaultSize => new Size(30, 29);
        public override Size MaximumSize => this.DefaultSize;
        public override Size MinimumSize => this.DefaultSize;

        /// <summary>
        /// Reading this property stops a playing sound before the base answer is returned.
        /// </summary>
        public override bool CanDelete
        {
            get
            {
                if(this.IsPlaying)
                {
                    this.Stop();
                }
                return base.CanDelete;
            }
        }

        /// <summary>
        /// Marks the shape dirty through InternalMakeDirty; publishing calls it when the AudioApi
        /// still needs to save an MP3.
        /// </summary>
        public void DirtyForPublish()
        {
            InternalMakeDirty();
        }

        /// <summary>
        /// Needs an asset, a context and an AudioApi. While scrubbing a timeline whose time manager
        /// is not this context's root, nothing is built. Otherwise the audio is bound if it is not
        /// loaded, and AudioPublisher builds the player audio, whose events receive the shape's
        /// triggers. Null is returned on every path.
        /// </summary>
        protected override P.StageObjects.bwStageObject CreateStageObject(IPlayerService service, P.bwSlideBase slide)
        {
            var audioApi = this.SoundTimeLayerContext?.AudioAPI;

            if (this.Asset != null && this.TimeLayerContext != null && audioApi != null)
            {
                if (service.Scrubbing
                    && ProjectFile.TimelineService != null
                    && ProjectFile.TimelineService.TimeManager != null
                    && this.TimeLayerContext.RootTimeParent != null
                    && ProjectFile.TimelineService.TimeManager != TimeLayerContext.RootTimeParent)
                {
                    return null;
                }

                if (!audioApi.IsLoaded)
                {
                    SoundTimeLayerContext.BindToAsset();
                }

                var waveAsyncTaskStatus = SoundTimeLayerContext.SoundTimeLayerRenderer.WavePathAsyncStatus;
                if (waveAsyncTaskStatus != null)
                {
                    // Waits at most 5 seconds, then cancels any wave path work still running on
                    // the AudioApi.
                    waveAsyncTaskStatus.WaitToComplete(5000);
                    audioApi.CancelGetWaveGraphicsPath();
                }

                if (audioApi.NeedsToSaveMp3)
                    DirtyForPublish();

                var bwAudio = AudioPublisher.CreateBwAudio(service, slide, audioApi,
                                                           new AudioPublisher.Args()
                                                                   { 
                                                                       Asset = this.Asset,
                                                                       ClosedCaptionedAsset = this.ClosedCaptionsAsset,
                                                                       UniqueKey = this.UniqueKey, 
                                                                       CompressOnPublish = CompressOnPublish 
                                                                   });
                if (bwAudio != null)
                {
                    var bwSlide = slide;
                    // Triggers are published into this list, so it is created when missing.
                    bwAudio.Events = bwAudio.Events ?? new List<Zaldaren.Bridgewater.Player.Events.bwEvent>();

                    Triggers.Publish(service, bwAudio.Events, bwAudio, bwSlide);
                }
            }
            return null;
        }

        /// <summary>
        /// With no asset, no actions are added. On a slide that is not IShapeState, a keyed sound
        /// in OnPointerClick mode gets seek to 0, play and set-volume actions at its start time;
        /// the volume sent is 0 when muted.
        /// </summary>
        protected override void AddPlayerEventsCore(Zaldaren.Player.IPlayerService service, IPlayerTimeline timeLine, Zaldaren.Bridgewater.Player.Objects.StageObjects.bwStageObject stageObj)
        {
            if(this.Asset == null)
            {
                return;
            }
            var uniqueKey = this.UniqueKey;

            if(!(Slide is IShapeState) && !string.IsNullOrEmpty(uniqueKey) && AdvanceMode == AdvanceMode.OnPointerClick)
            {
                var start = this.StartTime;
                timeLine.AddAction(start, new Zaldaren.Bridgewater.Player.Actions.Media.bwActMediaSeek(uniqueKey, 0));
                timeLine.AddAction(start, new Zaldaren.Bridgewater.Player.Actions.Media.bwActMediaPlay(uniqueKey));
                timeLine.AddAction(start, new Zaldaren.Bridgewater.Player.Actions.Media.bwActSetVolume(uniqueKey, Volume));
            }
        }

        protected override bool InternalCanHaveTriggers => true;
        
        /// <summary>
        /// Once the contexts are deserialized, each one is rebound to the asset with true.
        /// </summary>
        private void TimeLayerContexts_Deserialized(object sender, EventArgs e)
        {
            TimeLayerContexts.ForEach(item =>
                                            {
                                                ((ISoundTimeLayerContext)item).BindToAsset(true);
                                            });
        }

        /// <summary>
        /// Adds the captions guid when it is set, then the sound's asset guid if it is missing. For
        /// example, base [A] with captions C gives [A, C], and A is not added twice.
        /// </summary>
        public override List<Guid> GetAssetGuids()
        {
            var guids = base.GetAssetGuids();

            if (Model.Properties.ClosedCaptionsAssetGuid != Guid.Empty)
            {
                guids.Add(Model.Properties.ClosedCaptionsAssetGuid);   
            }

            if (guids != null)
            {
                var assetGuid = this.AssetGuid;
                if (guids.IndexOf(assetGuid) == -1)
                {
                    guids.Add(assetGuid);
                }
            }
            return guids;
        }

        /// <summary>
        /// The asset guid is read before the base replacement runs. If the replaced asset is the
        /// sound's own, ChangeAsset rebuilds timing for the new asset. If the captions asset was
        /// replaced, the new one is set through the interface, which records undo.
        /// </summary>
        public override void ReplaceAsset(IReplacementAssetInfo replacementAssetInfo)
        {
            var guid = AssetGuid;
            base.ReplaceAsset(replacementAssetInfo);
            if (replacementAssetInfo.OldAsset.Guid == guid)
            {
                ChangeAsset(replacementAssetInfo.NewAsset);
            }

            if (Model.Properties.ClosedCaptionsAssetGuid == replacementAssetInfo.OldAsset.Guid)
            {
                ((IClosedCaptionedMedia<IClosedCaptionedAudio>) this).ClosedCaptionsAsset = replacementAssetInfo.NewAsset;
            }
        }
        
        #region IAssetUser Members

        /// <summary>
        /// Adds the captions guid as a weak reference next to the base references.
        /// </summary>
        public override void AddAssetReference(IAssetUsageCalculator calculator)
        {
            base.AddAssetReference(calculator);
            calculator.AddWeakReference(this, Model.Properties.ClosedCaptionsAssetGuid);
        }
        #endregion
        
        /// <summary>
        /// The getter casts the stored value to string. Setting null first clears OriginalFileName;
        /// the value is then written as the text of the SoundPropertiesOriginalFileNameModel
        /// element.
        /// </summary>
        public string OriginalFilename
        {
            get => (string)Model.Properties.OriginalFileName;
            set
            {
                if (value == null)
                {
                    Model.Properties.OriginalFileName = null;
                }
                Model.Properties.GetElement<SoundPropertiesOriginalFileNameModel>().Text = value;
            }
        }

        #region IPlayerProgress Members

        /// <summary>
        /// Adds 10 steps to the player's progress count for this shape.
        /// </summary>
        public Zaldaren.Player.ProgressCounts GetProgressStepCounts(Zaldaren.Player.IPlayerServiceState service)
        {
            return new ProgressCounts()
            {
                AdditionalStepCounts = 10
            };
        }

        #endregion
        
        /// <summary>
        /// Captions follow an asset change only when the new asset is media and either there was no
        /// old asset or the old one was media whose captions are the shape's current ones. A shape
        /// with other captions keeps them.
        /// </summary>
        protected override void OnAssetChanging(IAsset oldAsset, IAsset newAsset)
        {
            base.OnAssetChanging(oldAsset, newAsset);
            var ths = this as IClosedCaptionedAudio;
            if (ths != null)
            {
                var mediaAsset = newAsset as IMediaAsset;
                if (mediaAsset != null)
                {
                    if (oldAsset != null)
                    {
                        var oldMedia = oldAsset as IMediaAsset;
                        if (oldMedia == null || !oldMedia.HasClosedCaptions || oldMedia.ClosedCaptionsAsset != ths.ClosedCaptionsAsset)
                        {
                            return;
                        }
                    }
                    ths.ClosedCaptionsAsset = mediaAsset.ClosedCaptionsAsset;
                }
            }
        }

        /// <summary>
        /// Captions asset cached after lookup by the model's guid.
        /// </summary>
        private IAsset closedCaptionsAsset;

        /// <summary>
        /// Null without an asset collection. Otherwise the cache is returned, filled on first read
        /// from the guid; a guid that matches nothing leaves the cache null, so the lookup runs
        /// again on the next read.
        /// </summary>
        public IAsset ClosedCaptionsAsset
        {
            get
            {
                if (Assets == null)
                {
                    return null;
                }
                return closedCaptionsAsset ?? (closedCaptionsAsset = this.Assets.FindAsset(Model.Properties.ClosedCaptionsAssetGuid));
            }
            set
            {
                // An undo step is recorded on every set, even when the value does not change.
                this.RegisterUndo(oldValue =>
                                    {
                                        ((IClosedCaptionedMedia<IClosedCaptionedAudio>) this).ClosedCaptionsAsset = oldValue;
                                    }, value, Resources.SetClosedCaptionsAssetTransactionName);
                // A different value is cached and its guid stored, with Guid.Empty for null. If
                // the value matches but is null while a guid is still stored, such as a guid whose
                // asset cannot be found, the guid is cleared. Listeners are notified in all cases.
                if (((IClosedCaptionedMedia<IClosedCaptionedAudio>) this).ClosedCaptionsAsset != value)
                {
                    closedCaptionsAsset = value;
                    Model.Properties.ClosedCaptionsAssetGuid = closedCaptionsAsset?.Guid ?? Guid.Empty;
                    MakeDirty();
                }
                else if (Model.Properties.ClosedCaptionsAssetGuid != Guid.Empty && value == null)
                {
                    Model.Properties.ClosedCaptionsAssetGuid = Guid.Empty;
                    MakeDirty();
                }
                NotifyClosedCaptionsChanged();
            }
        }

        /// <summary>
        /// Dispatches a ClosedCaptionsChanged message for this shape through the application
        /// dispatcher.
        /// </summary>
        private void NotifyClosedCaptionsChanged()
        {
            ApplicationDispatcher.Messages.Dispatch(new ClosedCaptionsChanged(this));
        }

        /// <summary>
        /// The AudioApi is passed as a callback, so the context is read only when the wrapper calls
        /// it.
        /// </summary>
        CaptionableMediaAsset IClosedCaptionedMedia<IClosedCaptionedAudio>.CaptionableMediaAsset
        {
            get
            {
                return new CaptionableAudioAsset(Asset, () => SoundTimeLayerContext.AudioAPI);
            }
        }

        /// <summary>
        /// True only for an IAudioAsset when HasAsset is set.
        /// </summary>
        bool IClosedCaptionedMedia<IClosedCaptionedAudio>.SupportsImportedClosedCaptions
        {
            get { return Asset is IAudioAsset && HasAsset; }
        }

        /// <summary>
        /// Caption units, grouped under "Captions", are appended after the base items.
        /// </summary>
        protected override IEnumerable<ITranslationUnit> GetTranslationItemsForTarget(TranslationTarget target)
        {
            var items = base.GetTranslationItemsForTarget(target);
            var ccItems = ClosedCaptionsAssetHelper.GetTranslationItems((IClosedCaptionedAudio) this, UniqueKey, DisplayName, ClosedCaptionsAsset, "Captions");

            return items.Concat(ccItems);
        }

        bool IDialConversionMetaData.CanConvertToDial => false;

        /// <summary>
        /// With an asset, the clipboard gets its working file as a file drop and the base data is
        /// not added.
        /// </summary>
        public override bool AddToClipboardData(System.Windows.Forms.IDataObject data)
        {
            if(this.Asset != null)
            {
                data.SetData(DataFormats.FileDrop, new string[] { this.Asset.WorkingFilename });
                return true;
            }
            return base.AddToClipboardData(data);
        }

        /// <summary>
        /// Explicit IShape member that forwards to the base history.
        /// </summary>
        void IShape.AddHistory(string actionName)
        {
            base.AddHistory(actionName);
        }

        /// <summary>
        /// One waveform request: asset, target size and time range in ms, plus the path it
        /// produces.
        /// </summary>
        private sealed class CreateWaveWorkPackage
        {
            public CreateWaveWorkPackage(IAudioAsset asset, SizeF dataSize, long fromMs, long toMs)
            {
                this.Asset = asset;
                this.DataSize = dataSize;
                this.FromMs = fromMs;
                this.ToMs = toMs;
            }

            public IAudioAsset Asset { get; private set; }
            public SizeF DataSize { get; private set; }
            public long FromMs { get; private set; }
            public long ToMs { get; private set; }
            public GraphicsPath Path { get; private set; }

            /// <summary>
            /// Rounds the size to whole units, e.g. 120.6 by 40.4 to 121 by 40, asks the asset for
            /// the path from FromMs to ToMs, and returns the same package with Path set.
            /// </summary>
            public static CreateWaveWorkPackage CreateWavePath(CreateWaveWorkPackage package)
            {
                package.Path = package.Asset.GetWavePathData(System.Drawing.Size.Round(package.DataSize), package.FromMs, package.ToMs);
                return package;
            }
        }
    }
}
