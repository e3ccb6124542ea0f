/*
 * Decides whether a tool call counts as changing the project. A tool name counts as an edit unless
 * it is blank, appears in the fixed exclusion list, or starts with a read-style prefix. Even an
 * edit tool is not counted when its JSON arguments name a read-only operation.
 */
using System.Linq;
using System;
using System.Text.Json;
using System.Collections.Generic;

namespace ElbeLia.AI.Chat.Dev.TriageTesting;

internal static class TriageTestStubbedEdits
{
	/// <summary>
	/// Prefixes are matched case-sensitively, while NonEditToolNames is matched case-insensitively;
	/// so "getItems" still counts as an edit tool, but "retriage" does not.
	/// </summary>
	private static readonly string[] NonEditToolNamePrefixes =
	[
		"Get",
		"Fetch",
		"Search",
		"Preview"
	];

	private static readonly string[] ReadOnlyOperationPropertyNames =
	[
		"operation",
		"action"
	];

	/// <summary>
	/// Values are compared ignoring case, so {"operation":"LIST"} counts as read-only.
	/// </summary>
	private static readonly HashSet<string> ReadOnlyOperations = new(StringComparer.OrdinalIgnoreCase)
	{
		"list",
		"get",
		"read",
		"listUsages",
		"select"
	};

	private static readonly HashSet<string> NonEditToolNames = new(StringComparer.OrdinalIgnoreCase)
	{
		"Retriage",
		"AgentDescriptionsTool",
		"CourseNavigationTool",
		"DocumentationSearchTool",
		"HighlightRibbonTool",
		"OfferModeSwitchTool",
		"ConfirmModeSwitchTool",
		"ChooseContentTool",
		"ChooseContentTypeTool",
		"AdditionalDirectionsTool",
		"GenerateImageTool",
		"EditImageTool",
		"GenerateAiAudioTool",
		"GenerateSummaryTool",
		"GenerateQuestionTool",
		"GenerateQuestionIterationTool",
		"GenerateModifiedQuestionTool",
	};

	public static bool ChangedProject(string toolName, string arguments)
	{
		return IsEditToolName(toolName) && !IsReadOnlyOperation(arguments);
	}

	private static bool IsEditToolName(string toolName)
	{
		if (string.IsNullOrWhiteSpace(toolName)
			|| NonEditToolNames.Contains(toolName)
			|| NonEditToolNamePrefixes.Any(prefix => toolName.StartsWith(prefix, StringComparison.Ordinal)))
		{
			return false;
		}

		return true;
	}

	internal static bool IsReadOnlyOperation(string? arguments)
	{
		// Blank arguments are not read-only, so an edit tool called with no arguments counts as a
		// change.
		if (string.IsNullOrWhiteSpace(arguments))
		{
			return false;
		}

		try
		{
			using var document = JsonDocument.Parse(arguments);
			if (document.RootElement.ValueKind != JsonValueKind.Object)
			{
				return false;
			}

			// Either property may match. A value that is not a string, such as {"action":1}, does
			// not make the call read-only.
			return ReadOnlyOperationPropertyNames.Any(name =>
				document.RootElement.TryGetProperty(name, out JsonElement property)
				&& property.ValueKind == JsonValueKind.String
				&& ReadOnlyOperations.Contains(property.GetString()!));
		}
		catch (JsonException)
		{
			// Malformed JSON is treated as not read-only, so the call still counts as a change.
			return false;
		}
	}
}
