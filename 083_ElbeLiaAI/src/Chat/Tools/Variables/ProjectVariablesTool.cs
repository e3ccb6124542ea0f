/*
 * Runs one of five actions against the open project's variable collection: list, listUsages,
 * create, update and delete. The two read actions refresh reference counts, copy each variable's
 * fields into value rows, then filter, sort and shape them into a ProjectVariablesToolResponse.
 * The three mutations follow one sequence: refresh references, validate the arguments, switch to
 * the main thread through the injected JoinableTaskFactory, register undo data, change the
 * collection, mark the project dirty, refresh references again, and resize textboxes. Each
 * mutation returns a snapshot copied after the change. Mutation results are wrapped in grouped
 * results with SupportsUndo set, while read results report SupportsUndo false.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.VisualStudio.Threading;
using Zaldaren.Collections;
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Triggers;
using Zaldaren.Enums;
using Zaldaren.Model;
using ElbeLia.AI.Analytics;
using ElbeLia.AI.Chat.Tools.References;
using ElbeLia.AI.Chat.Tools.References.Results;
using ElbeLia.AI.Chat.Tools.Variables.Args;
using ElbeLia.AI.Chat.Tools.Variables.Results;
using ElbeLia.AI.Chat.Tools.ToolResults;
using ElbeLia.AI.Properties;
using Zaldaren.Undo;
using DesignResources = Zaldaren.Design.Properties.Resources;

namespace ElbeLia.AI.Chat.Tools.Variables;

/// <summary>
/// The only instance state is the injected JoinableTaskFactory; every call re-reads
/// ProjectProvider.Current, so the tool never keeps a reference to a project between calls.
/// </summary>
[Description( "Lists, creates, updates, deletes, or lists usages for Storyline project variables. Call with action=list first to get each variable's id (Guid). Every response includes Count (and list also includes Names and Message)—use those fields instead of counting JSON records yourself. Use IncludeAllVariables to widen list scope beyond user variables; use UnusedOnly to filter list results to useCount 0 within that scope. Use action=listUsages with VariableId when the user asks where a variable is used. Built-in/player variables appear when IncludeAllVariables is true on list; editable built-ins/system variables accept Value updates only. User-defined variables fully support edits; only user variables may be deleted. For delete-all-unused, set UnusedOnly=true without VariableId. Confirm with the user before delete if references are possible (unless UnusedOnly handles it)." )]
internal sealed class ProjectVariablesTool( JoinableTaskFactory joinableTaskFactory ) : AsyncToolBase<ProjectVariablesToolArgs>, ISupportUndo {
    public override ResponseType ResponseType => ResponseType.Generation;

    /// <summary>
    /// Reuses the design layer's variable-edit transaction name for this tool's undo entries
    /// instead of defining a separate one.
    /// </summary>
    public string UndoActionName => DesignResources.EditVariableTransactionName;

    /// <summary>
    /// An immutable copy of one variable, taken by CaptureVariableListRows, so filtering, sorting
    /// and response building work on values fixed at capture time rather than on live variable
    /// objects.
    /// </summary>
    private readonly struct VariableListRow {
        public VariableListRow(
            Guid id,
            string name,
            VariableDataType dataType,
            VariableType variableType,
            string value,
            int useCount,
            bool isRandom,
            int randomMin,
            int randomMax,
            bool canEdit,
            bool canDelete ) {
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
        public string Value { get; }
        public int UseCount { get; }
        public bool IsRandom { get; }
        public int RandomMin { get; }
        public int RandomMax { get; }
        public bool CanEdit { get; }
        public bool CanDelete { get; }
    }

    /// <summary>
    /// Holds the same fields as VariableListRow but in a different positional order (VariableType
    /// before DataType, UseCount after RandomMax), so constructor calls must follow this order. It
    /// is filled on the main thread right after a change, so result building after the await reads
    /// the state exactly as that change left it.
    /// </summary>
    private readonly struct VariableMutationSnapshot {
        public VariableMutationSnapshot(
            Guid id,
            string name,
            VariableType variableType,
            VariableDataType dataType,
            string value,
            bool isRandom,
            int randomMin,
            int randomMax,
            int useCount,
            bool canEdit,
            bool canDelete ) {
            Id = id;
            Name = name;
            VariableType = variableType;
            DataType = dataType;
            Value = value;
            IsRandom = isRandom;
            RandomMin = randomMin;
            RandomMax = randomMax;
            UseCount = useCount;
            CanEdit = canEdit;
            CanDelete = canDelete;
        }

        public Guid Id { get; }
        public string Name { get; }
        public VariableType VariableType { get; }
        public VariableDataType DataType { get; }
        public string Value { get; }
        public bool IsRandom { get; }
        public int RandomMin { get; }
        public int RandomMax { get; }
        public int UseCount { get; }
        public bool CanEdit { get; }
        public bool CanDelete { get; }
    }

    /// <summary>
    /// A non-null FailureMessage means failure and Variable stays null; Ok always sets Variable and
    /// leaves FailureMessage null. Callers test FailureMessage before ToCreateToolResult reads
    /// Variable.Value.
    /// </summary>
    private readonly struct CreateMutationResult {
        private CreateMutationResult( string failureMessage, VariableMutationSnapshot? variable ) {
            FailureMessage = failureMessage;
            Variable = variable;
        }

        public string FailureMessage { get; }
        public VariableMutationSnapshot? Variable { get; }

        public static CreateMutationResult Fail( string message ) => new( message, variable: null );
        public static CreateMutationResult Ok( VariableMutationSnapshot variable ) => new( failureMessage: null, variable );
    }

    /// <summary>
    /// Uses the same convention as CreateMutationResult: check FailureMessage first, and only a
    /// success carries a snapshot.
    /// </summary>
    private readonly struct UpdateMutationResult {
        private UpdateMutationResult( string failureMessage, VariableMutationSnapshot? variable ) {
            FailureMessage = failureMessage;
            Variable = variable;
        }

        public string FailureMessage { get; }
        public VariableMutationSnapshot? Variable { get; }

        public static UpdateMutationResult Fail( string message ) => new( message, variable: null );
        public static UpdateMutationResult Ok( VariableMutationSnapshot variable ) => new( failureMessage: null, variable );
    }

    /// <summary>
    /// Has three shapes: Fail (message only), Ok (one DeletedName from a single delete), and OkMany
    /// (DeletedNames from the unused-variable sweep). ToDeleteToolResult tells the two success
    /// shapes apart by whether DeletedNames has entries.
    /// </summary>
    private readonly struct DeleteMutationResult {
        private DeleteMutationResult( string failureMessage, string deletedName, IReadOnlyList<string> deletedNames ) {
            FailureMessage = failureMessage;
            DeletedName = deletedName;
            DeletedNames = deletedNames;
        }

        public string FailureMessage { get; }
        public string DeletedName { get; }
        public IReadOnlyList<string> DeletedNames { get; }

        public static DeleteMutationResult Fail( string message ) => new( message, deletedName: null, deletedNames: null );
        public static DeleteMutationResult Ok( string deletedName ) => new( failureMessage: null, deletedName, deletedNames: null );
        public static DeleteMutationResult OkMany( IReadOnlyList<string> deletedNames ) => new( failureMessage: null, deletedName: null, deletedNames );
    }

    /// <summary>
    /// The nullable flags count only when exactly true, so null or false both mean user variables
    /// only and no unused filter. Cancellation is checked after capture, so a cancelled call throws
    /// instead of returning a list.
    /// </summary>
    private static IToolResult ExecuteList( ProjectVariablesToolArgs args, IVariables variables, CancellationToken cancellationToken ) {
        List<VariableListRow> capturedRows = CaptureVariableListRows( variables );
        cancellationToken.ThrowIfCancellationRequested();
        return BuildListToolResult(
            capturedRows,
            args.IncludeAllVariables == true,
            args.UnusedOnly == true );
    }

    /// <summary>
    /// RefreshRefList runs before the lookup so that UseList reflects current references when the
    /// usages are described.
    /// </summary>
    private static IToolResult ExecuteListUsages( ProjectVariablesToolArgs args, IVariables variables, CancellationToken cancellationToken ) {
        variables.RefreshRefList();

        // A missing, blank or malformed VariableId, or one that matches no variable, all end here
        // as a failure result.
        if( !TryGetVariable( variables, args.VariableId, out IVariable variable ) )
            return ToolResult.Failure( MissingVariableMessage( args.VariableId ) );

        IReadOnlyList<ProjectReference> descriptions =
            VariableUsageTextFormatter.DescribeUsagesForVariable( variable, variables.UseList );

        // When there are no usages, the result is still a success, with Count 0 and a plain
        // message item, not a failure.
        if( descriptions.Count == 0 ) {
            string emptyMessage = string.Format(
                CultureInfo.CurrentCulture,
                Resources.ProjectVariablesToolNoUsagesFormat,
                variable.Name );
            // An empty array and an empty list are passed so that ToListUsagesToolResult picks the
            // message item branch.
            return ToListUsagesToolResult( variable.Name, emptyMessage, Array.Empty<ProjectReference>(), [] );
        }

        List<ProjectVariablesVariableUsageRow> usageRows = descriptions
            .Select( ToUsageResponseRow )
            .ToList();

        string summary = string.Format(
            CultureInfo.CurrentCulture,
            Resources.ProjectVariablesToolUsagesSummaryFormat,
            variable.Name,
            descriptions.Count );

        return ToListUsagesToolResult( variable.Name, summary, descriptions, usageRows );
    }

    /// <summary>
    /// Flattens a ProjectReference into strings for the response. Guid.Empty ids become null, and
    /// ids are formatted in "D" form with invariant culture. When Location is null, the names come
    /// out null and the sort indices 0. LayerId is filled only when IsOnLayer is true, so a
    /// slide-level usage has no layer id even if one is stored.
    /// </summary>
    private static ProjectVariablesVariableUsageRow ToUsageResponseRow( ProjectReference description ) =>
        new ProjectVariablesVariableUsageRow {
            ShortTitle = description.ShortTitle,
            LayerScopedShortTitle = description.LayerScopedShortTitle,
            EntryKind = description.EntryKind.ToString(),
            IsOther = description.IsOther,
            GroupKind = description.Location?.GroupKind.ToString(),
            SceneId = description.Location?.SceneId is { } sceneId && sceneId != Guid.Empty
                ? sceneId.ToString( "D", CultureInfo.InvariantCulture )
                : null,
            SceneName = description.Location?.SceneName,
            SceneSortIndex = description.Location?.SceneSortIndex ?? 0,
            SlideId = description.Location?.SlideId is { } slideId && slideId != Guid.Empty
                ? slideId.ToString( "D", CultureInfo.InvariantCulture )
                : null,
            SlideName = description.Location?.SlideName,
            SlideSortIndex = description.Location?.SlideSortIndex ?? 0,
            LayerId = description.Location?.IsOnLayer == true
                ? description.Location.LayerId.ToString( "D", CultureInfo.InvariantCulture )
                : null,
            LayerName = description.Location?.LayerName,
            LayerSortIndex = description.Location?.LayerSortIndex ?? 0,
            Detail = description.DetailLine,
            NavigationKind = description.NavigationKind.ToString(),
            NavigationId = description.NavigationTargetId != Guid.Empty
                ? description.NavigationTargetId.ToString( "D", CultureInfo.InvariantCulture )
                : null,
            NavigationContextId = description.NavigationContextId != Guid.Empty
                ? description.NavigationContextId.ToString( "D", CultureInfo.InvariantCulture )
                : null
        };

    /// <summary>
    /// The response always names only the variable, with Count equal to the number of usage rows.
    /// The grouped item depends on the content: a ProjectReferenceListResultItem when there are
    /// descriptions, or a message item that receives the message as both of its text arguments when
    /// there are none.
    /// </summary>
    private static Results.ProjectVariablesToolGroupedResult ToListUsagesToolResult(
        string variableName,
        string message,
        IReadOnlyList<ProjectReference> descriptions,
        List<ProjectVariablesVariableUsageRow> usageRows ) =>
        new(
            new ProjectVariablesToolResponse {
                Action = "ListUsages",
                SupportsUndo = false,
                Message = message,
                Variable = new ProjectVariablesVariableRow { Name = variableName },
                Usages = usageRows,
                Count = usageRows.Count
            },
            new IToolGroupedResultItem[] {
                descriptions.Count > 0
                    ? new ProjectReferenceListResultItem( message, descriptions, false )
                    : new Results.ProjectVariablesGroupedResultItem( message, message, ResponseType.Generation ) },
            false );

    /// <summary>
    /// Failures return before the cancellation check; the check runs only after the variable has
    /// already been added.
    /// </summary>
    private async Task<IToolResult> ExecuteCreateAsync( ProjectVariablesToolArgs args, IVariables variables, IUndoGroup undoGroup, CancellationToken cancellationToken ) {
        CreateMutationResult mutation = await CreateVariableOnUiThreadAsync( variables, args, undoGroup, cancellationToken ).ConfigureAwait( false );

        if( mutation.FailureMessage != null )
            return ToolResult.Failure( mutation.FailureMessage );

        cancellationToken.ThrowIfCancellationRequested();

        return ToCreateToolResult( mutation );
    }

    /// <summary>
    /// Follows the same order as create: return a failure message first, then check cancellation,
    /// then build the snapshot response.
    /// </summary>
    private async Task<IToolResult> ExecuteUpdateAsync( ProjectVariablesToolArgs args, IVariables variables, IUndoGroup undoGroup, CancellationToken cancellationToken ) {
        UpdateMutationResult mutation = await UpdateVariableOnUiThreadAsync( variables, args, undoGroup, cancellationToken ).ConfigureAwait( false );

        if( mutation.FailureMessage != null )
            return ToolResult.Failure( mutation.FailureMessage );

        cancellationToken.ThrowIfCancellationRequested();

        return ToUpdateToolResult( mutation );
    }

    /// <summary>
    /// Follows the same order as create and update. Bulk and single deletes both come back through
    /// one DeleteMutationResult.
    /// </summary>
    private async Task<IToolResult> ExecuteDeleteAsync( ProjectVariablesToolArgs args, IVariables variables, IUndoGroup undoGroup, CancellationToken cancellationToken ) {
        DeleteMutationResult mutation = await DeleteVariableOnUiThreadAsync( variables, args, undoGroup, cancellationToken ).ConfigureAwait( false );

        if( mutation.FailureMessage != null )
            return ToolResult.Failure( mutation.FailureMessage );

        cancellationToken.ThrowIfCancellationRequested();

        return ToDeleteToolResult( mutation );
    }

    /// <summary>
    /// Returns a failure when no project is open. List and ListUsages run synchronously inside the
    /// switch, while create, update and delete await their main-thread work. Any other enum value
    /// produces an invariant-culture "Unknown action" failure instead of throwing.
    /// </summary>
    protected override async Task<IToolResult> ExecuteAsync( string toolCallId, ProjectVariablesToolArgs args, IUndoGroup undoGroup, CancellationToken cancellationToken ) {
        IVariables variables = ProjectProvider.Current?.Variables;

        if( variables == null )
            return ToolResult.Failure( "No project is open or variables are not available." );

        return args.Action switch {
            ProjectVariablesAction.List => ExecuteList( args, variables, cancellationToken ),
            ProjectVariablesAction.ListUsages => ExecuteListUsages( args, variables, cancellationToken ),
            ProjectVariablesAction.Create => await ExecuteCreateAsync( args, variables, undoGroup, cancellationToken ).ConfigureAwait( false ),
            ProjectVariablesAction.Update => await ExecuteUpdateAsync( args, variables, undoGroup, cancellationToken ).ConfigureAwait( false ),
            ProjectVariablesAction.Delete => await ExecuteDeleteAsync( args, variables, undoGroup, cancellationToken ).ConfigureAwait( false ),
            _ => ToolResult.Failure( string.Format( CultureInfo.InvariantCulture, "Unknown action: {0}", args.Action ) )
        };
    }

    /// <summary>
    /// Refreshes references first so that UseCount is current. CanEdit and CanDelete are evaluated
    /// once per variable at capture time, and later steps read only the copied values.
    /// </summary>
    private static List<VariableListRow> CaptureVariableListRows( IVariables variables ) {
        variables.RefreshRefList();

        var capturedRows = new List<VariableListRow>();

        foreach( IVariable v in variables.AsReadOnly() ) {
            capturedRows.Add( new VariableListRow( v.Guid, v.Name, v.VariableDataType, v.VariableType, v.Value, v.UseCount, v.IsRandom, v.RandomMin, v.RandomMax, v.CanEdit(), v.CanDelete() ) );
        }

        return capturedRows;
    }

    /// <summary>
    /// Filters first, then sorts by name with an ordinal case-insensitive comparison, so "alpha",
    /// "Beta", "gamma" stay in that order whatever their case. Variables and Names share that
    /// order, and Count equals Names.Count.
    /// </summary>
    private static IToolResult BuildListToolResult( IReadOnlyList<VariableListRow> capturedRows, bool includeAll, bool unusedOnly ) {
        List<VariableListRow> sortedRows = [.. capturedRows
            .Where( r => MatchesListFilter( r.VariableType, r.UseCount, includeAll, unusedOnly ) )
            .OrderBy( r => r.Name, StringComparer.OrdinalIgnoreCase )];

        List<ProjectVariablesVariableRow> variables = sortedRows
            .Select( ToResponseRow )
            .ToList();

        List<string> names = sortedRows.Select( r => r.Name ).ToList();

        return ToolResult.Success(
            new ProjectVariablesToolResponse {
                Action = "List",
                SupportsUndo = false,
                Message = FormatListSummaryMessage( names.Count, includeAll, unusedOnly ),
                Variables = variables,
                Names = names,
                Count = names.Count
            } );
    }

    /// <summary>
    /// Without includeAll only user variables (VariableType.User) pass; unusedOnly then keeps
    /// rows whose UseCount is 0 within that scope.
    /// </summary>
    internal static bool MatchesListFilter( VariableType variableType, int useCount, bool includeAll, bool unusedOnly ) {
        // Examples: (User, 3, includeAll false, unusedOnly true) gives false; (User, 0, false,
        // true) gives true; any non-User type with includeAll false gives false whatever its use
        // count.
        if( !includeAll && variableType != VariableType.User )
            return false;

        return !unusedOnly || useCount == 0;
    }

    /// <summary>
    /// Picks one of four formats from the two flags. The count is the only format argument,
    /// formatted with the current culture.
    /// </summary>
    internal static string FormatListSummaryMessage( int count, bool includeAll, bool unusedOnly ) {
        string format = unusedOnly
            ? includeAll
                ? Resources.ProjectVariablesToolListUnusedAllVariablesSummaryFormat
                : Resources.ProjectVariablesToolListUnusedVariablesSummaryFormat
            : includeAll
                ? Resources.ProjectVariablesToolListAllVariablesSummaryFormat
                : Resources.ProjectVariablesToolListUserVariablesSummaryFormat;
        return string.Format( CultureInfo.CurrentCulture, format, count );
    }

    /// <summary>
    /// Used by the bulk unused delete. Unlike MatchesListFilter it also requires CanDelete, so a
    /// user variable with UseCount 0 that cannot be deleted shows up in an UnusedOnly list but is
    /// skipped here.
    /// </summary>
    internal static bool IsDeletableUnusedUserVariable( VariableType variableType, bool canDelete, int useCount ) =>
        variableType == VariableType.User && canDelete && useCount == 0;

    /// <summary>
    /// Uses Guid.ToString() with no format, which gives the hyphenated "D" form; enums are sent as
    /// their names.
    /// </summary>
    private static ProjectVariablesVariableRow ToResponseRow( VariableListRow r ) =>
        new() {
            Id = r.Id.ToString(),
            Name = r.Name,
            DataType = r.DataType.ToString(),
            VariableType = r.VariableType.ToString(),
            Value = r.Value,
            UseCount = r.UseCount,
            IsRandom = r.IsRandom,
            RandomMin = r.RandomMin,
            RandomMax = r.RandomMax,
            CanEdit = r.CanEdit,
            CanDelete = r.CanDelete
        };

    /// <summary>
    /// Produces the same response shape as ToResponseRow, but reads from a post-mutation snapshot.
    /// </summary>
    private static ProjectVariablesVariableRow SnapshotToResponseRow( VariableMutationSnapshot v ) =>
        new() {
            Id = v.Id.ToString(),
            Name = v.Name,
            DataType = v.DataType.ToString(),
            VariableType = v.VariableType.ToString(),
            Value = v.Value,
            UseCount = v.UseCount,
            IsRandom = v.IsRandom,
            RandomMin = v.RandomMin,
            RandomMax = v.RandomMax,
            CanEdit = v.CanEdit,
            CanDelete = v.CanDelete
        };

    /// <summary>
    /// Precondition: FailureMessage is null. A failed result has no Variable, and reading .Value on
    /// it would throw InvalidOperationException.
    /// </summary>
    private static Results.ProjectVariablesToolGroupedResult ToCreateToolResult( CreateMutationResult mutation ) {
        VariableMutationSnapshot snapshot = mutation.Variable!.Value;

        return WrapGroupedMutation(
            new ProjectVariablesToolResponse {
                Action = "Create",
                SupportsUndo = true,
                Message = string.Format(
                    CultureInfo.CurrentCulture,
                    Resources.ProjectVariablesToolCreatedVariableSummaryFormat,
                    snapshot.Name ),
                Variable = SnapshotToResponseRow( snapshot ),
                Count = 1
            } );
    }

    /// <summary>
    /// Has the same precondition as ToCreateToolResult. Count is always 1 because an update touches
    /// exactly one variable.
    /// </summary>
    private static Results.ProjectVariablesToolGroupedResult ToUpdateToolResult( UpdateMutationResult mutation ) {
        VariableMutationSnapshot snapshot = mutation.Variable!.Value;

        return WrapGroupedMutation(
            new ProjectVariablesToolResponse {
                Action = "Update",
                SupportsUndo = true,
                Message = string.Format(
                    CultureInfo.CurrentCulture,
                    Resources.ProjectVariablesToolUpdatedVariableSummaryFormat,
                    snapshot.Name ),
                Variable = SnapshotToResponseRow( snapshot ),
                Count = 1
            } );
    }

    private static Results.ProjectVariablesToolGroupedResult ToDeleteToolResult( DeleteMutationResult mutation ) {
        ProjectVariablesToolResponse response;

        // When DeletedNames is null, the null-conditional comparison yields false, so single
        // deletes fall through to the else branch.
        if( mutation.DeletedNames?.Count > 0 ) {
            response = new ProjectVariablesToolResponse {
                Action = "Delete",
                SupportsUndo = true,
                Message = string.Format(
                    CultureInfo.CurrentCulture,
                    Resources.ProjectVariablesToolDeletedUnusedVariablesSummaryFormat,
                    mutation.DeletedNames.Count ),
                DeletedNames = mutation.DeletedNames,
                Count = mutation.DeletedNames.Count
            };
        }
        else {
            response = new ProjectVariablesToolResponse {
                Action = "Delete",
                SupportsUndo = true,
                Message = string.Format(
                    CultureInfo.CurrentCulture,
                    Resources.ProjectVariablesToolDeletedVariableSummaryFormat,
                    mutation.DeletedName ),
                DeletedName = mutation.DeletedName,
                Count = 1
            };
        }

        return WrapGroupedMutation( response );
    }

    /// <summary>
    /// Every mutation response becomes exactly one grouped item built from the response itself.
    /// </summary>
    private static Results.ProjectVariablesToolGroupedResult WrapGroupedMutation( ProjectVariablesToolResponse response ) {
        Results.ProjectVariablesGroupedResultItem item = Results.ProjectVariablesGroupedResultItem.FromResponse(
            response,
            Analytics.ResponseType.Generation );

        return new Results.ProjectVariablesToolGroupedResult(
            response,
            new IToolGroupedResultItem[] { item },
            true );
    }

    /// <summary>
    /// Validation and construction of the new Variable happen before the switch to the main thread.
    /// Only the undo registration, the collection change and the refresh calls run after it.
    /// </summary>
    private async Task<CreateMutationResult> CreateVariableOnUiThreadAsync( IVariables variables, ProjectVariablesToolArgs args, IUndoGroup undoGroup, CancellationToken cancellationToken ) {
        variables.RefreshRefList();

        VariableCreateValidation validation = ValidateVariableCreateArgs( variables, args );

        if( !validation.Success )
            return CreateMutationResult.Fail( validation.Error );

        var newVar = new Variable( validation.TrimmedName, validation.DataType, validation.ValueText ) {
            IsRandom = validation.IsRandom,
            RandomMin = validation.RandomMin,
            RandomMax = validation.RandomMax
        };

        await joinableTaskFactory.SwitchToMainThreadAsync( cancellationToken );

        // The collection and the new variable are given to the undo group before variables.Add
        // runs, so both are registered ahead of the change.
        RegisterVariablesCollectionUndo( variables, undoGroup );
        undoGroup?.Add( newVar );
        variables.Add( newVar );

        // References are refreshed after the add so that the snapshot's UseCount and the next list
        // reflect the new collection.
        ProjectProvider.Current.MakeDirty( false );
        variables.RefreshRefList();

        RefreshTextboxesAfterVariableMutation();

        // The snapshot is read on the main thread after the refresh, from the object that was
        // actually added.
        return CreateMutationResult.Ok( new VariableMutationSnapshot(
            newVar.Guid,
            newVar.Name,
            newVar.VariableType,
            newVar.VariableDataType,
            newVar.Value,
            newVar.IsRandom,
            newVar.RandomMin,
            newVar.RandomMax,
            newVar.UseCount,
            newVar.CanEdit(),
            newVar.CanDelete() ) );
    }

    /// <summary>
    /// CanEdit is checked here to pick the error wording, and ValidateVariableUpdateArgs repeats
    /// the same check.
    /// </summary>
    private async Task<UpdateMutationResult> UpdateVariableOnUiThreadAsync( IVariables variables, ProjectVariablesToolArgs args, IUndoGroup undoGroup, CancellationToken cancellationToken ) {
        variables.RefreshRefList();

        if( !TryGetVariable( variables, args.VariableId, out IVariable variable ) )
            return UpdateMutationResult.Fail( MissingVariableMessage( args.VariableId ) );

        if( !variable.CanEdit() )
            return UpdateMutationResult.Fail(
                variable.VariableType == VariableType.Property
                    ? "Property variables cannot be edited with this tool."
                    : "This variable cannot be edited with this tool." );

        VariableUpdateValidation validation = ValidateVariableUpdateArgs( variables, variable, args );

        if( !validation.Success )
            return UpdateMutationResult.Fail( validation.Error );

        // The variable is added to the undo group after the switch and before any property is
        // written.
        await joinableTaskFactory.SwitchToMainThreadAsync( cancellationToken );

        undoGroup?.Add( variable );

        bool hasNewName = validation.HasNewName;
        bool hasDataType = validation.HasDataType;
        bool hasValue = validation.HasValue;
        bool hasRandomBounds = validation.HasRandomBounds;

        // The original data type and random flag are captured before any writes, because the
        // branches below compare against the state before the update.
        VariableDataType oldDataType = variable.VariableDataType;
        bool wasRandom = variable.IsRandom;
        // Example: sending DataType Number for a variable that is already Number sets hasDataType
        // but not dataTypeActuallyChanges, so the default-value reset further down is skipped.
        bool dataTypeActuallyChanges = hasDataType && args.DataType!.Value != oldDataType;

        bool valueUpdated = false;

        // A rename is applied first and does not depend on the value branches below, so it can be
        // combined with any of them.
        if( hasNewName )
            variable.Name = validation.TrimmedNewName;

        if( hasDataType )
            variable.VariableDataType = args.DataType!.Value;

        // The value branches are checked in order: IsRandom true, then IsRandom false, then bounds
        // only, then Value only. With IsRandom true, any Value is ignored and a fresh value is
        // generated from the bounds; validation has already made sure both bounds exist.
        if( args.IsRandom == true ) {
            variable.IsRandom = true;
            variable.RandomMin = args.RandomMin!.Value;
            variable.RandomMax = args.RandomMax!.Value;
            variable.Value = Variable.GetRandomValueString( variable.RandomMin, variable.RandomMax );
            valueUpdated = true;
        }
        else if( args.IsRandom == false ) {
            variable.IsRandom = false;

            if( hasValue ) {
                variable.Value = args.Value;
                valueUpdated = true;
            }
            else if( wasRandom ) {
                variable.Value = Variable.GetDefaultLiteralWhenDisablingRandom( variable );
                valueUpdated = true;
            }
        }
        else if( hasRandomBounds ) {
            int min = args.RandomMin ?? variable.RandomMin;
            int max = args.RandomMax ?? variable.RandomMax;

            variable.RandomMin = min;
            variable.RandomMax = max;
            variable.Value = Variable.GetRandomValueString( min, max );
            valueUpdated = true;
        }
        else if( hasValue ) {
            if( variable.IsRandom )
                variable.IsRandom = false;

            variable.Value = args.Value;
            valueUpdated = true;
        }

        // When the type changed and no branch wrote a value, random mode and bounds are cleared
        // and the value is reset to the new type's default literal, so text stored for the old
        // type is not kept.
        if( dataTypeActuallyChanges && !valueUpdated ) {
            variable.IsRandom = false;
            variable.RandomMin = 0;
            variable.RandomMax = 0;
            variable.Value = Variable.GetDefaultStoredLiteralForDataType( variable.VariableDataType );
        }

        // This is true only for a rename with no other change. In that case NotifyVariableChanged
        // is skipped; every other update calls it.
        bool notifyIntent = hasNewName && !hasDataType && !valueUpdated && args.IsRandom == null && !hasRandomBounds && !dataTypeActuallyChanges;

        if( !notifyIntent )
            variables.NotifyVariableChanged( variable );

        ProjectProvider.Current.MakeDirty( false );
        variables.RefreshRefList();
        RefreshTextboxesAfterVariableMutation();

        return UpdateMutationResult.Ok( new VariableMutationSnapshot(
            variable.Guid,
            variable.Name,
            variable.VariableType,
            variable.VariableDataType,
            variable.Value,
            variable.IsRandom,
            variable.RandomMin,
            variable.RandomMax,
            variable.UseCount,
            variable.CanEdit(),
            variable.CanDelete() ) );
    }

    /// <summary>
    /// Success means Error is null. Ok carries the trimmed, normalised name, the final value text
    /// (already generated for random variables), and bounds, which are 0 for non-random variables.
    /// </summary>
    internal readonly struct VariableCreateValidation {
        private VariableCreateValidation( string error, string trimmedName, VariableDataType dataType, bool isRandom, string valueText, int randomMin, int randomMax ) {
            Error = error;
            TrimmedName = trimmedName;
            DataType = dataType;
            IsRandom = isRandom;
            ValueText = valueText;
            RandomMin = randomMin;
            RandomMax = randomMax;
        }

        public string Error { get; }
        public bool Success => Error == null;
        public string TrimmedName { get; }
        public VariableDataType DataType { get; }
        public bool IsRandom { get; }
        public string ValueText { get; }
        public int RandomMin { get; }
        public int RandomMax { get; }

        public static VariableCreateValidation Fail( string error ) => new( error, trimmedName: null, default, isRandom: false, valueText: null, randomMin: 0, randomMax: 0 );
        public static VariableCreateValidation Ok( string trimmedName, VariableDataType dataType, bool isRandom, string valueText, int randomMin, int randomMax ) =>
            new( null, trimmedName, dataType, isRandom, valueText, randomMin, randomMax );
    }

    /// <summary>
    /// Success means Error is null. The Has flags record which optional arguments were supplied,
    /// and UpdateVariableOnUiThreadAsync uses them to choose which fields to write.
    /// </summary>
    internal readonly struct VariableUpdateValidation {
        private VariableUpdateValidation( string error, string trimmedNewName, bool hasNewName, bool hasDataType, bool hasValue, bool hasRandomBounds ) {
            Error = error;
            TrimmedNewName = trimmedNewName;
            HasNewName = hasNewName;
            HasDataType = hasDataType;
            HasValue = hasValue;
            HasRandomBounds = hasRandomBounds;
        }

        public string Error { get; }
        public bool Success => Error == null;
        public string TrimmedNewName { get; }
        public bool HasNewName { get; }
        public bool HasDataType { get; }
        public bool HasValue { get; }
        public bool HasRandomBounds { get; }

        public static VariableUpdateValidation Fail( string error ) => new( error, trimmedNewName: null, hasNewName: false, hasDataType: false, hasValue: false, hasRandomBounds: false );
        public static VariableUpdateValidation Ok( string trimmedNewName, bool hasNewName, bool hasDataType, bool hasValue, bool hasRandomBounds ) =>
            new( null, trimmedNewName, hasNewName, hasDataType, hasValue, hasRandomBounds );
    }

    /// <summary>
    /// Checks run in a fixed order and the first failure wins: name, data type, random needs
    /// Number, both bounds present, then max not below min. Equal bounds such as 5..5 are accepted.
    /// </summary>
    internal static VariableCreateValidation ValidateVariableCreateArgs( IVariables variables, ProjectVariablesToolArgs args ) {
        if( string.IsNullOrWhiteSpace( args.Name ) )
            return VariableCreateValidation.Fail( "Create requires a non-empty Name." );

        if( args.DataType is not { } dataType )
            return VariableCreateValidation.Fail( "Create requires DataType (boolean, string, or number)." );

        bool isRandom = args.IsRandom == true;

        if( isRandom && dataType != VariableDataType.Number )
            return VariableCreateValidation.Fail( "IsRandom applies only to number variables; set DataType to number." );

        // `is not { }` is true when the nullable int is null, so either bound missing fails here.
        if( isRandom && (args.RandomMin is not { } || args.RandomMax is not { }) )
            return VariableCreateValidation.Fail( "When IsRandom is true, RandomMin and RandomMax are required." );

        if( isRandom && args.RandomMax < args.RandomMin )
            return VariableCreateValidation.Fail( "RandomMax must be greater than or equal to RandomMin." );

        // The name is trimmed and then normalised before the duplicate check, so the stored name
        // is the normalised form.
        string trimmedName = Variable.NormalizeName( args.Name.Trim() );

        if( variables.FindByName( trimmedName ) )
            return VariableCreateValidation.Fail( "A variable named '" + trimmedName + "' already exists. Choose another name or use update." );

        // A supplied Value is taken as text and is not checked against DataType here. For a random
        // variable it is replaced by a generated value.
        string valueText = args.Value ?? Variable.GetDefaultStoredLiteralForDataType( dataType );

        if( isRandom )
            valueText = Variable.GetRandomValueString( args.RandomMin.Value, args.RandomMax.Value );

        int randomMin = isRandom ? args.RandomMin.Value : 0;
        int randomMax = isRandom ? args.RandomMax.Value : 0;

        return VariableCreateValidation.Ok( trimmedName, dataType, isRandom, valueText, randomMin, randomMax );
    }

    /// <summary>
    /// A whitespace-only NewName counts as no rename. An empty string Value still counts as a value
    /// because only null is treated as absent.
    /// </summary>
    internal static VariableUpdateValidation ValidateVariableUpdateArgs( IVariables variables, IVariable variable, ProjectVariablesToolArgs args ) {
        bool hasNewName = !string.IsNullOrWhiteSpace( args.NewName );
        bool hasDataType = args.DataType != null;
        bool hasValue = args.Value != null;
        bool hasRandomBounds = args.RandomMin != null || args.RandomMax != null;

        if( !hasNewName && !hasDataType && !hasValue && args.IsRandom == null && !hasRandomBounds )
            return VariableUpdateValidation.Fail( "Update requires at least one of: NewName, DataType, Value, IsRandom, RandomMin, or RandomMax." );

        if( !variable.CanEdit() )
            return VariableUpdateValidation.Fail(
                variable.VariableType == VariableType.Property
                    ? "Property variables cannot be edited with this tool."
                    : "This variable cannot be edited with this tool." );

        // Non-user variables may only receive Value or IsRandom false; a rename, a type change,
        // turning random on or any bound fails here.
        if( variable.VariableType != VariableType.User && (hasNewName || hasDataType || args.IsRandom == true || hasRandomBounds) )
            return VariableUpdateValidation.Fail(
                "Built-in and system variables cannot be renamed here and do not support changing DataType or random bounds; send Value only (or IsRandom:false when turning random off)." );

        string trimmedNewName = null;

        if( hasNewName ) {
            trimmedNewName = Variable.NormalizeName( args.NewName.Trim() );

            if( !variable.CanRename() )
                return VariableUpdateValidation.Fail( "This variable cannot be renamed." );

            // The duplicate check is skipped when the new name equals the current one ignoring
            // case, so "score" can be renamed to "Score".
            if( !string.Equals( trimmedNewName, variable.Name, StringComparison.OrdinalIgnoreCase ) && variables.FindByName( trimmedNewName ) )
                return VariableUpdateValidation.Fail( "A variable named '" + trimmedNewName + "' already exists." );
        }

        // The effective type includes a DataType sent in the same call, so turning a string
        // variable into a random number in one update passes.
        if( args.IsRandom == true ) {
            VariableDataType effectiveType = args.DataType ?? variable.VariableDataType;

            if( effectiveType != VariableDataType.Number )
                return VariableUpdateValidation.Fail( "IsRandom applies only to number variables; set DataType to number or use a number variable." );

            if( args.RandomMin is not { } || args.RandomMax is not { } )
                return VariableUpdateValidation.Fail( "When setting IsRandom to true, RandomMin and RandomMax are required." );

            if( args.RandomMax < args.RandomMin )
                return VariableUpdateValidation.Fail( "RandomMax must be greater than or equal to RandomMin." );
        }
        else if( args.IsRandom == null && hasRandomBounds ) {
            if( !variable.IsRandom )
                return VariableUpdateValidation.Fail( "RandomMin/RandomMax can only be set when the variable is random (set IsRandom to true with bounds, or list the variable to confirm isRandom)." );

            int min = args.RandomMin ?? variable.RandomMin;
            int max = args.RandomMax ?? variable.RandomMax;

            if( max < min )
                return VariableUpdateValidation.Fail( "RandomMax must be greater than or equal to RandomMin." );
        }

        return VariableUpdateValidation.Ok( trimmedNewName, hasNewName, hasDataType, hasValue, hasRandomBounds );
    }

    /// <summary>
    /// References are refreshed first so UseCount is current. UnusedOnly with no VariableId runs
    /// the bulk sweep; UnusedOnly with an id deletes that variable only if it has no uses.
    /// </summary>
    private async Task<DeleteMutationResult> DeleteVariableOnUiThreadAsync( IVariables variables, ProjectVariablesToolArgs args, IUndoGroup undoGroup, CancellationToken cancellationToken ) {
        variables.RefreshRefList();

        if( args.UnusedOnly == true && string.IsNullOrWhiteSpace( args.VariableId ) )
            return await DeleteUnusedVariablesOnUiThreadAsync( variables, undoGroup, cancellationToken ).ConfigureAwait( false );

        if( !TryGetVariable( variables, args.VariableId, out IVariable variable ) )
            return DeleteMutationResult.Fail( MissingVariableMessage( args.VariableId ) );

        if( !variable.CanDelete() )
            return DeleteMutationResult.Fail( "This variable cannot be deleted (built-in or system variables must stay in the project)." );

        // Example: a variable used in 3 places with UnusedOnly true is refused, and the message
        // points to listUsages and to deleting again without UnusedOnly.
        if( args.UnusedOnly == true && variable.UseCount > 0 )
            return DeleteMutationResult.Fail(
                string.Format(
                    CultureInfo.InvariantCulture,
                    "Variable '{0}' is used in {1} place(s). Use action=listUsages to review references, confirm with the user, then delete without UnusedOnly.",
                    variable.Name,
                    variable.UseCount ) );

        await joinableTaskFactory.SwitchToMainThreadAsync( cancellationToken );

        // The name is read before removal so the result can report what was deleted.
        string deletedName = variable.Name;

        // The collection and the variable are given to the undo group before Remove runs, in the
        // same order as create.
        RegisterVariablesCollectionUndo( variables, undoGroup );
        undoGroup?.Add( variable );
        variables.Remove( variable );

        ProjectProvider.Current.MakeDirty( false );
        variables.RefreshRefList();

        RefreshTextboxesAfterVariableMutation();

        // Only the delete paths notify trigger listeners; create and update do not call this.
        Command.NotifyTriggerChanged();

        return DeleteMutationResult.Ok( deletedName );
    }

    /// <summary>
    /// The candidate list is copied before the switch, and the caller has already refreshed
    /// references. An empty list fails with the design resource message and changes nothing.
    /// </summary>
    private async Task<DeleteMutationResult> DeleteUnusedVariablesOnUiThreadAsync( IVariables variables, IUndoGroup undoGroup, CancellationToken cancellationToken ) {
        List<IVariable> unusedVariables = [.. variables.AsReadOnly()
            .Where( v => IsDeletableUnusedUserVariable( v.VariableType, v.CanDelete(), v.UseCount ) )];

        if( unusedVariables.Count == 0 )
            return DeleteMutationResult.Fail( DesignResources.NoUnusedVariablesToDelete );

        await joinableTaskFactory.SwitchToMainThreadAsync( cancellationToken );

        // The collection is registered for undo once, before any removal. Each variable is then
        // added individually just before it is removed.
        RegisterVariablesCollectionUndo( variables, undoGroup );

        var deletedNames = new List<string>( unusedVariables.Count );

        // The loop iterates the copied list, not the live collection, so removing items does not
        // disturb the enumeration.
        foreach( IVariable variable in unusedVariables ) {
            undoGroup?.Add( variable );
            variables.Remove( variable );
            deletedNames.Add( variable.Name );
        }

        ProjectProvider.Current.MakeDirty( false );
        variables.RefreshRefList();

        RefreshTextboxesAfterVariableMutation();

        Command.NotifyTriggerChanged();

        // Names are sorted ordinally ignoring case for the response; the removal order itself
        // followed the collection order.
        deletedNames.Sort( StringComparer.OrdinalIgnoreCase );
        return DeleteMutationResult.OkMany( deletedNames );
    }

    /// <summary>
    /// The id is trimmed before parsing. Blank or non-Guid text returns false without a lookup, and
    /// a parsed id that Find cannot resolve also returns false with variable left null.
    /// </summary>
    private static bool TryGetVariable( IVariables variables, string variableId, out IVariable variable ) {
        variable = null;

        if( string.IsNullOrWhiteSpace( variableId ) || !Guid.TryParse( variableId.Trim(), out Guid id ) )
            return false;

        variable = variables.Find( id );
        return variable != null;
    }

    /// <summary>
    /// A blank id gets the "required" message. A malformed id and a well-formed id with no match
    /// both get the "not found" message, which quotes the id untrimmed.
    /// </summary>
    private static string MissingVariableMessage( string variableId ) {
        if( string.IsNullOrWhiteSpace( variableId ) )
            return "VariableId (Guid) is required.";

        return "No variable was found with id '" + variableId + "'. Call list first to get valid ids.";
    }

    /// <summary>
    /// Uses a null-conditional call, so this does nothing when no project is current.
    /// </summary>
    private static void RefreshTextboxesAfterVariableMutation() {
        ProjectProvider.Current?.ResizeTextboxesForRenderingEngine();
    }

    /// <summary>
    /// The collection is added only when an undo group exists and the collection implements
    /// IHistoryData; otherwise only the individual variables are registered by the callers.
    /// </summary>
    private static void RegisterVariablesCollectionUndo( IVariables variables, IUndoGroup undoGroup ) {
        if( undoGroup is not null && variables is IHistoryData historyData )
            undoGroup.Add( historyData );
    }
}
