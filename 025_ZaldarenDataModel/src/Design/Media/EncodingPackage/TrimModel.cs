using Zaldaren.DataModel.SchemaManagement;

namespace Zaldaren.DataModel.Design.Media.EncodingPackage;

using Zaldaren.DataModel.SimpleTypes;

/// <summary>
/// Represents the trim model for an encoding package.
/// </summary>
[Schema(name: "trim")]
[ChildElementInfo(elementType: typeof(TrimTimeSliceModel))]
public sealed class TrimModel : ModelCompositeElement
{
    /// <summary>
    /// Gets or sets a value indicating whether the trim is enabled.
    /// </summary>
    [Schema(name: "enabled")]
    public BooleanValue IsEnabled { get; set; } = false;

    /// <summary>
    /// Gets or sets the hidden milliseconds of the trim.
    /// </summary>
    [Schema(name: "hiddenMS")]
    public Int32Value HiddenTrimMilliseconds { get; set; } = 0;

    /// <summary>
    /// Gets or sets the time slice of the trim.
    /// </summary>
    [NotRequired]
    public TrimTimeSliceModel TimeSlice
    {
        // Optional slice; null when absent, even if trimming is enabled.
        get => this.FindElement<TrimTimeSliceModel>();
        set => this.SetElement(value);
    }

    /// <summary>
    /// Deep clone includes the slice when present.
    /// </summary>
    protected override ModelElement CloneModel(bool deep)
        => this.CloneModel<TrimModel>(deep);
}
