using System;
using System.Linq;
using System.Reflection;

namespace Zaldaren.Attributes;

/// <summary>
/// Names the class that describes an enum's values in the user's language: a static class with a
/// GetDescription(value) method for the enum (for example PictureInfo for PictureBrightness). The
/// class is given as a type or as an assembly-qualified type name.
/// </summary>
[AttributeUsage(AttributeTargets.Enum | AttributeTargets.Class | AttributeTargets.Field)]
public sealed class LocalizableDescriptionAttribute : Attribute
{
    private readonly string descriptionTypeName;
    private Type? descriptionType;

    public LocalizableDescriptionAttribute(Type descriptionType)
    {
        this.descriptionType = descriptionType;
        descriptionTypeName = descriptionType.AssemblyQualifiedName;
    }

    public LocalizableDescriptionAttribute(string descriptionTypeName)
    {
        this.descriptionTypeName = descriptionTypeName;
    }

    /// <summary>
    /// The describing class; null when the name does not resolve. A name that points at another
    /// assembly is also looked up by its full name in the assemblies already loaded.
    /// </summary>
    public Type? DescriptionType => descriptionType ??= Type.GetType(descriptionTypeName, false) ?? FindLoadedType(descriptionTypeName);

    /// <summary>
    /// The value's description from the describing class, or null when it has none.
    /// </summary>
    public string? GetDescription(Enum value)
    {
        var method = DescriptionType?.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static)
            .FirstOrDefault(candidate => candidate.Name == "GetDescription" &&
                                         candidate.GetParameters() is { Length: 1 } parameters &&
                                         parameters[0].ParameterType == value.GetType());
        return method?.Invoke(null, new object[] { value }) as string;
    }

    private static Type? FindLoadedType(string typeName)
    {
        var fullName = typeName.Split(',')[0].Trim();
        return AppDomain.CurrentDomain.GetAssemblies()
            .Select(assembly => assembly.GetType(fullName, false))
            .FirstOrDefault(type => type != null);
    }
}
