/*
 * Adapts a caller's cancellation token to the player task-state interface. It wraps the token in a
 * linked token source, so either cancelling this state or cancelling the outer token signals
 * Token.
 */
using System;
using System.Threading;
using Zaldaren.Player;

namespace Zaldaren.Design.Publish
{

    /// <summary>
    /// An implementation of <see cref="IPlayerTaskState"/> that uses a cancellationToken to cancel.
    /// </summary>
    internal sealed class CancellationTokenPlayerTaskState : IPlayerTaskState, IDisposable
    {
        #region Private

        private CancellationTokenSource tokenSource;

        #endregion

        #region Public Properties

        public CancellationToken Token => this.tokenSource.Token;

        #endregion

        #region Constructor

        public CancellationTokenPlayerTaskState(CancellationToken cancellationToken)
        {
            // The linked source belongs to this object and is released by Dispose; cancelling it
            // does not cancel the caller's token.
            this.tokenSource = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken);
        }

        #endregion

        #region IPlayerTaskState

        public void Cancel()
        {
            this.tokenSource.Cancel();
        }

        /// <summary>
        /// Nothing is awaited here; this only requests cancellation, as Cancel does.
        /// </summary>
        public void CancelAndWait()
        {
            this.Cancel();
        }

        public bool Cancelled
        {
            // After Dispose the field is null, so the state reports itself cancelled.
            get { return this.tokenSource == null || this.tokenSource.IsCancellationRequested; }
        }

        public void Close()
        {
        }

        #endregion

        #region IDisposable

        public void Dispose()
        {
            this.tokenSource?.Dispose();
            this.tokenSource = null;
        }

        #endregion
    }
}
