using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Zaldaren.Audio.Design.Dialogs;
using Zaldaren.Video.Encoder;

namespace Zaldaren.Audio.Design;

/// <summary>
/// The audio editor's conversions of whole lists of files (slide audio to the editor's PCM WAV,
/// recordings and slides to MP3, the slides into one MP3), run one file after another while a
/// progress window tells which.
/// </summary>
public sealed class AudioProgress : IDisposable
{
    private AudioProgressForm progressform;

    /// <summary>Converts every item's audio to 16-bit PCM WAV at the frequency (its <see cref="AudioListItem.PcmWaveFileName"/>).</summary>
    public void ConvertFilesToPcmWave(IList<AudioListItem> items, int frequency, string tempfolder, AudioStatusType status)
    {
        int index = 0;
        foreach (AudioListItem item in items)
        {
            Show(StatusText(status, item.FileName), index++ * 100 / Math.Max(1, items.Count));
            if (string.IsNullOrEmpty(item.FileName) || !File.Exists(item.FileName))
            {
                continue;
            }
            if (string.IsNullOrEmpty(item.PcmWaveFileName))
            {
                item.PcmWaveFileName = AudioConversion.GetTempFile(tempfolder, Path.GetFileNameWithoutExtension(item.FileName), AudioDefaultsSettings.FileExtentionWav);
            }
            ToPcmWave(item.FileName, item.PcmWaveFileName, frequency);
        }
    }

    /// <summary>Converts one file to 16-bit PCM WAV at the frequency; returns the new file's name, or an empty string.</summary>
    public string ConvertFileToPcmWave(string filename, int frequency, string tempfolder, AudioStatusType status)
    {
        Show(StatusText(status, filename), 0);
        string pcm = AudioConversion.GetTempFile(tempfolder, Path.GetFileNameWithoutExtension(filename), AudioDefaultsSettings.FileExtentionWav);
        return ToPcmWave(filename, pcm, frequency) ? pcm : string.Empty;
    }

    /// <summary>Joins the items' MP3 files, in order, into one MP3 file; returns its name.</summary>
    public string ConvertFilesToSingleMp3(List<AudioListItem> items, string filename)
    {
        var files = items.Where(item => File.Exists(item.Mp3FilePath)).Select(item => item.Mp3FilePath).ToList();
        if (files.Count == 0)
        {
            return string.Empty;
        }
        Show(string.Format(Properties.Resources.MessageSavingX, Path.GetFileName(filename)), 0);
        string inputs = string.Join(" ", files.Select(file => "-i \"" + file + "\""));
        string filter = string.Concat(files.Select((_, i) => "[" + i.ToString(CultureInfo.InvariantCulture) + ":a]"))
            + "concat=n=" + files.Count.ToString(CultureInfo.InvariantCulture) + ":v=0:a=1[a]";
        RunFfmpeg(inputs + " -filter_complex \"" + filter + "\" -map \"[a]\" -b:a 192k \"" + filename + "\"", filename);
        return filename;
    }

    /// <summary>
    /// Saves each slide's part of the working file as WAV and encodes it as the item's MP3 (a new
    /// file in the folder where the item has none).
    /// </summary>
    public void SaveAndConvertFilesToApMp3(Dictionary<AudioListItem, AudioSlide> items, WorkingFile workingfile, string tempfolder)
    {
        int index = 0;
        foreach (var pair in items)
        {
            AudioListItem item = pair.Key;
            AudioSlide slide = pair.Value;
            Show(string.Format(Properties.Resources.MessageSavingX, item.Title), index++ * 100 / Math.Max(1, items.Count));
            string wav = AudioConversion.GetTempFile(tempfolder, "Slide" + slide.Index.ToString(CultureInfo.InvariantCulture), AudioDefaultsSettings.FileExtentionWav);
            if (!workingfile.SaveBlockAsFile(wav, slide.StartSample, slide.SamplesCount, string.Empty))
            {
                continue;
            }
            item.PcmWaveFileName = wav;
            if (string.IsNullOrEmpty(item.Mp3FilePath))
            {
                item.Mp3FilePath = Path.Combine(tempfolder, Guid.NewGuid().ToString("B") + AudioDefaultsSettings.FileExtentionMp3);
            }
            AudioConversion.Wav2Mp3(wav, item.Mp3FilePath, null, Frequencies.Fq44KHz, EncodingBitrates.Br192Kbps);
            item.Duration = TimeSpan.FromSeconds(slide.CurrentDuration);
        }
    }

    /// <summary>Converts the items of a stand-alone import: each to the editor's PCM WAV and to MP3.</summary>
    public static void ConvertFiles(List<AudioListItem> files, string temppath, bool cancellable)
    {
        using var progress = new AudioProgress();
        progress.ConvertFilesToPcmWave(files, (int)Frequencies.Fq44KHz, temppath, AudioStatusType.Importing);
        foreach (AudioListItem item in files.Where(item => File.Exists(item.PcmWaveFileName)))
        {
            if (string.IsNullOrEmpty(item.Mp3FilePath))
            {
                item.Mp3FilePath = Path.Combine(temppath, Guid.NewGuid().ToString("B") + AudioDefaultsSettings.FileExtentionMp3);
            }
            AudioConversion.Wav2Mp3(item.PcmWaveFileName, item.Mp3FilePath, null, Frequencies.Fq44KHz, EncodingBitrates.Br192Kbps);
        }
    }

    /// <summary>
    /// Converts the audio files <paramref name="fileNames"/> (one item each) to the editor's PCM WAV
    /// and to MP3 in <paramref name="temppath"/>; an item whose conversion failed has no WAV file.
    /// </summary>
    public static List<AudioListItem> ConvertFiles(List<string> fileNames, string temppath)
    {
        var items = fileNames.Select(fileName => new AudioListItem(fileName)).ToList();
        ConvertFiles(items, temppath, cancellable: true);
        return items;
    }

    /// <summary>Encodes a recorded PCM WAV file as MP3 in the folder; the one item holds both files.</summary>
    public static List<AudioListItem> ConvertPcmWavFileToMp3(string filename, string tempfolder)
    {
        string folder = string.IsNullOrEmpty(tempfolder) ? Path.GetDirectoryName(filename) : tempfolder;
        string mp3 = Path.Combine(folder, Guid.NewGuid().ToString("B") + AudioDefaultsSettings.FileExtentionMp3);
        if (!AudioConversion.Wav2Mp3(filename, mp3, null, Frequencies.Fq44KHz, EncodingBitrates.Br192Kbps))
        {
            return new List<AudioListItem>();
        }
        return new List<AudioListItem>
        {
            new AudioListItem(filename) { PcmWaveFileName = filename, Mp3FilePath = mp3, OriginalFileName = filename },
        };
    }

    private static string StatusText(AudioStatusType status, string filename)
    {
        string name = Path.GetFileName(filename ?? string.Empty);
        return status switch
        {
            AudioStatusType.Loading => string.Format(Properties.Resources.MessageLoadingX, name),
            AudioStatusType.Saving => string.Format(Properties.Resources.MessageSavingX, name),
            AudioStatusType.Importing => string.Format(Properties.Resources.MessageImportingX, name),
            _ => string.Format(Properties.Resources.MessageCheckingX, name),
        };
    }

    private static bool ToPcmWave(string source, string target, int frequency) =>
        RunFfmpeg(string.Format(CultureInfo.InvariantCulture, "-i \"{0}\" -vn -ac 1 -ar {1} -acodec pcm_s16le \"{2}\"", source, frequency, target), target);

    private static bool RunFfmpeg(string arguments, string target)
    {
        Zaldaren.IO.FileHelper.TryDelete(target);
        using (var ffmpeg = new FFMpegProcess())
        {
            var output = new BaseOutputProcessor();
            ffmpeg.Run("-y " + arguments, output.OutputDataReceived, output.ErrorDataReceived);
        }
        return File.Exists(target);
    }

    private void Show(string info, int percentage)
    {
        if (!Environment.UserInteractive || Application.OpenForms.Count == 0)
        {
            return;
        }
        progressform ??= new AudioProgressForm { StartPosition = FormStartPosition.CenterScreen };
        if (!progressform.Visible)
        {
            progressform.Show();
        }
        progressform.Info = info;
        progressform.PercentageDone = percentage;
        progressform.Refresh();
    }

    public void Dispose()
    {
        progressform?.Dispose();
        progressform = null;
    }

    /// <summary>The progress of one file operation, told to a progress window.</summary>
    public sealed class FileStateInfo
    {
        private readonly AudioProgressForm progressform;

        public FileStateInfo(AudioProgressForm progressform)
        {
            this.progressform = progressform;
        }

        public void SetCurrentProgressPositionPercentage(int percentage)
        {
            if (progressform == null || progressform.IsDisposed)
            {
                return;
            }
            if (progressform.InvokeRequired)
            {
                progressform.BeginInvoke(new Action(() => progressform.PercentageDone = percentage));
            }
            else
            {
                progressform.PercentageDone = percentage;
            }
        }
    }
}
