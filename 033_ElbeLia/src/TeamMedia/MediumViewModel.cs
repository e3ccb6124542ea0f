/*
 * Presents one team medium in the media browser, backed either by a server `Medium` or by a local
 * file still being uploaded. Each of the three public constructors starts one initialization path
 * and stores it in `Initialization`: loading an existing medium's thumbnail, resuming an upload
 * already in progress, or validating, uploading and processing a newly browsed file. Each path
 * moves `MediumState` through `MediumStates`, and the nested `UploadContext` runs the upload
 * steps, maps their failures to error states and mirrors every state to the shared
 * `IMediumUploadProgress`. Edits to `Title`, `Description` and `AltText` raise reversible change
 * events, which this same instance handles by sending them to the server and rolling them back if
 * that fails.
 */
#nullable enable
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reactive.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Data;
using static Zaldaren.Design.MediaBrowser;
using Zaldaren.Diagnostics;
using Zaldaren.IO;
using Zaldaren.Localization;
using ElbeLia.Properties;
using ElbeLia.Subscription;
using Zaldaren.Wpf;
using AssetTypeCalculator = Zaldaren.Design.AssetTypeCalculator;
using Microsoft.Extensions.Logging;
using StreamJsonRpc.Protocol;
using System;
using Zaldaren;

namespace ElbeLia.TeamMedia;

public sealed class MediumViewModel : NotifyPropertyChangedSource, IFolderContentItem
{
    /// <summary>
    /// Thumbnails are drawn at half opacity while the medium is not yet ready, and at full opacity
    /// otherwise.
    /// </summary>
    private const double OpacityUploading = 0.5;
    private const double OpacityNormal = 1;

    /// <summary>
    /// Static, so the limit is shared by every instance: at most 10 `InitializeFromPathAsync` runs
    /// proceed at once, and the rest wait for a slot.
    /// </summary>
    private static readonly SemaphoreSlim StartupInitializationSemaphore = new(10, 10);

    private string folderId;
    private string title;
    private string thumbnail;
    private MediumStates mediumState;
    private bool isSelected;
    private bool isRenaming;
    private FolderViewModel? parentFolder;
    private string description;
    private string altText;
    private User? authorUser;
    private UploadContext? uploadContext;
    private Medium? medium;

    // non-null while the medium is still being uploaded
    private readonly CreateMediumArgs? creationArgs;
    /// <summary>
    /// Set only by the new-upload constructor; it stands in for the server medium's author until
    /// `medium` is assigned, and `AuthorUserName` shows it as a fallback.
    /// </summary>
    private readonly string? authorUserId;

    // only useful during upload
    private readonly string? sourcePath;

    // relays pointers for knowing where to call different stuff from
    private readonly ITeamMedia teamMedia;
    /// <summary>
    /// These three fields are taken from `browserViewModel` in the private constructor, so every
    /// instance shares the browser's services.
    /// </summary>
    private readonly ITeam team;
    private readonly TeamMediaBrowserViewModel browserViewModel;
    private readonly TeamMediaDiagnosticsHelper diagnostics;

    public string Name => Title; // for LiveCollectionSource comparing

    public FolderViewModel? ParentFolder
    {
        get => parentFolder;
        set
        {
            if (ReferenceEquals(parentFolder, value))
            {
                return;
            }

            // `AllMedia` is changed only when the item first gets a folder or loses its folder;
            // moving between two folders leaves `AllMedia` untouched and only swaps the item
            // between the two folders' `Contents`.
            if (parentFolder is null && value is not null)
            {
                browserViewModel.AllMedia.Add(this);
            }
            else if (value is null && ParentFolder is not null)
            {
                browserViewModel.AllMedia.Remove(this);
            }

            parentFolder?.Contents.Remove(this);
            parentFolder = value;
            parentFolder?.Contents.Add(this);

            // Clearing the selection after every re-parenting also notifies the browser through
            // `IsSelected`, but only if the item was selected.
            IsSelected = false;
        }
    }

    public string FolderId => folderId;
    /// <summary>
    /// With no parent folder the item counts as private and deleted but not shared. The `Can*`
    /// checks test `IsDeleted` first, so they never read `ParentFolder`'s members while it is null.
    /// </summary>
    public bool IsPrivate => ParentFolder?.IsPrivate ?? true;
    public bool IsShared => ParentFolder?.IsShared ?? false;
    public bool IsDeleted => ParentFolder?.IsDeleted ?? true;

    public string Thumbnail
    {
        get => thumbnail;
        set
        {
            if (thumbnail != value)
            {
                thumbnail = value;
                NotifyPropertyChanged();
            }
        }
    }

    /// <summary>
    /// Only the four in-flight states dim the thumbnail; `Succeeded`, `Canceled` and every error
    /// state show it at full opacity.
    /// </summary>
    public double ThumbnailOpacity => MediumState switch
    {
        MediumStates.Uninitialized => OpacityUploading,
        MediumStates.LocalValidating => OpacityUploading,
        MediumStates.Uploading => OpacityUploading,
        MediumStates.RemoteProcessing => OpacityUploading,
        _ => OpacityNormal,
    };

    public string Title
    {
        get => title;
        set
        {
            // Empty or whitespace titles are dropped silently, with no event, so they never reach
            // the server.
            if (title != value && !string.IsNullOrWhiteSpace(value))
            {
                var oldValue = title;
                title = value;
                // The two-value overload raises a `ReversiblePropertyChangedEventArgs<string>`,
                // which `UpdatableMediumPropertyChangedAsync` picks up to push the new title to
                // the server.
                NotifyPropertyChanged(oldValue, title);
            }
        }
    }

    public string ExportableFileName
    {
        get
        {
            // For example, an image titled "logo" becomes "logo.png", while "photo.jpg" keeps its
            // own extension. Unknown types get no extension, and any other `MediaType` throws.
            var result = FileHelper.StripInvalidChars(Title);
            if (string.IsNullOrWhiteSpace(Path.GetExtension(result)))
            {
                // add a default extension to titles that are missing one - that might cause issues at runtime
                var extension = MediumType switch
                {
                    MediaType.Unknown => string.Empty,
                    MediaType.Image => ".png",
                    MediaType.Vector => ".svg",
                    MediaType.Video => ".mp4",
                    _ => throw new ArgumentOutOfRangeException(),
                };
                result += extension;
            }

            return result;
        }
    }

    /// <summary>
    /// Captured when the instance is built; `CreatedAt` uses it only until a server `medium`
    /// exists.
    /// </summary>
    private readonly DateTime createdAt = DateTime.Now;

    public string Description
    {
        get => description;
        set
        {
            if (description != value)
            {
                var oldValue = description;
                // A null is stored as an empty string, so `Description` never returns null.
                description = value ?? string.Empty;
                NotifyPropertyChanged(oldValue, description);
            }
        }
    }

    public string AltText
    {
        get => altText;
        set
        {
            if (altText != value)
            {
                var oldValue = altText;
                altText = value ?? string.Empty;
                NotifyPropertyChanged(oldValue, altText);
            }
        }
    }

    public DateTime CreatedAt => medium?.CreatedAt ?? createdAt;
    /// <summary>
    /// The "d" format is the current culture's short date pattern.
    /// </summary>
    public string CreatedInfo => CreatedAt.ToString("d");

    public MediumStates MediumState
    {
        get => mediumState;
        set
        {
            if (mediumState != value)
            {
                mediumState = value;
                NotifyPropertyChanged();
                // `ThumbnailOpacity` and `IsErrorState` are computed from `MediumState`, so
                // bindings to them are notified here as well.
                NotifyPropertyChanged(nameof(ThumbnailOpacity));
                NotifyPropertyChanged(nameof(IsErrorState));
            }
        }
    }

    /// <summary>
    /// `Canceled` does not count as an error. Any state not listed throws.
    /// </summary>
    public bool IsErrorState => MediumState switch
    {
        MediumStates.Uninitialized => false,
        MediumStates.LocalValidating => false,
        MediumStates.Uploading => false,
        MediumStates.RemoteProcessing => false,
        MediumStates.Succeeded => false,
        MediumStates.Error => true,
        MediumStates.ErrorInitializingFromPath => true,
        MediumStates.ErrorValidating => true,
        MediumStates.ErrorValidatingException => true,
        MediumStates.ErrorUploading => true,
        MediumStates.ErrorRemoteProcessing => true,
        MediumStates.ErrorRemoteProcessingException => true,
        MediumStates.Canceled => false,
        _ => throw new ArgumentOutOfRangeException(),
    };

    public int UsageCount => medium?.UsageCount ?? 0;

    public bool IsDebugOverlayTextVisible => false;

    public string DebugOverlayText => string.Empty;

    public Task Initialization { get; }

    /// <summary>
    /// Uses the server medium's id first, then the `Guid` created in the upload constructor, and
    /// throws if neither exists. `AuthorUserId` and `MediumType` below follow the same precedence.
    /// </summary>
    public string Id => medium?.Id ?? creationArgs?.Id.ToString() ?? throw new Exception($"TeamMedia: invalid medium state - no medium or creationArgs! MediumViewModel was: {this}");

    public string AuthorUserId => medium?.AuthorUserId ?? authorUserId ?? throw new Exception($"TeamMedia: invalid medium state - no medium or authorUserId! MediumViewModel was: {this}");

    public MediaType MediumType => medium?.Type ?? creationArgs?.Type ?? throw new Exception($"TeamMedia: invalid medium state - no medium or creationArgs! MediumViewModel was: {this}");

    public bool IsSelected
    {
        get => isSelected;
        set
        {
            if (isSelected != value)
            {
                isSelected = value;
                NotifyPropertyChanged();
                // Every selection change tells the browser, so its own selection state can follow.
                browserViewModel.MediumSelectionChanged();
            }
        }
    }

    public bool IsUploadCanceled => MediumState == MediumStates.Canceled;

    public bool IsRenaming
    {
        get => isRenaming;
        set
        {
            if (isRenaming != value)
            {
                isRenaming = value;
                NotifyPropertyChanged();
            }
        }
    }

    /// <summary>
    /// Cancelling is offered only while validating, uploading or processing remotely, not in
    /// `Uninitialized`.
    /// </summary>
    public bool CanCancelUpload => MediumState switch
    {
        MediumStates.LocalValidating => true,
        MediumStates.Uploading => true,
        MediumStates.RemoteProcessing => true,
        _ => false,
    };

    public bool CanRename => !IsDeleted && (IsOwnedByCurrentUser || ParentFolder.CanEditContent) && !browserViewModel.IsOffline;

    public bool CanMove => !IsDeleted && (IsOwnedByCurrentUser || ParentFolder.CanMoveContent) && !browserViewModel.IsOffline;

    public bool CanShare => !IsDeleted && IsPrivate && !browserViewModel.IsOffline;

    public bool CanUnshare => !IsDeleted && IsShared && IsOwnedByCurrentUser && !browserViewModel.IsOffline;

    public bool CanArchive => !IsDeleted && (IsOwnedByCurrentUser || IsPrivate) && !browserViewModel.IsOffline;

    /// <summary>
    /// Permanent deletion and restoring apply only to items that are already deleted, unlike the
    /// other actions, which need the item not to be deleted.
    /// </summary>
    public bool CanDelete => IsDeleted && (IsOwnedByCurrentUser || IsPrivate) && !browserViewModel.IsOffline;

    public bool CanRestore => IsDeleted && !browserViewModel.IsOffline;

    /// <summary>
    /// A freshly created upload can be inserted whatever its state; a medium that came from the
    /// server must have reached `Succeeded`.
    /// </summary>
    public bool CanInsert => !IsDeleted && (creationArgs != null || MediumState == MediumStates.Succeeded);

    /// <summary>
    /// The user is looked up lazily and cached. A null result is not cached, so the lookup runs
    /// again on the next access.
    /// </summary>
    public User? AuthorUser => authorUser ??= team.FindUser(AuthorUserId);

    /// <summary>
    /// The displayed name is chosen in this order: the current user shows `Resources.You`, a found
    /// user shows "First Last", then the raw `authorUserId` field, then `Resources.UnknownAuthor`.
    /// </summary>
    public string AuthorUserName => IsOwnedByCurrentUser ? Resources.You : AuthorUser is { } user ? $"{user.FirstName} {user.LastName}" : authorUserId ?? Resources.UnknownAuthor;

    public Uri? AuthorAvatar => AuthorUser?.Avatars.Medium;

    /// <summary>
    /// This throws through `AuthorUserId` when there is neither a medium nor an `authorUserId`.
    /// </summary>
    public bool IsOwnedByCurrentUser => team.CurrentUser.UserId == AuthorUserId;

    /// <summary>
    /// Set while a failed server update is rolled back, so the rollback's own change event is not
    /// sent back to the server.
    /// </summary>
    private bool IsRevertingChange { get; set; }

    public bool IsAvailableOffline { get; set; }

    /// <summary>
    /// Built for a medium that already exists on the server. `StartNew` returns a
    /// `Task&lt;Task&gt;`, and `Unwrap` yields a task that completes only when
    /// `InitializeFromPathAsync` itself completes.
    /// </summary>
    public MediumViewModel(Medium medium, TeamMediaBrowserViewModel browserViewModel)
        : this(browserViewModel)
    {
        this.medium = medium;
        folderId = medium.FolderId;
        title = medium.Title;
        description = medium.Description;
        altText = medium.AltText;

        Initialization = Task.Factory.StartNew(() => InitializeFromPathAsync(medium), TaskCreationOptions.RunContinuationsAsynchronously).Unwrap();
    }

    /// <summary>
    /// Resumes an upload tracked by `mediumUploadProgress`, keeping its local file path in
    /// `sourcePath`.
    /// </summary>
    public MediumViewModel(Medium medium, TeamMediaBrowserViewModel browserViewModel, IMediumUploadProgress mediumUploadProgress)
        : this(browserViewModel)
    {
        this.medium = medium;
        folderId = medium.FolderId;
        title = medium.Title;
        description = medium.Description;
        altText = medium.AltText;
        sourcePath = mediumUploadProgress.FilePath;

        Initialization = Task.Factory.StartNew(() => InitializeInProgressMediumAsync(medium.Id, mediumUploadProgress), TaskCreationOptions.RunContinuationsAsynchronously).Unwrap();
    }

    /// <summary>
    /// Built for a file the user just picked; the medium does not exist on the server yet.
    /// </summary>
    public MediumViewModel(BrowseResult browseResult, Folder parentFolder, TeamMediaBrowserViewModel browserViewModel, IMediumUploadProgress mediumUploadProgress)
        : this(browserViewModel)
    {
        var (filePath, validationTask) = browseResult;

        // The type is derived from the file name's extension. Anything not recognised as vector,
        // raster or movie becomes `Unknown`.
        var type = AssetTypeCalculator.ExtractAssetType(browseResult.FileName) switch
        {
            var ext when AssetTypeCalculator.IsVector(ext) => MediaType.Vector,
            var ext when AssetTypeCalculator.IsRaster(ext) => MediaType.Image,
            var ext when AssetTypeCalculator.IsMovie(ext) => MediaType.Video,
            _ => MediaType.Unknown,
        };

        // The `Guid` is generated on the client, so the item has an `Id` before the server creates
        // the medium.
        creationArgs = new CreateMediumArgs(parentFolder, type)
        {
            Title = Path.GetFileName(filePath), // upload with the filename, to be able to save it with its extension
            Id = Guid.NewGuid(),
        };
        folderId = parentFolder.Id;
        authorUserId = team.CurrentUser.UserId;

        title = creationArgs.Title;
        description = string.Empty; // leave this blank since we don't know what the asset is used for yet
        altText = string.Empty;     // leave this blank as the user might want it to decorative.
        sourcePath = filePath;

        // `InitializeFromCreationAsync` is called directly, not through `StartNew`, so it runs up
        // to its first await before this constructor returns.
        browserViewModel.NotifyMediumCreated(this);
        Initialization = InitializeFromCreationAsync(creationArgs, filePath, validationTask, mediumUploadProgress);
    }

    /// <summary>
    /// Runs first through `: this(...)`. It sets non-null defaults; each public constructor then
    /// replaces `Initialization`.
    /// </summary>
    private MediumViewModel(TeamMediaBrowserViewModel browserViewModel)
    {
        title = string.Empty;
        description = string.Empty;
        altText = string.Empty;
        Initialization = Task.CompletedTask;

        this.browserViewModel = browserViewModel;

        teamMedia = browserViewModel.TeamMedia;
        team = browserViewModel.Team;
        diagnostics = browserViewModel.Diagnostics;

        // The instance listens to its own change events; this is how edits reach the server.
        PropertyChanged += UpdatableMediumPropertyChangedAsync;
    }

    /// <summary>
    /// Returns false outside an initialization run, because `uploadContext` exists only while an
    /// `UploadContext` is alive. Otherwise the state becomes `Canceled` and the progress is
    /// cancelled.
    /// </summary>
    public bool CancelUpload()
    {
        if (uploadContext is null)
        {
            return false;
        }

        uploadContext.Cancel();
        return true;
    }

    /// <summary>
    /// The cases are checked in order. A shared item moved into a private folder needs
    /// `CanUnshare`. A move into a shared folder needs `CanMove` and the folder's `CanCreateMedia`;
    /// without `CanMove` it falls through to false. Any other item going to a private folder needs
    /// only `CanCreateMedia`.
    /// </summary>
    public bool CanMoveTo(FolderViewModel folder) => folder.FolderType switch
    {
        FolderType.Private when IsShared => CanUnshare,
        FolderType.Shared when CanMove => folder.CanCreateMedia,
        FolderType.Private => folder.CanCreateMedia,
        _ => false,
    };

    public async Task MoveTo(FolderViewModel newParent, FolderPermission[]? permissions)
    {
        var newFolderId = newParent.Folder.Id;

        // The local `folderId` changes only after the server update succeeds. `ParentFolder` is
        // not changed here.
        await teamMedia.UpdateMediumAsync(Id, new UpdateMediumArgs { FolderId = newFolderId })
            .ConfigureAwait(true);
        folderId = newFolderId;
    }

    public Task ArchiveAsync() => teamMedia.ArchiveMediumAsync(Id);

    public Task DeleteAsync() => teamMedia.DeleteMediumAsync(Id);

    public Task RestoreAsync() => teamMedia.RestoreMediumAsync(Id);

    /// <summary>
    /// Path precedence: the server medium's file; for a new upload, the local source file if it
    /// still exists, otherwise the service's file for the client-side `Guid`; if neither a medium
    /// nor `creationArgs` exists, it throws.
    /// </summary>
    public Task<string> GetOrDownloadAssetPathAsync() => medium is not null ?
        teamMedia.GetMediumFilePathAsync(medium.Id) :
        creationArgs is not null ?
            File.Exists(sourcePath) ?
                Task.FromResult(sourcePath)! :
                teamMedia.GetMediumFilePathAsync(creationArgs.Id.ToString()!) :
            throw new Exception($"TeamMedia: invalid medium state - no medium or creationArgs! MediumViewModel was: {this}");

    /// <summary>
    /// Matching is a case-insensitive substring test on `Title`, using the current culture.
    /// </summary>
    public bool IsSearchMatch(string? searchString) => StringExtensions.Contains(Title, searchString, StringComparison.CurrentCultureIgnoreCase);

    public override string ToString() => $"{nameof(Title)}: {Title}, {nameof(MediumState)}: {MediumState}, {nameof(Thumbnail)}: {Thumbnail}, {nameof(medium)}: {medium}, {nameof(creationArgs)}: {creationArgs}";

    /// <summary>
    /// `CallerMemberName` fills in the calling property's name, so setters pass only the old and
    /// new values.
    /// </summary>
    private void NotifyPropertyChanged<T>(T oldValue, T newValue, [CallerMemberName] string propertyName = "")
    {
        OnPropertyChanged(new ReversiblePropertyChangedEventArgs<T>(propertyName, oldValue, newValue));
    }

    /// <summary>
    /// `async void` because it is an event handler; exceptions from the update are caught below.
    /// The two maps are rebuilt on each event, and only the three editable string properties pass
    /// the filter.
    /// </summary>
    private async void UpdatableMediumPropertyChangedAsync(object? sender, PropertyChangedEventArgs e)
    {
        var propertyUpdateMapping = new Dictionary<string, Action<UpdateMediumArgs, string>>
        {
            { nameof(Title), (updateArgs, newValue) => updateArgs.Title = newValue },
            { nameof(Description), (updateArgs, newValue) => updateArgs.Description = newValue },
            { nameof(AltText), (updateArgs, newValue) => updateArgs.AltText = newValue },
        };

        var propertyRevertMapping = new Dictionary<string, Action<MediumViewModel, string>>
        {
            { nameof(Title), (mediumViewModel, oldValue) => mediumViewModel.Title = oldValue },
            { nameof(Description), (mediumViewModel, oldValue) => mediumViewModel.Description = oldValue },
            { nameof(AltText), (mediumViewModel, oldValue) => mediumViewModel.AltText = oldValue },
        };

        // `sender` is this same instance, since the handler is attached in the constructor. Events
        // raised during a rollback are skipped.
        if (sender is MediumViewModel model && !model.IsRevertingChange
            && e is ReversiblePropertyChangedEventArgs<string>
            {
                PropertyName: { } propertyName,
            } args
            && propertyUpdateMapping.TryGetValue(propertyName, out var updateAction)
            && propertyRevertMapping.TryGetValue(propertyName, out var revertAction))
        {
            try
            {
                // Wait to finish initialization in case we're still initializing.
                // In this case we might not have the medium set therefore we cannot update the asset yet.
                // The Initialization is only relevant if the Thumbnail state is still active.
                // After that, it does not mean anything.
                if (model.MediumState != MediumStates.Succeeded)
                {
                    await model.Initialization.ConfigureAwait(true);
                }

                var updateArgs = new UpdateMediumArgs();
                updateAction(updateArgs, args.NewValue);
                // For example, renaming "a.png" to "b.png" sends an update whose `Title` is
                // "b.png" and leaves the other fields unset.
                await teamMedia.UpdateMediumAsync(Id, updateArgs).ConfigureAwait(true);
            }
            catch (Exception exception)
            {
                Loggers.TeamMedia.LogError($"Failed to set the {e.PropertyName} property of the medium {model.Id}: {exception}");
                browserViewModel.ToastNotifications.AddError(Resources.TeamMediaGenericErrorMessage, exception);

                // business logic failed - revert change in UI
                model.IsRevertingChange = true;
                // The rollback goes through the public setter, so the UI gets the old value again.
                // `IsRevertingChange` stops that event from being sent to the server.
                revertAction(model, args.OldValue);
                model.IsRevertingChange = false;
            }
        }
    }

    /// <summary>
    /// Waits for a slot in the shared semaphore, then loads the offline flag and the thumbnail for
    /// an existing medium.
    /// </summary>
    private async Task InitializeFromPathAsync(Medium medium)
    {
        await StartupInitializationSemaphore.WaitAsync().ConfigureAwait(true);
        try
        {
            bool isMediumAvailableOffline = await teamMedia.IsMediumAvailableOfflineAsync(medium.Id).ConfigureAwait(true);
            IsAvailableOffline = isMediumAvailableOffline;
            // The thumbnail request starts before the state is mapped, so the two overlap.
            Task<string?> thumbnailTask = teamMedia.GetMediumThumbnailFilePathAsync(medium.Id);
            // The first asset's state gives an interim display state. A null or empty asset list
            // gives `Uninitialized`.
            MediumState = medium.Assets?.FirstOrDefault()?.State switch
            {
                AssetState.Uploading => MediumStates.Uploading,
                AssetState.Processing => MediumStates.RemoteProcessing,
                _ => MediumStates.Uninitialized,
            };

            try
            {
                Thumbnail = await thumbnailTask.ConfigureAwait(true);
            }
            catch (Exception exception)
            {
                // A failed thumbnail fetch is logged and treated like a missing one, so it ends in
                // `ErrorInitializingFromPath`.
                Thumbnail = null;
                diagnostics.LogException(exception);
            }

            // The final state depends only on whether a thumbnail path was obtained.
            MediumState = string.IsNullOrEmpty(Thumbnail) ? MediumStates.ErrorInitializingFromPath : MediumStates.Succeeded;
            ParentFolder?.NotifyMediumReady();
        }
        finally
        {
            // Released in `finally`, so a failing initialization still frees its slot for the next
            // waiting item.
            _ = StartupInitializationSemaphore.Release();
        }
    }

    /// <summary>
    /// Runs the three steps in order: validation, upload, then remote processing. Each step runs
    /// only if the previous one returned true. `using` disposes the context on every return, which
    /// clears `uploadContext` and disposes the progress.
    /// </summary>
    private async Task InitializeFromCreationAsync(CreateMediumArgs args, string filePath, Func<CancellationToken, Task<IImageContainer>> validationTask, IMediumUploadProgress progress)
    {
        var token = progress.CancellationTokenSource.Token;
        using var context = new UploadContext(this, progress, token);
        if (token.IsCancellationRequested)
        {
            return;
        }

        // Local validation
        context.SetState(MediumStates.LocalValidating);
        // Only `LocalValidating` is set here. `Uploading` and `RemoteProcessing` arrive when the
        // service reports `MediumProcessingState` through the context, which is passed to
        // `CreateMediumAsync` as an `IProgress`.
        if (!await context.ExecuteStepAsync(ValidateAsync(args.Id.ToString()!, filePath, validationTask, progress, token)).ConfigureAwait(true))
        {
            return;
        }

        // Remote create
        if (!await context.ExecuteStepAsync(UploadAsync(context, args, filePath, progress, token)).ConfigureAwait(true))
        {
            return;
        }

        // Remote process
        if (await context.ExecuteStepAsync(ProcessRemotelyAsync(args.Id.ToString()!, progress, token)).ConfigureAwait(true))
        {
            context.SetState(MediumStates.Succeeded);
        }

        // it has to be available offline - in order for the upload to happen.
        IsAvailableOffline = true;
    }

    /// <summary>
    /// Resumes tracking for an upload that is already underway. It waits for validation done
    /// elsewhere instead of validating again, and it has no upload step.
    /// </summary>
    private async Task InitializeInProgressMediumAsync(string mediumId, IMediumUploadProgress progress)
    {
        // Without a `CancellationTokenSource`, the default token is used, which is never
        // cancelled.
        var token = progress.CancellationTokenSource?.Token ?? default;
        using var context = new UploadContext(this, progress, token);

        var currentState = progress.CurrentState;
        // A progress that has already ended is only mirrored: the thumbnail is fetched, the same
        // state is applied and the offline flag is read.
        if (currentState is MediumStates.Succeeded or MediumStates.Error or MediumStates.Canceled)
        {
            _ = await UpdateThumbnailAsync(mediumId, progress).ConfigureAwait(true);
            context.SetState(progress.CurrentState);
            var isMediumAvailableOffline = await teamMedia.IsMediumAvailableOfflineAsync(mediumId).ConfigureAwait(true);
            IsAvailableOffline = isMediumAvailableOffline;
            return;
        }

        if (token.IsCancellationRequested)
        {
            return;
        }

        // Local validation
        context.SetState(MediumStates.LocalValidating);
        if (!await context.ExecuteStepAsync(WaitForValidationAsync(mediumId, progress, token)).ConfigureAwait(true))
        {
            return;
        }

        // Remote process
        context.SetState(MediumStates.RemoteProcessing);
        if (await context.ExecuteStepAsync(ProcessRemotelyAsync(mediumId, progress, token)).ConfigureAwait(true))
        {
            context.SetState(MediumStates.Succeeded);
        }

        var isMediumAvailableOfflineAfterProcessing = await teamMedia.IsMediumAvailableOfflineAsync(mediumId).ConfigureAwait(true);
        IsAvailableOffline = isMediumAvailableOfflineAfterProcessing;
    }

    /// <summary>
    /// A null thumbnail returns false, which `ExecuteStepAsync` turns into `ErrorValidating`
    /// because the state is `LocalValidating` at that time.
    /// </summary>
    private async Task<bool> ValidateAsync(string mediumId, string filePath, Func<CancellationToken, Task<IImageContainer>> validationTask, IMediumUploadProgress progress, CancellationToken token)
    {
        var thumbnail = await teamMedia.ValidateMediaFileAsync(progress.BatchId, mediumId, filePath, validationTask, token).ConfigureAwait(true);
        if (thumbnail is null)
        {
            return false;
        }

        Thumbnail = thumbnail;
        progress.Thumbnail = Thumbnail;

        return true;
    }

    /// <summary>
    /// Always returns true; failures surface as exceptions, which `ExecuteStepAsync` maps to
    /// `ErrorValidatingException`.
    /// </summary>
    private async Task<bool> WaitForValidationAsync(string mediumId, IMediumUploadProgress progress, CancellationToken token)
    {
        var thumbnail = await teamMedia.WaitForMediaFileToBeValidatedAsync(mediumId, token).ConfigureAwait(true);
        Thumbnail = thumbnail;
        progress.Thumbnail = Thumbnail;

        return true;
    }

    private async Task<bool> UploadAsync(UploadContext context, CreateMediumArgs args, string filePath, IMediumUploadProgress progress, CancellationToken token)
    {
        // With `ConfigureAwait(false)`, the `medium` assignment may run outside the captured
        // context. From then on, `Id`, `AuthorUserId` and `MediumType` read the server medium.
        var result = await teamMedia.CreateMediumAsync(progress.BatchId, args, filePath, context, progress, token).ConfigureAwait(false);
        medium = result;
        return true;
    }

    /// <summary>
    /// Returns false when no thumbnail path comes back after creation. That becomes
    /// `ErrorRemoteProcessing` if the state is still `RemoteProcessing`.
    /// </summary>
    private async Task<bool> ProcessRemotelyAsync(string mediumId, IMediumUploadProgress progress, CancellationToken token)
    {
        await teamMedia.WaitForMediumToBeCreatedAsync(mediumId, token).ConfigureAwait(true);
        return await UpdateThumbnailAsync(mediumId, progress, token).ConfigureAwait(true);
    }

    private async Task<bool> UpdateThumbnailAsync(string mediumId, IMediumUploadProgress progress, CancellationToken token = default)
    {
        var thumbnail = await teamMedia.GetMediumThumbnailFilePathAsync(mediumId, token).ConfigureAwait(true);
        if (string.IsNullOrEmpty(thumbnail))
        {
            return false;
        }

#pragma warning disable SA1101 // Prefix local calls with this - false positive
        // `??=` keeps a thumbnail that is already set, such as the one from local validation, and
        // fills the property only when it is null. The progress gets the same treatment.
        Thumbnail ??= thumbnail;
        progress.Thumbnail ??= Thumbnail;
        return true;

#pragma warning restore SA1101 // Prefix local calls with this
    }

    /// <summary>
    /// Live sorting on `Name`, `UsageCount` and `CreatedAt` and live filtering on `MediumType` make
    /// the view re-sort or re-filter items when those properties raise change events. `filterFunc`
    /// decides each item's visibility.
    /// </summary>
    internal static CollectionViewSource GetMediaView(IEnumerable<IFolderContentItem> collection, IFolderContentItemComparer folderContentItemComparer, Predicate<object> filterFunc)
    {
        var result = new CollectionViewSource
        {
            Source = collection,
            LiveSortingProperties = { nameof(Name), nameof(UsageCount), nameof(CreatedAt) },
            LiveFilteringProperties = { nameof(MediumType) },
        };
        result.Filter += (_, args) => args.Accepted = filterFunc(args.Item);
        result.IsLiveFilteringRequested = true;
        result.IsLiveSortingRequested = true;

        ((ListCollectionView)result.View).CustomSort = folderContentItemComparer;

        return result;
    }

    // Wraps validation and processing, and handles common states
    private sealed class UploadContext : IProgress<MediumProcessingState>, IDisposable
    {
        private readonly MediumViewModel model;
        private readonly IMediumUploadProgress progress;
        private readonly CancellationToken token;

        public UploadContext(MediumViewModel model, IMediumUploadProgress progress, CancellationToken token)
        {
            this.model = model;
            this.progress = progress;
            this.token = token;
            this.model.uploadContext = this;
        }

        public void Dispose()
        {
            model.uploadContext = null;
            progress.Dispose();
        }

        /// <summary>
        /// Cancellation is checked before awaiting the step. For example, an exception thrown while
        /// the state is `Uploading` gives `ErrorUploading`, and an `OperationCanceledException`
        /// gives `Canceled`.
        /// </summary>
        public async Task<bool> ExecuteStepAsync(Task<bool> task)
        {
            if (token.IsCancellationRequested)
            {
                Cancel();
                return false;
            }

            try
            {
                var result = await task.ConfigureAwait(true);
                if (!result)
                {
                    // The error state is taken from the state when the step finishes, which
                    // `Report` may have changed during the step.
                    SetState(GetErrorState(model.mediumState));
                }

                return result;
            }
            catch (OperationCanceledException)
            {
                Cancel();
                return false;
            }
            catch (Exception e)
            {
                SetError(GetErrorExceptionState(model.mediumState), e);
                return false;
            }
        }

        /// <summary>
        /// Each state change updates the model, raising its notifications, and is mirrored to the
        /// progress, after a trace log.
        /// </summary>
        public void SetState(MediumStates state)
        {
            model.diagnostics.LogTrace($"Initializing Media. State: {state}, Medium: {model}");
            model.MediumState = state;
            progress.ReportState(state);
        }

        public void Cancel()
        {
            model.diagnostics.LogTrace($"Initializing Media. State: {MediumStates.Canceled}, Medium: {model}");
            model.MediumState = MediumStates.Canceled;
            progress.Cancel();
        }

        /// <summary>
        /// `Done` maps to `Succeeded`. `Unknown` and any value not listed map to `Error`.
        /// </summary>
        public void Report(MediumProcessingState value)
        {
            SetState(value switch
            {
                MediumProcessingState.Unknown => MediumStates.Error,
                MediumProcessingState.Uploading => MediumStates.Uploading,
                MediumProcessingState.Processing => MediumStates.RemoteProcessing,
                MediumProcessingState.Done => MediumStates.Succeeded,
                MediumProcessingState.ErrorValidating => MediumStates.ErrorValidating,
                MediumProcessingState.ErrorUploading => MediumStates.ErrorUploading,
                MediumProcessingState.ErrorProcessing => MediumStates.ErrorRemoteProcessing,
                _ => MediumStates.Error,
            });
        }

        /// <summary>
        /// Unlike `SetState`, this passes the exception to the progress through `ReportError`.
        /// </summary>
        private void SetError(MediumStates state, Exception? exception = null)
        {
            model.diagnostics.LogTrace($"Error Initializing Media. State: {state}, Medium: {model}");
            model.MediumState = state;
            progress.ReportError(state, exception);
        }

        /// <summary>
        /// `Canceled` is kept as it is. Both maps turn `Uploading` into `ErrorUploading`, because
        /// there is no separate exception state for uploads.
        /// </summary>
        private static MediumStates GetErrorState(MediumStates state) => state switch
        {
            MediumStates.LocalValidating => MediumStates.ErrorValidating,
            MediumStates.Uploading => MediumStates.ErrorUploading,
            MediumStates.RemoteProcessing => MediumStates.ErrorRemoteProcessing,
            MediumStates.Canceled => MediumStates.Canceled,
            _ => MediumStates.Error,
        };

        private static MediumStates GetErrorExceptionState(MediumStates state) => state switch
        {
            MediumStates.LocalValidating => MediumStates.ErrorValidatingException,
            MediumStates.Uploading => MediumStates.ErrorUploading,
            MediumStates.RemoteProcessing => MediumStates.ErrorRemoteProcessingException,
            MediumStates.Canceled => MediumStates.Canceled,
            _ => MediumStates.Error,
        };
    }

    /// <summary>
    /// The first four members are in-flight states, `Succeeded` and `Canceled` are final outcomes,
    /// and the rest are error outcomes; `IsErrorState` and `ThumbnailOpacity` follow this grouping.
    /// </summary>
    public enum MediumStates
    {
        Uninitialized,
        LocalValidating,
        Uploading,
        RemoteProcessing,
        Succeeded,
        Error,
        ErrorInitializingFromPath,
        ErrorValidating,
        ErrorValidatingException,
        ErrorUploading,
        ErrorRemoteProcessing,
        ErrorRemoteProcessingException,
        Canceled,
    }
}
