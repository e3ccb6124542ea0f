/*
 * Builds tool descriptions and JSON schemas from an argument type, generically or by Type. Sync
 * overloads default to strict schemas; the async overload defaults to non-strict and alone takes
 * per-property descriptions.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
namespace ElbeLia.AI.Chat.Tools;

internal interface ISchemaGenerator
{
    string BuildDescription<T>();
    string BuildDescription(Type argType);
    string GenerateSchema<T>(bool isSchemaStrict = true);
    string GenerateSchema(Type argType, bool isSchemaStrict = true);
    Task<string> GenerateSchemaAsync(Type argType, Dictionary<string, string> propertyDescriptions, bool overrideWriteIndented = false, bool isSchemaStrict = false);
}
