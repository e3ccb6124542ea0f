/*
 * Turns a member's type-mapping attributes into a lookup from element type to kind-field name. It
 * reads them through a callback, so the caller decides where the attributes come from.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace Zaldaren.Bridgewater.Serialization.Json
{
  internal static class AttributeHelper
  {
    internal static Dictionary<Type, string> GetKindFieldTypeLookup(Func<Type, IEnumerable<Attribute>> getAttributes)
    {
      Dictionary<Type, string> lookup = new Dictionary<Type, string>();

      // A suppress attribute yields an empty dictionary, while having no mapping attributes at all
      // yields null further down, so callers must treat both as "no mapping".
      if (getAttributes(typeof(JsonSuppressKindFieldAttribute)).Any())
        return lookup;

      List<(Type, string)> kindFieldTypePairs =
        getAttributes(typeof(JsonKindFieldNameOverrideAttribute))
          .Cast<JsonKindFieldNameOverrideAttribute>()
          .Where(a => a.TargetType != null)
          .Select(a => (a.TargetType, a.KindFieldName)).ToList();

      kindFieldTypePairs.AddRange(getAttributes(typeof(XmlElementAttribute))
        .Cast<XmlElementAttribute>()
        .Where(a => a.Type != null)
        .Select(a => (a.Type, a.ElementName))
        .ToList());

      //XmlArrayItem same logic as above, but for arrays
      kindFieldTypePairs.AddRange(getAttributes(typeof(XmlArrayItemAttribute))
        .Cast<XmlArrayItemAttribute>()
        .Where(a => a.Type != null)
        .Select(a => (a.Type, a.ElementName))
        .ToList());

      if (!kindFieldTypePairs.Any())
        return null;

      // Pairs are added in the order overrides, XmlElement, XmlArrayItem, and the first pair for a
      // type wins. So an override naming Foo as "foo2" beats an XmlElement naming it "foo".
      foreach ((Type type, string stringValue) in kindFieldTypePairs)
      {
        if (!lookup.ContainsKey(type))
          lookup.Add(type, stringValue);
      }

      return lookup;
    }
  }
}
