/*
 * Attribute carrying a single process name, applicable only to fields.
 */
using System;


namespace Zaldaren.Configuration;

[AttributeUsage(AttributeTargets.Field)]
public sealed class ParentProcessNameAttribute(string name) : Attribute
{
    public string Name { get; } = name;
}
