/*
 * Answers catalog questions from the JSON that AuthoringAgentOperationCatalog.GetJson returns,
 * with no host call. RunAsync maps the action to one of three results: the domain list, the whole
 * catalog text, or the operations filtered by domain. InvokeAsync reads the same two fields from
 * raw arguments and delegates to RunAsync. The catalog text is parsed afresh on every listing
 * call.
 */
using System.Text.Json;
using ModelContextProtocol.Server;
using System.Threading;
using System.Threading.Tasks;
using System.Collections.Generic;
using System;

namespace ElbeLia.Agent.Mcp;

[McpServerToolType]
internal sealed class CatalogMcpTool : AuthoringAgentStaticMcpToolBase
{
    [McpServerTool(Name = "storyline_catalog", ReadOnly = true, Destructive = false, OpenWorld = false)]
    [System.ComponentModel.Description("Reads the staff-only authoring operation catalog. Actions: listCategories, listOperations. Pass category with listOperations to filter.")]
    public Task<string> RunAsync(
        [System.ComponentModel.Description("Catalog action: listCategories or listOperations.")] string action,
        [System.ComponentModel.Description("Optional domain/category id to filter listOperations, such as project, slide, commands, triggers, or publish.")] string? category = null,
        CancellationToken cancellationToken = default)
    {
        // A null or blank category returns the catalog text unchanged rather than a filtered list.
        return action switch
        {
            "listCategories" => Task.FromResult(ListCategories()),
            "listOperations" => Task.FromResult(string.IsNullOrWhiteSpace(category)
                ? AuthoringAgentOperationCatalog.GetJson()
                : ListOperationsByCategory(category)),
            _ => Task.FromResult(AuthoringAgentMcpToolBase.UnknownAction("unknown_catalog_action:" + action))
        };
    }

    public override Task<string> InvokeAsync(JsonElement arguments, CancellationToken cancellationToken)
    {
        var action = AuthoringAgentMcpToolBase.GetString(arguments, "action");
        var category = AuthoringAgentMcpToolBase.GetString(arguments, "category");
        // A missing action reaches RunAsync as null and falls to the unknown-action branch, giving
        // the failure code "unknown_catalog_action:" with nothing after it.
        return RunAsync(action!, category, cancellationToken);
    }

    /// <summary>
    /// Returns only the value of the catalog's domains property; a catalog without it makes
    /// GetProperty throw KeyNotFoundException.
    /// </summary>
    private static string ListCategories()
    {
        using var document = JsonDocument.Parse(AuthoringAgentOperationCatalog.GetJson());
        var root = document.RootElement;
        return JsonSerializer.Serialize(root.GetProperty("domains"), AuthoringAgentMcpToolBase.JsonOptions);
    }

    /// <summary>
    /// Matches each operation's domain case-insensitively, so category Slide selects entries whose
    /// domain is slide. Entries without a domain are skipped. No match yields the category echoed
    /// back with an empty operations array.
    /// </summary>
    private static string ListOperationsByCategory(string category)
    {
        using var document = JsonDocument.Parse(AuthoringAgentOperationCatalog.GetJson());
        var root = document.RootElement;
        var operations = new List<JsonElement>();
        foreach (var operation in root.GetProperty("operations").EnumerateArray())
        {
            if (operation.TryGetProperty("domain", out var domain) &&
                string.Equals(domain.GetString(), category, StringComparison.OrdinalIgnoreCase))
            {
                operations.Add(operation.Clone());
            }
        }

        return JsonSerializer.Serialize(new { category, operations }, AuthoringAgentMcpToolBase.JsonOptions);
    }
}
