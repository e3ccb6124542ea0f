using System;
using System.Runtime.InteropServices;
using System.Threading;

using Zaldaren.Audio.Interop;
using static Zaldaren.Windows.Forms.Instances;

namespace Zaldaren.Audio.Design
{
    /// <summary>
    /// Plays the working file's block chain from a start sample to an end sample through three
    /// rotating output buffers on a dedicated thread.
    /// </summary>
    public sealed class WavePlayer : IDisposable
    {
        #region fields

        private Thread playbackthread;
        private readonly WorkingFile workingfile;
        private readonly IAudioEvents callback;
        private AudioFillBufferCallBack fillbuffercallBack;
        private readonly AudioChangeEventHandler onplaybackdone;
        private const string PlaybackDeviceSetting = "DefaultPlaybackDeviceName";
        internal const string DefaultSettingStr = "Same As System";
        private bool disposed;
        /// <summary>
        /// Static, so every player shares the last chosen device; a name that is not found gives
        /// -1.
        /// </summary>
        private static int useDeviceId;
        private DataBlock currentdatablock;
        private DataBlock todatablock;
        private SourceFile currentsourcefile;
        private long lastsample;
        private bool playing;
        private WaveBuffer currentbuffer1;
        private WaveBuffer currentbuffer2;
        private WaveBuffer currentbuffer3;
        private nint waveoutHandle = IntPtr.Zero;
        private bool moredata = true;

        #endregion

        #region events

        public event AudioChangeEventHandler OnPlayBackDone;

        #endregion

        #region constructor

        public WavePlayer(WorkingFile workingfile, IAudioEvents callback)
        {
            this.workingfile = workingfile;
            this.callback = callback;
            fillbuffercallBack = new AudioFillBufferCallBack(FillBuffer);
            onplaybackdone = new AudioChangeEventHandler(OnPlayBackCompleted);
            SetDeviceId(EnvironmentSettings.GetSetting(PlaybackDeviceSetting, DefaultSettingStr));
        }

        #endregion

        #region dispose destructor

        ~WavePlayer()
        {
            // Finalizer called
            Dispose(false);
        }

        // Implement IDisposable.
        // Do not make this method virtual.
        // A derived class should not be able to override this method.
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        // Dispose(bool disposing) executes in two distinct scenarios.
        // If disposing equals true, the method has been called directly
        // or indirectly by a user's code. Managed and unmanaged resources
        // can be disposed.
        // If disposing equals false, the method has been called by the
        // runtime from inside the finalizer and you should not reference
        // other objects. Only unmanaged resources can be disposed.
        private void Dispose(bool disposing)
        {
            // Check to see if Dispose has already been called.
            if (!disposed)
            {
                // If disposing equals true, dispose all managed and unmanaged resources.
                if (disposing)
                {
                    // Dispose managed resources.
                    fillbuffercallBack = null;
                    CloseFile();
                }
            }
            disposed = true;
        }

        #endregion

        #region static device enumeration
        public static int NumberOfAudioDevices => WinMmWrapper.waveOutGetNumDevs();

        public static string[] AudioDeviceNames
        {
            get
            {
                var names = new string[NumberOfAudioDevices];
                for (var i = 0; i < names.Length; i++)
                {
                    var caps = new WinMmWrapper.WaveOutCaps();
                    var size = Marshal.SizeOf(caps);
                    if (WinMmWrapper.Try(WinMmWrapper.waveOutGetDevCaps(i, out caps, size)))
                        names[i] = caps.szPname;
                }
                return names;
            }
        }

        public static string AudioPlaybackSetting
        {
            get => NumberOfAudioDevices <= 0 ? "Wave mapper" : EnvironmentSettings.GetSetting(PlaybackDeviceSetting, DefaultSettingStr);
            set
            {
                EnvironmentSettings.Store[PlaybackDeviceSetting] = value;
                SetDeviceId(value);
            }
        }


        private static void SetDeviceId(string deviceName)
        {
            // The default setting maps to device 0, otherwise to the index of the matching name.
            // The change event fires only when the index actually changes.
            int value = deviceName == DefaultSettingStr ? 0 : Array.FindIndex(AudioDeviceNames, playbackDevice => playbackDevice == deviceName);
            if (value != useDeviceId)
            {
                useDeviceId = value;
                OnPlaybackDeviceChange?.Invoke(null, EventArgs.Empty);
            }
        }

        public static event EventHandler OnPlaybackDeviceChange;

        #endregion

        #region opening and closing

        /// <summary>
        /// Pause and Stop are the same call, so Stop runs twice here; buffers are freed before the
        /// device is closed.
        /// </summary>
        public void CloseFile()
        {
            Pause();
            Stop();
            FreeBuffers();
            CloseDevice();
            waveoutHandle = IntPtr.Zero;
        }

        #endregion

        #region open / close device instance

        /// <summary>
        /// Despite the name this does not wait; it only asks the device to break any loop so queued
        /// buffers can finish.
        /// </summary>
        private void WaitForAllBuffers()
        {
            if (waveoutHandle != IntPtr.Zero)
                WinMmWrapper.waveOutBreakLoop(waveoutHandle);
            GC.KeepAlive(this);
        }

        //open the wave device
        //  this can be closed by call to closefile...
        private void OpenDevice()
        {
            // An already open device is closed, after its buffers are freed, and opened again, so
            // the current format and device are used.
            if (waveoutHandle != IntPtr.Zero)
            {
                FreeBuffers();
                CloseDevice();
            }

            // Falls back to device 0 when the chosen device will not open. A failure there is not
            // checked, so the handle may stay zero.
            var waveFormatEx = new WinMmWrapper.WaveFormat((int)workingfile.SamplesPerSecond, workingfile.BitsPerSample, workingfile.Channels);
            if (WinMmWrapper.Try(WinMmWrapper.waveOutOpen(out waveoutHandle, new IntPtr(useDeviceId), waveFormatEx, IntPtr.Zero, IntPtr.Zero, 0)))
            { }
            else
            {
                //try and open the default...
                WinMmWrapper.Try(WinMmWrapper.waveOutOpen(out waveoutHandle, IntPtr.Zero, waveFormatEx, IntPtr.Zero, IntPtr.Zero, 0));
            }
            GC.KeepAlive(this);
        }

        public void ResetDevice()
        {
            if (waveoutHandle == IntPtr.Zero)
                return;
            WinMmWrapper.Try(WinMmWrapper.waveOutReset(waveoutHandle));
            GC.KeepAlive(this);
        }

        //close the wave device
        //  at this point file is also freed....
        private void CloseDevice()
        {
            if (waveoutHandle == IntPtr.Zero)
                return;

            if (WinMmWrapper.Try(WinMmWrapper.waveOutReset(waveoutHandle)) && WinMmWrapper.Try(WinMmWrapper.waveOutClose(waveoutHandle)))
                waveoutHandle = IntPtr.Zero;
            GC.KeepAlive(this);
        }

        #endregion

        #region play

        // create a buffer and add it to the queue.
        //
        //   Play will also create the player thread...
        //    which will a buffer then wait on the buffer
        //     while still adding buffers
        //
        //    allcation is created and then freed here, no need
        //    for it to be persistant across all operations.
        //

        //fill the buffer with information
        //  if our from and to sample points are changed
        //  near the data sections.   Then we need to update
        //  our source file block list....
        private bool FillBuffer(IntPtr data, int count)
        {
            if (currentsourcefile == null)
                return false;

            // At end of file the buffer is first filled with format silence, 0 for 16 bit and 128
            // for 8 bit, before the per-sample loop runs.
            if (currentsourcefile.EndOfFile)
            {
                //fill with silence
                if (workingfile.BitsPerSample == 16)
                {
                    for (var i = 0; i < count / 2; i++)
                        Marshal.WriteInt16(data, i * 2, 0);
                }
                else if (workingfile.BitsPerSample == 8)
                {
                    for (var i = 0; i < count; i++)
                        Marshal.WriteByte(data, i, (byte)128);
                }
            }

            if (currentsourcefile.AudioProperties.Bits == 16)
            {
                // count / 2 because each 16-bit sample takes two bytes; 8192 bytes hold 4096
                // samples.
                for (var i = 0; i < count / 2; i++)
                {
                    if (currentsourcefile == null || currentsourcefile.EndOfFile || currentsourcefile.CurrentSample >= currentdatablock.SourceFileSampleEnd
                        || (ReferenceEquals(currentdatablock, todatablock) && currentsourcefile.CurrentSample >= lastsample))
                    {
                        // The end block is checked before moving to the next block, so playback
                        // never runs past lastsample even if more blocks follow.
                        if (ReferenceEquals(currentdatablock, todatablock) && currentsourcefile.CurrentSample >= lastsample)
                        {
                            currentdatablock = null;
                            currentsourcefile = null;
                            Marshal.WriteInt16(data, i * 2, 0); //silence...
                        }
                        else if (currentdatablock != null && !ReferenceEquals(currentdatablock, todatablock))
                        {
                            // When the block chain continues, the loop moves to the next block
                            // and fills this slot from it.
                            currentdatablock = currentdatablock.Next;
                            if (currentdatablock != null)
                            {
                                currentsourcefile = currentdatablock.SourceFile;
                                // The seek offset is in bytes, so the sample start is doubled for
                                // 16-bit data; the 8-bit branch below passes it unscaled.
                                currentsourcefile.SeekFromDataStart(currentdatablock.SourceFileSampleStart * 2L);
                                i--;
                            }
                        }
                        else
                        {
                            currentdatablock = null;
                            currentsourcefile = null;
                            Marshal.WriteInt16(data, i * 2, 0); //silence...
                        }
                    }
                    else
                    {
                        var value = currentdatablock.Normalized16BitValue(currentsourcefile.ReadInt16);
                        Marshal.WriteInt16(data, i * 2, value);
                    }
                }
            }
            else if (currentsourcefile.AudioProperties.Bits == 8)
            {
                for (var i = 0; i < count; i++)
                {
                    if (currentsourcefile == null || currentsourcefile.EndOfFile || currentsourcefile.CurrentSample >= currentdatablock.SourceFileSampleEnd
                        || (ReferenceEquals(currentdatablock, todatablock) && currentsourcefile.CurrentSample >= lastsample))
                    {
                        if (ReferenceEquals(currentdatablock, todatablock) && currentsourcefile.CurrentSample >= lastsample)
                        {
                            currentdatablock = null;
                            currentsourcefile = null;
                            Marshal.WriteByte(data, i, (byte)128); //silence...
                        }
                        else if (currentdatablock != null && !ReferenceEquals(currentdatablock, todatablock))
                        {
                            currentdatablock = currentdatablock.Next;
                            if (currentdatablock != null)
                            {
                                currentsourcefile = currentdatablock.SourceFile;
                                currentsourcefile.SeekFromDataStart(currentdatablock.SourceFileSampleStart);
                                i--;
                            }
                        }
                        else
                        {
                            currentdatablock = null;
                            currentsourcefile = null;
                            Marshal.WriteByte(data, i, (byte)128); //silence...
                        }
                    }
                    else
                    {
                        var value = (byte)currentdatablock.Normalized8BitValue((short)currentsourcefile.ReadByte);
                        Marshal.WriteByte(data, i, value);
                    }
                }
            }
            return currentsourcefile != null;
        }

        //when we are done
        //  need to stop the device...
        private void OnPlayBackCompleted()
        {
            ResetDevice();
            OnPlayBackDone?.Invoke();
        }

        //when done it needs to set playing to false
        private void PlayBackThreadProc()
        {
            moredata = true;
            while (moredata)
            {
                if (currentbuffer1 != null)
                {
                    moredata = fillbuffercallBack(currentbuffer1.Data, currentbuffer1.Size);
                    // A failed Play ends the loop, so playing is reset and the done event is
                    // raised.
                    if (!currentbuffer1.Play()) break; //buffer exception handler.
                }

                //keeps us out of an out of sync thread..... kills the app if we dont have
                //  it's because we are using a thread imperfectly and it's not locking the
                //   next thread we must wait for... then we cant mix the buffers properly....
                if (currentbuffer3 != null)
                    currentbuffer3.WaitFor();

                if (moredata && currentbuffer2 != null)
                {
                    moredata = fillbuffercallBack(currentbuffer2.Data, currentbuffer2.Size);
                    if (!currentbuffer2.Play()) break;
                }

                if (currentbuffer1 != null)
                    currentbuffer1.WaitFor();

                if (moredata && currentbuffer3 != null)
                {
                    moredata = fillbuffercallBack(currentbuffer3.Data, currentbuffer3.Size);
                    if (!currentbuffer3.Play()) break;
                }

                if (currentbuffer2 != null)
                    currentbuffer2.WaitFor();

                //i dont need to call it again, i can call wait for until the devices report not playing...
                if (!moredata && currentbuffer3 != null)
                    currentbuffer3.WaitFor();
            }

            //here we want to set the last buffers pointer....
            var lastsample = -1;
            if (currentbuffer1 != null)
                lastsample = Math.Max(lastsample, currentbuffer1.GetLastPlayBackPosition());

            if (currentbuffer2 != null)
                lastsample = Math.Max(lastsample, currentbuffer2.GetLastPlayBackPosition());

            if (currentbuffer3 != null)
                lastsample = Math.Max(lastsample, currentbuffer3.GetLastPlayBackPosition());

            if (lastsample != -1)
            {
                if (currentbuffer1 != null)
                    currentbuffer1.UpdatePlayBackPosition(lastsample);
                else if (currentbuffer2 != null)
                    currentbuffer2.UpdatePlayBackPosition(lastsample);
                else if (currentbuffer3 != null)
                    currentbuffer3.UpdatePlayBackPosition(lastsample);
            }

            playing = false;
            onplaybackdone();
        }

        /// <summary>
        /// Plays from fromsample up to tosample; -1 for tosample means the end of the file. Returns
        /// false without starting a thread when no start block or source file is found.
        /// </summary>
        public bool Play(long fromsample, long tosample)
        {
            //open the wave device
            OpenDevice();

            WaitForAllBuffers();
            NullThreads();
            FreeBuffers(); //once done play back, the buffers can be reused.

            workingfile.ResetSourceFiles();

            todatablock = workingfile.LastBlock;
            // This value is always replaced below by the position relative to the end block.
            lastsample = todatablock.GetAbsStart() + todatablock.SourceFileSampleEnd;

            if (tosample != -1)
            {
                // Clamping keeps the end within the file, so the block lookup gets a sample that
                // exists.
                tosample = Math.Min(tosample, workingfile.SamplesCount);
                todatablock = workingfile.GetDataBlockFromSample((long)tosample);
                lastsample = todatablock.RelativeTo((long)tosample);
            }
            else
                tosample = workingfile.SamplesCount;

            lastsample = todatablock.RelativeTo((long)tosample);

            //start on the first block of audio data.....
            currentdatablock = workingfile.Root;
            currentsourcefile = workingfile.Root.SourceFile;

            //fix so that you can start right away....
            if (fromsample > 0)
            {
                currentdatablock = workingfile.GetDataBlockFromSample((long)Math.Max(fromsample, 0));
                currentsourcefile = currentdatablock?.SourceFile;
            }

            if (currentdatablock == null || currentsourcefile == null)
                return false;

            // The start position is relative to the block that holds fromsample; negative starts
            // are treated as 0.
            currentsourcefile.CurrentSample = currentdatablock.RelativeTo((long)Math.Max(fromsample, 0));

            // Buffers are created only after the device is open, because each one is prepared
            // against the current handle.
            AllocateBuffers();

            playbackthread = new Thread(PlayBackThreadProc)
            {
                Name = "Playback Thread"
            };

            if (AudioHelper.IsVista)
                playbackthread.Priority = ThreadPriority.AboveNormal; //it works without it, but not always?

            // Set before Start, so the thread's clearing at the end is never overwritten.
            playing = true;
            playbackthread.Start();

            return true;
        }

        public bool Playing => playing;

        #endregion

        #region buffer allocation /freeing

        /// <summary>
        /// Size in bytes: 8192 on Vista and later, otherwise 11025 (44100 / 4).
        /// </summary>
        private int BufferSize => AudioHelper.IsVista ? 8192 : 44100 / 4;

        private void AllocateBuffers()
        {
            FreeBuffers();
            currentbuffer1 = new WaveBuffer(waveoutHandle, BufferSize, callback, workingfile.BitsPerSample);
            currentbuffer2 = new WaveBuffer(waveoutHandle, BufferSize, callback, workingfile.BitsPerSample);
            currentbuffer3 = new WaveBuffer(waveoutHandle, BufferSize, callback, workingfile.BitsPerSample);
        }

        private void FreeBuffers()
        {
            if (currentbuffer1 != null)
            {
                currentbuffer1.Dispose();
                currentbuffer1 = null;
            }

            if (currentbuffer2 != null)
            {
                currentbuffer2.Dispose();
                currentbuffer2 = null;
            }

            if (currentbuffer3 != null)
            {
                currentbuffer3.Dispose();
                currentbuffer3 = null;
            }
        }

        #endregion

        #region periodic sanitize

        /// <summary>
        /// Drops the thread reference only once it has exited; a running thread is never aborted.
        /// </summary>
        private void NullThreads()
        {
            if (playbackthread != null)
            {
                if (!playbackthread.IsAlive)
                    playbackthread = null;
            }
        }

        #endregion

        #region controls

        //baisc background thread control.

        //stop it all...
        public void Stop()
        {
            moredata = false;
            if (currentbuffer1 != null)
                currentbuffer1.IsDone = true;

            if (currentbuffer2 != null)
                currentbuffer2.IsDone = true;

            if (currentbuffer3 != null)
                currentbuffer3.IsDone = true;

            WaitForAllBuffers();
            ResetDevice();
            NullThreads();
            playing = false;
        }

        //
        //  pause goes about stopping the device and closing it...
        //
        public void Pause()
        {
            Stop();
        }
        #endregion
    }
}
