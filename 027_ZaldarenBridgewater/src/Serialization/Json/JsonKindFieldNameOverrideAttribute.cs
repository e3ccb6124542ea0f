/*
 * Property attribute that only stores a target type and a kind field name, for code that reads it
 * by reflection.
 */
using System;

namespace Zaldaren.Bridgewater.Serialization.Json
{
    [AttributeUsage(AttributeTargets.Property)]
    internal sealed class JsonKindFieldNameOverrideAttribute : Attribute
    {
        public Type TargetType { get; }

        public string KindFieldName { get; }

        public JsonKindFieldNameOverrideAttribute(Type targetType, string kindFieldName)
        {
            TargetType = targetType;
            KindFieldName = kindFieldName;
        }
    }
}
