using Zaldaren.Diagnostics.Instrumentation;

namespace Zaldaren.Design;

/// <summary>
/// Manages a batch operation on a project.
/// </summary>
public class BatchOperation : DisposableBase
{
    /// <summary>
    /// Message classes for batch operations.
    /// </summary>
    public static class Messages
    {
        /// <summary>
        /// Message interface for batch operations.
        /// </summary>
        public interface IBatchOperationMessage
        {
            /// <summary>
            /// Gets the batch operation.
            /// </summary>
            BatchOperation BatchOperation { get; }
        }

        /// <summary>
        /// Base message class for batch operation done.
        /// </summary>
        public class BatchOperationDone(BatchOperation batchOperation) : IBatchOperationMessage
        {
            /// <summary>
            /// Gets the batch operation.
            /// </summary>
            public BatchOperation BatchOperation { get; } = batchOperation;
        }

        /// <summary>
        /// Message for batch operation done that was not suspended.
        /// </summary>
        public sealed class BatchOperationDoneNotSuspended(BatchOperation batchOperation)
            : BatchOperationDone(batchOperation);

        /// <summary>
        /// Base message class for batch operation started.
        /// </summary>
        public class BatchOperationStarted(BatchOperation batchOperation) : IBatchOperationMessage
        {
            /// <summary>
            /// Gets the batch operation.
            /// </summary>
            public BatchOperation BatchOperation { get; } = batchOperation;
        }

        /// <summary>
        /// Message for batch operation started that was not suspended.
        /// </summary>
        public sealed class BatchOperationStartedNotSuspended(BatchOperation batchOperation)
            : BatchOperationStarted(batchOperation);
    }

    /// <summary>
    /// Common batch operation names.
    /// </summary>
    public static class Names
    {
        /// <summary>
        /// Delete shape batch operation name.
        /// </summary>
        public const string DeleteShape = "DeleteShape";

        /// <summary>
        /// Player layout batch operation name.
        /// </summary>
        public const string PlayerLayout = "PlayerLayoutName";

        /// <summary>
        /// AI translation batch operation name.
        /// </summary>
        public const string AiTranslation = "AiTranslation";
        
        /// <summary>
        /// AI shape update batch operation name. 
        /// </summary>
        public const string AiShapeUpdate = "UpdateShapeTool";
        
        /// <summary>
        /// AI animation update batch operation name.
        /// </summary>
        public const string AiAnimationUpdate = "AiAnimationUpdate";
    }

    /// <summary>
    /// Gets the name of the batch operation.
    /// </summary>
    public string Name { get; }

    /// <summary>
    /// Gets the project associated with this batch operation.
    /// </summary>
    public IProject Project { get; }


    private readonly bool suspendHistory;
    private readonly IActivityStopDeferral? activityStopDeferral;
    private readonly bool applySharedEditorBatchSideEffects;

    /// <summary>
    /// Initializes a new instance of the BatchOperation class.
    /// </summary>
    /// <param name="name">The name of the operation.</param>
    /// <param name="project">The project.</param>
    /// <param name="suspendHistory">Whether to suspend history.</param>
    /// <param name="caller">The caller method name.</param>
    public BatchOperation(string name, IProject project, bool suspendHistory = true, [System.Runtime.CompilerServices.CallerMemberName] string caller = null!)
    {
        Name = name;
        Project = project;
        this.suspendHistory = suspendHistory;
        // Only treat the global timeline/theme providers as "editor shared state" when this batch is for the editor's
        // current project. Renderer/player batches run on factory-created projects that expose undo but must not
        // participate in those singletons (including ProjectProvider.Current), otherwise context-ribbon tools can
        // appear duplicated while a batch is active.
        applySharedEditorBatchSideEffects = project != null && ProjectProvider.Current != null && project == ProjectProvider.Current;
        // Diagnostics: defer the activity stop until this scope exits (OnDispose) so long batches are not treated as stale.
        using (var activity = Zaldaren.Instances.EventSources.BatchOperation.Activities.BatchOperation(this, caller,
                   static operation => operation.Name,
                   static operation => operation.CanRaiseEventsAsString()))
        {
            // The activity stop is deferred past this using block; dispose calls Stop on the
            // deferral.
            this.activityStopDeferral = activity.DeferStop();
        }

        // A null project makes the batch empty, so nothing is suspended here and nothing is
        // resumed on dispose.
        if (!IsEmpty)
        {
            // Theme updates begin first and end last, so they bracket every other suspension this
            // batch applies.
            if (applySharedEditorBatchSideEffects)
            {
                ThemesProvider.Current.BeginUpdate();
            }

            // Listeners hear the start before events are suspended; raising it after SuspendEvents
            // could swallow the notification.
            Project.NotifyBatchOperationStart(this);
            Project.NotifyBatchOperationStartNotSuspended(this);
            Project.ProjectFile!.SuspendEvents();
            // The flag is stored so dispose re-enables undo only when this batch disabled it.
            if (this.suspendHistory)
            {
                Project.UndoManager?.DisableUndoRegistration();
            }

            if (applySharedEditorBatchSideEffects)
            {
                // Only the editor's current project pauses the shared timeline; batches on other
                // projects leave it running.
                ProjectFile.TimelineService.SuspendUpdate();
            }
        }
    }

    /// <summary>
    /// Gets whether the batch operation is empty.
    /// </summary>
    public bool IsEmpty => Project == null;

    /// <summary>
    /// Disposes managed resources.
    /// </summary>
    protected override void DisposeManagedResources()
    {
        if (!IsEmpty)
        {
            // Undo registration is re-enabled before events resume, so edits made by the done
            // handlers are recorded again.
            if (this.suspendHistory)
            {
                Project.UndoManager?.EnableUndoRegistration();
            }

            // Events resume before the done notifications, so handlers of those messages can raise
            // project events.
            Project.ProjectFile!.ResumeEvents();
            Project.NotifyBatchOperationDone(this);
            Project.NotifyBatchOperationDoneNotSuspended(this);
            // The dirty state is raised once here, after the batch, rather than for each
            // suppressed edit.
            Project.ProjectFile.NotifyDirtyChanged();
            if (applySharedEditorBatchSideEffects)
            {
                // Resume and EndUpdate run in the reverse order of their suspension in the
                // constructor.
                ProjectFile.TimelineService.ResumeUpdate(true);
                ThemesProvider.Current.EndUpdate();
            }
        }

        // Runs even for empty batches, since the activity is always started in the constructor.
        activityStopDeferral?.Stop();
    }

    /// <summary>
    /// Disposes unmanaged resources.
    /// </summary>
    protected override void DisposeUnmanagedResources()
    {
    }

    /// <summary>
    /// Used only for the diagnostics activity; gives "unknown" when there is no project file or it
    /// is not a ProjectFileBase.
    /// </summary>
    private string CanRaiseEventsAsString()
    {
        string result = "unknown";
        if (Project?.ProjectFile is ProjectFileBase<IProject> projectFileBase)
        {
            result = projectFileBase.CanRaiseEvents.ToString();
        }

        return result;
    }
}
