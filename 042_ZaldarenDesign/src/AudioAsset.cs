using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Audio;
using Zaldaren.Audio.Design;
using Zaldaren.IO;
using Zaldaren.Model;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design;

/// <summary>
/// A sound in the project's media library: the MP3 (or WAV) file with its format properties, the
/// working WAV copy that the audio editor, the wave view and publishing read, and its playback.
/// </summary>
[Serializable]
internal sealed class AudioAsset : MediaAsset, IAudioAsset, IMutableAudioAsset
{
    internal const string LocalName = "audio";
    private long originalSize;
    private DateTime originalDateModified = DateTime.MinValue;

    [NonSerialized]
    private string workingWave;

    [NonSerialized]
    private PathData wavePathData;

    [NonSerialized]
    private IAudioProperties audioProperties;

    [NonSerialized]
    private IAudioPlayer player;

    [NonSerialized]
    private bool showWaitCursor = true;

    protected override XName XName => LocalName;

    private static class SerializationConstants
    {
        public const string XmlOriginalSize = "origBytes";
        public const string OriginalSize = "originalsize";
        public const string XmlOriginalDateModified = "origModDt";
        public const string OriginalDateModified = "originaldatemodified";
    }

    public AudioAsset()
    {
    }

    /// <summary>
    /// Copy constructor. The copy has its own working file (the base copies it); the working WAV
    /// and the wave path are shared until either changes.
    /// </summary>
    public AudioAsset(AudioAsset other, CopyOptions copyOptions)
        : base(other, copyOptions)
    {
        originalSize = other.originalSize;
        originalDateModified = other.originalDateModified;
        workingWave = other.workingWave;
        wavePathData = other.wavePathData;
    }

    public AudioAsset(XElement xelement, IXContext context)
        : base(xelement, context)
    {
    }

    private AudioAsset(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }

    public event EventHandler Playing;

    public event EventHandler Stopped;

    public long OriginalSize
    {
        get => originalSize;
        set => originalSize = value;
    }

    public DateTime OriginalDateModified
    {
        get => originalDateModified;
        set => originalDateModified = value;
    }

    public bool ShowWaitCursor
    {
        get => showWaitCursor;
        set => showWaitCursor = value;
    }

    /// <summary>The format of the working file, read from it on first use.</summary>
    public IAudioProperties AudioProperties =>
        audioProperties ??= File.Exists(WorkingFilename) ? WaveFile.GetAudioPropertes(WorkingFilename) : null;

    /// <summary>
    /// The working file as WAV: the file itself when it is one, else a WAV decoded from it into the
    /// audio editor's temporary folder on first use. Empty when there is no working file.
    /// </summary>
    public string WorkingWave
    {
        get
        {
            if (!string.IsNullOrEmpty(workingWave) && File.Exists(workingWave))
            {
                return workingWave;
            }

            if (!File.Exists(WorkingFilename))
            {
                return string.Empty;
            }

            if (!WaveFile.IsMp3FileType(WorkingFilename))
            {
                return workingWave = WorkingFilename;
            }

            var waveFile = AudioConversion.GetTempFile(Path.GetFileNameWithoutExtension(WorkingFilename), AudioDefaultsSettings.FileExtentionWav);
            AudioConversion.AddTempFile(waveFile);
            return workingWave = AudioConversion.Mp32Wav(WorkingFilename, waveFile, null) ? waveFile : WorkingFilename;
        }
        set
        {
            workingWave = value;
            wavePathData = null;
        }
    }

    public PathData WavePathData
    {
        get => wavePathData;
        set => wavePathData = value;
    }

    public bool IsPlaying => player?.IsPlaying == true;

    public void Play() => Play(100);

    /// <summary>Plays the sound from its start; the volume (0 to 100) is the sound's own.</summary>
    public void Play(int volume)
    {
        Stop();
        if (!File.Exists(WorkingFilename))
        {
            return;
        }

        player ??= Zaldaren.Audio.Factory.CreateAudioPlayer();
        player.Play(WorkingFilename);
        Playing?.Invoke(this, EventArgs.Empty);
    }

    public void Stop()
    {
        if (player == null)
        {
            return;
        }

        var wasPlaying = player.IsPlaying;
        player.Stop();
        if (wasPlaying)
        {
            Stopped?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>
    /// Opens the working WAV in the audio editor. Gives the edited sound as a new asset of the
    /// project (null when the edit is cancelled); deleteSound tells that the edit left no sound.
    /// </summary>
    public IAudioAsset Edit(out bool deleteSound)
    {
        deleteSound = false;
        var assets = ProjectFile?.Project?.Assets;
        if (assets == null || !File.Exists(WorkingWave))
        {
            return null;
        }

        Stop();
        var editedFile = Path.Combine(PathHelper.GetTempFolder().FullName, Path.ChangeExtension(DisplayName, AudioDefaultsSettings.FileExtentionMp3));
        using (var audioApi = new AudioApi(ProjectFile.Project.TempDirectory))
        {
            audioApi.OpenFile(WorkingWave);
            if (!audioApi.Edit(null, editedFile))
            {
                return null;
            }
        }

        if (!File.Exists(editedFile) || new FileInfo(editedFile).Length == 0)
        {
            deleteSound = true;
            return null;
        }

        return assets.CreateAudioAsset(editedFile, editedFile, AudioImportSource.Editor, edited =>
        {
            edited.DisplayName = DisplayName;
            edited.OriginalFilename = OriginalFilename;
            edited.DateEdited = edited.DateModified = DateTime.Now;
        });
    }

    /// <summary>The wave of the sound between two times (ms), drawn into the size.</summary>
    public GraphicsPath GetWavePathData(Size drawsize, long fromtime, long totime)
    {
        var file = WorkingWave;
        if (!File.Exists(file))
        {
            return null;
        }

        using var workingFile = new WorkingFile();
        return workingFile.Open(ref file) ? workingFile.GetWaveDataPath(drawsize, fromtime, totime) : null;
    }

    public override XElement CreateXElement(IXWriter writer)
    {
        var element = base.CreateXElement(writer);
        element?.Add(
            new XAttribute(SerializationConstants.XmlOriginalDateModified, originalDateModified),
            new XAttribute(SerializationConstants.XmlOriginalSize, originalSize));
        return element;
    }

    public override void ReadXElement(XElement xelement, IXContext context)
    {
        base.ReadXElement(xelement, context);
        originalDateModified = (DateTime?)xelement.Attribute(SerializationConstants.XmlOriginalDateModified) ?? DateTime.MinValue;
        originalSize = (long?)xelement.Attribute(SerializationConstants.XmlOriginalSize) ?? 0;
    }

    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        base.GetObjectData(info, context);
        info.AddValue(SerializationConstants.OriginalDateModified, originalDateModified.Ticks);
        info.AddValue(SerializationConstants.OriginalSize, originalSize);
    }

    protected override bool SetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
    {
        return base.SetObjectData(entry, c, context) ||
               Serialization.GetDateTime(entry, c, SerializationConstants.OriginalDateModified, ref originalDateModified) ||
               Serialization.GetInt64(entry, c, SerializationConstants.OriginalSize, ref originalSize);
    }

    protected override void DisposeManagedResources()
    {
        player?.Dispose();
        player = null;
        base.DisposeManagedResources();
    }
}
