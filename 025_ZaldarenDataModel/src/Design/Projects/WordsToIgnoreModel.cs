using Zaldaren.DataModel.SchemaManagement;

namespace Zaldaren.DataModel.Design.Projects;

/// <summary>
/// This model represents a list of words to be ignored in the spelling check.
/// </summary>
[Schema(name: "ignoreLst")]
[ChildElementInfo(elementType: typeof(WordModel))]
public sealed class WordsToIgnoreModel : ModelCompositeElement
{
    /// <summary>
    /// The ignore list accepts only WordModel children, so each entry is one word.
    /// </summary>
    protected override ModelElement CloneModel(bool deep)
        => this.CloneModel<WordsToIgnoreModel>(deep);
}
