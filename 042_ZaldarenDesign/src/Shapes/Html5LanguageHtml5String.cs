using Zaldaren.Bridgewater.Player.Objects.VarText.LanguageStrings;

namespace Zaldaren.Design.Shapes;

/// <summary>
/// A text box's text in one language as the HTML5 player takes it: the HTML5 form, the plain form
/// and the JSON value of the same text.
/// </summary>
public sealed class Html5LanguageHtml5String : ILanguageStringValue
{
    private readonly ILanguageStringValue value;

    public Html5LanguageHtml5String(ILanguageStringValue value)
    {
        this.value = value ?? LanguageStringValueHelper.FromNull;
    }

    public string Html5Value => value.Html5Value;

    public string Value => value.Value;

    public object JsonValue => value.JsonValue;
}
