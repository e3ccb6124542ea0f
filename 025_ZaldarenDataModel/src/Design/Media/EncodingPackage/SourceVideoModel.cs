namespace Zaldaren.DataModel.Design.Media.EncodingPackage;

using Zaldaren.DataModel.SimpleTypes;

/// <summary>
/// Represents the source video model.
/// </summary>
[Schema(name: "source")]
public sealed class SourceVideoModel : ModelLeafElement
{
    /// <summary>
    /// Gets or sets the width of the source video.
    /// </summary>
    [Schema(name: "w")]
    public Int32Value Width { get; set; } = 0;

    /// <summary>
    /// Gets or sets the height of the source video.
    /// </summary>
    [Schema(name: "h")]
    public Int32Value Height { get; set; } = 0;

    /// <summary>
    /// Gets or sets the duration of the source video.
    /// </summary>
    [Schema(name: "dur")]
    public Int32Value Duration { get; set; } = 0;

    /// <summary>
    /// Width, height and duration all default to 0 until they are set.
    /// </summary>
    protected override ModelElement CloneModel(bool deep)
        => this.CloneModel<SourceVideoModel>(deep);
}
