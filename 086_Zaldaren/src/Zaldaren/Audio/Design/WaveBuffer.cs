using System;
using System.Threading;
using System.Runtime.InteropServices;
using Zaldaren.Audio.Interop;

namespace Zaldaren.Audio.Design;

/// <summary>
/// Represents a Wave file as a byte array.
/// Expose properties required to play error free in a loop and clean up when done
/// as well as manage state.
/// </summary>
public sealed class WaveBuffer : IDisposable
{
    private readonly IAudioEvents callback;
    private bool disposed;
    private readonly bool isvista;

    private bool done;
    private WinMmWrapper.MmTime mmtime;
    public string name = string.Empty;
    private readonly int osFactor = 1;
    private readonly IntPtr waveOutHandle = IntPtr.Zero;
    private IntPtr headerPtr = IntPtr.Zero;
    /// <param name="waveOutHandle">HWAVEOUT handle to associate</param>
    /// <param name="size">Size in bytes for play buffer</param>
    public WaveBuffer(IntPtr waveOutHandle, int size, IAudioEvents callback, int bits)
    {
        this.waveOutHandle = waveOutHandle;
        this.callback = callback;
        // create header
        var hdr = new WinMmWrapper.WaveHdr ()
        {
            dwBufferLength = (uint) size,
            lpData = WinMmWrapper.CoTaskMemAlloc ((uint) size)
        };
        // create header pointer
        headerPtr = WinMmWrapper.CoTaskMemAlloc ((uint)WinMmWrapper.WaveHdr.SizeOf()); 
        // copy to pointer
        hdr.DoMarshal (headerPtr);
        // make sure no silly flags set!
        hdr.dwFlags = 0;
        // prepare for playing
        PrepareBuffer();
        isvista = AudioHelper.IsVista;
        // On Vista and later with 16-bit data the reported sample position is divided by 2, so a
        // raw position of 8000 comes back as 4000.
        if (bits == 16 && isvista)
        {
            osFactor = 2; // if its 16 bits and vista then double sample numbers.
        }
    }

    ~WaveBuffer()
    {
        Dispose(false);
    }

    /// <summary>
    /// Shared cleanup logic.
    /// </summary>
    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Dispose
    /// </summary>
    /// <param name="disposing">use when called from destructor can be not in expected state then</param>
    private void Dispose(bool disposing)
    {
        if (disposed == false)
        {
            IsPlaying = false;
            lock (this)
            if (headerPtr != IntPtr.Zero)
            {
                // Unprepare runs before either block is freed so WinMM no longer refers to the
                // header memory when it is released.
                UnPrepareBuffer();
                WinMmWrapper.CoTaskMemFree (Header.lpData);
                // The data block is freed before the header block because its address is read
                // through the header; freeing headerPtr first would leave lpData unreadable.
                WinMmWrapper.CoTaskMemFree (headerPtr);
                headerPtr = IntPtr.Zero;
            }
        }
        // Set even when cleanup was skipped, so a second Dispose or the finalizer never frees the
        // same blocks twice.
        disposed = true;
        GC.KeepAlive(this);
    }

    // Properties
    /// <summary>
    /// Get safe access to header object
    /// </summary>
    private WinMmWrapper.WaveHdr Header => WinMmWrapper.WaveHdr.Unmarshal (headerPtr);
    public bool IsPlaying { get; private set; }

    /// <summary>
    /// Fetch the pointer to the buffer data
    /// </summary>
    public IntPtr Data => Header.lpData;

    /// <summary>
    /// Fetch the size in bytes
    /// </summary>
    public int Size => (int)Header.dwBufferLength;

    public void UpdatePlayBackPosition(int sample)
    {
        // Positions are reported only while the buffer plays and is not done, so a stopped loop
        // sends no further samples.
        if (IsPlaying && !done)
        {
            callback.NowSample((uint)sample);
        }
    }

    /// <summary>
    /// Prepare buffer for playback using WinMM
    /// </summary>
    private void PrepareBuffer()
    {
        // With no device handle the buffer is never prepared, and Play and unprepare return early
        // in the same way.
        if (waveOutHandle == IntPtr.Zero)
            return;
        WinMmWrapper.Try (WinMmWrapper.waveOutPrepareHeader (waveOutHandle, headerPtr, WinMmWrapper.WaveHdr.SizeOf()));
        GC.KeepAlive(this);
    }

    /// <summary>
    /// Tell WinMM to release resources associated with this buffer.
    /// </summary>
    private void UnPrepareBuffer()
    {
        if (waveOutHandle == IntPtr.Zero)
            return;
        if (headerPtr != IntPtr.Zero)
        {
            WinMmWrapper.Try (WinMmWrapper.waveOutUnprepareHeader (waveOutHandle, headerPtr, WinMmWrapper.WaveHdr.SizeOf()));
            GC.KeepAlive(this);
        }
    }

    /// <summary>
    /// Fetch/Set done state used to keep playback working in a loop.
    /// </summary>
    public bool IsDone
    {
        get
        {
            return done;
        }
        set
        {
            // Setting done also sets IsPlaying to its opposite, so clearing done marks the buffer
            // as playing again.
            done = value;
            IsPlaying = !done;
        }
    }

    /// <summary>
    /// Request WinMM play the bytes in this buffer object.
    /// </summary>
    public bool Play()
    {
        // A buffer marked done is not written again until IsDone is reset, which is how the loop
        // stops requeuing it.
        if (waveOutHandle == IntPtr.Zero || done)
        {
            return false;
        }

        lock (this)
        {
            done = false;
            IsPlaying = WinMmWrapper.Try (WinMmWrapper.waveOutWrite (waveOutHandle, headerPtr, WinMmWrapper.WaveHdr.SizeOf()));
            GC.KeepAlive (this);
            return IsPlaying;
        }
    }

    public int GetLastPlayBackPosition()
    {
        if (headerPtr != IntPtr.Zero)
        {
            if (WinMmWrapper.Try (WinMmWrapper.waveOutGetPosition (waveOutHandle, ref mmtime, Marshal.SizeOf (mmtime))))
            {
                GC.KeepAlive(this);
                // Widened to long before dividing so a large unsigned sample count is not read as
                // negative first; -1 means no header or a failed position query.
                return (int)((long)mmtime.sample / osFactor);
            }
            else
            {
                GC.KeepAlive(this);
                return -1;
            }
        }
        GC.KeepAlive(this);
        return -1;
    }

    /// <summary>
    /// Wait for this buffer to finish playing a full cycle.
    /// </summary>
    /// <returns>Size of buffer bytes when done, 0 indicates device not open or buffer done</returns>
    public int WaitFor()
    {
        // can't wait if done
        if (done == true)
        {
            return 0;
        }

        lock (this)
        {
            if (IsPlaying && headerPtr != IntPtr.Zero)
            {
                // Polls until WinMM sets WHDR_DONE on the header or Stop clears IsPlaying from
                // another thread, sending the position to the callback on each pass.
                while ((Header.dwFlags & WinMmWrapper.WHDR_DONE) == 0 && IsPlaying)
                {
                    if (WinMmWrapper.Try(WinMmWrapper.waveOutGetPosition(waveOutHandle, ref mmtime, Marshal.SizeOf(mmtime))))
                    {
                        UpdatePlayBackPosition((int)mmtime.sample / osFactor);
                    }

                    if (IsPlaying)
                    {
                        // Sleeps 40 ms per poll before Vista and 20 ms after, which sets how often
                        // NowSample is called while waiting.
                        Thread.Sleep(!isvista ? 40 : 20);
                    }

                    // Leaves the loop once Dispose has freed the header, so Header is never read
                    // from a freed pointer.
                    if (headerPtr == IntPtr.Zero)
                    {
                        break;
                    }
                }
                IsPlaying = false;
                GC.KeepAlive(this);
                if (headerPtr == IntPtr.Zero)
                {
                    return 0;
                }
                // Returns the full buffer size only when the cycle ends with the header still
                // allocated; every other exit returns 0.
                return Size;
            }
        }
        GC.KeepAlive(this);
        return 0;
    }

    /// <summary>
    /// Stop playing
    /// </summary>
    public void Stop()
    {
        IsPlaying = false;
    }
}
