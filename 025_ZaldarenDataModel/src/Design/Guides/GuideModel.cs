namespace Zaldaren.DataModel.Design.Guides;

using Zaldaren.DataModel.SimpleTypes;

/// <summary>
/// This model is used to represent guide in the storyline.
/// </summary>
[Schema(name: "guide")]
public sealed class GuideModel : ModelLeafElement
{
    /// <summary>
    /// Gets or sets the position of the guide.
    /// </summary>
    [Schema(name: "pos")]
    public Int32Value Position { get; set; } = 0;

    /// <summary>
    /// Position is stored as an integer, and orientation comes from the parent list.
    /// </summary>
    protected override ModelElement CloneModel(bool deep)
        => this.CloneModel<GuideModel>(deep);
}
