/*
 * Wraps a capture device, a playback device and two mixers behind one object that reports every
 * change through PropertyChanged. Open stores an IAudioReader and takes its format, and the
 * playback and recording paths both read that state. Playback is pull-driven: play_Open and
 * play_Done read the next chunk at readPosition and queue it on the player. Recording is
 * push-driven: rex_Data writes each captured buffer into the reader, but only when it also
 * implements IAudioReadWriter. Position is the player clock plus positionDelta, the offset of the
 * last seek. Setting PlayerID or RecorderID binds a mixer and caches its controls, and the
 * ControlChange handlers turn outside changes on those controls into notifications.
 */
using System;
using System.ComponentModel;

namespace Dalretro.Audio
{
    /// <summary>
    /// Библиотека для воспроизведения и записи звука
    /// </summary>

    public class RecordPlayer : INotifyPropertyChanged
    {
        /// <summary>
        /// Passes straight through to the player; setting it raises no PropertyChanged.
        /// </summary>
        public int VolumeScale
        {
            get => play.VolumeScale;
            set => play.VolumeScale = value;
        }

        /// <summary>
        /// rex captures and play renders; mixerRec and mixerPlay are pointed at their devices by
        /// RecorderID and PlayerID.
        /// </summary>
        RecorderEx rex = new RecorderEx();
        PlayerEx play = new PlayerEx();
        Mixer mixerRec = new Mixer();
        Mixer mixerPlay = new Mixer();

        /// <summary>
        /// When skipSilent is set, a captured buffer is written only if its peak sample is above
        /// this level.
        /// </summary>
        int silentLevel = 1000;
        bool skipSilent;
        int bufferSizeInMS = Helper.BufferSizeInMS;
        /// <summary>
        /// -1 means append at the end of the data; otherwise this is the write offset in ms, and it
        /// advances after each written buffer.
        /// </summary>
        int recordPosMs = -1;
        /// <summary>
        /// Byte length of one playback chunk, set by Open to 3000 ms of the current format.
        /// </summary>
        int size;
        /// <summary>
        /// Byte offset in the reader of the next chunk AddData will queue.
        /// </summary>
        int readPosition;
        WriteMode recordMode;
        IntPtr format;
        IAudioReader readWriter;
        int volumeLevel;
        int position;
        /// <summary>
        /// Milliseconds added to the player clock, because the player restarts its clock from zero
        /// after every seek.
        /// </summary>
        int positionDelta;

        public const string VolumeScaleProperty = "VolumeScale";
        public const string StateProperty = "State";
        public const string VolumeLevelProperty = "VolumeLevel";
        public const string PositionProperty = "Position";
        public const string DurationProperty = "Duration";
        public const string RecorderLinesProperty = "RecorderLines";
        public const string RecorderLinesIndexProperty = "RecorderLinesIndex";
        public const string RecorderVolumeProperty = "RecorderVolume";
        public const string PlayerVolumeMuteProperty = "PlayerVolumeMute";
        public const string PlayerVolumeProperty = "PlayerVolume";
        public const string BufferSizeInMSProperty = "BufferSizeInMS";
        public const string SilentLevelProperty = "SilentLevel";
        public const string SkipSilentProperty = "SkipSilent";

        public int SilentLevel
        {
            get => silentLevel;
            set => silentLevel = value;
        }

        public bool SkipSilent
        {
            get => skipSilent;
            set => skipSilent = value;
        }

        public int RecorderVolume
        {
            get => GetVolume(intCtrlRec);
            set => SetVolume(intCtrlRec, value);
        }
        /// <summary>
        /// True only for readers that can also write; recording and writing are skipped otherwise.
        /// </summary>
        public bool CanRecord => readWriter is IAudioReadWriter;

        public int PlayerVolume
        {
            get => GetVolume(intCtrlPlay);
            set => SetVolume(intCtrlPlay, value);
        }

        /// <summary>
        /// Does nothing when the device exposed no such control, so volume setters are no-ops until
        /// a mixer is bound.
        /// </summary>
        private static void SetVolume(MixerIntControl intCtrl, int value)
        {
            if (intCtrl != null)
            {
                intCtrl.Value = value;
            }
        }

        private static int GetVolume(MixerIntControl intCtrl)
        {
            if (intCtrl == null) return 0;

            return intCtrl.Value;
        }

        /// <summary>
        /// Maps the mute control's value to bool, where any nonzero value is muted; reads false
        /// when there is no mute control.
        /// </summary>
        public bool PlayerVolumeMute
        {
            get
            {
                if (muteCtrl == null) return false;
                return (muteCtrl.Value != 0);
            }
            set
            {
                if (muteCtrl != null)
                {
                    muteCtrl.Value = (value == true) ? 1 : 0;
                }
            }
        }
        
        /// <summary>
        /// Cached by FillMixer and matched by ControlID and MixerID in the ControlChange handlers;
        /// they stay null until a device is bound.
        /// </summary>
        MixerMuteControl muteCtrl = null;
        MixerIntControl intCtrlPlay = null;
        MixerListControl listCtrl = null;
        MixerIntControl intCtrlRec = null;
        /// <summary>
        /// Returns an empty array rather than null when the recording side has no line selector.
        /// </summary>
        public MixerLine[] RecorderLines
        {
            get
            {
                if (listCtrl == null)
                {
                    return new MixerLine[] { };
                }
                return this.listCtrl.Lines;

            }
        }

        /// <summary>
        /// Reads -1 when there is no line selector, and setting it is then ignored.
        /// </summary>
        public int RecorderLinesIndex
        {
            get
            {
                if (listCtrl == null) { return -1; }
                return this.listCtrl.Value;
            }
            set
            {
                if (listCtrl != null)
                {
                    this.listCtrl.Value = value;
                }
            }
        }

        /// <summary>
        /// A MixerException clears only the playback controls and notifies, so bound views drop the
        /// volume and mute settings; listCtrl and intCtrlRec are untouched.
        /// </summary>
        public IntPtr PlayerID
        {
            get { return play.PlayerID; }
            set
            {
                play.PlayerID = value;
                mixerPlay.MixerNo = play.GetMixerNo();
                try
                {
                    var dl = mixerPlay.GetDestination(Mixer.Playback);
                    FillMixer(dl, false);
                }
                catch (MixerException)
                {
                    muteCtrl = null;
                    intCtrlPlay = null;
                    NotifyPropertyChanged(PlayerVolumeMuteProperty);
                    NotifyPropertyChanged(PlayerVolumeProperty);
                }
            }
        }

        /// <summary>
        /// A null destination clears that side's controls. Otherwise only control types that are
        /// found are replaced, and missing ones keep their previous value. Type checks run in
        /// order: list, then mute, then int. On the recording side a later int control on the
        /// destination overrides the one FillRecorderVolume picked from the selected source.
        /// </summary>
        private void FillMixer(DestinationLine dl, bool isRec)
        {
            if (dl == null)
            {
                if (isRec)
                {
                    intCtrlRec = null;
                    NotifyPropertyChanged(RecorderVolumeProperty);
                }
                else
                {
                    muteCtrl = null;
                    NotifyPropertyChanged(PlayerVolumeMuteProperty);
                    intCtrlPlay = null;
                    NotifyPropertyChanged(PlayerVolumeProperty);
                }
                return;
            }

            foreach (var ctrl in dl.Controls)
            {
                var listCtrl = ctrl as MixerListControl;
                if (listCtrl != null)
                {
                    this.listCtrl = listCtrl;
                    FillRecorderVolume(this.listCtrl);
                    NotifyPropertyChanged(RecorderLinesProperty);
                    NotifyPropertyChanged(RecorderLinesIndexProperty);

                    continue;
                }

                var muteCtrl = ctrl as MixerMuteControl;
                // Mute controls are kept only for playback; on the recording side they fall
                // through to the int check.
                if (muteCtrl != null & !isRec)
                {
                    this.muteCtrl = muteCtrl;
                    NotifyPropertyChanged(PlayerVolumeMuteProperty);

                    continue;
                }

                var intCtrl = ctrl as MixerIntControl;
                if (intCtrl != null)
                {
                    if (isRec)
                    {
                        this.intCtrlRec = intCtrl;
                        NotifyPropertyChanged(RecorderVolumeProperty);
                    }
                    else
                    {
                        this.intCtrlPlay = intCtrl;
                        NotifyPropertyChanged(PlayerVolumeProperty);
                    }
                    continue;
                }
            }
        }


        /// <summary>
        /// Rebinds the recording mixer to the recorder's device and refreshes the recorder
        /// controls; exceptions from GetDestination reach the caller here.
        /// </summary>
        public int RecorderID
        {
            get { return rex.RecorderID; }
            set
            {
                this.rex.RecorderID = value;
                mixerRec.MixerNo = rex.GetMixerNo();
                DestinationLine dl = mixerRec.GetDestination(Mixer.Recording);
                FillMixer(dl, true);
            }
        }

        public int BufferSizeInMS
        {
            get { return bufferSizeInMS; }
            set { SetBufferSize(value); }
        }

        /// <summary>
        /// Pushes the size to both devices only when it changes, and raises no notification.
        /// </summary>
        private void SetBufferSize(int value)
        {
            if (bufferSizeInMS != value)
            {
                bufferSizeInMS = value;

                play.BufferSizeInMS = bufferSizeInMS;
                rex.BufferSizeInMS = bufferSizeInMS;
            }
        }

        /// <summary>
        /// Every state change after construction comes through these device and mixer event
        /// handlers.
        /// </summary>
        public RecordPlayer()
        {
            rex.Open += rex_Open;
            rex.Data += rex_Data;
            rex.Close += rex_Close;

            play.Open += play_Open;
            play.Done += play_Done;
            play.Close += play_Close;

            mixerPlay.ControlChange += mixerPlay_ControlChange;
            mixerRec.ControlChange += mixerRec_ControlChange;
        }

        private static int driverProc(IntPtr dwID, int hdrvr, int uMsg, int lParam1, int lParam2)
        {
            return 0;
        }

        private static void AddDriver()
        {
        }

        /// <summary>
        /// When the line selector changes, the volume control is re-picked from the newly selected
        /// source before the index change is announced.
        /// </summary>
        void mixerRec_ControlChange(object sender, ControlChangeEventArgs e)
        {
            if (listCtrl != null && e.ControlID == this.listCtrl.ControlID &&
                e.MixerID == this.listCtrl.MixerID)
            {
                FillRecorderVolume(this.listCtrl);
                NotifyPropertyChanged(RecorderLinesIndexProperty);
                return;
            }

            if (intCtrlRec != null && e.ControlID == this.intCtrlRec.ControlID &&
                        e.MixerID == this.intCtrlRec.MixerID)
            {
                NotifyPropertyChanged(RecorderVolumeProperty);
            }
        }

        /// <summary>
        /// Takes the MixerLineID of the selected list item and finds the source with that ID under
        /// the selector's destination line. The source's last int control becomes intCtrlRec. If no
        /// source matches, intCtrlRec is kept. listCtrl.Value must index Lines, and MixerLine must
        /// be a DestinationLine, or this throws.
        /// </summary>
        private void FillRecorderVolume(MixerListControl listCtrl)
        {
            int index = listCtrl.Lines[listCtrl.Value].MixerLineID;
            MixerLine[] lines = ((DestinationLine)listCtrl.MixerLine).Sources;
            int count = 0;

            for (int i = 0; i < lines.Length; i++)
            {
                if (lines[i].MixerLineID == index)
                {
                    foreach (var ctrl in lines[i].Controls)
                    {
                        var intCtrl = ctrl as MixerIntControl;
                        if (intCtrl != null)
                        {
                            this.intCtrlRec = intCtrl;
                        }
                        else
                        {
                            count++;
                        }
                    }
                    return;
                }
            }
        }

        /// <summary>
        /// Forwards external mute or volume changes on the playback mixer as notifications.
        /// </summary>
        void mixerPlay_ControlChange(object sender, ControlChangeEventArgs e)
        {
            if (muteCtrl != null && e.ControlID == this.muteCtrl.ControlID &&
                e.MixerID == this.muteCtrl.MixerID)
            {
                NotifyPropertyChanged(PlayerVolumeMuteProperty);
                return;
            }

            if (intCtrlPlay != null && e.ControlID == this.intCtrlPlay.ControlID &&
                        e.MixerID == this.intCtrlPlay.MixerID)
            {
                NotifyPropertyChanged(PlayerVolumeProperty);
            }
        }

        /// <summary>
        /// Reports Stopped only if the recorder is not capturing and the player is not already
        /// reopened, so rex_Data closing the player during recording leaves the state InProgress.
        /// </summary>
        void play_Close(object sender, System.EventArgs e)
        {
            if (rex.State != DeviceState.InProgress &&
                play.State != DeviceState.Opened)
            {
                volumeLevel = 0;
                volumeData = null;
                NotifyPropertyChanged(VolumeLevelProperty);
                SetState(DeviceState.Stopped);
            }
        }

        private void ClearPosition()
        {
        }
       
        /// <summary>
        /// Queues the next chunk first so the player keeps data in hand, then meters the finished
        /// buffer. Position is the player clock plus positionDelta: after Play(5000), a clock of
        /// 1200 ms reports 6200.
        /// </summary>
        void play_Done(object sender, DoneEventArgs e)
        {
            AddData();

            var data = AudioCompressionManager.RecalculateData(play.Format, e.Data, -1);
            volumeLevel = GetMax(data);
            if (volumeDataLength > 0)
            {
                volumeData = AudioCompressionManager.RecalculateData(play.Format, e.Data, volumeDataLength);
            }

            NotifyPropertyChanged(VolumeLevelProperty);

            // A zero or negative sum is not reported, so Position keeps its previous value.
            int pos = (int)(play.GetPosition(TimeFormat.Milliseconds) + positionDelta);
            if (pos > 0)
            {
                SetPosition(pos);
            }

            if (e.IsEndPlaying)
            {
                play.ClosePlayer();
                ClearPosition();
            }
        }

        /// <summary>
        /// Does nothing unless the player is open and not stopped. An empty read marks the end of
        /// the data, and nothing more is queued.
        /// </summary>
        private void AddData()
        {
            if (play.State == DeviceState.NotOpened ||
                play.State == DeviceState.Stopped)
            {
                return;
            }
            var readData = readWriter.ReadDataInBytes(readPosition, size);
            if (readData.Length == 0) return;

            readPosition += readData.Length;
            play.AddData(readData);
        }

        /// <summary>
        /// The first chunk is queued before the state becomes InProgress.
        /// </summary>
        void play_Open(object sender, System.EventArgs e)
        {
            AddData();
            SetState(DeviceState.InProgress);
        }

        /// <summary>
        /// Ending a recording resets the meter and VolumeData and moves Position back to 0.
        /// </summary>
        void rex_Close(object sender, System.EventArgs e)
        {
            volumeLevel = 0;
            volumeData = null;
            NotifyPropertyChanged(VolumeLevelProperty);
            SetState(DeviceState.Stopped);
            SetPosition(0);
        }

        /// <summary>
        /// 0 turns off VolumeData; a positive value is the length passed to RecalculateData for
        /// each buffer.
        /// </summary>
        int volumeDataLength = 0;
        public int VolumeDataLength
        {
            get { return volumeDataLength; }
            set { volumeDataLength = value; }
        }

        /// <summary>
        /// Null until a buffer is metered with VolumeDataLength above 0, and reset to null whenever
        /// a device closes.
        /// </summary>
        short[] volumeData = null;
        public short[] VolumeData
        {
            get { return volumeData; }
        }


        /// <summary>
        /// Every captured buffer updates the meter, even when nothing is written. A written buffer
        /// closes any open player first, then goes to recordPosMs or the end. positionDelta is
        /// zeroed because Position now comes from the write offset.
        /// </summary>
        void rex_Data(object sender, DataEventArgs e)
        {
            if (CanRecord)
            {
                var data = AudioCompressionManager.RecalculateData(rex.Format, e.Data, -1);
                volumeLevel = GetMax(data);

                if (volumeDataLength > 0)
                {
                    volumeData = AudioCompressionManager.RecalculateData(rex.Format, e.Data, volumeDataLength);
                }

                NotifyPropertyChanged(VolumeLevelProperty);

                var readData = e.Data;
                // With skipSilent set and silentLevel 1000, a buffer peaking at 800 is dropped and
                // Position stays put, while one peaking at 1500 is written.
                if (skipSilent == false || silentLevel < volumeLevel)
                {
                    var wrw2 = readWriter as IAudioReadWriter;
                    if (wrw2 != null)
                    {
                        if (play.State != DeviceState.NotOpened)
                        {
                            play.ClosePlayer();
                        }

                        int pos;
                        if (recordPosMs > -1)
                        {
                            pos = RecordFrom(readData, wrw2);
                        }
                        else
                        {
                            pos = RecordEnd(readData, wrw2);
                        }
                        positionDelta = 0;
                        SetPosition(pos);
                        NotifyPropertyChanged(DurationProperty);
                    }
                }
            }
        }

        /// <summary>
        /// Appends the buffer, so the new position is simply the new Duration.
        /// </summary>
        private int RecordEnd(byte[] data, IAudioReadWriter wrw2)
        {
            wrw2.WriteData(data);
            return Duration;
        }

        /// <summary>
        /// A start past the end is pulled back to Duration so writing begins at the end. The
        /// returned end offset becomes the next start, so consecutive buffers follow one another.
        /// </summary>
        private int RecordFrom(byte[] data, IAudioReadWriter wrw2)
        {
            if (recordPosMs > Duration)
            {
                recordPosMs = Duration;
            }
            int start = Milliseconds2Bytes(format, recordPosMs);
            var end = wrw2.WriteData(data, start, this.recordMode);

            int pos = (int)Bytes2Milliseconds(format, end);
            recordPosMs = pos;

            return pos;
        }

        /// <summary>
        /// Multiplies in long before dividing so large offsets don't overflow: 48000 bytes at 16000
        /// bytes per second gives 3000 ms.
        /// </summary>
        private static long Bytes2Milliseconds(IntPtr format, long bytes)
        {
            var wf = AudioCompressionManager.GetWaveFormat(format);

            var msPercents = 1000L;
            return (bytes * msPercents) / wf.nAvgBytesPerSec;
        }

        private static int Milliseconds2Bytes(IntPtr format, int milliseconds)
        {
            return AudioCompressionManager.Milliseconds2Bytes(format, milliseconds);
        }

        private byte[] ClearSilent(byte[] data)
        {
            var format2 = AudioCompressionManager.GetCompatibleFormat(rex.Format, 1);
            var mp3Bytes = AudioCompressionManager.Convert(rex.Format, format2, data, false);
            Array.Clear(mp3Bytes, 0, mp3Bytes.Length);
            data = AudioCompressionManager.Convert(format2, rex.Format, mp3Bytes, false);
            return data;
        }

        /// <summary>
        /// Starts from 0, so negative samples never raise the result: {-3000, 200, 150} gives 200,
        /// and an empty or all-negative buffer gives 0.
        /// </summary>
        private static int GetMax(short[] arr)
        {
            int max = 0;
            foreach (var l in arr)
            {
                max = Math.Max(max, l);
            }
            return max;
        }

        void rex_Open(object sender, System.EventArgs e)
        {
            SetState(DeviceState.InProgress);
        }

        /// <summary>
        /// The combined state reported to listeners, changed only through SetState.
        /// </summary>
        DeviceState state;
        public DeviceState State
        {
            get { return this.state; }
        }

        /// <summary>
        /// The reader is stored before the audio checks, so a DsReader or AviReader without audio
        /// is kept but the state is not set to Opened and format is unchanged. The recorder takes
        /// the same format so recordings match the data.
        /// </summary>
        public void Open(IAudioReader readWriter)
        {
            this.readWriter = readWriter;
            if (this.readWriter is DsReader && !((DsReader)this.readWriter).HasAudio)
            {
                return;
            }
            if (this.readWriter is AviReader && !((AviReader)this.readWriter).HasAudio)
            {
                return;
            }
            if (this.readWriter is Mp3ReadWriter)
            {
                format = ((Mp3ReadWriter)this.readWriter).GetFormat();
            }
            else
            {
                format = this.readWriter.ReadFormat();
            }
            readPosition = 0;
            size = Milliseconds2Bytes(format, 3000);
            rex.Format = format;
            SetState(DeviceState.Opened);
            positionDelta = 0;
            SetPosition(0);
            NotifyPropertyChanged(DurationProperty);
        }

        private void SetState(DeviceState state)
        {
            this.state = state;
            NotifyPropertyChanged(StateProperty);
        }

        public FormatDetails FormatDetails
        {
            get { return AudioCompressionManager.GetFormatDetails(format, true); }
        }

        /// <summary>
        /// Resumes a paused player. Otherwise it opens a new one, and the first AddData reads from
        /// the current readPosition, which is not reset here.
        /// </summary>
        public void Play()
        {
            if (play.State == DeviceState.Paused)
            {
                play.ResumePlay();
                SetState(DeviceState.InProgress);
                return;
            }
            play.OpenPlayer(format);
            play.StartPlay();
        }

        public void Record()
        {
            Record(-1);
        }

        public void Record(int positionInMS)
        {
            Record(positionInMS, WriteMode.Overwrite);
        }

        /// <summary>
        /// Mode and start position apply to the buffers captured from now on. -1 appends. Nothing
        /// happens when the reader cannot write.
        /// </summary>
        public void Record(int positionInMS, WriteMode mode)
        {
            if (CanRecord)
            {
                recordMode = mode;
                recordPosMs = positionInMS;
                if (rex.State == DeviceState.Paused)
                {
                    rex.StartRecord();
                    SetState(DeviceState.InProgress);
                    return;
                }
                rex.StartRecord();
            }
        }

        /// <summary>
        /// Acts only when the combined state is InProgress, and pauses an open player before it
        /// considers the recorder.
        /// </summary>
        public void Pause()
        {
            if (state == DeviceState.InProgress)
            {
                if (play.State != DeviceState.NotOpened)
                {
                    play.PausePlay();
                    SetState(DeviceState.Paused);
                    return;
                }
                if (CanRecord && rex.State == DeviceState.InProgress)
                {
                    rex.PauseRecord();
                    SetState(DeviceState.Paused);
                }
            }
        }

        /// <summary>
        /// Stopping the recorder leads to rex_Close, which resets the meter and Position.
        /// readPosition is kept.
        /// </summary>
        public void Stop()
        {
            if (rex.State == DeviceState.InProgress || rex.State == DeviceState.Paused)
            {
                rex.StopRecord();
            }
            if (play.State != DeviceState.NotOpened)
            {
                play.ClosePlayer();
                ClearPosition();
            }
            positionDelta = 0;
        }

        /// <summary>
        /// Clamps to Duration: with Duration 10000, 10250 becomes 10000. Reaching Duration with the
        /// player open closes it.
        /// </summary>
        private void SetPosition(int pos)
        {
            int duration = Duration;
            position = pos >= duration ? duration : pos;
            NotifyPropertyChanged(PositionProperty);
            if (play.State != DeviceState.NotOpened && Position == Duration)
            {
                play.ClosePlayer();
                ClearPosition();
            }
        }

        /// <summary>
        /// Any failure, including a null reader after Close, reads as 0.
        /// </summary>
        public int Duration
        {
            get
            {
                try
                {
                    return readWriter.GetDurationInMS();
                }
                catch
                {
                    return 0;
                }
            }
        }

        public int VolumeLevel
        {
            get { return volumeLevel; }
        }

        /// <summary>
        /// Setting seeks by restarting playback, and values at or past Duration are ignored. A
        /// value of 0 or less calls Play(), which resumes or starts from the current readPosition,
        /// not from zero.
        /// </summary>
        public int Position
        {
            get { return position; }
            set
            {
                if (State != DeviceState.NotOpened)
                {
                    if (value <= 0)
                    {
                        Play();
                        return;
                    }
                    if (value < Duration)
                    {
                        Play(value);
                    }
                }
            }
        }

        /// <summary>
        /// Converts the target to a byte offset, restarts the player there, and stores the target
        /// in positionDelta so play_Done reports absolute time.
        /// </summary>
        public void Play(int positionInMS)
        {
            if (positionInMS < Duration)
            {
                readPosition = Milliseconds2Bytes(format, positionInMS);
                if (play.State != DeviceState.NotOpened)
                {
                    play.ClosePlayer();
                }
                play.OpenPlayer(format);
                positionDelta = positionInMS;
                play.StartPlay();
            }
        }

        /// <summary>
        /// Moves the read offset, closes an open player and sets State to Paused, without reopening it. A
        /// target at or past Duration is ignored.
        /// </summary>
        public void Forward(int ms)
        {
            // The new position is measured from the last reported position, not from readPosition.
            int pos = position + ms;
            if (pos < Duration)
            {
                if (play.State != DeviceState.NotOpened)
                {
                    play.ClosePlayer();
                    ClearPosition();
                }
                readPosition = Milliseconds2Bytes(format, pos);
                positionDelta = pos;
                SetPosition(pos);
                SetState(DeviceState.Paused);
            }
        }

        /// <summary>
        /// Clamps to 0 and, unlike Forward, always applies. The player is closed without reopening,
        /// so a later fresh Play() reads from the new offset.
        /// </summary>
        public void Backward(int ms)
        {
            int pos = position - ms;
            pos = pos > 0 ? pos : 0;
            if (play.State != DeviceState.NotOpened)
            {
                play.ClosePlayer();
                ClearPosition();
            }
            readPosition = Milliseconds2Bytes(format, pos);
            positionDelta = pos;
            SetPosition(pos);
            SetState(DeviceState.Paused);
        }

        /// <summary>
        /// After this, readWriter is null: Duration reads 0, CanRecord is false, and the reader
        /// must be opened again before playback or recording.
        /// </summary>
        public void Close()
        {
            readWriter.Close();
            readWriter = null;
            SetState(DeviceState.Closed);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Callers pass the *Property constants, so listeners can compare names against them.
        /// </summary>
        private void NotifyPropertyChanged(string info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }
    }
}
