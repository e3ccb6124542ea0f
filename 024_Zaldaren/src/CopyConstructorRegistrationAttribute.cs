using System;

/// <summary>
/// Marks an assembly's copy-constructor registration helper and names the method that registers
/// its copy constructors with the object cloner (the helper's constructor calls the same method).
/// </summary>
[AttributeUsage(AttributeTargets.Class, Inherited = false)]
public sealed class CopyConstructorRegistrationAttribute : Attribute
{
    public string RegistrationMethodName { get; set; }
}
