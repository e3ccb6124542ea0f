/*
 * Exposes an audio asset's properties over an AudioAssetPropertiesModel. Most properties forward
 * to Model, while Bits, the MP3 duration and two flags live on this object. Bits gets its own
 * serialization entry on top of the base model data, and a legacy path reads every value from
 * individual keys, falling back to the current value when a key is missing. Durations come from
 * the stored value for MP3 and from sample count over rate otherwise.
 */
using System;
using Dalretro.Audio;
using System.Text;
using Zaldaren.Audio;
using System.Windows;
using Zaldaren.Design;
using Zaldaren.Audio.Design;
using Zaldaren.Configuration;
using Zaldaren.DataModel;
using Zaldaren.DataModel.Design.Media;
using Zaldaren.Runtime.Serialization;
using System.Runtime.Serialization;
using Zaldaren.DataModel.Design;

namespace Zaldaren.Audio.DataModel.Design;

[Serializable()]
public sealed class AudioProperties : ModelItem<AudioAssetPropertiesModel>, IAudioProperties
{
    public bool IsValid { get => Model.IsValid; set => Model.IsValid = value; }

    /// <summary>
    /// Keys for serialized values. The legacy path reads every key, while the model path writes and
    /// reads only Bits.
    /// </summary>
    private static class SerializationConstants
    {
        public const string IsValid = "valid";
        public const string Filename = "filename";
        public const string FileSize = "filesize";
        public const string Channels = "channels";
        public const string SamplesPerSecond = "samplespersecond";
        public const string Bits = "bits";
        public const string DataSize = "datasize";
        public const string SampleCount = "samplecount";
        public const string DataStartingPoint = "datastartingpoint";
        public const string IsMp3 = "ismp3";
        public const string OriginalFile = "originalfile";
    }

    /// <summary>
    /// This property and HasBetxChunk are held here, not in Model, so the serialization shown does
    /// not carry them.
    /// </summary>
    public bool CanChangeRecordingSettings { get; set; }

    /// <summary>
    /// Default asset: 16-bit, 44100 Hz, mono and valid. These values override the bits field
    /// initializer, which runs first.
    /// </summary>
    public AudioProperties()
        : base(new AudioAssetPropertiesModel())
    {
        //Set the audio assets properties to what 
        //zaldaren default settings should be.
        this.Bits = 16;
        this.SamplesPerSecond = 44100;
        this.Channels = 1;

        IsValid = true;
    }

    /// <summary>
    /// Wraps an existing model; bits keeps its initializer value because Bits is not part of Model.
    /// </summary>
    public AudioProperties(AudioAssetPropertiesModel model)
        : base(model)
    {
    }
    /// <summary>A new asset's properties (see the parameterless constructor).</summary>
    public static IAudioProperties Create() => new AudioProperties();

    /// <summary>
    /// Copies the other model's values into a fresh model, then bits, which the model does not
    /// hold.
    /// </summary>
    public AudioProperties(AudioProperties other, CopyOptions copyOptions)
        : base(new AudioAssetPropertiesModel())
    {
        Model.CopyFrom(other.Model);
        bits = other.bits;
    }

    private AudioProperties(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }

    protected override void GetModelObjectData(SerializationInfo info, StreamingContext context)
    {
        // Bits is written after the base data because Model does not contain it.
        base.GetModelObjectData(info, context);
        info.AddValue(SerializationConstants.Bits, bits);
    }

    protected override void SetModelObjectData(ModelSerializer<AudioAssetPropertiesModel> modelSerializer, SerializationInfo info, StreamingContext context, bool isNew = false)
    {
        base.SetModelObjectData(modelSerializer, info, context, isNew);
        // The current bits value is the fallback when the key is absent.
        this.bits = Serialization.GetUInt16(info, SerializationConstants.Bits, bits);
    }

    /// <summary>
    /// Older data stores each value under its own key, so every field is read individually with its
    /// current value as the fallback.
    /// </summary>
    protected override void LegacySetObjectData(SerializationInfo info, StreamingContext context)
    {
        base.LegacySetObjectData(info, context);
        this.bits = Serialization.GetUInt16(info, SerializationConstants.Bits, bits);
        Model.IsValid = Serialization.GetBoolean(info, SerializationConstants.IsValid, Model.IsValid);
        Model.Filename = Serialization.GetString(info, SerializationConstants.Filename, Model.Filename);
        Model.FileSize = Serialization.GetUInt32(info, SerializationConstants.FileSize, Model.FileSize);
        Model.Channels = Serialization.GetUInt16(info, SerializationConstants.Channels, Model.Channels);
        Model.SamplesPerSecond = Serialization.GetUInt32(info, SerializationConstants.SamplesPerSecond, Model.SamplesPerSecond);
        Model.DataSize = Serialization.GetUInt32(info, SerializationConstants.DataSize, Model.DataSize);
        Model.SampleCount = Serialization.GetInt64(info, SerializationConstants.SampleCount, Model.SampleCount);
        Model.DataStartingPoint = Serialization.GetUInt32(info, SerializationConstants.DataStartingPoint, Model.DataStartingPoint);
        Model.IsMp3 = Serialization.GetBoolean(info, SerializationConstants.IsMp3, Model.IsMp3);

        Model.OriginalFile = Serialization.TryGetString(info, SerializationConstants.OriginalFile, Model.OriginalFile);
    }

    public uint FileSize { get => Model.FileSize; set => Model.FileSize = value; }
    public ushort Channels { get => Model.Channels; set => Model.Channels = value; }
    public uint SamplesPerSecond { get => Model.SamplesPerSecond; set => Model.SamplesPerSecond = value; }

    /// <summary>
    /// Initialized from the recording default, which the parameterless constructor replaces with
    /// 16.
    /// </summary>
    internal ushort bits = AudioDefaultsSettings.RecordingBitsPerSample;
    public ushort Bits { get => bits; set => bits = value; }

    public uint DataSize { get => Model.DataSize; set => Model.DataSize = value; }
    public long SampleCount { get => Model.SampleCount; set => Model.SampleCount = value; }
    public uint DataStartingPoint { get => Model.DataStartingPoint; set => Model.DataStartingPoint = value; }

    /// <summary>
    /// For MP3, the stored duration is divided by 1000. Other audio with nonzero Bits uses sample
    /// count over rate, so 88200 samples at 44100 Hz gives 2.0. Bits of 0 gives 0.
    /// </summary>
    public float DurationInSeconds
    {
        get
        {
            if (IsMp3)
            {
                return this.duration / 1000;
            }
            else if (Bits != 0)
            {
                return (long)Model.SampleCount / (float)(uint)Model.SamplesPerSecond;
            }

            return 0;
        }
    }
    internal float duration;
    /// <summary>
    /// Same as DurationInSeconds except that MP3 returns the stored value undivided. The setter
    /// only stores the value, and reads return it only when IsMp3 is true.
    /// </summary>
    public float Duration
    {
        get
        {
            if (IsMp3)
            {
                return this.duration;
            }
            else if (Bits != 0)
            {
                return (long)Model.SampleCount / (float)(uint)Model.SamplesPerSecond;
            }

            return 0f;
        }
        set => this.duration = value;
    }

    public string Filename { get => Model.Filename; set => Model.Filename = value; }

    public bool IsMp3 { get => Model.IsMp3; set => Model.IsMp3 = value; }
    public string OriginalFile { get => Model.OriginalFile; set => Model.OriginalFile = value; }
    public bool HasBetxChunk { get; set; }
}
