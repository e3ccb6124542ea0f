/*
 * Lets a chat tool call list, create, update or delete project variables, dispatching on the
 * requested action. Each mutating path first refreshes the variable reference list and validates
 * the arguments, then switches to the main thread through the JoinableTaskFactory. There it
 * registers the variable with the undo group before changing the collection, marks the project
 * dirty and refreshes references again. Each mutation returns a small readonly struct holding
 * either a failure message or a value snapshot, which the Execute methods turn into tool results.
 * Listing copies every variable into a row, keeps only user variables unless all are requested,
 * and sorts by name without regard to case.
 */
using Zaldaren.DataModel.Enums;
using Zaldaren.Design;
using Zaldaren.Design.Triggers;
using ElbeLia.AI.Analytics;
using ElbeLia.AI.Chat.Tools.Args;
using ElbeLia.AI.Chat.Tools.ToolResults;
using Zaldaren.Undo;
using Microsoft.VisualStudio.Threading;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using DesignResources = Zaldaren.Design.Properties.Resources;

namespace ElbeLia.AI.Chat.Tools;

/// <summary>
/// This text states the tool's rules to its caller, such as built-ins accepting Value only and
/// delete being limited; keep it consistent with the checks in the validation and delete methods
/// below.
/// </summary>
[Description("Lists, creates, updates, or deletes Storyline project variables. Call with action=list first to get each variable's id (Guid). Built-in/player variables appear when IncludeAllVariables is true on list; editable built-ins/system variables accept Value updates only. User-defined variables fully support edits; only user variables may be deleted. Confirm with the user before delete if references are possible (see useCount from list).")]
internal sealed class ProjectVariablesTool(JoinableTaskFactory joinableTaskFactory) : AsyncToolBase<ProjectVariablesToolArgs>, ISupportUndo
{
    public override ResponseType ResponseType => ResponseType.Generation;

    /// <summary>
    /// The undo entry is named from the shared edit-variable transaction resource.
    /// </summary>
    public string UndoActionName => DesignResources.EditVariableTransactionName;

    /// <summary>
    /// Resolves the open project's variables once and routes to one handler per action. List runs
    /// synchronously; the three mutating actions await a main-thread switch inside their helpers.
    /// </summary>
    protected override async Task<IToolResult> ExecuteAsync(
        string toolCallId,
        ProjectVariablesToolArgs args,
        IUndoGroup? undoGroup,
        CancellationToken cancellationToken)
    {
        var variables = ProjectProvider.Current?.Variables;
        // Covers both cases, no open project and a project whose Variables is null, before any
        // handler runs.
        if (variables is null)
        {
            return ToolResult.Failure("No project is open or variables are not available.");
        }

        // The discard arm catches enum values outside the four known actions and reports them by
        // their formatted value.
        return args.Action switch
        {
            ProjectVariablesAction.List => ExecuteList(args, variables, cancellationToken),
            ProjectVariablesAction.Create => await ExecuteCreateAsync(args, variables, undoGroup, cancellationToken).ConfigureAwait(false),
            ProjectVariablesAction.Update => await ExecuteUpdateAsync(args, variables, undoGroup, cancellationToken).ConfigureAwait(false),
            ProjectVariablesAction.Delete => await ExecuteDeleteAsync(args, variables, undoGroup, cancellationToken).ConfigureAwait(false),
            _ => ToolResult.Failure(string.Format(CultureInfo.InvariantCulture, "Unknown action: {0}", args.Action))
        };
    }

    /// <summary>
    /// The snapshot is taken before the cancellation check, so a cancel only stops the result from
    /// being built.
    /// </summary>
    private IToolResult ExecuteList(ProjectVariablesToolArgs args, IVariables variables, CancellationToken cancellationToken)
    {
        var rows = CaptureVariableListRows(variables);
        cancellationToken.ThrowIfCancellationRequested();
        // IncludeAllVariables is compared with true, so both null and false limit the list to user
        // variables.
        return BuildListToolResult(rows, includeAll: args.IncludeAllVariables == true);
    }

    /// <summary>
    /// A mutation failure becomes a failure result. Cancellation is checked only after a successful
    /// mutation, when the variable has already been added.
    /// </summary>
    private async Task<IToolResult> ExecuteCreateAsync(
        ProjectVariablesToolArgs args,
        IVariables variables,
        IUndoGroup? undoGroup,
        CancellationToken cancellationToken)
    {
        var mutation = await CreateVariableOnUiThreadAsync(variables, args, undoGroup, cancellationToken).ConfigureAwait(false);
        if (mutation.FailureMessage is not null)
        {
            return ToolResult.Failure(mutation.FailureMessage);
        }

        cancellationToken.ThrowIfCancellationRequested();
        return ToCreateToolResult(mutation);
    }

    /// <summary>
    /// Follows the same shape as create: failure messages pass through unchanged, and the success
    /// path re-checks cancellation after the change is applied.
    /// </summary>
    private async Task<IToolResult> ExecuteUpdateAsync(
        ProjectVariablesToolArgs args,
        IVariables variables,
        IUndoGroup? undoGroup,
        CancellationToken cancellationToken)
    {
        var mutation = await UpdateVariableOnUiThreadAsync(variables, args, undoGroup, cancellationToken).ConfigureAwait(false);
        if (mutation.FailureMessage is not null)
        {
            return ToolResult.Failure(mutation.FailureMessage);
        }

        cancellationToken.ThrowIfCancellationRequested();
        return ToUpdateToolResult(mutation);
    }

    /// <summary>
    /// Follows the same shape as create and update, but the success result carries only the deleted
    /// variable's name.
    /// </summary>
    private async Task<IToolResult> ExecuteDeleteAsync(
        ProjectVariablesToolArgs args,
        IVariables variables,
        IUndoGroup? undoGroup,
        CancellationToken cancellationToken)
    {
        var mutation = await DeleteVariableOnUiThreadAsync(variables, args, undoGroup, cancellationToken).ConfigureAwait(false);
        if (mutation.FailureMessage is not null)
        {
            return ToolResult.Failure(mutation.FailureMessage);
        }

        cancellationToken.ThrowIfCancellationRequested();
        return ToDeleteToolResult(mutation);
    }

    /// <summary>Snapshot of project variables after <see cref="IVariables.RefreshRefList"/>.</summary>
    private static IReadOnlyList<VariableListRow> CaptureVariableListRows(IVariables variables)
    {
        // The refresh runs before any values are read, so each row is copied from the refreshed
        // state.
        variables.RefreshRefList();
        var rows = new List<VariableListRow>();

        foreach (var item in variables.AsReadOnly())
        {
            // CanEdit and CanDelete are evaluated once here and stored, so later filtering and
            // projection never call back into the variables.
            rows.Add(new VariableListRow(
                item.Guid,
                item.Name,
                item.VariableDataType,
                item.VariableType,
                item.Value,
                item.UseCount,
                item.IsRandom,
                item.RandomMin,
                item.RandomMax,
                item.CanEdit(),
                item.CanDelete()));
        }

        return rows;
    }

    /// <summary>
    /// Filters, sorts and projects the rows into anonymous objects whose member names become the
    /// returned fields. Example: names "score", "Attempts" and "bonus" come out in the order
    /// Attempts, bonus, score, because the comparison is ordinal and ignores case.
    /// </summary>
    private static IToolResult BuildListToolResult(IReadOnlyList<VariableListRow> rows, bool includeAll)
    {
        IEnumerable<VariableListRow> filtered = rows;
        if (!includeAll)
        {
            // Built-in, system and property variables are dropped here; only VariableType.User
            // survives.
            filtered = filtered.Where(static r => r.VariableType == VariableType.User);
        }

        var list = filtered
            .OrderBy(static r => r.Name, StringComparer.OrdinalIgnoreCase)
            .Select(static r => new
            {
                id = r.Id.ToString(),
                name = r.Name,
                dataType = r.DataType.ToString(),
                variableType = r.VariableType.ToString(),
                value = r.Value,
                useCount = r.UseCount,
                isRandom = r.IsRandom,
                randomMin = r.RandomMin,
                randomMax = r.RandomMax,
                canEdit = r.CanEdit,
                canDelete = r.CanDelete
            })
            .ToList();

        // The count is the length of the filtered list, not of the whole project.
        return ToolResult.Success(new { variables = list, count = list.Count });
    }

    /// <summary>
    /// The caller reaches this only when FailureMessage is null, and Ok always sets the snapshot,
    /// so the null-forgiving read is covered. Unlike the update result, useCount is not reported
    /// here.
    /// </summary>
    private static IToolResult ToCreateToolResult(CreateMutationResult mutation)
    {
        var variable = mutation.Variable!.Value;
        return ToolResult.Success(new
        {
            message = $"Created variable '{variable.Name}'.",
            variable = new
            {
                id = variable.Id.ToString(),
                name = variable.Name,
                dataType = variable.DataType.ToString(),
                value = variable.Value,
                isRandom = variable.IsRandom,
                randomMin = variable.RandomMin,
                randomMax = variable.RandomMax
            }
        });
    }

    /// <summary>
    /// Reached only after a successful update, so Variable is set. useCount is included because a
    /// renamed or retyped variable may already be referenced.
    /// </summary>
    private static IToolResult ToUpdateToolResult(UpdateMutationResult mutation)
    {
        var variable = mutation.Variable!.Value;
        return ToolResult.Success(new
        {
            message = $"Updated variable '{variable.Name}'.",
            variable = new
            {
                id = variable.Id.ToString(),
                name = variable.Name,
                dataType = variable.DataType.ToString(),
                value = variable.Value,
                isRandom = variable.IsRandom,
                randomMin = variable.RandomMin,
                randomMax = variable.RandomMax,
                useCount = variable.UseCount
            }
        });
    }

    /// <summary>
    /// The name comes from the snapshot captured before removal, since the variable is no longer in
    /// the collection.
    /// </summary>
    private static IToolResult ToDeleteToolResult(DeleteMutationResult mutation) =>
        ToolResult.Success($"Deleted user variable '{mutation.DeletedName}'.");

    /// <summary>
    /// Validation and construction of the new Variable happen before the thread switch; only undo
    /// registration, insertion, dirtying and the refresh run on the main thread.
    /// </summary>
    private async Task<CreateMutationResult> CreateVariableOnUiThreadAsync(
        IVariables variables,
        ProjectVariablesToolArgs args,
        IUndoGroup? undoGroup,
        CancellationToken cancellationToken)
    {
        // Refreshed before validation, which rejects a name that FindByName already reports.
        variables.RefreshRefList();
        var validation = ValidateVariableCreateArgs(variables, args);
        if (!validation.Success)
        {
            return CreateMutationResult.Fail(validation.Error!);
        }

        // TrimmedName and ValueText are non-null whenever validation succeeded, because Ok
        // requires both.
        var newVar = new Variable(validation.TrimmedName!, validation.DataType, validation.ValueText)
        {
            IsRandom = validation.IsRandom,
            RandomMin = validation.RandomMin,
            RandomMax = validation.RandomMax
        };

        // A cancel during the switch throws from here, before anything in the project has been
        // changed.
        await joinableTaskFactory.SwitchToMainThreadAsync(cancellationToken);
        cancellationToken.ThrowIfCancellationRequested();

        // The undo group receives the variable before it enters the collection, so undo can
        // account for the insertion.
        undoGroup?.Add(newVar);
        variables.Add(newVar);
        ProjectProvider.Current!.MakeDirty(false);
        // Refreshed again after insertion so the snapshot's UseCount reflects the updated
        // reference list.
        variables.RefreshRefList();

        // The result copies values out of the variable, so the result does not depend on the live
        // object after this point.
        return CreateMutationResult.Ok(new VariableMutationSnapshot(
            newVar.Guid,
            newVar.Name,
            newVar.VariableDataType,
            newVar.Value,
            newVar.IsRandom,
            newVar.RandomMin,
            newVar.RandomMax,
            newVar.UseCount));
    }

    /// <summary>
    /// Looks up the variable by Guid, checks that it is editable, validates the requested changes,
    /// then applies them on the main thread in a fixed order: name, data type, then exactly one
    /// value branch chosen by IsRandom, then bounds, then Value. Finally it resets to the new
    /// type's default if the type changed and no branch set Value.
    /// </summary>
    private async Task<UpdateMutationResult> UpdateVariableOnUiThreadAsync(
        IVariables variables,
        ProjectVariablesToolArgs args,
        IUndoGroup? undoGroup,
        CancellationToken cancellationToken)
    {
        variables.RefreshRefList();
        if (!TryGetVariable(variables, args.VariableId, out var variable))
        {
            return UpdateMutationResult.Fail(MissingVariableMessage(args.VariableId));
        }

        // ValidateVariableUpdateArgs repeats this check, so the validator also stands alone when
        // called directly.
        if (!variable.CanEdit())
        {
            return UpdateMutationResult.Fail(variable.VariableType == VariableType.Property
                ? "Property variables cannot be edited with this tool."
                : "This variable cannot be edited with this tool.");
        }

        var validation = ValidateVariableUpdateArgs(variables, variable, args);
        if (!validation.Success)
        {
            return UpdateMutationResult.Fail(validation.Error!);
        }

        await joinableTaskFactory.SwitchToMainThreadAsync(cancellationToken);
        cancellationToken.ThrowIfCancellationRequested();

        // The variable is registered with undo before its first property change, so the undo group
        // records it as it was before the change.
        undoGroup?.Add(variable);

        var hasName = validation.HasNewName;
        var hasDataType = validation.HasDataType;
        var hasValue = validation.HasValue;
        var hasRandomBounds = validation.HasRandomBounds;
        // The previous data type and random flag are read before any assignment, because the
        // branches below overwrite them.
        var previousDataType = variable.VariableDataType;
        var previousIsRandom = variable.IsRandom;
        var dataTypeChanged = hasDataType && args.DataType!.Value != previousDataType;
        // Records whether some branch below set Value. If none did and the data type changed, the
        // old value is replaced by the new type's default.
        var handledValueAssignment = false;

        if (hasName)
        {
            variable.Name = validation.TrimmedNewName!;
        }

        if (hasDataType)
        {
            variable.VariableDataType = args.DataType!.Value;
        }

        // Validation has already ensured number type and non-null bounds with max >= min. Any
        // Value sent alongside is ignored, because this branch generates the value from the
        // bounds.
        if (args.IsRandom is true)
        {
            variable.IsRandom = true;
            variable.RandomMin = args.RandomMin!.Value;
            variable.RandomMax = args.RandomMax!.Value;
            variable.Value = Variable.GetRandomValueString(variable.RandomMin, variable.RandomMax);
            handledValueAssignment = true;
        }
        else if (args.IsRandom is false)
        {
            variable.IsRandom = false;
            if (hasValue)
            {
                variable.Value = args.Value!;
                handledValueAssignment = true;
            }
            else if (previousIsRandom)
            {
                variable.Value = Variable.GetDefaultLiteralWhenDisablingRandom(variable);
                handledValueAssignment = true;
            }
        }
        else if (hasRandomBounds)
        {
            var min = args.RandomMin ?? variable.RandomMin;
            var max = args.RandomMax ?? variable.RandomMax;
            variable.RandomMin = min;
            variable.RandomMax = max;
            variable.Value = Variable.GetRandomValueString(min, max);
            handledValueAssignment = true;
        }
        else if (hasValue)
        {
            if (variable.IsRandom)
            {
                variable.IsRandom = false;
            }

            variable.Value = args.Value!;
            handledValueAssignment = true;
        }

        // Example: a number variable retyped to string with no Value or IsRandom sent is made
        // non-random, its bounds become 0 and 0, and it gets the stored default for string.
        if (dataTypeChanged && !handledValueAssignment)
        {
            variable.IsRandom = false;
            variable.RandomMin = 0;
            variable.RandomMax = 0;
            variable.Value = Variable.GetDefaultStoredLiteralForDataType(variable.VariableDataType);
        }

        ProjectProvider.Current!.MakeDirty(false);
        // Refreshed after the edits so the snapshot's UseCount matches the renamed or retyped
        // variable.
        variables.RefreshRefList();

        return UpdateMutationResult.Ok(new VariableMutationSnapshot(
            variable.Guid,
            variable.Name,
            variable.VariableDataType,
            variable.Value,
            variable.IsRandom,
            variable.RandomMin,
            variable.RandomMax,
            variable.UseCount));
    }

    /// <summary>
    /// Either Error is set, in which case Success is false and the other members hold defaults, or
    /// Error is null and all members carry the normalized create inputs.
    /// </summary>
    internal readonly struct VariableCreateValidation
    {
        private VariableCreateValidation(string? error, string? trimmedName, VariableDataType dataType, bool isRandom, string? valueText, int randomMin, int randomMax)
        {
            Error = error;
            TrimmedName = trimmedName;
            DataType = dataType;
            IsRandom = isRandom;
            ValueText = valueText;
            RandomMin = randomMin;
            RandomMax = randomMax;
        }

        public string? Error { get; }
        public bool Success => Error is null;
        public string? TrimmedName { get; }
        public VariableDataType DataType { get; }
        public bool IsRandom { get; }
        public string? ValueText { get; }
        public int RandomMin { get; }
        public int RandomMax { get; }

        public static VariableCreateValidation Fail(string error) =>
            new(error, null, default, false, null, 0, 0);

        public static VariableCreateValidation Ok(
            string trimmedName,
            VariableDataType dataType,
            bool isRandom,
            string valueText,
            int randomMin,
            int randomMax) =>
            new(null, trimmedName, dataType, isRandom, valueText, randomMin, randomMax);
    }

    /// <summary>
    /// Runs the checks in order and returns the first failure: name, data type, random requires
    /// number, both bounds present, bound order, then duplicate name. Only after all pass does it
    /// build the stored value.
    /// </summary>
    internal static VariableCreateValidation ValidateVariableCreateArgs(IVariables variables, ProjectVariablesToolArgs args)
    {
        if (string.IsNullOrWhiteSpace(args.Name))
        {
            return VariableCreateValidation.Fail("Create requires a non-empty Name.");
        }

        // The pattern both tests for null and binds the non-null value used below.
        if (args.DataType is not { } dataType)
        {
            return VariableCreateValidation.Fail("Create requires DataType (boolean, string, or number).");
        }

        var isRandom = args.IsRandom == true;
        // Bounds are required only when random is requested. As in update, random applies only
        // to number variables.
        if (isRandom && dataType != VariableDataType.Number)
        {
            return VariableCreateValidation.Fail("IsRandom applies only to number variables; set DataType to number.");
        }

        if (isRandom && (args.RandomMin is null || args.RandomMax is null))
        {
            return VariableCreateValidation.Fail("When IsRandom is true, RandomMin and RandomMax are required.");
        }

        // The null-forgiving reads are covered by the previous check. Equal bounds pass; for
        // example, min 5 with max 3 fails, while 5 with 5 is accepted.
        if (isRandom && args.RandomMax!.Value < args.RandomMin!.Value)
        {
            return VariableCreateValidation.Fail("RandomMax must be greater than or equal to RandomMin.");
        }

        // The name is trimmed, then normalized, and the duplicate check and the stored name both
        // use the normalized form.
        var trimmedName = Variable.NormalizeName(args.Name.Trim());
        if (variables.FindByName(trimmedName))
        {
            return VariableCreateValidation.Fail($"A variable named '{trimmedName}' already exists. Choose another name or use update.");
        }

        // A missing Value falls back to the type's stored default. When random, any supplied Value
        // is replaced by one generated from the bounds.
        var valueText = args.Value ?? Variable.GetDefaultStoredLiteralForDataType(dataType);
        if (isRandom)
        {
            valueText = Variable.GetRandomValueString(args.RandomMin!.Value, args.RandomMax!.Value);
        }

        // Absent bounds become 0. When IsRandom is not true, supplied bounds are passed through as
        // given, with no ordering check.
        var randomMin = args.RandomMin ?? 0;
        var randomMax = args.RandomMax ?? 0;
        return VariableCreateValidation.Ok(trimmedName, dataType, isRandom, valueText, randomMin, randomMax);
    }

    /// <summary>
    /// The Has flags tell UpdateVariableOnUiThreadAsync which fields the caller supplied.
    /// Validation never copies new values here apart from the normalized name.
    /// </summary>
    internal readonly struct VariableUpdateValidation
    {
        private VariableUpdateValidation(string? error, string? trimmedNewName, bool hasNewName, bool hasDataType, bool hasValue, bool hasRandomBounds)
        {
            Error = error;
            TrimmedNewName = trimmedNewName;
            HasNewName = hasNewName;
            HasDataType = hasDataType;
            HasValue = hasValue;
            HasRandomBounds = hasRandomBounds;
        }

        public string? Error { get; }
        public bool Success => Error is null;
        public string? TrimmedNewName { get; }
        public bool HasNewName { get; }
        public bool HasDataType { get; }
        public bool HasValue { get; }
        public bool HasRandomBounds { get; }

        public static VariableUpdateValidation Fail(string error) =>
            new(error, null, false, false, false, false);

        public static VariableUpdateValidation Ok(
            string? trimmedNewName,
            bool hasNewName,
            bool hasDataType,
            bool hasValue,
            bool hasRandomBounds) =>
            new(null, trimmedNewName, hasNewName, hasDataType, hasValue, hasRandomBounds);
    }

    /// <summary>
    /// Checks in order: at least one field supplied, editability, restrictions for non-user
    /// variables, rename rules, then random rules. The first failure is returned.
    /// </summary>
    internal static VariableUpdateValidation ValidateVariableUpdateArgs(IVariables variables, IVariable variable, ProjectVariablesToolArgs args)
    {
        // A whitespace-only NewName counts as absent, while a Value of empty string counts as
        // present because only null is excluded.
        var hasName = !string.IsNullOrWhiteSpace(args.NewName);
        var hasDataType = args.DataType is not null;
        var hasValue = args.Value is not null;
        var hasRandomBounds = args.RandomMin is not null || args.RandomMax is not null;

        // IsRandom set to false on its own is a valid update, because the check tests IsRandom for
        // null rather than for true.
        if (!hasName && !hasDataType && !hasValue && args.IsRandom is null && !hasRandomBounds)
        {
            return VariableUpdateValidation.Fail("Update requires at least one of: NewName, DataType, Value, IsRandom, RandomMin, or RandomMax.");
        }

        if (!variable.CanEdit())
        {
            return VariableUpdateValidation.Fail(variable.VariableType == VariableType.Property
                ? "Property variables cannot be edited with this tool."
                : "This variable cannot be edited with this tool.");
        }

        // Non-user variables may change only Value, or send IsRandom false. Renames, type changes,
        // turning random on and bounds are all refused.
        if (variable.VariableType != VariableType.User && (hasName || hasDataType || args.IsRandom == true || hasRandomBounds))
        {
            return VariableUpdateValidation.Fail(
                "Built-in and system variables cannot be renamed here and do not support changing DataType or random bounds; send Value only (or IsRandom:false when turning random off).");
        }

        string? trimmedNewName = null;
        if (hasName)
        {
            trimmedNewName = Variable.NormalizeName(args.NewName!.Trim());
            if (!variable.CanRename())
            {
                return VariableUpdateValidation.Fail("This variable cannot be renamed.");
            }

            // A name equal to the current one apart from case skips the duplicate check, so
            // renaming "score" to "Score" is not rejected by this check.
            if (!string.Equals(trimmedNewName, variable.Name, StringComparison.OrdinalIgnoreCase)
                && variables.FindByName(trimmedNewName))
            {
                return VariableUpdateValidation.Fail($"A variable named '{trimmedNewName}' already exists.");
            }
        }

        // The target type includes a requested DataType, so a string variable can become random in
        // the same call that sets DataType to number.
        if (args.IsRandom == true)
        {
            var targetDataType = args.DataType ?? variable.VariableDataType;
            if (targetDataType != VariableDataType.Number)
            {
                return VariableUpdateValidation.Fail("IsRandom applies only to number variables; set DataType to number or use a number variable.");
            }

            if (args.RandomMin is null || args.RandomMax is null)
            {
                return VariableUpdateValidation.Fail("When setting IsRandom to true, RandomMin and RandomMax are required.");
            }

            if (args.RandomMax.Value < args.RandomMin.Value)
            {
                return VariableUpdateValidation.Fail("RandomMax must be greater than or equal to RandomMin.");
            }
        }
        else if (args.IsRandom != false && hasRandomBounds)
        {
            if (!variable.IsRandom)
            {
                return VariableUpdateValidation.Fail("RandomMin/RandomMax can only be set when the variable is random (set IsRandom to true with bounds, or list the variable to confirm isRandom).");
            }

            var min = args.RandomMin ?? variable.RandomMin;
            var max = args.RandomMax ?? variable.RandomMax;
            if (max < min)
            {
                return VariableUpdateValidation.Fail("RandomMax must be greater than or equal to RandomMin.");
            }
        }

        // Bounds sent together with IsRandom false pass validation, but the updater's false branch
        // does not apply them.
        return VariableUpdateValidation.Ok(trimmedNewName, hasName, hasDataType, hasValue, hasRandomBounds);
    }

    private async Task<DeleteMutationResult> DeleteVariableOnUiThreadAsync(
        IVariables variables,
        ProjectVariablesToolArgs args,
        IUndoGroup? undoGroup,
        CancellationToken cancellationToken)
    {
        // The refresh comes before lookup, so the variable is found in the refreshed list.
        variables.RefreshRefList();
        if (!TryGetVariable(variables, args.VariableId, out var variable))
        {
            return DeleteMutationResult.Fail(MissingVariableMessage(args.VariableId));
        }

        if (!variable.CanDelete())
        {
            return DeleteMutationResult.Fail("This variable cannot be deleted (built-in or system variables must stay in the project).");
        }

        await joinableTaskFactory.SwitchToMainThreadAsync(cancellationToken);
        cancellationToken.ThrowIfCancellationRequested();

        // The name is read before removal because the result reports it afterwards.
        var deletedName = variable.Name;
        // Undo registration precedes removal, while the variable is still part of the collection.
        undoGroup?.Add(variable);
        variables.Remove(variable);
        ProjectProvider.Current!.MakeDirty(false);
        variables.RefreshRefList();

        return DeleteMutationResult.Ok(deletedName);
    }

    /// <summary>
    /// Returns false for a null, blank or unparsable id, or for a Guid with no match. Surrounding
    /// whitespace is trimmed before parsing. On false the out value is null despite its
    /// non-nullable type, so callers must test the return first.
    /// </summary>
    private static bool TryGetVariable(IVariables variables, string? variableId, out IVariable variable)
    {
        variable = null!;
        if (string.IsNullOrWhiteSpace(variableId) || !Guid.TryParse(variableId.Trim(), out var guid))
        {
            return false;
        }

        variable = variables.Find(guid)!;
        return variable is not null;
    }

    /// <summary>
    /// An immutable copy of one variable taken during listing, including the CanEdit and CanDelete
    /// answers at capture time.
    /// </summary>
    private readonly struct VariableListRow
    {
        public VariableListRow(
            Guid id,
            string name,
            VariableDataType dataType,
            VariableType variableType,
            string? value,
            int useCount,
            bool isRandom,
            int randomMin,
            int randomMax,
            bool canEdit,
            bool canDelete)
        {
            Id = id;
            Name = name;
            DataType = dataType;
            VariableType = variableType;
            Value = value;
            UseCount = useCount;
            IsRandom = isRandom;
            RandomMin = randomMin;
            RandomMax = randomMax;
            CanEdit = canEdit;
            CanDelete = canDelete;
        }

        public Guid Id { get; }
        public string Name { get; }
        public VariableDataType DataType { get; }
        public VariableType VariableType { get; }
        public string? Value { get; }
        public int UseCount { get; }
        public bool IsRandom { get; }
        public int RandomMin { get; }
        public int RandomMax { get; }
        public bool CanEdit { get; }
        public bool CanDelete { get; }
    }

    /// <summary>
    /// Values read from the variable right after a create or update, so results do not depend on
    /// the live object.
    /// </summary>
    private readonly struct VariableMutationSnapshot
    {
        public VariableMutationSnapshot(
            Guid id,
            string name,
            VariableDataType dataType,
            string? value,
            bool isRandom,
            int randomMin,
            int randomMax,
            int useCount)
        {
            Id = id;
            Name = name;
            DataType = dataType;
            Value = value;
            IsRandom = isRandom;
            RandomMin = randomMin;
            RandomMax = randomMax;
            UseCount = useCount;
        }

        public Guid Id { get; }
        public string Name { get; }
        public VariableDataType DataType { get; }
        public string? Value { get; }
        public bool IsRandom { get; }
        public int RandomMin { get; }
        public int RandomMax { get; }
        public int UseCount { get; }
    }

    /// <summary>
    /// A null FailureMessage means success, and then Variable is always set; Fail leaves Variable
    /// null.
    /// </summary>
    private readonly struct CreateMutationResult
    {
        private CreateMutationResult(string? failureMessage, VariableMutationSnapshot? variable)
        {
            FailureMessage = failureMessage;
            Variable = variable;
        }

        public string? FailureMessage { get; }
        public VariableMutationSnapshot? Variable { get; }

        public static CreateMutationResult Fail(string message) => new(message, null);
        public static CreateMutationResult Ok(VariableMutationSnapshot variable) => new(null, variable);
    }

    /// <summary>
    /// Same contract as the create result: Variable is set exactly when FailureMessage is null.
    /// </summary>
    private readonly struct UpdateMutationResult
    {
        private UpdateMutationResult(string? failureMessage, VariableMutationSnapshot? variable)
        {
            FailureMessage = failureMessage;
            Variable = variable;
        }

        public string? FailureMessage { get; }
        public VariableMutationSnapshot? Variable { get; }

        public static UpdateMutationResult Fail(string message) => new(message, null);
        public static UpdateMutationResult Ok(VariableMutationSnapshot variable) => new(null, variable);
    }

    /// <summary>
    /// DeletedName is set only on success; Fail leaves it null.
    /// </summary>
    private readonly struct DeleteMutationResult
    {
        private DeleteMutationResult(string? failureMessage, string? deletedName)
        {
            FailureMessage = failureMessage;
            DeletedName = deletedName;
        }

        public string? FailureMessage { get; }
        public string? DeletedName { get; }

        public static DeleteMutationResult Fail(string message) => new(message, null);
        public static DeleteMutationResult Ok(string deletedName) => new(null, deletedName);
    }

    /// <summary>
    /// A missing or blank id gets the "required" message. Any other id, whether it is not a Guid or
    /// simply has no match, gets the not-found message.
    /// </summary>
    private static string MissingVariableMessage(string? variableId) =>
        string.IsNullOrWhiteSpace(variableId)
            ? "VariableId (Guid) is required."
            : $"No variable was found with id '{variableId}'. Call list first to get valid ids.";
}
