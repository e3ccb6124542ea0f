using System;

namespace Zaldaren.DataModel.Attributes
{
    /// <summary>
    /// Names the class that gives an enum's localized descriptions, as a type or as an
    /// assembly-qualified type name.
    /// </summary>
    [AttributeUsage(AttributeTargets.Enum)]
    public sealed class LocalizableDescriptionAttribute : Attribute
    {
        public LocalizableDescriptionAttribute(Type descriptionType)
        {
            DescriptionType = descriptionType;
            DescriptionTypeName = descriptionType?.AssemblyQualifiedName;
        }

        public LocalizableDescriptionAttribute(string descriptionTypeName)
        {
            DescriptionTypeName = descriptionTypeName;
        }

        public Type DescriptionType { get; }

        public string DescriptionTypeName { get; }
    }
}
