/*
 * Lets a field carry one string identifier, exposed read-only through Id.
 */
using System;

namespace Zaldaren.Enums;

[AttributeUsage(AttributeTargets.Field)]
public sealed class IdAttribute : Attribute
{
    public IdAttribute(string id)
    {
        Id = id;
    }

    public string Id { get; }
}
