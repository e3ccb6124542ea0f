/*
 * Tracks the upload of one medium. It takes integer progress reports through IProgress and exposes
 * byte counts, state, outcome flags and a cancellation source. ReportState and ReportError set
 * MediumViewModel states, and ReportError takes an optional exception. Instances are disposable.
 */
using Zaldaren.ThreeSixty.Model;
using System;
using System.Threading;

namespace ElbeLia.TeamMedia
{
    public interface IMediumUploadProgress : IProgress<int>, IDisposable
    {
        Guid BatchId { get; }
        CancellationTokenSource CancellationTokenSource { get; }
        MediumViewModel.MediumStates CurrentState { get; }
        string FilePath { get; }
        long MediumBytes { get; }
        int Progress { get; }
        bool IsSucceeded { get; }
        bool CanCancel { get; }
        bool IsCanceled { get; }
        bool IsFinished { get; }
        long UploadedBytes { get; }
        bool HasError { get; }
        string Thumbnail { get; set; }

        void ReportState(MediumViewModel.MediumStates state);

        void ReportError(MediumViewModel.MediumStates state, Exception exception = null);

        void Cancel();
    }
}
