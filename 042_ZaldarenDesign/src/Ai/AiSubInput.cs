using System.Collections.Generic;
namespace Zaldaren.Design.Ai;

/// <summary>
/// A list of extra ai prompts to be used in addition to the <see cref="AiPrompt"/>.
/// </summary>
/// <remarks>
/// This is used to specialize an ai prompt for different input types. This way the <see cref="AiPrompt"/>
/// is always similar for prompts that are for different input types.
/// </remarks>
internal class AiSubInput(AiSubInputType aiSubInputType) : IAiSubInput
{
    /// <summary>
    /// Texts keep insertion order. Duplicates and empty strings are accepted as given.
    /// </summary>
    private readonly List<string> aiSubInputText = new();

    public IEnumerable<string> AiSubInputText => this.aiSubInputText;

    public void AddText(string subInputText)
    {
        this.aiSubInputText.Add(subInputText);
    }

    public void AddText(IEnumerable<string> subInputTexts)
    {
        // The sequence is enumerated once, and a null sequence throws ArgumentNullException.
        this.aiSubInputText.AddRange(subInputTexts);
    }

    /// <inheritdoc />
    public AiSubInputType AiSubInputType { get; } = aiSubInputType;
}
