/*
 * Supplies the reflection helpers that every import model uses. They read properties and fields by
 * name, test whether members exist, and call instance or static methods on objects whose types are
 * known only at run time. A lookup for a member that does not exist throws from InvokeMember.
 */
using System.Reflection;
using System;

namespace Zaldaren.QuizmakerImport.Model;

[Serializable]
public abstract class ImportBase
{
    /// <summary>
    /// The result is cast to T. When T is a value type, the member must return a boxed T, because a
    /// null result cannot be unboxed.
    /// </summary>
    protected static T? GetProperty<T>(object obj, string propertyName)
    {
        return (T?)obj.GetType().InvokeMember(propertyName, BindingFlags.GetProperty, null, obj, Array.Empty<object?>());
    }

    protected static T? GetPrivateProperty<T>(object obj, string propertyName)
    {
        return (T?)obj.GetType().InvokeMember(propertyName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.GetProperty, null, obj, Array.Empty<object?>());
    }

    protected static T? GetField<T>(object obj, string fieldName)
    {
        return (T?)obj.GetType().InvokeMember(fieldName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.GetField, null, obj, Array.Empty<object?>());
    }

    /// <summary>
    /// Only public members are found here. A property that GetPrivateProperty can read may still
    /// make this return false.
    /// </summary>
    protected static bool HasProperty(object obj, string propertyName)
    {
        return obj.GetType().GetProperty(propertyName) is not null;
    }

    protected static bool HasMethod(object obj, string methodName)
    {
        return obj.GetType().GetMethod(methodName) is not null;
    }

    /// <summary>
    /// This searches public and non-public instance fields, so callers can probe private backing
    /// fields before falling back to properties.
    /// </summary>
    protected static bool HasField(object obj, string fieldName)
    {
        return obj.GetType().GetField(fieldName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.GetField) is not null;
    }

    protected static void InvokeMethod(object obj, string methodName, params object?[]? list)
    {
        obj.GetType().InvokeMember(methodName, BindingFlags.InvokeMethod, null, obj, list);
    }

    protected static T? InvokeMethod<T>(object obj, string methodName, params object?[]? list)
    {
        return (T?)obj.GetType().InvokeMember(methodName, BindingFlags.InvokeMethod, null, obj, list);
    }

    /// <summary>
    /// The method is found on obj's runtime type among public static members. obj only selects that
    /// type, so callers pass any instance arguments inside list.
    /// </summary>
    protected static void InvokeStaticMethod(object obj, string methodName, params object?[]? list)
    {
        obj.GetType().InvokeMember(methodName, BindingFlags.Static | BindingFlags.Public | BindingFlags.InvokeMethod, null, obj, list);
    }
}
