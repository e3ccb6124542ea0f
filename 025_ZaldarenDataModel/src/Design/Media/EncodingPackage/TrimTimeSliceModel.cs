namespace Zaldaren.DataModel.Design.Media.EncodingPackage;

using Zaldaren.DataModel.SimpleTypes;

/// <summary>
/// Represents a time slice in a trim encoding package.
/// </summary>
[Schema(name: "slice")]
public sealed class TrimTimeSliceModel : ModelLeafElement
{
    /// <summary>
    /// Gets or sets the start time of the time slice.
    /// </summary>
    [Schema(name: "start")]
    public Int32Value Start { get; set; } = 0;

    /// <summary>
    /// Gets or sets the end time of the time slice.
    /// </summary>
    [Schema(name: "end")]
    public Int32Value End { get; set; } = 0;

    /// <summary>
    /// Start and end both default to 0; no ordering between them is enforced here.
    /// </summary>
    protected override ModelElement CloneModel(bool deep)
        => this.CloneModel<TrimTimeSliceModel>(deep);
}
