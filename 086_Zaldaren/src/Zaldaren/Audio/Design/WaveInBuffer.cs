/*
 * Wraps one unmanaged capture buffer for a waveIn device handle. The constructor allocates the
 * data block and the WAVEHDR in COM task memory, copies the header into it and prepares it with
 * the device. Record queues the header with waveInAddBuffer. WaitFor then polls the header's done
 * flag every 10 ms, sending the scaled device position to the callback's NowSample until the
 * device fills the buffer. Data exposes the unmanaged bytes as a span. Dispose unprepares the
 * header and frees both blocks.
 */
using System;
using System.Runtime.InteropServices;
using Zaldaren.Audio.Interop;

namespace Zaldaren.Audio.Design
{
    public sealed class WaveInBuffer : IDisposable
    {
        private AudioSampleChange samplechange;
        private readonly IAudioEvents callback;
        private bool disposed;
        /// <summary>
        /// Divisor for the sample position reported by waveInGetPosition: 1 by default and 2 when
        /// AudioHelper.IsVista, so a reported 8820 reaches NowSample as 4410.
        /// </summary>
        private readonly int osFactor = 1;
        /// <summary>
        /// Unmanaged WAVEHDR block owned by this object; it is reset to zero on Dispose, which
        /// UnPrepareBuffer and Dispose check.
        /// </summary>
        private nint headerPtr;
        /// <summary>
        /// With a zero handle, PrepareBuffer and UnPrepareBuffer do nothing and Record returns
        /// false.
        /// </summary>
        private readonly nint waveInHandle = IntPtr.Zero;

        /// <summary>
        /// Output struct for waveInGetPosition, passed by ref; WaitFor reads its sample field.
        /// </summary>
        private WinMmWrapper.MmTime mmtime;

        ~WaveInBuffer()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    if (headerPtr != IntPtr.Zero)
                    {
                        // The header is unprepared while it is still allocated, because the device
                        // must release it before its memory is freed.
                        UnPrepareBuffer();

                        // Free it all
                        WinMmWrapper.CoTaskMemFree(Header.lpData);
                        // lpData is freed first because it is read through Header, which needs
                        // headerPtr to still be valid.
                        WinMmWrapper.CoTaskMemFree(headerPtr);
                        headerPtr = IntPtr.Zero;
                    }
                    samplechange = null;
                }
            }
            disposed = true;
            GC.KeepAlive(this);
        }

        //accessors
        private WinMmWrapper.WaveHdr Header => WinMmWrapper.WaveHdr.Unmarshal(headerPtr);

        private bool IsRecording { get; set; }

        /// <summary>
        /// The span covers the whole dwBufferLength bytes of unmanaged memory, whatever amount was
        /// recorded, and is only valid until Dispose frees lpData.
        /// </summary>
        public unsafe ReadOnlySpan<byte> Data
        {
            get
            {
                var dataptr = Header.lpData;
                var ptr = dataptr.ToPointer();
                return new ReadOnlySpan<byte>(ptr, (int)Header.dwBufferLength);
            }
        }

        private void UpdateRecordingPosition(int sample)
        {
            if (callback != null)
                callback.NowSample((uint)sample);
        }

        /// <summary>
        /// Create a WaveInBuffer Object and  associate it to a WaveIn object.
        /// </summary>
        public WaveInBuffer(nint waveInHandle, int size, IAudioEvents callback)
        {
            // size is a byte count, used both for dwBufferLength and for the data allocation.
            this.waveInHandle = waveInHandle;
            this.callback = callback;

            //allocate our wavehader memory
            var waveHdr = new WinMmWrapper.WaveHdr
            {
                // Set up header
                dwBufferLength = (uint)size,
                lpData = WinMmWrapper.CoTaskMemAlloc((nuint)size) // Allocate buffer memory
            };
            headerPtr = WinMmWrapper.CoTaskMemAlloc((nuint)WinMmWrapper.WaveHdr.SizeOf()); // Allocate struct memory
            // The header must be in unmanaged memory before PrepareBuffer, because the device
            // receives headerPtr and not the managed copy.
            waveHdr.DoMarshal(headerPtr); // Copy managed structure to allocated memory
            waveHdr.dwFlags = 0;

            PrepareBuffer(); // Prepare it

            if (AudioHelper.IsVista)
                osFactor = 2;

            samplechange = new AudioSampleChange(UpdateRecordingPosition);
        }

        private void PrepareBuffer()
        {
            if (waveInHandle == IntPtr.Zero)
                return;

            // Prepare the buffer
            var result = WinMmWrapper.waveInPrepareHeader(waveInHandle, headerPtr, WinMmWrapper.WaveHdr.SizeOf());
            WinMmWrapper.Try(result);
            GC.KeepAlive(this);
        }

        private void UnPrepareBuffer()
        {
            if (waveInHandle == IntPtr.Zero)
                return;

            if (headerPtr != IntPtr.Zero)
            {
                // Unprepare the buffer
                WinMmWrapper.Try(WinMmWrapper.waveInUnprepareHeader(waveInHandle, headerPtr, WinMmWrapper.WaveHdr.SizeOf()));
            }
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Adds this WaveInBuffer object to a specified wavein object input queue will start when it is available.
        /// </summary>
        /// <returns></returns>
        public bool Record()
        {
            if (waveInHandle == IntPtr.Zero)
                return false;
            // Record and WaitFor lock the same object, so queuing and waiting on one buffer never
            // overlap.
            lock (this)
            {
                //record the buffer
                IsRecording = WinMmWrapper.Try(WinMmWrapper.waveInAddBuffer(waveInHandle, headerPtr, WinMmWrapper.WaveHdr.SizeOf())); //the phrase "begin record" has a different meaning now....
                GC.KeepAlive(this);
                return IsRecording;
            }
        }

        public int WaitFor()
        {
            lock (this)
            {
                // IsRecording is true only after a successful waveInAddBuffer; otherwise WaitFor
                // returns 0 at once.
                if (IsRecording)
                {
                    // Buffer are done when bit MHDR_DONE are set ...
                    while ((Header.dwFlags & 1) == 0)
                    {
                        // Header is rebuilt through WaveHdr.Unmarshal on each loop check, and bit
                        // 1 is the done flag that the device sets.
                        if (WinMmWrapper.Try(WinMmWrapper.waveInGetPosition(waveInHandle, ref mmtime, Marshal.SizeOf(mmtime))))
                        {
                            samplechange((int)mmtime.sample / osFactor);
                        }
                        System.Threading.Thread.Sleep(10); // yield this thread
                    }
                    IsRecording = false;
                    GC.KeepAlive(this);
                    // Returns the full buffer length (for example 4410), not a recorded byte
                    // count; the caller treats any value above 0 as data to save.
                    return (int)Header.dwBufferLength;
                }
            }
            GC.KeepAlive(this);
            return 0;
        }
    }
}
