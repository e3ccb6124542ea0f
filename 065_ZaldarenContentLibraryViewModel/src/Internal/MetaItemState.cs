/*
 * Tracks the availability state of one content library package and raises StateChanged when it
 * moves, driven by the download, removal and unpublish events of the shared library. The state is
 * either given up front or computed by an IStateCalculator inside a JoinableTask. Every State read
 * or write first joins that task, so callers never see the default value before the calculation
 * ends. Library events for other packages are filtered out by a case-insensitive id match.
 * DownloadProgressed reports ProgressPercent separately, and Dispose detaches all five library
 * handlers.
 */
using System;
using Zaldaren.ThreeSixty.Model;
using Microsoft.VisualStudio.Threading;
using Microsoft.VisualStudio.Threading;
using EventArgs = System.EventArgs;

namespace Zaldaren.ContentLibrary.ViewModel.Internal
{
    internal sealed class MetaItemState : IMetaItemState
    {
        /// <summary>
        /// Set by Dispose so a second call skips unregistering.
        /// </summary>
        bool disposed;

        readonly IContentLibraryPackageLibrary<IContentLibraryPackageMeta> library;

        readonly IContentLibraryPackageMeta contentLibraryPackageMeta;

        /// <summary>
        /// Backing field. Outside the constructors and the initialization task, go through State so
        /// that any pending calculation is joined first.
        /// </summary>
        State state;

        readonly bool isUserInTrial;

        /// <summary>
        /// Null when the first constructor is used. EnsureInitialized only touches it while
        /// isInitialized is false, which holds only for the second constructor.
        /// </summary>
        readonly JoinableTask initialization;

        bool isInitialized;

        public event EventHandler StateChanged;

        public event EventHandler DownloadProgressed;

        public State State
        {
            get
            {
                EnsureInitialized();
                return state;
            }
            private set
            {
                EnsureInitialized();
                // Setting the same state again raises no event. For example, two Succeeded
                // completions in a row produce a single StateChanged.
                if (state == value) return;
                state = value;
                NotifyStateChanged();
            }
        }

        public int ProgressPercent { get; private set; }

        /// <summary>
        /// Synchronously constructs an instance that can handle starting in a particular state.
        /// </summary>
        public MetaItemState(
            IContentLibraryPackageLibrary<IContentLibraryPackageMeta> library,
            IContentLibraryPackageMeta contentLibraryPackageMeta,
            State initialState,
            bool isUserInTrial)
        {
            this.library = library;

            this.contentLibraryPackageMeta = contentLibraryPackageMeta;

            // Assigned to the field rather than the property, so construction raises no
            // StateChanged.
            this.state = initialState;

            this.isUserInTrial = isUserInTrial;

            this.isInitialized = true;

            RegisterForEvents();
        }

        /// <summary>
        /// Asynchronously constructs an instance that will determine and update its state at a later point.
        /// </summary>
        public MetaItemState(
            IContentLibraryPackageLibrary<IContentLibraryPackageMeta> library,
            IContentLibraryPackageMeta meta,
            IStateCalculator stateCalculator,
            JoinableTaskFactory jtf,
            bool isUserInTrial)
        {
            this.library = library;

            this.contentLibraryPackageMeta = meta;

            this.isUserInTrial = isUserInTrial;

            // The calculation starts at once. ConfigureAwait(true) resumes on the captured context
            // before the result is stored in the field.
            this.initialization = jtf.RunAsync(async () =>
            {
                state = await stateCalculator.CalculateAsync(meta).ConfigureAwait(true);
            });

            // Left false so that the first State access blocks on Join until the calculated state
            // has been stored.
            this.isInitialized = false;

            RegisterForEvents();
        }

        private void EnsureInitialized()
        {
            if (isInitialized) return;
            // Join blocks the caller until the calculation finishes. If the calculation threw,
            // Join rethrows, isInitialized stays false, and the next access joins again.
            initialization.Join();
            isInitialized = true;
        }

        public void Dispose()
        {
            if (disposed) return;

            UnregisterForEvents();

            disposed = true;
        }

        void RegisterForEvents()
        {
            library.TypedDownloadCreated += DownloadCreated;
            library.TypedDownloadProgressed += DownloadProgressedHandler;
            library.TypedDownloadCompleted += DownloadCompleted;
            library.Removed += Removed;
            library.Unpublished += Unpublished;
        }

        void UnregisterForEvents()
        {
            library.TypedDownloadCreated -= DownloadCreated;
            library.TypedDownloadProgressed -= DownloadProgressedHandler;
            library.TypedDownloadCompleted -= DownloadCompleted;
            library.Removed -= Removed;
            library.Unpublished -= Unpublished;
        }

        void DownloadProgressedHandler(object sender, EventArgs<Download, int> eventArgs)
        {
            if (!contentLibraryPackageMeta.Id.Equals(eventArgs.Item1.PackageId, StringComparison.OrdinalIgnoreCase))
                return;

            // Progress never goes backwards. A report lower than the last one, such as 40 after
            // 55, is dropped. DownloadCreated resets the value to 0 for a new download.
            if (eventArgs.Item2 < ProgressPercent)
                return;

            ProgressPercent = eventArgs.Item2;

            NotifyDownloadProgressed();
        }

        void DownloadCompleted(object sender, EventArgs<Download, DownloadResultStatus> eventArgs)
        {
            if (!contentLibraryPackageMeta.Id.Equals(eventArgs.Item1.PackageId, StringComparison.OrdinalIgnoreCase))
                return;

            // Each branch assigns through the State setter, which skips the event when the state
            // is unchanged.
            switch (eventArgs.Item2)
            {
                case DownloadResultStatus.Succeeded:
                    State = State.Available;
                    break;
                case DownloadResultStatus.Canceled:
                    State = State.Unavailable;
                    break;
                // Every result other than Succeeded or Canceled counts as an error.
                default:
                    State = State.Error;
                    break;
            }
        }

        void Removed(object sender, EventArgs<string> eventArgs)
        {
            if (!contentLibraryPackageMeta.Id.Equals(eventArgs.Value, StringComparison.OrdinalIgnoreCase))
                return;

            // Reads the property, which joins any pending calculation; removing a package while it downloads is
            // treated as a failure.
            if (State == State.Downloading)
            {
                State = State.Error;
                return;
            }

            // After removal, a trial user gets Locked for a package not offered in trial, and
            // everyone else gets Unavailable. For example, isUserInTrial true with
            // IsAvailableInTrial false gives Locked.
            State = isUserInTrial && !contentLibraryPackageMeta.IsAvailableInTrial ? State.Locked : State.Unavailable;
        }

        void Unpublished(object sender, EventArgs<string> eventArgs)
        {
            if (!contentLibraryPackageMeta.Id.Equals(eventArgs.Value, StringComparison.OrdinalIgnoreCase))
                return;

            // Unpublishing always ends in Error, whatever the current state.
            State = State.Error;
        }

        void DownloadCreated(object sender, EventArgs<Download> eventArgs)
        {
            if (!eventArgs.Value.PackageId.Equals(contentLibraryPackageMeta.Id, StringComparison.OrdinalIgnoreCase))
                return;

            // Progress is reset before the state changes, so StateChanged listeners that read
            // ProgressPercent see 0.
            ProgressPercent = 0;
            State = State.Downloading;
        }

        void NotifyStateChanged()
        {
            OnStateChanged(EventArgs.Empty);
        }

        void OnStateChanged(EventArgs eventArgs)
        {
            StateChanged?.Invoke(this, eventArgs);
        }

        void NotifyDownloadProgressed()
        {
            OnDownloadProgressed(EventArgs.Empty);
        }

        void OnDownloadProgressed(EventArgs eventArgs)
        {
            DownloadProgressed?.Invoke(this, eventArgs);
        }
    }
}
