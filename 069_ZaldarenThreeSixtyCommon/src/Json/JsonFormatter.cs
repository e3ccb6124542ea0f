/*
 * Pretty-prints JSON text with indentation; null or blank input yields an empty string, and text
 * that fails to parse is returned unchanged.
 */
namespace Zaldaren.ThreeSixty.Common.Json
{
	using System;
	using JetBrains.Annotations;
	using Newtonsoft.Json;

	internal class JsonFormatter : IJsonFormatter
	{
		[NotNull]
		public string Format([CanBeNull] string json)
		{
			if (string.IsNullOrWhiteSpace(json))
			{
				return string.Empty;
			}

			try
			{
				var dynamicObject = JsonConvert.DeserializeObject(json);

				return JsonConvert.SerializeObject(dynamicObject, Formatting.Indented);
			}
			catch (Exception e) when (e is JsonSerializationException || e is JsonReaderException)
			{
				return json;
			}
		}
	}
}
