using Zaldaren.DataModel.SchemaManagement;

namespace Zaldaren.DataModel.Design.Media.EncodingPackage;

using Zaldaren.DataModel.SimpleTypes;

/// <summary>
/// Represents the encoding package model.
/// </summary>
[Schema(name: "encPkg")]
[ChildElementInfo(elementType: typeof(InputFileLocationModel))]
[ChildElementInfo(elementType: typeof(OutputFileLocationModel))]
[ChildElementInfo(elementType: typeof(OverlayModel))]
[ChildElementInfo(elementType: typeof(TrimModel))]
[ChildElementInfo(elementType: typeof(CropModel))]
[ChildElementInfo(elementType: typeof(SourceVideoModel))]
public sealed class EncodingPackageModel : ModelCompositeElement
{
    /// <summary>
    /// Gets or sets the input file location model.
    /// </summary>
    public InputFileLocationModel InputFileLocation
    {
        // Required: the encoding package always carries an input location.
        get => this.GetElement<InputFileLocationModel>();
        set => this.SetElement(value);
    }

    /// <summary>
    /// Gets or sets the output file location model.
    /// </summary>
    public OutputFileLocationModel OutputFileLocation
    {
        // Required output location.
        get => this.GetElement<OutputFileLocationModel>();
        set => this.SetElement(value);
    }

    /// <summary>
    /// Gets or sets the overlay model.
    /// </summary>
    public OverlayModel Overlay
    {
        // Required even when no overlay is used; its alpha defaults to 100.
        get => this.GetElement<OverlayModel>();
        set => this.SetElement(value);
    }

    /// <summary>
    /// Gets or sets the trim model.
    /// </summary>
    public TrimModel Trim
    {
        // Required; whether trimming applies is decided by Trim.IsEnabled rather than by presence.
        get => this.GetElement<TrimModel>();
        set => this.SetElement(value);
    }

    /// <summary>
    /// Gets or sets the crop model.
    /// </summary>
    public CropModel Crop
    {
        // Required; whether cropping applies is decided by Crop.IsEnabled.
        get => this.GetElement<CropModel>();
        set => this.SetElement(value);
    }

    /// <summary>
    /// Gets or sets the source video model.
    /// </summary>
    public SourceVideoModel Source
    {
        // Required source dimensions and duration.
        get => this.GetElement<SourceVideoModel>();
        set => this.SetElement(value);
    }

    /// <summary>
    /// Gets or sets the encoding setting.
    /// </summary>
    [Schema(name: "setting")]
    public StringValue EncodingSetting { get; set; } = string.Empty;

    /// <summary>
    /// Gets or sets the brightness value.
    /// </summary>
    [Schema(name: "brightness")]
    public Int32Value Brightness { get; set; } = 0;

    /// <summary>
    /// Gets or sets the contrast value.
    /// </summary>
    [Schema(name: "contrast")]
    public Int32Value Contrast { get; set; } = 0;

    /// <summary>
    /// Gets or sets the volume value.
    /// </summary>
    [Schema(name: "volume")]
    public Int32Value Volume { get; set; } = 100;

    /// <summary>
    /// Deep clone copies all six child elements.
    /// </summary>
    protected override ModelElement CloneModel(bool deep)
        => this.CloneModel<EncodingPackageModel>(deep);
}
