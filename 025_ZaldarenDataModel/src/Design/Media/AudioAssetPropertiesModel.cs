namespace Zaldaren.DataModel.Design.Media;

using Zaldaren.DataModel.SimpleTypes;

/// <summary>
/// Represents the properties of an audio asset in the storyline.
/// </summary>
[Schema(name: "props")]
public sealed class AudioAssetPropertiesModel : ModelLeafElement
{
    /// <summary>
    /// Gets or sets a value indicating whether the audio asset is valid.
    /// </summary>
    [Schema(name: "valid")]
    public BooleanValue IsValid { get; set; } = true;

    /// <summary>
    /// Gets or sets the filename of the audio asset.
    /// </summary>
    [Schema(name: "file")]
    public StringValue Filename { get; set; } = string.Empty;

    /// <summary>
    /// Gets or sets the size of the audio asset file.
    /// </summary>
    [Schema(name: "bytes")]
    public UInt32Value FileSize { get; set; } = 0;

    /// <summary>
    /// Gets or sets the number of audio channels in the audio asset.
    /// </summary>
    [Schema(name: "channels")]
    public UInt16Value Channels { get; set; } = 1;

    /// <summary>
    /// Gets or sets the number of samples per second in the audio asset.
    /// </summary>
    [Schema(name: "samples")]
    public UInt32Value SamplesPerSecond { get; set; } = 44100;

    /// <summary>
    /// Gets or sets the size of the data in the audio asset.
    /// </summary>
    [Schema(name: "bits")]
    public UInt32Value DataSize { get; set; } = 0;

    /// <summary>
    /// Gets or sets the number of samples in the audio asset.
    /// </summary>
    [Schema(name: "sampleCnt")]
    public Int64Value SampleCount { get; set; } = 0;

    /// <summary>
    /// Gets or sets the starting point of the audio asset data.
    /// </summary>
    [Schema(name: "startPt")]
    public UInt32Value DataStartingPoint { get; set; } = 0;

    /// <summary>
    /// Gets or sets a value indicating whether the audio asset is in MP3 format.
    /// </summary>
    [Schema(name: "mp3")]
    public BooleanValue IsMp3 { get; set; } = false;

    /// <summary>
    /// Gets or sets the original file of the audio asset.
    /// </summary>
    [Schema(name: "origFile")]
    public StringValue OriginalFile { get; set; } = string.Empty;

    /// <summary>
    /// A leaf element, so deep and shallow clones copy the same attribute values.
    /// </summary>
    protected override ModelElement CloneModel(bool deep)
        => this.CloneModel<AudioAssetPropertiesModel>(deep);
}
