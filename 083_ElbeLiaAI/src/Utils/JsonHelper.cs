using System;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace ElbeLia.AI.Utils;

/// <summary>
/// JSON as the assistant's model reads and writes it: camel-cased names and enums by name, as the tool
/// schemas (<see cref="Chat.Tools.SchemaGenerator"/>) describe them.
/// </summary>
internal static class JsonHelper
{
    private static readonly JsonSerializerOptions Options = CreateOptions();

    private static JsonSerializerOptions CreateOptions()
    {
        var options = new JsonSerializerOptions
        {
            PropertyNamingPolicy = JsonNamingPolicy.CamelCase,
            PropertyNameCaseInsensitive = true,
            DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull,
        };
        options.Converters.Add(new JsonStringEnumConverter());
        options.Converters.Add(new ShapeModelBaseConverter());
        return options;
    }

    public static string? SerializeToJson(this object? value) =>
        value == null ? null : JsonSerializer.Serialize(value, value.GetType(), Options);

    public static T? DeserializeFromJson<T>(string? json) =>
        string.IsNullOrWhiteSpace(json) ? default : JsonSerializer.Deserialize<T>(json!, Options);

    /// <summary>
    /// False, with the parser's message as <paramref name="reason"/>, when the text is no JSON of <typeparamref name="T"/>.
    /// </summary>
    public static bool TryDeserializeFromJson<T>(string? json, out T result, out string reason)
    {
        try
        {
            result = DeserializeFromJson<T>(json)!;
            reason = result == null ? "The value is empty." : string.Empty;
            return result != null;
        }
        catch (Exception exception) when (exception is JsonException or NotSupportedException or InvalidOperationException)
        {
            result = default!;
            reason = exception.Message;
            return false;
        }
    }
}
