/*
 * Tracks the upload of one medium for display: its name, path, size, thumbnail, percent progress
 * and bytes uploaded, plus a state from which a set of read-only flags is derived for binding.
 * Upload code drives it through Report for percent updates, ReportState, ReportError and Cancel;
 * each changes the state and then notifies the owning MediaUploadProgressViewModel so batch-wide
 * progress and status can refresh. Canceled is terminal: SetState ignores every change once it is
 * reached, and Report, ReportError and Cancel return early. The error and cancel paths also cancel
 * the shared CancellationTokenSource so running work can stop, and Dispose releases that source
 * and sets it to null.
 */
using System;
using System.Threading;
using ElbeLia.Properties;

namespace ElbeLia.TeamMedia
{
    public sealed class MediumUploadProgressViewModel : global::NotifyPropertyChangedSource, IMediumUploadProgress, IProgress<int>, IDisposable
    {
        private string errorMessage;
        private Exception exception;
        private MediumViewModel.MediumStates currentState;
        private long uploaded;
        private string name;
        private long mediumSize;
        private string filePath;
        private string thumbnail;
        private int progress;

        /// <summary>
        /// Owning batch view model, set once by the constructor without a null check; BatchId reads
        /// from it and every report method calls back into it.
        /// </summary>
        private readonly MediaUploadProgressViewModel mediaUploadProgressViewModel;

        public string Name
        {
            get => name;
            set
            {
                if (name == value) return;
                name = value;
                NotifyPropertyChanged();
            }
        }
        
        public string FilePath
        {
            get => filePath;
            set
            {
                if (filePath == value) return;
                filePath = value;
                NotifyPropertyChanged();
            }
        }
        
        public long MediumBytes
        {
            get => mediumSize;
            set
            {
                if (mediumSize == value) return;
                mediumSize = value;
                NotifyPropertyChanged();
            }
        }

        public int Progress
        {
            get => progress;
            set
            {
                if (progress == value) return;
                progress = value;
                NotifyPropertyChanged();
            }
        }
        

        /// <summary>
        /// Read from the owner on each access, so all items created for the same owner report the
        /// same batch id.
        /// </summary>
        public Guid BatchId => mediaUploadProgressViewModel.BatchId;

        /// <summary>
        /// The derived properties below compute from CurrentState on every read and raise no events
        /// of their own. This setter therefore raises change notifications for each of them, and
        /// any new state-derived property needs its own line here.
        /// </summary>
        public MediumViewModel.MediumStates CurrentState
        {
            get => currentState;
            private set
            {
                if (currentState == value) return;
                currentState = value;
                NotifyPropertyChanged();
                NotifyPropertyChanged(nameof(CurrentStateDescription));
                NotifyPropertyChanged(nameof(IsProgressIndeterminate));
                NotifyPropertyChanged(nameof(HasProgress));
                NotifyPropertyChanged(nameof(HasError));
                NotifyPropertyChanged(nameof(IsSucceeded));
                NotifyPropertyChanged(nameof(CanCancel));
                NotifyPropertyChanged(nameof(IsCanceled));
                NotifyPropertyChanged(nameof(IsFinished));
            }
        }
        
        

        public string ErrorMessage
        {
            get => errorMessage;
            private set
            {
                if (errorMessage == value) return;
                errorMessage = value;
                NotifyPropertyChanged();
            }
        }
        
        public string Thumbnail
        {
            get => thumbnail;
            set
            {
                if (thumbnail == value) return;
                thumbnail = value;
                NotifyPropertyChanged();
            }
        }
        
        public Exception Exception
        {
            get => exception;
            private set
            {
                if (exception == value) return;
                exception = value;
                NotifyPropertyChanged();
            }
        }
        
        public long UploadedBytes
        {
            get => uploaded;
            private set
            {
                if (uploaded == value) return;
                uploaded = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Only the three in-flight states have text; Uninitialized, Succeeded, Canceled and every
        /// error state yield an empty string.
        /// </summary>
        public string CurrentStateDescription
        {
            get
            {
                switch (CurrentState)
                {
                    case MediumViewModel.MediumStates.LocalValidating:
                        return Resources.ValidatingDotDotDot;
                    case MediumViewModel.MediumStates.Uploading:
                        return Resources.UploadingDotDotDot;
                    case MediumViewModel.MediumStates.RemoteProcessing:
                        return Resources.ProcessingDotDotDot;
                    default:
                        return "";
                }
            }
        }
        
        /// <summary>
        /// True in every state except Uploading, including finished ones; whether a progress bar is
        /// shown at all is decided by HasProgress.
        /// </summary>
        public bool IsProgressIndeterminate
        {
            get
            {
                if (CurrentState == MediumViewModel.MediumStates.Uploading) return false;
                return true;
            }
        }

        /// <summary>
        /// True only while validating, uploading or remote processing, so queued and finished items
        /// show no progress.
        /// </summary>
        public bool HasProgress
        {
            get
            {
                if (!IsCanceled)
                {
                    switch (CurrentState)
                    {
                        case MediumViewModel.MediumStates.LocalValidating:
                        case MediumViewModel.MediumStates.Uploading:
                        case MediumViewModel.MediumStates.RemoteProcessing:
                            return true;
                        default:
                            return false;
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Covers all seven error states; a canceled item never counts as failed.
        /// </summary>
        public bool HasError
        {
            get
            {
                if (!IsCanceled)
                {
                    switch (CurrentState)
                    {
                        case MediumViewModel.MediumStates.Error:
                        case MediumViewModel.MediumStates.ErrorInitializingFromPath:
                        case MediumViewModel.MediumStates.ErrorValidating:
                        case MediumViewModel.MediumStates.ErrorValidatingException:
                        case MediumViewModel.MediumStates.ErrorUploading:
                        case MediumViewModel.MediumStates.ErrorRemoteProcessing:
                        case MediumViewModel.MediumStates.ErrorRemoteProcessingException:
                            return true;
                        default:
                            return false;
                    }
                }

                return false;
            }
        }
        
        public bool IsSucceeded
        {
            get
            {
                if (!IsCanceled)
                {
                    if (CurrentState == MediumViewModel.MediumStates.Succeeded) return true;
                }

                return false;
            }
        }
        
        /// <summary>
        /// Uninitialized is included so an item that has not started validating can still be
        /// canceled.
        /// </summary>
        public bool CanCancel
        {
            get
            {
                if (!IsCanceled)
                {
                    switch (CurrentState)
                    {
                        case MediumViewModel.MediumStates.Uninitialized:
                        case MediumViewModel.MediumStates.LocalValidating:
                        case MediumViewModel.MediumStates.Uploading:
                        case MediumViewModel.MediumStates.RemoteProcessing:
                            return true;
                        default:
                            return false;
                    }
                }

                return false;
            }
        }
        
        public bool IsCanceled
        {
            get
            {
                if (CurrentState == MediumViewModel.MediumStates.Canceled) return true;
                return false;
            }
        }
        
        /// <summary>
        /// False for Uninitialized and the in-flight states; true once the item has succeeded,
        /// failed or been canceled.
        /// </summary>
        public bool IsFinished => IsSucceeded || IsCanceled || HasError;

        /// <summary>
        /// Each instance starts with its own source; the public setter lets callers replace it, and
        /// Dispose leaves it null.
        /// </summary>
        public CancellationTokenSource CancellationTokenSource { get; set; } = new CancellationTokenSource();




        public MediumUploadProgressViewModel(
            MediaUploadProgressViewModel mediaUploadProgressViewModel,
            MediumViewModel.MediumStates? currentState = null)
        {
            this.mediaUploadProgressViewModel = mediaUploadProgressViewModel;
            // Goes through SetState rather than the property so that an error state passed in also
            // fills ErrorMessage and Exception.
            SetState(currentState ?? MediumViewModel.MediumStates.Uninitialized);
        }

        public void Dispose()
        {
            // Setting it to null after disposal lets the null-conditional calls in Cancel and
            // ReportError run without throwing later.
            CancellationTokenSource?.Dispose();
            CancellationTokenSource = null;
        }
        
        public void Report(int value)
        {
            // Progress that arrives after a cancel is dropped so the item stays Canceled.
            if (IsCanceled) return;
            
            // Assigned directly rather than through SetState, so any progress report moves the
            // item to Uploading and leaves ErrorMessage and Exception as they were.
            CurrentState = MediumViewModel.MediumStates.Uploading;
            Progress = value;
            // Integer division runs first, so the byte count is rounded down. For example, 1050
            // bytes at 50 gives 1050 / 100 = 10, times 50 = 500 rather than 525. At 100 the exact
            // size is used so a finished upload shows its full length.
            UploadedBytes = value == 100 ? MediumBytes : (MediumBytes / 100 * value);

            mediaUploadProgressViewModel.NotifyUploadProgress();
        }
        
        public void ReportState(MediumViewModel.MediumStates state)
        {
            // There is no cancel check here, but SetState ignores the change once the item is
            // canceled; the owner is still notified.
            SetState(state);
            
            mediaUploadProgressViewModel.NotifyStatusChanged();
        }
        
        
        public void ReportError(MediumViewModel.MediumStates state, Exception stateException = null)
        {
            if (IsCanceled) return;
            
            // The token is cancelled before the state changes, so work observing it can stop
            // before bindings see the error.
            CancellationTokenSource?.Cancel();
            
            SetState(state, stateException);
            
            mediaUploadProgressViewModel.NotifyUploadProgress();
            mediaUploadProgressViewModel.NotifyStatusChanged();
        }

        public void Cancel()
        {
            // A repeated cancel does nothing, which keeps the owner from being notified twice.
            if (IsCanceled) return;
            
            CancellationTokenSource?.Cancel();
            
            SetState(MediumViewModel.MediumStates.Canceled);

            mediaUploadProgressViewModel.NotifyUploadProgress();
            mediaUploadProgressViewModel.NotifyStatusChanged();
        }

        public override string ToString()
        {
            // Yields text such as "clip.mp4, State: Uploading".
            return $"{Name}, State: {CurrentState}";
        }

        private void SetState(MediumViewModel.MediumStates state, Exception stateException = null)
        {
            // Once canceled, no later state, error or constructor-supplied value can replace
            // Canceled.
            if (CurrentState == MediumViewModel.MediumStates.Canceled) return;

            // For non-error states the message stays null, so moving to such a state keeps any
            // earlier ErrorMessage and Exception.
            string message = null;
            switch (state)
            {
                case MediumViewModel.MediumStates.Error:
                    message = Resources.TeamMediaUploadError;
                    break;
                case MediumViewModel.MediumStates.ErrorInitializingFromPath:
                    message = Resources.TeamMediaUploadErrorInitializingFromPath;
                    break;
                case MediumViewModel.MediumStates.ErrorValidating:
                    message = Resources.TeamMediaUploadErrorValidating;
                    break;
                // The exception variant shares the validation message; only the state value tells
                // the two apart.
                case MediumViewModel.MediumStates.ErrorValidatingException:
                    message = Resources.TeamMediaUploadErrorValidating;
                    break;
                case MediumViewModel.MediumStates.ErrorUploading:
                    message = Resources.TeamMediaUploadErrorUploading;
                    break;
                case MediumViewModel.MediumStates.ErrorRemoteProcessing:
                    message = Resources.TeamMediaUploadErrorRemoteProcessing;
                    break;
                // As with validation, both remote-processing error states map to one message.
                case MediumViewModel.MediumStates.ErrorRemoteProcessingException:
                    message = Resources.TeamMediaUploadErrorRemoteProcessing;
                    break;
            }

            if (message != null)
            {
                ErrorMessage = message;
                // When no exception is supplied, one is built from the message, so Exception is
                // never null after SetState records an error state.
                Exception = stateException ?? new Exception(ErrorMessage);
            }

            // The state is assigned last, so ErrorMessage and Exception are already set when
            // listeners react to HasError changing.
            CurrentState = state;
        }

        
        
    }
}
