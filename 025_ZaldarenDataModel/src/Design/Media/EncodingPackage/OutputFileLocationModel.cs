namespace Zaldaren.DataModel.Design.Media.EncodingPackage;

/// <summary>
/// Represents the output file location model.
/// </summary>
[Schema(name: "output")]
public sealed class OutputFileLocationModel : ModelLeafTextElement
{
    /// <summary>
    /// The path is stored as element text.
    /// </summary>
    protected override ModelElement CloneModel(bool deep)
        => this.CloneModel<OutputFileLocationModel>(deep);
}
