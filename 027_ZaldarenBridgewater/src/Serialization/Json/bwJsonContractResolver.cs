/*
 * Supplies the single contract resolver used for JSON output, giving camel-cased names, numeric
 * converters, and kind-field converters for properties whose attributes map element types to kind
 * names. For each property, CreateProperties first records the attribute-derived lookup in a
 * static cache keyed by declaring type and member name, then reads it back to attach converters.
 * The record step must therefore come before the lookup step. Both caches are static and shared by
 * every call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Bridgewater.Serialization.Json.Converters;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace Zaldaren.Bridgewater.Serialization.Json
{
  public class bwJsonContractResolver : DefaultContractResolver
  {
    public static bwJsonContractResolver Instance { get; }

    //Just a little cache for faster performance.
    private static readonly HashSet<Type> KindFieldCachedTypeList;
    //BaseTypeName.PropertyName = Dictionary(DerivedType, ExpectedKindFieldValue)
    private static readonly IDictionary<string, Dictionary<Type, string>> KindFieldNamesByType;

    static bwJsonContractResolver()
    {
      KindFieldCachedTypeList = new HashSet<Type>();
      KindFieldNamesByType = new Dictionary<string, Dictionary<Type, string>>();
      // OverrideSpecifiedNames = false keeps names given explicitly in JsonProperty attributes,
      // such as "data-original-image", unchanged while all other names are camel-cased.
      Instance = new bwJsonContractResolver
      {
        NamingStrategy = new CamelCaseNamingStrategy
        {
          OverrideSpecifiedNames = false
        }
      };
    }

    private bwJsonContractResolver()
    {
    }

    protected override IList<JsonProperty> CreateProperties(Type type, MemberSerialization memberSerialization)
    {
      IList<JsonProperty> properties = base.CreateProperties(type, memberSerialization);
      bool typeIsCachedForItems = KindFieldCachedTypeList.Contains(type);

      foreach (JsonProperty property in properties)
      {
        // Properties of a type seen before are already recorded, so only the converters are
        // reapplied.
        if (!typeIsCachedForItems)
          UpdateKindFieldCache(property);
        
        ContractResolverHelpers.ApplyNumericValueConverter(property);
        ApplyKindFieldConverter(property);
      }

      KindFieldCachedTypeList.Add(type);
      return properties;
    }

    internal static Dictionary<Type,string> GetKindFieldNamesByType(Type declaringType, string propertyName)
    {
      string propertyBaseKey = declaringType.FullName + "." + propertyName;
      // The indexer throws KeyNotFoundException for a key that UpdateKindFieldCache never
      // recorded; a recorded key may still hold null.
      return KindFieldNamesByType[propertyBaseKey];
    }

    private static void UpdateKindFieldCache(JsonProperty property)
    {
      // Keying on the declaring type means an inherited property is recorded once and shared by
      // every derived type.
      string propertyDeclaringTypeKey = property.DeclaringType.FullName + "." + property.UnderlyingName;
      if (KindFieldNamesByType.ContainsKey(propertyDeclaringTypeKey))
        return;

      //Little cache for when KindFieldConverter is being used.
      KindFieldNamesByType.Add(propertyDeclaringTypeKey,
        AttributeHelper.GetKindFieldTypeLookup(attributeType =>
          property.AttributeProvider.GetAttributes(attributeType, inherit: false)));
    }

    private static void ApplyKindFieldConverter(JsonProperty property)
    {
      Dictionary<Type, string> kindFieldNamesByType = GetKindFieldNamesByType(property.DeclaringType, property.UnderlyingName);
      if (kindFieldNamesByType == null || !kindFieldNamesByType.Any())
        return;
      KindFieldJsonConverter converter = new KindFieldJsonConverter(kindFieldNamesByType);

      // For collections the converter applies to each item. It is handed to an existing array
      // converter so that converter stays in place; otherwise it becomes the ItemConverter.
      // Strings also count as collections here.
      if (property.PropertyType.IsCollection())
      {
        if (property.Converter is IJsonArrayConverter arrayConverter)
          arrayConverter.SetItemConverter(converter);
        else
          property.ItemConverter = converter;
        
      }
      else
        property.Converter = converter;
    }
  }
}
