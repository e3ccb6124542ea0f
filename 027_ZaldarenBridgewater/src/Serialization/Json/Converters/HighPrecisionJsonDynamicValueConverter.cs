/*
 * Reuses the dynamic value converter with its numeric behaviour fixed to HighPrecision.
 */
using Newtonsoft.Json;

namespace Zaldaren.Bridgewater.Serialization.Json.Converters
{
	internal sealed class HighPrecisionJsonDynamicValueConverter : JsonDynamicValueConverter
	{
		protected override NumericValueConverterBehavior NumericBehavior => NumericValueConverterBehavior.HighPrecision;
	}
}
