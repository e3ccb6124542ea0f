/*
 * Records mono audio from a waveIn device into a WAV file, or only forwards the captured bytes
 * when levelsOnly is set. Record opens the device with the given format, prepares two
 * WaveInBuffers, starts input, reserves 44 header bytes in the file and launches RecordAsync
 * through the JoinableTaskFactory. RecordAsync runs the blocking capture loop on the thread pool,
 * alternating the buffers so that one stays queued while the other is drained. It then returns to
 * the main thread, where DoRecordingDone writes the RIFF and data lengths and raises
 * OnRecordingDone. Stop only clears Recording, so the loop ends after the wait in progress. The
 * device is chosen by a static ID set from a stored device name.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using Zaldaren.Audio.Interop;
using Zaldaren.Configuration;
using static Zaldaren.Windows.Forms.Instances;

using Autofac;

using Microsoft.VisualStudio.Threading;

namespace Zaldaren.Audio.Design
{
    public sealed class WaveRecorder : IDisposable
    {
        #region fields

        private const string RecodingDeviceSetting = "DefaultRecordingDeviceName";
        /// <summary>
        /// Setting value that selects device ID 0 in SetDeviceId.
        /// </summary>
        internal const string DefaultSettingStr = "Same As System";
        /// <summary>
        /// Total bytes passed to SaveBuffer since the last successful Record; it is counted even
        /// when no file is written, and it feeds the length fields.
        /// </summary>
        private uint byteCount;
        private WaveInBuffer currentBuffer1;
        private WaveInBuffer currentBuffer2;
        private bool disposed;
        private readonly IAudioEvents events;
        private FileStream recordStream;
        private IAudioProperties recordWaveProps;
        /// <summary>
        /// Cleared by NullThreads only once the task has completed.
        /// </summary>
        private JoinableTask recordingTask;
        /// <summary>
        /// When true, no file is created, but each buffer still reaches events.NowBuffer.
        /// </summary>
        private readonly bool levelsOnly;
        private readonly JoinableTaskFactory jtf;

        #endregion

        #region events

        public event AudioChangeEventHandler OnRecordingDone;

        #endregion

        #region accessors
        /// <summary>
        /// The device count is read once and cached, with -1 meaning not yet counted, so later
        /// device changes are not seen by this instance.
        /// </summary>
        public bool CanRecord
        {
            get
            {
                if (recordingDevices == -1)
                {
                    recordingDevices = NumberOfRecordingDevices;
                }
                return recordingDevices > 0;
            }
        }

        public static int NumberOfRecordingDevices => WinMmWrapper.waveInGetNumDevs();

        public static string[] AudioRecordingDeviceNames
        {
            get
            {
                // The array is indexed by device ID; an entry stays null when its capability query
                // fails.
                var names = new string[NumberOfRecordingDevices];
                for (var i = 0; i < names.Length; i++)
                {
                    var caps = new WinMmWrapper.WaveInCaps();
                    var size = Marshal.SizeOf(caps);
                    if (WinMmWrapper.Try(WinMmWrapper.waveInGetDevCaps(new IntPtr(i), out caps, size)))
                        names[i] = caps.szPname;
                }
                return names;
            }
        }

        public static string AudioRecordingSetting
        {
            // With no input devices this returns "Wave mapper" without reading the stored setting.
            get => NumberOfRecordingDevices <= 0 ? "Wave mapper" : EnvironmentSettings.GetSetting(RecodingDeviceSetting, DefaultSettingStr);
            set
            {
                EnvironmentSettings.Store[RecodingDeviceSetting] = value;
                SetDeviceId(value);
            }
        }

        public static string AudioRecordingDeviceName
        {
            get
            {
                var recordingDeviceName = AudioRecordingSetting;
                // A specific stored name is returned as is; the default setting is resolved to the
                // name reported by device 0.
                if (recordingDeviceName != DefaultSettingStr)
                    return recordingDeviceName;
                else
                {
                    var caps = new WinMmWrapper.WaveInCaps();
                    var size = Marshal.SizeOf(caps);
                    if (WinMmWrapper.Try(WinMmWrapper.waveInGetDevCaps(IntPtr.Zero, out caps, size)))
                        return caps.szPname;
                    else
                        return "Wave mapper";
                }
            }
        }

        /// <summary>
        /// Static, so every recorder opens the device chosen by the most recent SetDeviceId call.
        /// </summary>
        private static int RecordingDeviceId { get; set; }

        private bool Recording { get; set; }

        private bool Paused { get; set; }

        #endregion

        #region constructor / destructor

        public WaveRecorder() : this(null, false)
        {
            // Only this constructor applies the stored device setting; the other constructor keeps
            // whatever RecordingDeviceId already holds.
            SetDeviceId(EnvironmentSettings.GetSetting(RecodingDeviceSetting, DefaultSettingStr));
        }

        private int recordingDevices = -1;
        private nint waveInHandle = IntPtr.Zero;

        public WaveRecorder(IAudioEvents events, bool levelsOnly = false)
        {
            this.levelsOnly = levelsOnly;
            this.events = events;
            this.jtf = ContainerFactoryBase.Container.Resolve<JoinableTaskFactory>();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion

        #region opening and closing

        public void CloseFile()
        {
            ResetDevice();
            NullThreads();
            FreeBuffers();
            CloseDevice();
            waveInHandle = IntPtr.Zero;
        }

        #endregion

        #region record

        /// <summary>
        /// The order matters. The device is opened before the buffers are built, because each
        /// WaveInBuffer prepares its header against waveInHandle. The buffers are allocated before
        /// waveInStart, so the capture loop has headers to queue.
        /// </summary>
        public bool Record(IAudioProperties recordAudioProperties)
        {
            recordWaveProps = recordAudioProperties;
            OpenDevice();

            NullThreads();
            FreeBuffers();
            AllocateBuffers();

            if (WinMmWrapper.Try(WinMmWrapper.waveInStart(waveInHandle)))
            {
                byteCount = 0;
                // Closes any stream left from an earlier recording before a new one is opened.
                FreeAndClose();
                if (!levelsOnly)
                {
                    recordStream = new FileStream(recordAudioProperties.Filename, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.Read);
                    // SetLength(44) truncates an existing longer file and reserves the header
                    // area; samples are written from offset 44 on.
                    recordStream.SetLength(44);
                    recordStream.Seek(44, SeekOrigin.Begin);
                }

                Recording = true;
                // The task is kept in recordingTask so NullThreads can drop it once it completes.
                recordingTask = this.jtf
                    .RunAsync(RecordAsync);

                GC.KeepAlive(this);
                return true;
            }
            Recording = false;
            GC.KeepAlive(this);
            return false;
        }

        /// <summary>
        /// The capture loop checks this flag only between waits, so the current buffer finishes
        /// before the loop exits.
        /// </summary>
        public void Stop() => Recording = false;

        public void Pause()
        {
            if (!Recording)
                return;
            // Paused is set only when waveInStop succeeds.
            if (WinMmWrapper.Try(WinMmWrapper.waveInStop(waveInHandle)))
                Paused = true;
        }

        public void Resume()
        {
            if (!Recording && !Paused)
                return;
            // Restarts device input; Paused is cleared only when waveInStart succeeds.
            if (WinMmWrapper.Try(WinMmWrapper.waveInStart(waveInHandle)))
                Paused = false;
        }

        #endregion

        #region dispose destructor

        private void Dispose(bool disposing)
        {
            // Check to see if Dispose has already been called.
            if (!disposed)
            {
                if (disposing)
                {
                    // The stream is closed here directly, without the length fields that
                    // DoRecordingDone writes.
                    if (recordStream != null)
                    {
                        recordStream.Dispose();
                        recordStream = null;
                    }

                    CloseFile();
                }
            }

            disposed = true;
        }
        ~WaveRecorder()
        {
            Dispose(false);
        }
        #endregion

        #region open / close device instance

        private void OpenDevice()
        {
            // An open handle is closed first, so the format from recordWaveProps always applies to
            // the new handle.
            if (waveInHandle != IntPtr.Zero)
            {
                CloseDevice();
            }

            // Always one channel, for example properties of 22050 Hz and 8 bits give
            // WaveFormat(22050, 8, 1); without properties 44100 Hz 16-bit is used.
            var waveFormatEx = recordWaveProps != null
                ? new WinMmWrapper.WaveFormat((int)recordWaveProps.SamplesPerSecond, recordWaveProps.Bits, 1)
                : new WinMmWrapper.WaveFormat(44100, 16, 1);
            // If the chosen device ID fails to open, a second attempt uses device ID 0.
            if (WinMmWrapper.Try(WinMmWrapper.waveInOpen(out waveInHandle, new IntPtr(RecordingDeviceId), waveFormatEx, IntPtr.Zero, IntPtr.Zero, 0)))
            {
            }
            else
                //try and open the default...
                WinMmWrapper.Try(WinMmWrapper.waveInOpen(out waveInHandle, IntPtr.Zero, waveFormatEx, IntPtr.Zero, IntPtr.Zero, 0));
            GC.KeepAlive(this);
        }

        private void ResetDevice()
        {
            if (waveInHandle == IntPtr.Zero)
                return;
            WinMmWrapper.Try(WinMmWrapper.waveInReset(waveInHandle));
            GC.KeepAlive(this);
        }

        //close the wave device
        //  at this point file is also freed....
        private void CloseDevice()
        {
            if (waveInHandle == IntPtr.Zero)
                return;

            //http://msdn.microsoft.com/en-us/library/windows/desktop/dd743858(v=vs.85).aspx
            //the application must reset the input device and then use the waveInUnprepareHeader function to clear all the buffers before it closes the handle and frees the buffers.
            if (WinMmWrapper.Try(WinMmWrapper.waveInReset(waveInHandle))
                && WinMmWrapper.Try(WinMmWrapper.waveInClose(waveInHandle)))
                waveInHandle = IntPtr.Zero;

            GC.KeepAlive(this);
        }

        private void FreeAndClose()
        {
            //free our buffer...
            if (recordStream != null)
            {
                recordStream.Close();
                recordStream.Dispose();
                recordStream = null;
            }
        }
        #endregion

        #region buffer allocation /freeing

        /// <summary>
        /// Bytes per buffer; at 44100 Hz 16-bit mono this is 2205 samples, or 50 ms of audio.
        /// </summary>
        private const int BufferSize = 4410;

        private void AllocateBuffers()
        {
            FreeBuffers();
            currentBuffer1 = new WaveInBuffer(waveInHandle, BufferSize, events);
            currentBuffer2 = new WaveInBuffer(waveInHandle, BufferSize, events);
        }

        private void FreeBuffers()
        {
            if (currentBuffer1 != null)
            {
                currentBuffer1.Dispose();
                currentBuffer1 = null;
            }

            if (currentBuffer2 != null)
            {
                currentBuffer2.Dispose();
                currentBuffer2 = null;
            }
        }

        #endregion

        #region periodic sanitize
        private void NullThreads()
        {
            // A task that is still running is kept, so it is not lost while the capture loop runs.
            if (recordingTask?.IsCompleted == true)
                recordingTask = null;
        }

        #endregion

        #region save

        private void SaveBuffer(ReadOnlySpan<byte> data)
        {
            byteCount += (uint)(data.Length);
            recordStream?.Write(data);

            // The span points into unmanaged buffer memory, so receivers must copy it before the
            // buffer is queued again.
            events?.NowBuffer(data);
        }

        #endregion

        #region recording thread

        private async Task RecordAsync()
        {
            // Moves off the calling thread, so the blocking polling in RecordingThreadProc does
            // not hold the main thread.
            await TaskScheduler.Default;

            RecordingThreadProc();

            // back to the designer....
            await jtf.SwitchToMainThreadAsync();

            // Runs on the main thread after the capture loop has ended, so the file and buffers
            // are no longer in use by it.
            DoRecordingDone();
        }

        private void RecordingThreadProc()
        {
            // Buffer 1 is queued before the loop, so each pass starts with one buffer already
            // filling. Each pass queues buffer 2, drains and requeues buffer 1, then drains buffer
            // 2. A buffer is saved only if Recording is still true after its wait.
            currentBuffer1.Record();

            while (Recording)
            {
                currentBuffer2.Record();
                if (currentBuffer1.WaitFor() > 0 && Recording)
                    SaveBuffer(currentBuffer1.Data);
                currentBuffer1.Record();
                if (currentBuffer2.WaitFor() > 0 && Recording)
                    SaveBuffer(currentBuffer2.Data);
                if (!Recording)
                    break; //periodicly stop for messages...
            }

            // Resetting the device marks pending buffers done, so no header stays queued when
            // FreeBuffers later unprepares them.
            ResetDevice();

            Recording = false;

            // Raised on the thread-pool thread, before DoRecordingDone runs on the main thread.
            events?.RecordingDone();
        }

        private void DoRecordingDone()
        {
            System.Windows.Forms.Application.DoEvents();
            NullThreads();
            FreeBuffers();
            if (recordStream != null)
            {
                //set datalength of the wave file...
                recordStream.Seek(4, SeekOrigin.Begin);
                // Example: 88200 recorded bytes give 88236 at offset 4 (RIFF size, file length
                // minus 8) and 88200 at offset 40 (data chunk size).
                Span<uint> length = [byteCount];
                Span<uint> riffLength = [byteCount + 36];
                recordStream.Write(MemoryMarshal.AsBytes(riffLength));
                //length of the data chunk.
                recordStream.Seek(40, SeekOrigin.Begin);
                recordStream.Write(MemoryMarshal.AsBytes(length));
            }

            // The stream is closed only after both length fields are written.
            FreeAndClose();
            OnRecordingDone?.Invoke();
        }
        #endregion

        #region helper methods

        private static void SetDeviceId(string deviceName)
        {
            // A name not in the device list gives -1 from FindIndex, and that value is passed
            // unchanged to waveInOpen as the device ID.
            var value = deviceName == DefaultSettingStr ? 0 : Array.FindIndex(AudioRecordingDeviceNames, recordingDevice => recordingDevice == deviceName);
            if (value != RecordingDeviceId)
                RecordingDeviceId = value;
        }
        #endregion
    }
}
