/*
 * Turns .NET types into JSON Schema strings by running System.Text.Json's JsonSchemaExporter and
 * reshaping every emitted node in a TransformSchemaNode callback. It also renders a type's members
 * as an indented plain-text tree. GenerateSchema caches its output per type and strictness, and it
 * inlines $ref nodes from a per-run map of schema nodes keyed by path. GenerateSchemaAsync is not
 * cached, and it lets callers override property descriptions by dotted path. Both callbacks apply
 * data-annotation limits, drop SchemaIgnore properties, run the type's customizer and, in strict
 * mode, mark every property required and forbid extra ones. Description text is passed through the
 * injected TokenReplacer.
 */
using System.Linq;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Reflection;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Schema;
using System.Text.Json.Serialization;
using Zaldaren.Attributes;
using Zaldaren.Configuration;
using ElbeLia.AI.Chat.ProjectModel;
using ElbeLia.AI.Chat.Tools.SchemaCustomizers;
using ElbeLia.AI.Utils;
using Microsoft.VisualStudio.Threading;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ElbeLia.AI.Chat.Tools;

/// <summary>
/// Instance state is only the token replacer, but the schema cache is static, so every instance
/// reads and fills the same entries.
/// </summary>
internal class SchemaGenerator : ISchemaGenerator
{
    /// <summary>
    /// Keyed by type plus strictness, because the same type yields different schemas in strict and
    /// non-strict mode; entries are never removed.
    /// </summary>
    private static readonly ConcurrentDictionary<(Type Type, bool IsSchemaStrict), string> SchemaCache = new();
    
    /// <summary>
    /// Applied to DescriptionAttribute text in annotations, enum rules and AddDescription;
    /// AddEnumDescriptions and InternalBuildDescription are static and leave their text unreplaced.
    /// </summary>
    private readonly TokenReplacer tokenReplacer;

    public SchemaGenerator (TokenReplacer tokenReplacer)
    {
        this.tokenReplacer = tokenReplacer;
    }

    /// <summary>
    /// Generic convenience overload that shares the cache with the Type overload.
    /// </summary>
    public string GenerateSchema<T>(bool isSchemaStrict = true)
    {
        return GenerateSchema(typeof(T), isSchemaStrict);
    }

    public string GenerateSchema (Type argType, bool isSchemaStrict = true)
    {
        // ConcurrentDictionary.GetOrAdd may run the factory more than once when two threads first
        // ask for the same key, but only one result is stored; each run builds its own options and
        // path map, so runs share nothing.
        return SchemaCache.GetOrAdd((argType, isSchemaStrict), key =>
        {
            var (type, strict) = key;
            
            // Copying the default options keeps global defaults untouched; JsonStringEnumConverter
            // makes enums export as arrays of member-name strings, which the enum steps read with
            // GetValue<string>.
            var options = new JsonSerializerOptions(JsonSerializerOptions.Default)
            {
                PropertyNamingPolicy = JsonNamingPolicy.CamelCase
            };
            options.Converters.Add(new JsonStringEnumConverter());

            // Schema dictionary for handling $refs
            var schemaByPath = new Dictionary<string, JsonObject>();

            // Now we can modify the schema as needed
            var schemaExporterOptions = new JsonSchemaExporterOptions
            {
                TreatNullObliviousAsNonNullable = true,
                // Transform schema callback to incorporate validation attributes, 
                // strict mode handling, and property filtering
                TransformSchemaNode = (context, schema) =>
                {
                    // Boolean schemas (true/false) carry nothing to edit and are returned
                    // unchanged.
                    if (schema is not JsonObject jsonObject)
                    {
                        return schema;
                    }

                    // First, handle any $refs
                    if (ReplaceRef(jsonObject, schemaByPath))
                    {
                        // The recorded target is the same object that the later steps mutated, so
                        // the copy already carries its transformed form and further transforms are
                        // skipped; a $ref whose path was never recorded stays a $ref and falls
                        // through to the normal steps.
                        return schema;
                    }

                    // Extract schema path if possible
                    var path = ExtractSchemaPath(context, jsonObject);
                    // The root has an empty path and yields no key, so only nested nodes can serve
                    // as $ref targets.
                    if (path.HasValue)
                    {
                        // Store the schema for potential $refs later
                        schemaByPath[path.Value.Key] = path.Value.Value;
                    }

                    // Apply schema transformations
                    ApplyPolymorphicTypeParameter(strict, jsonObject);
                    // Runs before the enum rules so that a DescriptionAttribute placed on an enum
                    // property is already in "description" when the enum text folds it in.
                    ApplyDataAnnotationsToSchema(context, jsonObject);
                    ApplyEnumSchemaRules(context, jsonObject, strict);
                    // Must precede the strict step, or ignored properties would reappear in the
                    // rebuilt "required" list.
                    RemoveExcludedProperties(jsonObject, context, options);
                    // The customizer is looked up on the root type, not the node's type, so it is
                    // called for every node in the schema and must pick the nodes it wants from
                    // the context.
                    ApplySchemaCustomizer(type, context, jsonObject);
                    // Last, so "required" lists exactly the properties left after removal and
                    // customization.
                    ApplyStrictModeProperties(strict, jsonObject);
                    
                    return schema;
                }
            };

            // Get and return the schema
            var schemaNode = JsonSchemaExporter.GetJsonSchemaAsNode(options, type, schemaExporterOptions);
            // WriteIndented is not set here, so cached schemas are compact.
            return schemaNode.ToJsonString(options);
        });
    }
    
    /// <summary>
    /// Unlike GenerateSchema, this path is not cached, defaults to non-strict, handles enums with
    /// AddEnumDescriptions, and leaves $ref nodes as the exporter emitted them.
    /// </summary>
    public async Task<string> GenerateSchemaAsync (Type argType, Dictionary<string, string> propertyDescriptions, bool overrideWriteIndented = false, bool isSchemaStrict = false)
    {
        // Switches to a thread-pool thread before the reflection-heavy export work.
        await TaskScheduler.Default;
        // Indentation is used only when the caller does not suppress it and the AiChatDev feature
        // is available.
        var options = new JsonSerializerOptions(JsonSerializerOptions.Default)
        {
            PropertyNamingPolicy = JsonNamingPolicy.CamelCase,
            WriteIndented = !overrideWriteIndented && FeatureExtensions.IsAvailable(Features.AiChatDev),
        };
        options.Converters.Add(new JsonStringEnumConverter());
        // The copy makes lookups case-insensitive without touching the caller's dictionary; it
        // throws for a null dictionary, or for keys that differ only by case such as "Name" and
        // "name".
        propertyDescriptions = new Dictionary<string, string>(propertyDescriptions, StringComparer.OrdinalIgnoreCase);
        // Now we can modify the schema as needed
        var schemaExporterOptions = new JsonSchemaExporterOptions
        {
            TreatNullObliviousAsNonNullable = true,
            // Transform schema callback to incorporate validation attributes, properties filtering etc.
            TransformSchemaNode = (context, schema) =>
            {
                if (schema is not JsonObject jsonObject)
                {
                    return schema;
                }
                
                // Removal runs first here, which only matters if a later step reads the properties
                // of the node.
                RemoveExcludedProperties(jsonObject, context, options);
                ApplyPolymorphicTypeParameter(isSchemaStrict, jsonObject);
                ApplyDataAnnotationsToSchema(context, jsonObject);

                // Apply custom schema customizer if present
                var customizeAttribute = argType.GetCustomAttribute<SchemaCustomizerAttribute>();
                if (customizeAttribute != null)
                {
                    (Activator.CreateInstance(customizeAttribute.CustomizerType) as IToolArgsSchemaCustomizer)
                        ?.CustomizeSchema(context, jsonObject);
                }
                
                // Check our dictionary for property description first
                var path = string.Join(".", context.Path.ToArray().Where(pathItem => pathItem != "properties"));
                // The dotted key is the exporter path with "properties" segments dropped, for
                // example ["properties","address","properties","city"] gives "address.city" and an
                // array element path gives "tags.items".
                if (propertyDescriptions?.TryGetValue(path, out var propertyDescription) ?? false)
                {
                    // Removal is needed because AddDescription writes nothing when a description
                    // is already present.
                    jsonObject.Remove("description");
                    AddDescription(jsonObject, propertyDescription);
                }
                // Check property attribute next
                else if (context.PropertyInfo?.AttributeProvider?.GetCustomAttributes(true)
                             .OfType<DescriptionAttribute>().FirstOrDefault() is { } propDesc)
                {
                    // AddDescription leaves an existing description alone, so this applies only
                    // when the annotation step wrote none.
                    AddDescription(jsonObject, propDesc.Description);
                }
                
                // Add descriptions for enum values
                AddEnumDescriptions(jsonObject, context.TypeInfo.Type, !isSchemaStrict);

                // These values replace the decimal minimum and maximum set by
                // ApplyDataAnnotationsToSchema, keeping the attribute's own numeric type.
                if (context.PropertyInfo?.AttributeProvider?.GetCustomAttributes(true)
                    .OfType<RangeAttribute>().FirstOrDefault() is { } rangeAttribute)
                {
                    AddRangeConstraints(jsonObject, rangeAttribute);
                }

                // strict mode
                // Ensure all properties are marked as required for structured output
                if (isSchemaStrict && jsonObject.TryGetPropertyValue("properties", out var properties) &&
                    properties is JsonObject propertiesObject)
                {
                    // Every key under "properties" becomes required, e.g. properties {name, age}
                    // with required ["name"] ends as required ["name","age"].
                    var requiredProperties = new JsonArray(propertiesObject
                        .Select(kvp => JsonValue.Create(kvp.Key)).ToArray<JsonNode>());
                    jsonObject.Remove("required");
                    // Removing first avoids a duplicate key, and inserting at index 0 puts
                    // "required" first in the serialized object.
                    jsonObject.Insert(0, "required", requiredProperties);
                    // Ensure no additional properties are allowed
                    jsonObject["additionalProperties"] = JsonValue.Create(false);
                }
                return schema;
            }
        };

        // Get and return the schema
        var schemaNode = JsonSchemaExporter.GetJsonSchemaAsNode(options, argType, schemaExporterOptions);
        return schemaNode.ToJsonString(options);
    }

    /// <summary>
    /// Text description, not a schema; it goes straight to the recursive builder starting at depth
    /// 0.
    /// </summary>
    public string BuildDescription<T>() => BuildDescription(typeof(T));

    public string BuildDescription (Type argType)
    {
        return InternalBuildDescription(argType);
    }
    
    /// <summary>
    /// Uses the property's attributes when the node belongs to a property, otherwise the attributes
    /// of the node's own type.
    /// </summary>
    private void ApplyDataAnnotationsToSchema (JsonSchemaExporterContext context, JsonObject jsonObject)
    {
        // Check if this is an array type
        var isArrayType = jsonObject.TryGetPropertyValue("type", out var typeValue) &&
                          (typeValue is JsonValue typeStr && typeStr.TryGetValue<string>(out var typeString) &&
                           typeString == "array" ||
                           typeValue is JsonArray typeArray &&
                           typeArray.Any(type => type?.GetValue<string>() == "array"));

        // Handle standard validation attributes
        var attributeProvider = context.PropertyInfo == null
            ? context.TypeInfo.Type
            : context.PropertyInfo.AttributeProvider;

        // Inherited attributes are included; when two attributes write the same key, such as
        // StringLength and MaxLength both setting maxLength, whichever is enumerated last wins.
        foreach (var attr in attributeProvider.GetCustomAttributes(true))
        {
            switch (attr)
            {
                // Add validations as per documentation
                case RegularExpressionAttribute stringValidationAttribute:
                    // On an array, including a nullable one whose "type" is ["array","null"], the
                    // pattern is set on "items" so it applies to each string element.
                    if (isArrayType && jsonObject.TryGetPropertyValue("items", out var items) &&
                        items is JsonObject itemsObject)
                    {
                        itemsObject["pattern"] = stringValidationAttribute.Pattern;
                    }
                    else
                    {
                        jsonObject["pattern"] = stringValidationAttribute.Pattern;
                    }

                    break;
                case DescriptionAttribute descriptionAttribute:
                    jsonObject["description"] = tokenReplacer.ReplaceTokens(descriptionAttribute.Description);
                    break;
                case StringLengthAttribute stringLengthAttribute:
                    // A zero minimum adds no constraint, so minLength is written only when
                    // positive, while maxLength is always written.
                    if (stringLengthAttribute.MinimumLength > 0)
                    {
                        jsonObject["minLength"] = stringLengthAttribute.MinimumLength;
                    }

                    jsonObject["maxLength"] = stringLengthAttribute.MaximumLength;
                    break;
                // On arrays the length limits become item counts (minItems/maxItems) instead of
                // string lengths.
                case MinLengthAttribute minLengthAttribute:
                    if (minLengthAttribute.Length > 0)
                    {
                        if (isArrayType)
                        {
                            jsonObject["minItems"] = minLengthAttribute.Length;
                        }
                        else
                        {
                            jsonObject["minLength"] = minLengthAttribute.Length;
                        }
                    }

                    break;
                case MaxLengthAttribute maxLengthAttribute:
                    if (isArrayType)
                    {
                        jsonObject["maxItems"] = maxLengthAttribute.Length;
                    }
                    else
                    {
                        jsonObject["maxLength"] = maxLengthAttribute.Length;
                    }

                    break;
                case RangeAttribute rangeAttribute:
                    // With the RangeAttribute(Type, string, string) form, Minimum and Maximum are
                    // strings parsed by Convert.ToDecimal, so a non-numeric bound throws
                    // FormatException.
                    jsonObject["minimum"] = Convert.ToDecimal(rangeAttribute.Minimum);
                    jsonObject["maximum"] = Convert.ToDecimal(rangeAttribute.Maximum);
                    break;
            }
        }
    }

    /// <summary>
    /// Acts only on enum-typed nodes that still carry an "enum" array of names.
    /// </summary>
    private void ApplyEnumSchemaRules (JsonSchemaExporterContext context, JsonObject jsonObject, bool isSchemaStrict)
    {
        if (!context.TypeInfo.Type.IsEnum || jsonObject["enum"] is not JsonArray enumValues)
        {
            return;
        }
        
        var enumType = context.TypeInfo.Type;
            
        // Check for UseOneOfForSchemaAttribute
        var useOneOfAttr = enumType.GetCustomAttribute<UseOneOfForSchemaAttribute>();
        // oneOf form is used only outside strict mode; strict schemas keep the plain enum array
        // with the listing in the description.
        if (useOneOfAttr != null && !isSchemaStrict)
        {
            var oneOfArray = new JsonArray();
                
            foreach (var enumValue in enumValues)
            {
                var enumName = enumValue?.GetValue<string>();
                if (enumName == null)
                {
                    // A null entry abandons the conversion, leaving the node as it was, since the
                    // partly built oneOf array is discarded.
                    return;
                }
                // Get description from attribute
                var description = enumType.GetMember(enumName).FirstOrDefault()
                    ?.GetCustomAttribute<DescriptionAttribute>()?.Description;
                    
                var oneOfItem = new JsonObject
                {
                    ["const"] = enumName
                };
                    
                if (!string.IsNullOrEmpty(description))
                {
                    oneOfItem["description"] = tokenReplacer.ReplaceTokens(description);
                }
                    
                oneOfArray.Add(oneOfItem);
            }
                
            jsonObject.Remove("enum");
            jsonObject["type"] = "string";
            // Example result:
            // {"type":"string","oneOf":[{"const":"Red"},{"const":"Orange","description":"warm"}]}.
            jsonObject["oneOf"] = oneOfArray;
        }
        else
        {
            // Builds a text listing; for enum Color { Red, [Description("warm")] Orange } with no
            // existing description it yields "Color\nAllowed values:\n- Red\n- Orange: warm".
            var description = new StringBuilder();
            description.AppendLine(enumType.Name);
            if (jsonObject.TryGetPropertyValue("description", out var existingDesc) &&
                existingDesc is JsonValue descValue &&
                descValue.TryGetValue<string>(out var existingDescStr))
            {
                description.AppendLine(existingDescStr);
            }
            description.AppendLine("Allowed values:");
            // Lists the members from reflection, not from the JSON enum array, so the text covers
            // the enum's declared values.
            foreach (var value in Enum.GetValues(enumType))
            {
                var name = Enum.GetName(value.GetType(), value);
                var memberInfo = value.GetType().GetMember(value.ToString()).FirstOrDefault();
                var desc = memberInfo?.GetCustomAttribute<DescriptionAttribute>()?.Description;

                description.Append("- ").Append(name);
                if (!string.IsNullOrEmpty(desc))
                {
                    description.Append($": {tokenReplacer.ReplaceTokens(desc)}");
                }

                description.AppendLine();
            }

            // Trim drops the newline after the last member.
            jsonObject["description"] = description.ToString().Trim();
        }
    }
    
    /// <summary>
    /// Depth above 5 stops recursion, so at most six levels render and self-referencing types still
    /// terminate.
    /// </summary>
    private static string InternalBuildDescription(Type? argType, int depth = 0, string? name = null, string? additionalInfo = null)
    {
        // Guard clauses for invalid inputs or excessive recursion depth
        if (depth > 5 || argType is null)
        {
            return string.Empty;
        }

        // The name is taken before unwrapping, so an unnamed Nullable<int> root prints as
        // "Nullable`1".
        name ??= argType.Name;

        // Get the unwrapped type for type analysis (handles nullable types)
        argType = Nullable.GetUnderlyingType(argType) ?? argType;

        // Use StringBuilder for better performance with multiple string concatenations
        var indentation = new string(' ', depth * 2);
        var description = argType.GetCustomAttribute<DescriptionAttribute>()?.Description;

        if (additionalInfo != null)
        {
            // A member description is appended after the type's own; e.g. an int property Age with
            // Description("years") at depth 1 gets lines ["", "years"] and renders as "  Age - "
            // then "  years" on the next line.
            description = (description ?? string.Empty) + "\n" + additionalInfo;
        }

        var descLines = description?.Split(["\r\n", "\n"], StringSplitOptions.None) ?? [];
        StringBuilder sb = new();
        sb.Append(indentation);
        sb.Append(name);
        if (descLines.Any())
        {
            sb.Append(" - ");  
        }
        // Each line is followed by a newline and the indentation so continuation lines align; the
        // final TrimEnd strips the trailing indentation.
        foreach (var descLine in descLines)
        {
            sb.AppendLine(descLine);
            sb.Append(indentation);
        }

        // Handle primitive and common types
        if (argType.IsPrimitive || argType == typeof(string) || argType == typeof(decimal) ||
            argType == typeof(DateTime) || argType == typeof(DateTimeOffset) || argType == typeof(TimeSpan) ||
            argType == typeof(Guid))
        {
            // Leaf types end recursion with only their header lines; enums are not primitive and
            // continue to the field listing.
            return sb.ToString().TrimEnd();
        }
        
        // Children render one level deeper, two more spaces of indentation.
        depth++;

        foreach (var property in argType.GetProperties(BindingFlags.Instance | BindingFlags.Public))
        {
            if (property.IsSpecialName)
            {
                continue;
            }

            description = property.GetCustomAttribute<DescriptionAttribute>()?.Description;
            // Each property recurses with its own type, name and description, so nested classes
            // expand until a leaf or the depth limit.
            var propertyDesc = InternalBuildDescription(property.PropertyType, depth, property.Name, description);
            if (!string.IsNullOrEmpty(propertyDesc))
            {
                sb.AppendLine(propertyDesc);
            }
        }
        
        // Enum members are public static fields; the instance field holding an enum's value is not
        // requested for enums.
        foreach (var field in argType.IsEnum
                     ? argType.GetFields(BindingFlags.Static | BindingFlags.Public)
                     : argType.GetFields(BindingFlags.Instance | BindingFlags.Public))
        {
            if (field.IsSpecialName)
            {
                continue;
            }

            description = field.GetCustomAttribute<DescriptionAttribute>()?.Description;
            if (argType.IsEnum)
            {
                // Special handling for enums - just show the names with descriptions
                sb.AppendLine();
                // An enum Color with member Red at depth 0 renders as "Color" followed by a line "
                // Red".
                sb.Append(new string(' ', depth * 2)).Append(field.Name);
                if (description != null)
                {
                    sb.Append(": ").Append(description);
                }
            }
            else
            {
                // Regular field handling
                var fieldDesc = InternalBuildDescription(field.FieldType, depth, field.Name, description);
                if (!string.IsNullOrEmpty(fieldDesc))
                {
                    sb.AppendLine(fieldDesc);
                }
            }
        }

        return sb.ToString().TrimEnd();
    }

    /// <summary>
    /// In strict mode a const without "type" gets one inferred, e.g. {"const": 3} gains
    /// "type":"integer" and {"const": true} gains "boolean"; strings are checked first and anything
    /// else becomes "number".
    /// </summary>
    private static void ApplyPolymorphicTypeParameter(bool isSchemaStrict, JsonObject jsonObject)
    {
        if (isSchemaStrict && !jsonObject.ContainsKey("type") && jsonObject["const"] is JsonValue constValue)
            jsonObject["type"] = constValue.TryGetValue<string>(out _) ? "string" :
                (constValue.TryGetValue<int>(out _) || constValue.TryGetValue<long>(out _)) ? "integer" :
                constValue.TryGetValue<bool>(out _) ? "boolean" : "number";
        // For polymorphic types, each anyOf branch's "$type" discriminator const is given
        // "type":"string" when it has no type.
        if (isSchemaStrict && jsonObject.TryGetPropertyValue("anyOf", out var anyOfNode) &&
            anyOfNode is JsonArray anyOfArray)
        {
            foreach (var item in anyOfArray)
            {
                if (item is JsonObject itemObject &&
                        itemObject.TryGetPropertyValue("properties", out var propertiesNode) &&
                        propertiesNode is JsonObject propertiesObject &&
                        propertiesObject.TryGetPropertyValue("$type", out var typeNode) &&
                        typeNode is JsonObject typeObject &&
                        !typeObject.ContainsKey("type") && typeObject["const"] is JsonValue)
                {
                    typeObject["type"] = "string";
                }
            }
        }
    }
    
    /// <summary>
    /// Builds a JSON Pointer from the exporter path, e.g. ["properties","a/b"] gives
    /// "#/properties/a~1b", the same form the exporter uses in $ref values.
    /// </summary>
    private static KeyValuePair<string, JsonObject>? ExtractSchemaPath (JsonSchemaExporterContext context, JsonObject jsonObject)
    {
        if (context.Path.Length > 0)
        {
            // Unconventionally, JsonSchemaExporter does not surface any stable IDs to uniquely identify schemas.
            // We can use paths instead as the library guarantees schema uniqueness for each path.

            return new KeyValuePair<string, JsonObject>(
                key: $"#/{string.Join("/", context.Path.ToArray().Select(s => s.Replace("~", "~0").Replace("/", "~1")))}",
                jsonObject);
        }

        return null;
    }

    /// <summary>
    /// Returns true only when "$ref" names a recorded path; the node then takes a copy of every key
    /// of the target.
    /// </summary>
    private static bool ReplaceRef (JsonObject jsonObject, Dictionary<string, JsonObject> schemaByPath)
    {
        if (jsonObject.TryGetPropertyValue("$ref", out var value)
            && value?.GetValue<string>() is string refValue
            && schemaByPath.TryGetValue(refValue, out var replacement))
        {
            jsonObject.Remove("$ref");
            foreach (var prop in replacement.ToArray())
            {
                // Deep clones are required because a JsonNode can belong to only one parent, and
                // reusing the stored nodes would throw.
                jsonObject[prop.Key] = prop.Value?.DeepClone();
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Same strict rule as in GenerateSchemaAsync: every listed property becomes required and
    /// "additionalProperties" is set to false.
    /// </summary>
    private static void ApplyStrictModeProperties (bool isSchemaStrict, JsonObject jsonObject)
    {
        // Ensure all properties are marked as required for structured output
        if (isSchemaStrict && jsonObject.TryGetPropertyValue("properties", out var properties) &&
                           properties is JsonObject propertiesObject)
        {
            var requiredProperties = new JsonArray(propertiesObject
                .Select(kvp => JsonValue.Create(kvp.Key)).ToArray<JsonNode>());
            jsonObject.Remove("required");
            jsonObject.Insert(0, "required", requiredProperties);
            // Ensure no additional properties are allowed
            jsonObject["additionalProperties"] = JsonValue.Create(false);
        }
    }
    
    /// <summary>
    /// The customizer type needs a public parameterless constructor; if it does not implement
    /// IToolArgsSchemaCustomizer, the cast yields null and nothing happens.
    /// </summary>
    private static void ApplySchemaCustomizer (Type argType, JsonSchemaExporterContext context, JsonObject jsonObject)
    {
        // Apply custom schema customizer if present
        var customizeAttribute = argType.GetCustomAttribute<SchemaCustomizerAttribute>();
        if (customizeAttribute != null)
        {
            (Activator.CreateInstance(customizeAttribute.CustomizerType) as IToolArgsSchemaCustomizer)
                ?.CustomizeSchema(context, jsonObject);
        }
    }
    
    /// <summary>
    /// Drops SchemaIgnore properties from both "properties" and "required", so the JSON names stay
    /// consistent.
    /// </summary>
    private static void RemoveExcludedProperties (JsonObject jsonObject, JsonSchemaExporterContext context, JsonSerializerOptions options)
    {
        if (jsonObject.TryGetPropertyValue("properties", out var properties) &&
            properties is JsonObject propertiesObject)
        {
            // required is an array we also need to update
            JsonArray? requiredProperties = null;
            if (jsonObject.TryGetPropertyValue("required", out var requiredProps) &&
                requiredProps is JsonArray requiredPropsArray)
            {
                requiredProperties = requiredPropsArray;
            }
            
            // Check if any of the properties are marked with SchemaIgnoreAttribute
            // and remove them from the schema
            foreach (var prop in context.TypeInfo.Type.GetProperties())
            {
                if (prop.GetCustomAttributes(false).Any(attr => attr is SchemaIgnoreAttribute))
                {
                    // The schema key is found by running the C# name through the naming policy,
                    // e.g. "UserName" becomes "userName".
                    var propName = options.PropertyNamingPolicy?.ConvertName(prop.Name) ?? prop.Name;
                    propertiesObject.Remove(propName);
                    requiredProperties?.RemoveAll(node => node is JsonValue value && value.TryGetValue<string>(out var name) && name == propName);
                }
            }
        }
    }
    
    /// <summary>
    /// Acts only on enums marked with UseOneOfForSchemaAttribute that still carry an "enum" array;
    /// callers pass allowOneOf as the inverse of strictness.
    /// </summary>
    private static void AddEnumDescriptions (JsonObject jsonObject, Type type, bool allowOneOf = true)
    {
        if (!type.IsEnum ||
            type.GetCustomAttribute<UseOneOfForSchemaAttribute>() == null ||
            jsonObject["enum"] is not JsonArray enumValues)
        {
            return;
        }
        
        if (allowOneOf)
        {
            var oneOfArray = new JsonArray();

            foreach (var enumValue in enumValues)
            {
                var enumName = enumValue?.GetValue<string>();
                if (enumName == null)
                {
                    // As in the other enum path, a null entry abandons the whole conversion.
                    return;
                }
                var memberInfo = type.GetMember(enumName).FirstOrDefault();
                var description = memberInfo?.GetDescriptionAttribute();

                var oneOfItem = new JsonObject
                {
                    ["const"] = enumName
                };

                if (!string.IsNullOrEmpty(description))
                {
                    oneOfItem["description"] = description;
                }

                oneOfArray.Add(oneOfItem);
            }

            jsonObject.Remove("enum");
            jsonObject["type"] = "string";
            jsonObject["oneOf"] = oneOfArray;
        }
        else
        {
            // The enum array is kept and the member descriptions go into the text instead.
            jsonObject["type"] = "string";
            var descriptions = new List<string>();
            foreach (var enumValue in enumValues)
            {
                var constValue = enumValue?.GetValue<string>();
                if (constValue == null)
                {
                    continue;
                }

                // Matches either case-insensitively or against the camel-cased member name, so
                // both naming styles find the field.
                var fieldInfo = type.GetFields(BindingFlags.Static | BindingFlags.Public).FirstOrDefault(f =>
                    string.Equals(f.Name, constValue, StringComparison.OrdinalIgnoreCase) ||
                    JsonNamingPolicy.CamelCase.ConvertName(f.Name) == constValue);
                var description = fieldInfo?.GetDescriptionAttribute();
                if (!string.IsNullOrEmpty(description))
                {
                    descriptions.Add($"{constValue}: {description}");
                }
            }

            if (descriptions.Count > 0)
            {
                var existing = jsonObject.TryGetPropertyValue("description", out var descNode)
                    ? descNode?.GetValue<string>()
                    : null;
                var status = "One of: " + string.Join("; ", descriptions);
                // Example: existing "Mode" with entries ["Fast: quick"] becomes "Mode. One of:
                // Fast: quick"; with no existing text only the "One of:" part is written.
                jsonObject["description"] = string.IsNullOrEmpty(existing) ? status : existing + ". " + status;
            }
        }
    }

    /// <summary>
    /// Writes only a non-empty description, only when none is present, and inserts it first so it
    /// leads the serialized object.
    /// </summary>
    private void AddDescription (JsonObject jsonObject, string? description)
    {
        if (!string.IsNullOrEmpty(description) && !jsonObject.ContainsKey("description"))
        {
            jsonObject.Insert(0, "description", tokenReplacer.ReplaceTokens(description));
        }
    }

    /// <summary>
    /// A null attribute leaves the node unchanged.
    /// </summary>
    private static void AddRangeConstraints(JsonObject jsonObject, RangeAttribute? rangeAttribute)
    {
        if (rangeAttribute != null)
        {
            jsonObject["minimum"] = JsonValue.Create(rangeAttribute.Minimum);
            jsonObject["maximum"] = JsonValue.Create(rangeAttribute.Maximum);
        }
    }
}
