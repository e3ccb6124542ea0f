/*
 * Runs a jq-driven tool in a fixed order: validate the arguments, resolve a context, serialize it
 * to JSON, run the query with its header, parse the single JSON result, then let the subclass
 * parse, filter and apply it. Each step yields either a value or an IToolResult failure, and the
 * first failure ends the call and becomes the tool's result. Subclasses supply the context lookup,
 * the JSON input, and the parse and apply steps. They may override the filter, the actionable
 * test, the no-updates message and the query header.
 */
using System.Threading;
using System.Threading.Tasks;
namespace ElbeLia.AI.Chat.Tools.JQ;

using System.Collections;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;

using ElbeLia.AI.Chat.ProjectModel;
using ElbeLia.AI.Chat.Tools.ProjectModel;
using ElbeLia.AI.Chat.Tools.ToolResults;
using ElbeLia.AI.Utils;
using Zaldaren.Undo;

using Microsoft.VisualStudio.Threading;

using Serilog;

internal abstract class JqToolBase<TArgs, TContext, TParsed>(
    ProjectModelHelper projectModelHelper,
    JqEngine jqEngine,
    ILogger logger,
    JoinableTaskFactory joinableTaskFactory) : AsyncToolBase<TArgs>()
    where TArgs : class, IJqToolArgs
{
    /// <summary>
    /// Built once per tool instance. Property names match case-insensitively, and enums accept
    /// camelCase strings or raw integers.
    /// </summary>
    private JsonSerializerOptions JqResultJsonSerializerOptions { get; } = new()
    {
        PropertyNameCaseInsensitive = true,
        Converters =
        {
            new TriggerActionJsonConverter(),
            new JsonStringEnumConverter(JsonNamingPolicy.CamelCase, allowIntegerValues: true),
        },
    };

    protected ProjectModelHelper ProjectModelHelper { get; } = projectModelHelper;

    private JqEngine JqEngine { get; } = jqEngine;

    private ILogger Logger { get; } = logger;

    protected JoinableTaskFactory JoinableTaskFactory { get; } = joinableTaskFactory;

    protected virtual string NoUpdatesFailureMessage => "Query returned no updates.";

    protected virtual string BuildJqQueryWithHeader(string userQuery) => JqQueryRunner.BuildStandardQueryHeader(userQuery);

    protected override async Task<IToolResult> ExecuteAsync(string toolCallId, TArgs? args, IUndoGroup undoGroup, CancellationToken cancellationToken)
    {
        IToolResult? validationError = ValidateJqArgs(args!);
        if (validationError != null)
        {
            return validationError;
        }

        (TContext? context, var resolveError) = await this.ResolveContextAsync(args!, cancellationToken).ConfigureAwait(false);
        if (resolveError != null)
        {
            return resolveError;
        }

        string jsonInput = this.GetJsonInput(context!);
        // An empty string means the subclass produced no JSON for the context, so jq is never
        // called.
        if (string.IsNullOrEmpty(jsonInput))
        {
            return ToolResult.Failure("Could not generate JSON input for query");
        }

        (string? jqResult, IToolResult? jqError) = await this.RunJqQueryAsync(args!.JqQuery, jsonInput, cancellationToken).ConfigureAwait(false);
        if (jqError != null)
        {
            return jqError;
        }

        (JsonElement? jqQueryRoot, IToolResult? parseError) = TryParseJqQueryRoot(jqResult!);
        if (parseError != null)
        {
            return parseError;
        }

        return await this.ApplyJqQueryResultAsync(args!, context!, jqQueryRoot, undoGroup, cancellationToken).ConfigureAwait(false);
    }

    protected abstract Task<(TContext? Context, IToolResult? Error)> ResolveContextAsync(TArgs args, CancellationToken cancellationToken);

    protected abstract string GetJsonInput(TContext context);

    protected abstract (TParsed? Parsed, IToolResult? Error) ParseJqQueryRoot(JsonElement? jqQueryRoot);

    protected virtual TParsed FilterParsedUpdates(TParsed parsed) => parsed;

    /// <summary>
    /// A collection counts only when it is non-empty: a List parsed from [] has Count 0 and fails
    /// with NoUpdatesFailureMessage. Any other type counts when it is non-null.
    /// </summary>
    protected virtual bool HasActionableUpdates(TParsed parsed) => parsed is ICollection c
        ? c.Count > 0
        : parsed is not null;

    private async Task<IToolResult?> ApplyJqQueryResultAsync(
        TArgs args,
        TContext context,
        JsonElement? jqQueryRoot,
        IUndoGroup undoGroup,
        CancellationToken cancellationToken)
    {
        (TParsed? rawParsed, IToolResult? parseError) = this.ParseJqQueryRoot(jqQueryRoot);
        if (parseError != null)
        {
            return parseError;
        }

        // The filtered result is what gets tested, so a filter that drops every entry ends the
        // call with the no-updates failure instead of applying an empty batch. With the default
        // filter, an empty jq output arrives here as null and also fails.
        TParsed? parsed = this.FilterParsedUpdates(rawParsed!);
        if (!this.HasActionableUpdates(parsed))
        {
            return ToolResult.Failure(this.NoUpdatesFailureMessage);
        }

        return await this.ApplyParsedUpdatesAsync(args, context, parsed, undoGroup, cancellationToken).ConfigureAwait(false);
    }

    protected abstract Task<IToolResult?> ApplyParsedUpdatesAsync(
        TArgs args,
        TContext context,
        TParsed parsed,
        IUndoGroup undoGroup,
        CancellationToken cancellationToken);

    private static IToolResult? ValidateJqArgs(IJqToolArgs args)
    {
        if (args is null)
        {
            return ToolResult.Failure("Arguments are required");
        }

        if (string.IsNullOrWhiteSpace(args.JqQuery))
        {
            return ToolResult.Failure("JQ query is required");
        }

        return null;
    }

    private Task<(string? Result, IToolResult? Error)> RunJqQueryAsync(string? userQuery, string jsonInput, CancellationToken cancellationToken)
    {
        var effectiveQuery = this.BuildJqQueryWithHeader(userQuery ?? string.Empty);
        return JqQueryRunner.ExecuteAsync(this.JqEngine, this.Logger, effectiveQuery, jsonInput, cancellationToken);
    }

    private static (JsonElement? Root, IToolResult? Error) TryParseJqQueryRoot(string jqQueryResult)
    {
        if (string.IsNullOrWhiteSpace(jqQueryResult))
        {
            // When jq produced no output, for example a query ending in empty, this returns a null
            // root rather than an error, and the subclass parse decides what that means.
            return (null, null);
        }

        try
        {
            // Outputs are joined with newlines, so a query that emits several values (.[] over
            // [1,2] gives 1, a newline, then 2) is not one JSON document and fails here. Queries
            // must yield exactly one value.
            using var doc = JsonDocument.Parse(jqQueryResult);
            // Clone detaches the element from the document, which is disposed when this scope
            // ends.
            return (doc.RootElement.Clone(), null);
        }
        catch (JsonException)
        {
            return (null, ToolResult.Failure("An error occurred parsing or deserializing the jq query result."));
        }
    }

    protected (T? Value, IToolResult? Error) TryDeserializeJqElement<T>(JsonElement element)
    {
        try
        {
            return (JsonSerializer.Deserialize<T>(element, this.JqResultJsonSerializerOptions), null);
        }
        catch (JsonException)
        {
            return (default, ToolResult.Failure("An error occurred parsing or deserializing the jq query result."));
        }
    }

    protected (List<T>? Value, IToolResult? Error) TryDeserializeJqQueryRootAsArray<T>(JsonElement? jqQueryRoot, string wrongKindFailureMessage)
    {
        // A missing root yields neither a value nor an error, which the default actionable check
        // treats as no updates.
        if (jqQueryRoot is null)
        {
            return (null, null);
        }

        // Any non-array root, including a single object, is rejected with the caller's message and
        // is not wrapped in a list.
        if (jqQueryRoot.Value.ValueKind != JsonValueKind.Array)
        {
            return (null, ToolResult.Failure(wrongKindFailureMessage));
        }

        return this.TryDeserializeJqElement<List<T>>(jqQueryRoot.Value);
    }
}
