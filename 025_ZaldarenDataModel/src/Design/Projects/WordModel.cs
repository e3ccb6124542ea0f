namespace Zaldaren.DataModel.Design.Projects;

/// <summary>
/// This model represents a word to be ignored in the spelling check.
/// </summary>
[Schema(name: "word")]
public sealed class WordModel : ModelLeafTextElement
{
    /// <summary>
    /// Each WordModel holds a single ignored word as its element text.
    /// </summary>
    protected override ModelElement CloneModel(bool deep)
        => this.CloneModel<WordModel>(deep);
}
