namespace Zaldaren.DataModel.Design.Media.EncodingPackage;

/// <summary>
/// Represents the input file location model.
/// </summary>
[Schema(name: "input")]
public sealed class InputFileLocationModel : ModelLeafTextElement
{
    /// <summary>
    /// The path is stored as element text.
    /// </summary>
    protected override ModelElement CloneModel(bool deep)
        => this.CloneModel<InputFileLocationModel>(deep);
}
