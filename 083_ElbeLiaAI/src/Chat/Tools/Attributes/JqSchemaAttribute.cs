/*
 * Property attribute that stores a type, readable through SchemaObjectType.
 */
using System;
namespace ElbeLia.AI.Chat.Tools.Attributes;

[AttributeUsage(AttributeTargets.Property)]
class JqSchemaAttribute(Type schemaObjectType) : Attribute
{
    public Type SchemaObjectType { get; } = schemaObjectType;
}
