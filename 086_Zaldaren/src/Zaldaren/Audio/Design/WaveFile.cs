/*
 * Opens a mono RIFF/WAVE file, checks its signature, reads the format and data chunks through Fmt
 * and Data, and reports validity and duration. The constructor keeps a read-only FileStream open
 * for the life of the instance. Read parses the headers with a BinaryReader that leaves the stream
 * open, and on success records where the stream stopped as the data offset. The static helpers
 * build IAudioProperties for a path: MP3 files by extension through Mp3Header, and other files
 * through a format probe followed by a full WaveFile parse.
 */
using System;
using System.IO;
using System.Text;

using Dalretro.Audio;
using Zaldaren.Audio.DataModel.Design;

namespace Zaldaren.Audio.Design;

/// <summary>
/// Represents the properties of the Wave file.
/// </summary>
public sealed class WaveFile : IDisposable
{
    public string Filename { get; } = string.Empty;

    /// <summary>
    /// Sample count divided by sample rate, so 441000 samples at 44100 per second gives 10 seconds;
    /// an invalid file or a zero rate gives 0.
    /// </summary>
    public float Duration
    {
        get
        {
            if (Valid)
            {
                if (data != null && fmt != null)
                {
                    var samples = (float)data.NumSamples;
                    var sampsec = (float)fmt.SamplesPerSec;
                    if (sampsec > 0)
                    {
                        return samples / sampsec; //duration secs
                    }
                    else
                    {
                        return 0;
                    }
                }
                else
                {
                    return 0f;
                }
            }
            else
            {
                return 0;
            }
        }
    }

    /// <summary>
    /// Seconds are scaled to milliseconds before formatting, so 10 seconds is passed as 10000.
    /// </summary>
    public string DurationAsString => AudioHelper.TimeToString(Duration * 1000);

    //indicates if wave file is valid, ie it's format with only one pcm block
    public bool Valid { get; private set; }

    /// <summary>
    /// Set by Data.Read through a ref argument and copied into the properties object by
    /// GetWaveProperties.
    /// </summary>
    private bool hasbetxchunk;
    private bool disposed;

    private readonly FileStream stream;
    private readonly Fmt fmt;
    /// <summary>
    /// The stream position after the data chunk header has been read, used as the offset of the
    /// sample bytes.
    /// </summary>
    private long DataStartingPoint { get; set; }

    public readonly Data data;

    /// <summary>
    /// Public Constructor
    /// </summary>
    /// <param name="fileName">The wave file name to process</param>
    public WaveFile(string fileName)
    {
        Filename = fileName;
        //create format and data objects 
        fmt = new Fmt();
        data = new Data();
        stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read);
        // If Read throws, the caller never gets an instance to dispose, so the flag lets the
        // finally block release the file handle here.
        var success = false;
        try
        {
            Read();
            success = true;
        }
        finally
        {
            if (!success)
            {
                stream.Dispose();
            }
        }
    }

    ~WaveFile()
    {
        Dispose(false);
    }

	/// <summary>
	/// IDisposable implementation
	/// </summary>
	public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    //read the file
    private void Read()
    {
        Valid = false;
        if (!File.Exists(Filename))
        {
            return;
        }

        // leaveOpen is true, so disposing the reader does not close the FileStream that the
        // instance still owns.
        using (var reader = new BinaryReader(stream, Encoding.ASCII, true))
        {
            var s = new string(reader.ReadChars(4));
            if (s.Equals("RIFF", StringComparison.Ordinal))
            {
                reader.ReadUInt32(); //file length
                var s2 = new string(reader.ReadChars(4));
                if (!s2.Equals("WAVE", StringComparison.Ordinal))
                {
                    return; //no wave signiture
                }
            }
            else
            {
                return; //no riff signiture
            }

            // The fmt chunk must be read before the data chunk, because the data reader needs its
            // BitsPerSample.
            if (!fmt.Read(reader))
            {
                return; //invalid fmt object
            }

            // Stereo and multichannel files stop here and leave Valid false.
            if (fmt.Channels != 1)
            {
                return; //mono only
            }

            if (!data.Read(reader, fmt.BitsPerSample, ref hasbetxchunk))
            {
                return; //invalid data object
            }
            Valid = true;
            // The position is captured inside the using block, while the reader's reads are still
            // reflected in the stream.
            DataStartingPoint = stream.Position;
        }
        // A file that fails any check has its stream closed at once, so the handle is not held by
        // an invalid instance.
        if (!Valid)
        {
            stream.Close();
        }
    }

    /// <summary>
    /// When called from the finalizer, disposing is false and the stream is not touched; disposed
    /// is set in either case.
    /// </summary>
    private void Dispose ( bool disposing )
    {
        if ( !disposed )
        {
            if ( disposing )
            {
                // Cleanup managed objects by calling their
                // Dispose() methods.
                if ( stream != null )
                {
                    stream.Dispose();
                }
                Valid = false;
            }
        }
        disposed = true;
    }

    /// <summary>
    /// Maps Mp3Header fields onto the properties. Bits receives the bit rate, DataSize is the whole
    /// file size, and Duration is floatLength scaled by 1000.
    /// </summary>
    public static IAudioProperties GetMp3Properties ( string filename )
    {
        var audioprops = AudioProperties.Create ();

        if ( !File.Exists(filename) )
        {
            audioprops.IsValid = false;
        }
        else
        {
            var mp = new Mp3Header();
            if ( mp.ReadMp3Information(filename) )
            {
                audioprops.IsValid = true;
                audioprops.Filename = filename;
                audioprops.FileSize = (uint)mp.lngFileSize;
                audioprops.Channels = (ushort)mp.intChannels;
                audioprops.SamplesPerSecond = (uint)mp.intFrequency;
                audioprops.Bits = (ushort)mp.intBitRate;
                audioprops.DataSize = (uint)mp.lngFileSize;
                audioprops.SampleCount = mp.intSamplesCount;
                audioprops.Duration = mp.floatLength * 1000;
                audioprops.IsMp3 = true;
            }
            else
            {
                audioprops.IsValid = false;
            }
        }

        return audioprops;
    }

    /// <summary>
    /// An .mp3 extension is tried as MP3 first. If that parse fails, the invalid MP3 result falls
    /// through to the wave path and is overwritten there.
    /// </summary>
    public static IAudioProperties GetAudioPropertes ( string filename )
    {
        var audioprops = AudioProperties.Create ();

        var extension = Path.GetExtension ( filename ).ToLowerInvariant ();
        if ( extension == AudioDefaultsSettings.FileExtentionMp3 )
        {
            audioprops = GetMp3Properties ( filename );
            if ( audioprops.IsValid )
            {
                return audioprops;
            }
        }

        GetWaveProperties ( filename, ref audioprops );

        return audioprops;
    }

    /// <summary>
    /// Only the extension is compared, in lower case, and the file is not opened.
    /// </summary>
    public static bool IsMp3FileType ( string filename )
    {
        var extension = Path.GetExtension ( filename ).ToLowerInvariant ();
        return extension == AudioDefaultsSettings.FileExtentionMp3;
    }

    /// <summary>
    /// Checks only the RIFF and WAVE tags in the first 12 bytes. The format and channel checks that
    /// WaveFile applies are not made here.
    /// </summary>
    public static bool IsWavFileType ( string filename )
    {
        if ( !File.Exists ( filename ) )
        {
            return false;
        }

        using ( var stream = new FileStream ( filename, FileMode.Open, FileAccess.Read, FileShare.Read ) )
        using ( var reader = new BinaryReader ( stream, Encoding.ASCII, true ) )
        {
            var s = new string ( reader.ReadChars ( 4 ) );
            if ( s.Equals ( "RIFF", StringComparison.Ordinal ) )
            {
                reader.ReadUInt32 (); //file length
                var s2 = new string ( reader.ReadChars ( 4 ) );
                if ( !s2.Equals ( "WAVE", StringComparison.Ordinal ) )
                {
                    return false; //no wave signiture
                }
            }
            else
            {
                return false; //no riff signiture
            }
            return true;
        }
    }

    /// <summary>
    /// tag stays -1 when the file is missing or the format probe returns null or throws. A format
    /// tag of 1 is PCM, and only these two cases go on to a full parse.
    /// </summary>
    public static void GetWaveProperties ( string filename, ref IAudioProperties audioprops )
    {
        //check for unencoded PCM wave.
        var tag = -1;
        WaveFormat wf = null;
        var exists = File.Exists ( filename );
        if ( exists )
        {
            try
            {
                wf = AudioConversion.GetWaveFormat ( filename );
                if ( wf != null )
                {
                    tag = wf.wFormatTag;
                    audioprops.SamplesPerSecond = (uint)wf.nSamplesPerSec;
                    audioprops.Bits = (ushort)wf.wBitsPerSample;
                }
            }
            catch
            {
            }

            finally
            {
                wf = null;
            }
        }

        // Any other format tag, or a missing file, resets every field to an empty, invalid state.
        if ( ( tag == 1 || tag == -1 ) & exists)
        {
            using ( var wff = new WaveFile ( filename ) )
            {
                // If the parse finds the file invalid, audioprops is left unchanged and may still
                // hold the sample rate and bits from the probe.
                if ( wff.Valid )
                {
                    audioprops.IsValid = true;
                    audioprops.Filename = filename;
                    // File size is derived from the data size plus the header offset, for example
                    // 88200 data bytes after a 44-byte header gives 88244.
                    audioprops.FileSize = wff.data.DataSize + (uint)wff.DataStartingPoint;
                    audioprops.Channels = wff.fmt.Channels;
                    audioprops.SamplesPerSecond = wff.fmt.SamplesPerSec;
                    audioprops.Bits = wff.fmt.BitsPerSample;
                    audioprops.DataSize = wff.data.DataSize;
                    audioprops.SampleCount = wff.data.NumSamples;
                    audioprops.DataStartingPoint = (uint)wff.DataStartingPoint;
                    audioprops.HasBetxChunk = wff.hasbetxchunk;
                }
            }
        }
        else
        {
            audioprops.IsValid = false;
            audioprops.Filename = string.Empty;
            audioprops.FileSize = 0;
            audioprops.Channels = 0;
            audioprops.SamplesPerSecond = 0;
            audioprops.Bits = 0;
            audioprops.DataSize = 0;
            audioprops.SampleCount = 0;
            audioprops.DataStartingPoint = 0;
            audioprops.HasBetxChunk = false;
        }
    }
}
