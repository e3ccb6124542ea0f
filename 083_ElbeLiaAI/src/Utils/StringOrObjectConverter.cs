/*
 * Lets a string property accept either a JSON string or a JSON object, keeping an object as its
 * raw JSON text. Writing always emits a JSON string value.
 */
using System;

using System.Text.Json;
using System.Text.Json.Serialization;

namespace ElbeLia.AI.Utils;

internal sealed class StringOrObjectConverter : JsonConverter<string>
{
	public override string? Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
	{
		if (reader.TokenType == JsonTokenType.String)
		{
			return reader.GetString();
		}

		if (reader.TokenType == JsonTokenType.StartObject)
		{
			// ParseValue consumes the whole object, leaving the reader on its closing token as a
			// converter must.
			using var doc = JsonDocument.ParseValue(ref reader);
			var raw = doc.RootElement.GetRawText(); // gives you the exact JSON text
			return raw;
		}

		throw new JsonException($"Unable to convert token type {reader.TokenType} to string");
	}

	public override void Write(Utf8JsonWriter writer, string value, JsonSerializerOptions options)
	{
		writer.WriteStringValue(value);
	}
}
