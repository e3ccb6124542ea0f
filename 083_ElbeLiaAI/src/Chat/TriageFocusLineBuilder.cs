/*
 * Turns an editor context JSON string into a one-line focus clause such as Focus: Story view;
 * slide "Intro"; selected: Button "Submit". Build parses the JSON once and gathers optional parts
 * from DescribeView, DescribeSlide and DescribeSelection, dropping any that yield nothing. The
 * currentSlide object is read once and shared by the slide and selection steps. Blank, malformed
 * or non-object input gives an empty string instead of an exception.
 */
using System.Linq;
using System;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Collections.Generic;

namespace ElbeLia.AI.Chat;

/// <summary>
/// Builds the small "what is in focus" clause used by fast triage.
/// It is built from the spike's compact context JSON, so the triage router sees
/// the same current editor state without receiving the whole story listing.
/// </summary>
internal static class TriageFocusLineBuilder
{
    /// <summary>
    /// Only the first three matching shapes, in the slide's shape order, reach the clause.
    /// </summary>
    private const int MaxSelectedShapes = 3;

    public static string Build(string contextJson)
    {
        if (string.IsNullOrWhiteSpace(contextJson))
        {
            return string.Empty;
        }

        JsonNode? root;
        try
        {
            root = JsonNode.Parse(contextJson);
        }
        catch (JsonException)
        {
            return string.Empty;
        }

        if (root is not JsonObject context)
        {
            return string.Empty;
        }

        var parts = new List<string>();

        var view = DescribeView(ReadString(context["currentView"]));
        if (view is not null)
        {
            parts.Add(view);
        }

        var slide = context["currentSlide"] as JsonObject;
        var slideDescription = DescribeSlide(slide);
        if (slideDescription is not null)
        {
            parts.Add(slideDescription);
        }

        var selection = DescribeSelection(context, slide);
        if (selection.Count > 0)
        {
            parts.Add("selected: " + string.Join(", ", selection));
        }

        // With no usable parts the result is empty rather than a bare "Focus: ." prefix.
        return parts.Count == 0
            ? string.Empty
            : "Focus: " + string.Join("; ", parts) + ".";
    }

    /// <summary>
    /// Matching ignores case, so STORY and story both give Story view; unknown or non-string values
    /// leave the view out.
    /// </summary>
    private static string? DescribeView(string? view) => view?.ToLowerInvariant() switch
    {
        "master" => "slide master view",
        "story" => "Story view",
        "preview" => "preview",
        _ => null,
    };

    private static string? DescribeSlide(JsonObject? slide)
    {
        if (slide is null)
        {
            return null;
        }

        // The layer match is case-sensitive; a missing kind reads as slide, and other kinds are
        // split and lowercased, so resultSlide becomes result slide.
        var kind = ReadString(slide["slideKind"]) switch
        {
            "layer" or "slideLayer" => "slide layer",
            null => "slide",
            var value => SplitWords(value!),
        };

        if (slide["question"] is JsonObject ||
            slide["isQuestion"] is JsonValue isQuestion && isQuestion.TryGetValue<bool>(out var question) && question)
        {
            kind = "question " + kind;
        }

        var name = ReadString(slide["displayName"]);
        return string.IsNullOrWhiteSpace(name) ? kind : $"{kind} \"{name}\"";
    }

    private static List<string> DescribeSelection(JsonObject context, JsonObject? slide)
    {
        var shapes = (slide?["shapes"] as JsonArray)?.OfType<JsonObject>().ToList() ?? [];
        var selectedIds = (context["selectedShapeIds"] as JsonArray)?
            .Select(id => ReadString(id))
            .Where(id => id is not null)
            .ToHashSet(StringComparer.Ordinal) ?? [];

        // A shape counts as selected through a string id in selectedShapeIds or through its own
        // true selected flag. Order follows the slide's shapes array, not the selection list.
        return shapes
            .Where(shape => selectedIds.Contains(ReadString(shape["id"]) ?? string.Empty)
                || shape["selected"] is JsonValue selected && selected.TryGetValue<bool>(out var value) && value)
            .Take(MaxSelectedShapes)
            .Select(DescribeShape)
            .ToList();
    }

    private static string DescribeShape(JsonObject shape)
    {
        var typeName = ReadString(shape["typeName"]);
        // A non-empty type keeps its casing, so TextBox becomes Text Box; otherwise typeName
        // without its trailing number is used, or Shape.
        var type = ReadString(shape["type"]) is { Length: > 0 } typeValue
            ? SplitWords(typeValue, lowerCase: false)
            : WithoutTrailingNumber(typeName ?? "Shape");
        var name = ReadString(shape["displayName"]) ?? typeName;

        // The name is dropped when it only repeats the type: typeName "Rectangle 2" with no type
        // or displayName gives type Rectangle and name "Rectangle 2", which strips to Rectangle,
        // so the result is just Rectangle.
        return string.IsNullOrWhiteSpace(name) ||
            string.Equals(WithoutTrailingNumber(name), type, StringComparison.OrdinalIgnoreCase)
                ? type
                : $"{type} \"{name}\"";
    }

    private static string WithoutTrailingNumber(string typeName)
    {
        var span = typeName.TrimEnd();
        var index = span.Length;
        while (index > 0 && char.IsDigit(span[index - 1]))
        {
            index--;
        }

        // Digits go only when a space and earlier text precede them: "Oval 12" gives Oval, while
        // "Oval12" and "12" come back trimmed but otherwise unchanged.
        return index < span.Length && index > 0 && span[index - 1] == ' '
            ? span[..(index - 1)].TrimEnd()
            : span;
    }

    private static string SplitWords(string camelCase, bool lowerCase = true)
    {
        var builder = new StringBuilder();
        for (var i = 0; i < camelCase.Length; i++)
        {
            var c = camelCase[i];
            if (i > 0 && char.IsUpper(c) && char.IsLower(camelCase[i - 1]))
            {
                builder.Append(' ');
            }

            builder.Append(lowerCase ? char.ToLowerInvariant(c) : c);
        }

        return builder.ToString();
    }

    private static string? ReadString(JsonNode? node) =>
        node is JsonValue value && value.TryGetValue<string>(out var text) ? text : null;
}
