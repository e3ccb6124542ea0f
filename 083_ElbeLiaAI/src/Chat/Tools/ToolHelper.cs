using System;
using System.ComponentModel;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;

using Autofac;

using ElbeLia.AI.Chat.Context;
using ElbeLia.AI.Chat.Tools.Args;
using ElbeLia.AI.Chat.Tools.ToolResults;
using Zaldaren.ThreeSixty.Model.AI;
using Zaldaren.Undo;

namespace ElbeLia.AI.Chat.Tools {

  internal class ToolHelper {

    public ToolHelper(ISchemaGenerator schemaGenerator, IUndoManagerProvider undoManagerProvider) {
      this.schemaGenerator = schemaGenerator;
      this.undoManagerProvider = undoManagerProvider;
    }

    /// <summary>
    /// Returns null when no tool is registered under the name. The cache key includes strictness
    /// because the generated schema differs between strict and non-strict.
    /// </summary>
    public ChatTool ResolveTool(string toolName, string descriptionOverride = null, bool isSchemaStrict = true) {
      if (!toolCache.TryGetValue((toolName, isSchemaStrict), out var baseChatTool)) {

        // Resolve the tool by name from the container
        var resolvedTool = ResolveToolName(toolName);

        // If not found, nothing we can call here.
        if (resolvedTool == null) {
          return null;
        }

        // Get the tool description
        var toolDescriptionAttr = resolvedTool.GetType().GetCustomAttribute<DescriptionAttribute>();
        var description = toolDescriptionAttr?.Description ?? string.Empty;

        // Get the function args
        var argumentsSchema = resolvedTool.ArgType == typeof(EmptyToolArgs)
          ? string.Empty
          : schemaGenerator.GenerateSchema(resolvedTool.ArgType, isSchemaStrict);

        baseChatTool = new ChatTool {
          Name = resolvedTool.Name,
          Description = description,
          IsStrict = isSchemaStrict,
          Parameters = argumentsSchema
        };

        toolCache[(toolName, isSchemaStrict)] = baseChatTool;
      }

      baseChatTool = toolCache[(toolName, isSchemaStrict)];

      // A fresh copy is returned so a description override never changes the cached entry shared
      // by later calls.
      return new ChatTool {
        Description = descriptionOverride ?? baseChatTool.Description,
        IsStrict = isSchemaStrict,
        Name = baseChatTool.Name,
        Parameters = baseChatTool.Parameters,
      };
    }

    public async Task<IToolResult> CallToolAsync(ChatToolCall call, CancellationToken cancellationToken = default) {
      var tool = ResolveToolName(call.ToolName);

      if (tool == null) {
        return ToolResult.Failure($"There is no function named {call.ToolName}");
      }

      // Start the undo group. Don't technically need to keep track of it as we are going to processing the tools sequentially.
      var undoDescription = (tool as ISupportUndo)?.UndoActionName;

      // Everything the tool changes, including async work, falls inside one undo step named by the
      // tool when it supports undo. The group is disposed once the call returns.
      using var undoGroup = undoManagerProvider.UndoManager.BeginUndoGrouping(undoDescription);

      if (tool is ISyncTool syncTool) {
        return syncTool.Execute(call.Id, call.ToolArguments, undoGroup);
      }

      if (tool is IAsyncTool asyncTool) {
        return await asyncTool.ExecuteAsync(call.Id, call.ToolArguments, undoGroup, cancellationToken: cancellationToken);
      }

      // Reached only by tools that implement neither the sync nor the async interface.
      return ToolResult.Failure("Unexpected failure, Unable to execute tool for an unknown reason");
    }

    /// <summary>
    /// An unregistered name is reported as null; any other resolve failure is thrown to the caller.
    /// </summary>
    private static ITool ResolveToolName(string toolName) {
      try {
        var tool = Zaldaren.Configuration.ContainerFactoryBase.Container.ResolveNamed<ITool>(toolName);

        return tool;
      }
      catch (Autofac.Core.Registration.ComponentNotRegisteredException) {
        // ignored
      }

      return null;
    }

    // Cache the resolved tool and schema. The schema generation is expensive
    // due to reflection during schema generation.
    private readonly ISchemaGenerator schemaGenerator;
    private readonly System.Collections.Generic.Dictionary<(string, bool isStrict), ChatTool> toolCache = new System.Collections.Generic.Dictionary<(string toolName, bool isStrict), ChatTool>();
    private readonly IUndoManagerProvider undoManagerProvider;

  }

}
