using Zaldaren.DataModel.SimpleTypes;

namespace Zaldaren.DataModel.Storyline.Recording.Settings;

/// <summary>
/// Language container model.
/// </summary>
[Schema("lang")]
public sealed class LanguageModel : ModelLeafElement
{
    /// <summary>
    /// Gets or sets the code.
    /// </summary>
    /// <value>The code.</value>
    [Schema("code")]
    public StringValue Code { get; set; }

    /// <summary>
    /// Gets or sets the description.
    /// </summary>
    /// <value>The description.</value>
    [Schema("desc")]
    public StringValue Description { get; set; }

    /// <summary>
    /// Leaf element holding a language code with its description.
    /// </summary>
    protected override ModelElement CloneModel(bool deep)
    {
        return CloneModel<LanguageModel>(deep);
    }
}
