/*
 * Every value is the literal JSON Schema keyword its constant is named after, and as const fields
 * they are compiled into each caller, so changing a value only takes effect in code that is
 * rebuilt.
 */
namespace ElbeLia.AI.Chat.Tools;

/// <summary>
/// Contains constant values for JSON Schema
/// </summary>
internal sealed class SchemaConstants
{
    public const string EnumPropertyName = "enum";
    public const string DescriptionPropertyName = "description";
    public const string PropertiesPropertyName = "properties";
    public const string MinimumPropertyName = "minimum";
    public const string MaximumPropertyName = "maximum";
    public const string MaxItemsPropertyName = "maxItems";
    public const string MaxLengthPropertyName = "maxLength";
    public const string ConstPropertyName = "const";
    public const string OneOfPropertyName = "oneOf";
    public const string TypePropertyName = "type";
    public const string PatternPropertyName = "pattern";
    public const string MinLengthPropertyName = "minLength";
    public const string MinItemsPropertyName = "minItems";
    public const string RequiredPropertyName = "required";
    public const string AdditionalPropertiesName = "additionalProperties";
    /// <summary>
    /// The leading dollar sign is part of the keyword's spelling in JSON Schema and must stay.
    /// </summary>
    public const string RefPropertyName = "$ref";
    public const string ItemsPropertyName = "items";
}
