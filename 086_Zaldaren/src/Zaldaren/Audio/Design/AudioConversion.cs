using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Dalretro.Audio;
using Zaldaren.Audio.Design.Dialogs;
using Zaldaren.IO;
using Zaldaren.Video.Encoder;

namespace Zaldaren.Audio.Design;

/// <summary>
/// Conversion helpers of the audio editor: the editor's temporary files and folder, file names,
/// and the conversions between MP3 and WAV and to the working file's WAV format, which run
/// FFmpeg (<see cref="FFMpegProcess"/>).
/// </summary>
public sealed partial class AudioConversion : IDisposable
{
    /// <summary>The most samples a pixel of the wave view stands for.</summary>
    public const int maxZoom = 100;

    private static readonly List<string> tempfiles = new();
    private static int recordings;

    public event ProgressInfoChangeDelegate OnProgressInfoChange;
    public event UpdateProgressDelegate OnUpdateProgress;

    /// <summary>The editor's own temporary folder.</summary>
    public static string WorkingTempFolder => Path.Combine(Path.GetTempPath(), "Zaldaren", "AudioEditor");

    public static void CreateWorkingTempFolder() => Directory.CreateDirectory(WorkingTempFolder);

    /// <summary>Registers a temporary file, deleted when the process ends.</summary>
    public static void AddTempFile(string filename)
    {
        lock (tempfiles)
        {
            if (tempfiles.Count == 0)
            {
                AppDomain.CurrentDomain.ProcessExit += (_, _) => tempfiles.ForEach(file => FileHelper.TryDelete(file));
            }
            if (!tempfiles.Contains(filename))
            {
                tempfiles.Add(filename);
            }
        }
    }

    /// <summary>A new file name in the editor's temporary folder, from a name and an extension.</summary>
    public static string GetTempFile(string name, string extension) => GetTempFile(WorkingTempFolder, name, extension);

    public static string GetTempFile(string folder, string name, string extension)
    {
        folder = string.IsNullOrEmpty(folder) ? WorkingTempFolder : folder;
        Directory.CreateDirectory(folder);
        string file = Path.Combine(folder, GetValidFileName(name) + extension);
        for (int i = 1; File.Exists(file); i++)
        {
            file = Path.Combine(folder, GetValidFileName(name) + i.ToString(CultureInfo.InvariantCulture) + extension);
        }
        return file;
    }

    /// <summary>The next recording's file name in the editor's temporary folder.</summary>
    public static string NextRecording()
    {
        CreateWorkingTempFolder();
        return GetTempFile("Recording" + (++recordings).ToString(CultureInfo.InvariantCulture), AudioDefaultsSettings.FileExtentionWav);
    }

    /// <summary>The name with the characters a file name may not hold replaced by underscores.</summary>
    public static string GetValidFileName(string name)
    {
        char[] invalid = Path.GetInvalidFileNameChars().Concat(new[] { '\\', '/', ':', '*', '?', '"', '<', '>', '|' }).ToArray();
        return new string((name ?? string.Empty).Select(c => invalid.Contains(c) ? '_' : c).ToArray());
    }

    /// <summary>The file's full name in the folder, its name shortened so that the path stays under MAX_PATH (260).</summary>
    public static string CheckFilenameMaxPath(string folder, string name, string extension)
    {
        int room = 259 - Path.Combine(folder, string.Empty).Length - extension.Length;
        if (name.Length > room && room > 0)
        {
            name = name.Substring(0, room);
        }
        return Path.Combine(folder, name + extension);
    }

    public static Frequencies Mp3FrequencyToFrequencies(int frequency) =>
        Enum.IsDefined(typeof(Frequencies), frequency) ? (Frequencies)frequency : Frequencies.Fq44KHz;

    /// <summary>Asks for one audio file to import (WAV or MP3).</summary>
    public static string BrowseForFile()
    {
        using var dialog = new OpenFileDialog { Title = Properties.Resources.OpenFileDialogTitle, Filter = Properties.Resources.FilterMp3AndWav, Multiselect = false };
        return dialog.ShowDialog() == DialogResult.OK ? dialog.FileName : string.Empty;
    }

    public static string[] BrowseForFiles()
    {
        using var dialog = new OpenFileDialog { Title = Properties.Resources.OpenFileDialogTitle, Filter = Properties.Resources.FilterMp3AndWav, Multiselect = true };
        return dialog.ShowDialog() == DialogResult.OK ? dialog.FileNames : new string[0];
    }

    /// <summary>Encodes a WAV file as MP3 at the frequency and bit rate.</summary>
    public static bool Wav2Mp3(string wavefilename, string mp3filename, IAudioConversionProgress progress, Frequencies frequency, EncodingBitrates encodingBitrate)
    {
        using var conversion = new AudioConversion();
        return conversion.InternalWaveToMp3(wavefilename, mp3filename, progress, frequency, encodingBitrate);
    }

    /// <summary>Decodes an MP3 file to a 16-bit PCM WAV file.</summary>
    public static bool Mp32Wav(string mp3filename, string wavefilename, IAudioConversionProgress progress)
    {
        using var conversion = new AudioConversion();
        return conversion.InternalMp32Wav(mp3filename, wavefilename, null, progress, Properties.Resources.StatusReadingDotDotDot);
    }

    /// <summary>Re-encodes an audio file as MP3 at the frequency and bit rate.</summary>
    public static bool Resample(string infilename, string outfilename, Frequencies frequency, EncodingBitrates bitrate, IAudioConversionProgress progress)
    {
        using var conversion = new AudioConversion();
        return conversion.InternalResampleMp3(infilename, outfilename, progress, frequency, bitrate, Properties.Resources.StatusResamplingMp3);
    }

    /// <summary>
    /// Encodes an audio file as a published MP3 at the frequency and bit rate of the publish's
    /// audio settings (their XML; empty for the stored settings), its loudness normalized when
    /// asked; on success duration is the MP3's length in milliseconds.
    /// </summary>
    public static bool PublishMp3(string sourcefilename, string mp3filename, string settings, ref int duration, bool normalize, IAudioConversionProgress progress)
    {
        Frequencies frequency = AudioDefaultsSettings.EncodingFrequency;
        EncodingBitrates bitrate = AudioDefaultsSettings.EncodingBitrate;
        AudioDefaultsSettings.GetEncodingSettings(settings ?? string.Empty, ref frequency, ref bitrate);
        using var conversion = new AudioConversion();
        bool done = conversion.Run(progress, Properties.Resources.StatusSavingDotDotDot, mp3filename,
            "-y -i \"{0}\" -vn {1}-ar {2} -b:a {3}k -write_xing 0 \"{4}\"", sourcefilename, normalize ? "-af loudnorm " : string.Empty, (int)frequency, bitrate.GetHashCode(), mp3filename);
        if (done)
        {
            duration = GetDurationInMs(mp3filename);
        }

        return done;
    }

    public bool InternalWaveToMp3(string wavefilename, string mp3filename, IAudioConversionProgress progress, Frequencies frequency, EncodingBitrates bitrate) =>
        Run(progress, Properties.Resources.StatusSavingDotDotDot, mp3filename,
            "-y -i \"{0}\" -vn -ar {1} -b:a {2}k -write_xing 0 \"{3}\"", wavefilename, (int)frequency, bitrate.GetHashCode(), mp3filename);

    /// <summary>Encodes an exported WAV file as MP3 at the frequency and bit rate.</summary>
    public bool InternalExportWaveToMp3(string wavefilename, string mp3filename, IAudioConversionProgress progress, Frequencies frequency, EncodingBitrates bitrate) =>
        InternalWaveToMp3(wavefilename, mp3filename, progress, frequency, bitrate);

    /// <summary>Encodes an exported WAV file as MP3 at the editor's saving format (44.1 kHz, 192 kbit/s).</summary>
    public bool InternalExportWaveToMp3_(string wavefilename, string mp3filename, IAudioConversionProgress progress) =>
        InternalWaveToMp3(wavefilename, mp3filename, progress, Frequencies.Fq44KHz, EncodingBitrates.Br192Kbps);

    public bool InternalResampleMp3(string infilename, string outfilename, IAudioConversionProgress progress, Frequencies frequency, EncodingBitrates bitrate, string statusmessage) =>
        Run(progress, statusmessage, outfilename,
            "-y -i \"{0}\" -vn -ar {1} -b:a {2}k -write_xing 0 \"{3}\"", infilename, (int)frequency, bitrate.GetHashCode(), outfilename);

    public bool InternalMp32Wav(string mp3filename, string wavefilename, IAudioProperties audioprops) =>
        InternalMp32Wav(mp3filename, wavefilename, audioprops, null, Properties.Resources.StatusReadingDotDotDot);

    /// <summary>
    /// Decodes an MP3 file to 16-bit PCM WAV, at the rate and channels of the audio properties
    /// when they are valid (the working file's), else at the MP3's own.
    /// </summary>
    public bool InternalMp32Wav(string mp3filename, string wavefilename, IAudioProperties audioprops, IAudioConversionProgress progress, string statusmessage) =>
        Run(progress, statusmessage, wavefilename,
            "-y -i \"{0}\" -vn {1} -acodec pcm_s16le \"{2}\"", mp3filename, FormatArguments(audioprops, false), wavefilename);

    public bool InternalToCompatibleWav(string filename, ref string convertedfilename, IAudioProperties audioprops) =>
        InternalToCompatibleWav(null, filename, null, ref convertedfilename, audioprops, Properties.Resources.StatusImportingDotDotDot);

    /// <summary>
    /// Brings a WAV file to the format of the audio properties (the working file's): a PCM file in
    /// that format is used as it is, any other is converted into a new file in the folder.
    /// </summary>
    public bool InternalToCompatibleWav(string folder, string filename, IAudioConversionProgress progress, ref string convertedfilename, IAudioProperties audioprops, string statusmessage)
    {
        IAudioProperties fileprops = WaveFile.GetAudioPropertes(filename);
        bool pcm = WaveFile.IsWavFileType(filename) && fileprops != null && fileprops.IsValid && (fileprops.Bits == 8 || fileprops.Bits == 16);
        if (pcm && (audioprops == null || !audioprops.IsValid
            || (audioprops.Bits == fileprops.Bits && audioprops.Channels == fileprops.Channels && audioprops.SamplesPerSecond == fileprops.SamplesPerSecond)))
        {
            convertedfilename = filename;
            return true;
        }
        string target = GetTempFile(folder, Path.GetFileNameWithoutExtension(filename), AudioDefaultsSettings.FileExtentionWav);
        bool eightbit = audioprops != null && audioprops.IsValid && audioprops.Bits == 8;
        if (Run(progress, statusmessage, target,
            "-y -i \"{0}\" -vn {1} -acodec {2} \"{3}\"", filename, FormatArguments(audioprops, true), eightbit ? "pcm_u8" : "pcm_s16le", target))
        {
            convertedfilename = target;
            return true;
        }
        return false;
    }

    private static string FormatArguments(IAudioProperties audioprops, bool defaults)
    {
        if (audioprops != null && audioprops.IsValid && audioprops.SamplesPerSecond > 0)
        {
            return string.Format(CultureInfo.InvariantCulture, "-ar {0} -ac {1}", audioprops.SamplesPerSecond, Math.Max((ushort)1, audioprops.Channels));
        }
        return defaults ? "-ar 44100 -ac 1" : string.Empty;
    }

    /// <summary>Runs FFmpeg, telling the progress; true when the output file was written.</summary>
    private bool Run(IAudioConversionProgress progress, string statusmessage, string outputfile, string format, params object[] args)
    {
        progress?.StatusMessage(statusmessage);
        OnProgressInfoChange?.Invoke(statusmessage);
        FileHelper.TryDelete(outputfile);
        using (var ffmpeg = new FFMpegProcess())
        {
            var output = new BaseOutputProcessor();
            ffmpeg.Run(string.Format(CultureInfo.InvariantCulture, format, args), output.OutputDataReceived, output.ErrorDataReceived);
        }
        bool done = File.Exists(outputfile) && new FileInfo(outputfile).Length > 0;
        progress?.Progress(100);
        OnUpdateProgress?.Invoke(100);
        progress?.ProgressDone();
        return done;
    }

    public void Dispose()
    {
        OnProgressInfoChange = null;
        OnUpdateProgress = null;
    }

    /// <summary>
    /// The length of an audio file in milliseconds: an .mp3 file's from its frame headers, any
    /// other's as a RIFF/WAVE file's, through the audio library's wave reader.
    /// </summary>
    public static int GetDurationInMs(string fileName)
    {
        if (string.Equals(Path.GetExtension(fileName), ".mp3", StringComparison.OrdinalIgnoreCase))
        {
            var mp3 = new Mp3Header();
            return mp3.ReadMp3Information(fileName) ? (int)(mp3.floatLength * 1000) : 0;
        }
        using var stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
        using var reader = new WaveReader(stream);
        return reader.GetDurationInMS();
    }

    /// <summary>The format of a RIFF/WAVE file, read through the audio library's wave reader.</summary>
    public static WaveFormat GetWaveFormat(string fileName)
    {
        using var stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
        using var reader = new WaveReader(stream);
        var format = reader.ReadFormat();
        try
        {
            return AudioCompressionManager.GetWaveFormat(format);
        }
        finally
        {
            Marshal.FreeHGlobal(format);
        }
    }
}
