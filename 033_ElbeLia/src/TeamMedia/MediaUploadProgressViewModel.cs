/*
 * Tracks a batch of file uploads as a list of per-file progress items and drives a single progress
 * toast from them, with a byte-weighted percentage and a summary text. Files already in flight can
 * be passed to the constructor: they are indexed by medium id for lookup and turned into items,
 * which creates the toast straight away. Later files join through AddUpload. The internal notify
 * methods recompute progress and status from all items each time. Status moves from uploading to
 * processing to a final failure, cancellation or completion message, after which cancelling is
 * disabled. Closing the toast disposes every item and raises Closed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Data;
using Zaldaren.Collections.Generic;
using Zaldaren.Collections.ObjectModel;
using Zaldaren.Doubles.IO;
using ElbeLia.Properties;

namespace ElbeLia.TeamMedia;

public sealed class MediaUploadProgressViewModel : NotifyPropertyChangedSource
{
  private ToastNotificationViewModel toast;
  private string summaryStatusText;
  private bool isFinished;
  private ICollectionView uploadsView;
  private readonly IFileInfoFactory fileInfoFactory;
  private readonly IToastNotifications toastNotifications;
  private readonly IDictionary<string, FileBeingProcessed> filesInProgressByMediumId;

  public delegate void MediaUploadProgressEventHandler(MediaUploadProgressViewModel model);

  public event MediaUploadProgressEventHandler Closed;

  public MediaUploadProgressViewModel(Guid batchId, IFileInfoFactory fileInfoFactory, IToastNotifications toastNotifications, IEnumerable<FileBeingProcessed> filesInProgress = null)
  {
    BatchId = batchId;
    this.fileInfoFactory = fileInfoFactory;
    this.toastNotifications = toastNotifications;
    // The sequence is materialised once so that the dictionary and the item list see the same
    // files. A null argument gives an empty batch, and two files with the same MediumId make
    // ToDictionary throw.
    var filesInProgressBatch = (filesInProgress ?? Array.Empty<FileBeingProcessed>()).ToArray();
    filesInProgressByMediumId = filesInProgressBatch.ToDictionary(file => file.MediumId);
    AddUploads(filesInProgressBatch.ToArray());
  }

  public Guid BatchId { get; }
  public ObservableCollection<IMediumUploadProgress> Uploads { get; } = [];

  /// <summary>
  /// The view is built on first access and cached, and it sorts the items by Name.
  /// </summary>
  public ICollectionView UploadsView => uploadsView ??= GetUploadView(Uploads);

  public string SummaryStatusText
  {
    get => summaryStatusText;
    set
    {
      if (summaryStatusText == value)
        return;
      summaryStatusText = value;
      NotifyPropertyChanged();
    }
  }

  private bool canCancel = true;

  public bool CanCancel
  {
    get => canCancel;
    set
    {
      if (canCancel == value)
        return;
      canCancel = value;
      NotifyPropertyChanged();
    }
  }

  /// <summary>
  /// Canceled items are excluded, so an upload that errored and was then canceled counts only as
  /// canceled.
  /// </summary>
  private int FailedFiles => Uploads.Count(upload => !upload.IsCanceled && upload.HasError);

  private int CanceledFiles => Uploads.Count(upload => upload.IsCanceled);

  private int NotCanceledFiles => Uploads.Count(upload => !upload.IsCanceled);

  /// <summary>
  /// Canceled items drop out of both byte totals, so the percentage covers only the uploads that
  /// are still counted.
  /// </summary>
  private long TotalBytes => Uploads.Where(upload => !upload.IsCanceled).Sum(upload => upload.MediumBytes);

  private long UploadedBytes => Uploads.Where(upload => !upload.IsCanceled).Sum(upload => upload.UploadedBytes);

  private void AddUploads(FileBeingProcessed[] filesBeingProcessed)
  {
    // An empty batch returns before Show, so a constructor given no files creates no toast.
    if (!filesBeingProcessed.Any())
      return;

    filesBeingProcessed.ForEach(file =>
    {
      var filePath = file.FilePath;
      // Maps the processing state onto a view state. Any unmapped value throws, which aborts the
      // rest of the batch.
      var currentState = file.State switch
      {
        MediumProcessingState.Unknown => MediumViewModel.MediumStates.Uninitialized,
        MediumProcessingState.Uploading => MediumViewModel.MediumStates.Uploading,
        MediumProcessingState.Processing => MediumViewModel.MediumStates.RemoteProcessing,
        MediumProcessingState.Done => MediumViewModel.MediumStates.Succeeded,
        MediumProcessingState.ErrorValidating => MediumViewModel.MediumStates.ErrorValidating,
        MediumProcessingState.ErrorUploading => MediumViewModel.MediumStates.ErrorUploading,
        MediumProcessingState.ErrorProcessing => MediumViewModel.MediumStates.ErrorRemoteProcessing,
        _ => throw new ArgumentOutOfRangeException()
      };

      DoAddUpload(filePath, currentState);
    });

    // The toast must exist before progress and status are pushed, because both skip the toast
    // while it is null.
    Show();

    NotifyUploadProgress();
    NotifyStatusChanged();
  }

  public IMediumUploadProgress AddUpload(string filePath, MediumViewModel.MediumStates? state = null)
  {
    var upload = DoAddUpload(filePath, state);
    NotifyUploadProgress();
    NotifyStatusChanged();
    return upload;
  }

  public bool HasUploadInProgress(Medium medium)
  {
    return filesInProgressByMediumId.ContainsKey(medium.Id);
  }

  public IMediumUploadProgress FindUploadInProgress(Medium medium)
  {
    if (!filesInProgressByMediumId.TryGetValue(medium.Id, out var file))
      return null;

    return Uploads.FirstOrDefault(progress => progress.FilePath == file.FilePath);
  }

  private MediumUploadProgressViewModel DoAddUpload(string filePath, MediumViewModel.MediumStates? state)
  {
    // The file length is read once, when the item is added, and becomes that item's share of the
    // byte total.
    var mediumBytes = fileInfoFactory.Create(filePath).Length;
    var name = Path.GetFileName(filePath);

    var upload = new MediumUploadProgressViewModel(this, state)
    {
      FilePath = filePath,
      Name = name,
      MediumBytes = mediumBytes,
    };

    Uploads.Add(upload);

    return upload;
  }

  public MediaUploadProgressViewModel Show()
  {
    // The toast is created only once. Later calls reuse it and copy its current text back into
    // SummaryStatusText.
    toast ??= AddProgress();
    SummaryStatusText = toast.Text;
    return this;
  }

  private void NotifyFinished()
  {
    // This flag is one-way. Once it is set, Cancel stops recomputing the status.
    if (isFinished)
      return;
    isFinished = true;
  }

  public void Cancel()
  {
    Uploads
      .Where(upload => upload.CanCancel)
      .ForEach(upload => upload.Cancel());

    NotifyUploadProgress();
    if (!isFinished)
      NotifyStatusChanged();
  }

  internal void NotifyUploadProgress()
  {
    var totalBytes = TotalBytes;
    // A zero total (no items, all items canceled, or only empty files) returns early. This avoids
    // dividing by zero and leaves the last percentage on the toast.
    if (totalBytes == 0)
      return;
    // For example, 30 of 120 bytes gives 0.25 × 100 = 25. The int cast truncates, so 99.9 is shown
    // as 99.
    var progressPercentage = (int)((double)UploadedBytes / totalBytes * 100);
    if (toast != null)
      toast.Progress = progressPercentage;
  }

  internal void NotifyStatusChanged()
  {
    // This relies on enum order: every state up to and including ErrorUploading counts as still
    // uploading, and canceled items are not filtered out here.
    var isStillUploading = Uploads.Any(upload => upload.CurrentState <= MediumViewModel.MediumStates.ErrorUploading);

    if (isStillUploading)
    {
      UpdateStatus(NotCanceledFiles,
        Resources.TeamMediaProgressUploadingSingular,
        Resources.TeamMediaProgressUploading);

      return;
    }

    // Remote processing has no byte measure, so the toast switches to an indeterminate bar.
    if (toast != null)
      toast.IsProgressIndeterminate = true;

    var isStillProcessing = Uploads.Any(upload =>
      !upload.IsCanceled
      && upload.CurrentState == MediumViewModel.MediumStates.RemoteProcessing);

    if (isStillProcessing)
    {
      UpdateStatus(NotCanceledFiles,
        Resources.TeamMediaProgressUploadingSingular,
        Resources.TeamMediaProgressUploading);

      return;
    }

    // The final text is chosen by priority: failures first, then cancellations, then completion.
    CanCancel = false;
    NotifyFinished();

    // For example, with 3 files not canceled and 1 failed, the failure summary is formatted with 1
    // and 3.
    if (FailedFiles > 0)
      toast?.AddError(UpdateStatus(FailedFiles, NotCanceledFiles,
        Resources.TeamMediaUploadFailureSummarySingular,
        Resources.TeamMediaUploadFailureSummary));
    else if (CanceledFiles > 0)
      toast?.AddError(UpdateStatus(CanceledFiles, Uploads.Count,
        Resources.TeamMediaUploadCanceledSingular,
        Resources.TeamMediaUploadCanceled));
    else
      UpdateStatus(NotCanceledFiles, Uploads.Count,
        Resources.TeamMediaUploadCompleteSingular,
        Resources.TeamMediaUploadComplete);

    toast?.Done(useIcon: true);
  }

  private void NotifyClosed()
  {
    Uploads.ForEach(upload => upload.Dispose());
    Closed?.Invoke(this);
  }

  private ToastNotificationViewModel AddProgress()
  {
    // The initial text uses the plural message with the item count at the moment the toast is
    // created.
    var toast = toastNotifications.AddProgress(string.Format(Resources.TeamMediaProgressUploading, Uploads.Count), this);
    // Closing the toast is the only path that disposes the items and raises Closed.
    toast.Closed += (_, _) => NotifyClosed();
    return toast;
  }

  private string UpdateStatus(int filesCount, string messageSingleFile, string messageMultipleFiles)
  {
    var message = filesCount == 1
      ? messageSingleFile
      : string.Format(messageMultipleFiles, filesCount);

    return UpdateStatus(message);
  }

  private string UpdateStatus(int filesCount, int totalFilesCount, string messageSingleFile, string messageMultipleFiles)
  {
    // The singular message depends on the total count, not on the counted subset. So a one-file
    // batch always gets the singular text, whether that file failed, was canceled or completed.
    var message = totalFilesCount == 1
      ? messageSingleFile
      : string.Format(messageMultipleFiles, filesCount, totalFilesCount);

    return UpdateStatus(message);
  }

  private string UpdateStatus(string status)
  {
    SummaryStatusText = status;
    if (toast != null)
      toast.Text = status;
    return status;
  }

  internal static ICollectionView GetUploadView(IEnumerable<IMediumUploadProgress> collection)
  {
    // CollectionViewSource returns the same default view for a given collection instance, so this
    // sorting applies to every binding that uses that collection's default view.
    var paths = CollectionViewSource.GetDefaultView(collection);
    ((ListCollectionView)paths).CustomSort = MediumUploadProgressComparer.Instance;
    ((ICollectionViewLiveShaping)paths).IsLiveSorting = true;
    ((ICollectionViewLiveShaping)paths).LiveSortingProperties.Add(nameof(MediumUploadProgressViewModel.Name));
    return paths;
  }

  private sealed class MediumUploadProgressComparer : IComparer<MediumUploadProgressViewModel>, IComparer
  {
    public static IComparer Instance { get; } = new MediumUploadProgressComparer();

    public int Compare(MediumUploadProgressViewModel x, MediumUploadProgressViewModel y)
    {
      return string.Compare(x.Name, y.Name, StringComparison.CurrentCulture);
    }
    public int Compare(object x, object y)
    {
      // If either argument is not a MediumUploadProgressViewModel, the pair compares as equal.
      return x is MediumUploadProgressViewModel && y is MediumUploadProgressViewModel
        ? Compare(x as MediumUploadProgressViewModel, y as MediumUploadProgressViewModel)
        : default(int);
    }
  }
}
