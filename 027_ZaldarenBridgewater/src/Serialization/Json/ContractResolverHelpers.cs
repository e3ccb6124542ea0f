/*
 * Attaches a NumericValueConverter to each property whose type it can handle. It uses the behavior
 * from an override attribute declared directly on the member, or the default behavior when there
 * is none.
 */
using System;
using System.Linq;
using Zaldaren.Bridgewater.Serialization.Json.Converters;
using Newtonsoft.Json.Serialization;

namespace Zaldaren.Bridgewater.Serialization.Json
{
  internal static class ContractResolverHelpers
  {
    public static void ApplyNumericValueConverter(JsonProperty property)
    {
      if (!NumericValueConverter.CanConvertType(property.PropertyType))
        return;

      // SingleOrDefault throws if more than one override attribute is found on the member.
      JsonNumericValueConverterOverrideAttribute numericConverterOverride =
        property.AttributeProvider.GetAttributes(typeof(JsonNumericValueConverterOverrideAttribute), inherit: false)
          .SingleOrDefault() as JsonNumericValueConverterOverrideAttribute;

      property.Converter = new NumericValueConverter(numericConverterOverride?.Behavior ?? NumericValueConverterBehavior.Default);
    }
  }
}
