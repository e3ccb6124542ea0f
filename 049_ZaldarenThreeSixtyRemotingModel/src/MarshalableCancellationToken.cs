using System;
using System.Threading;

namespace Zaldaren.ThreeSixty.Remoting.Model
{
    /// <summary>
    /// Carries a client's <see cref="CancellationToken"/> across the process boundary: the service
    /// subscribes to <see cref="Cancelled"/>, which is raised when the token is cancelled.
    /// </summary>
    public sealed class MarshalableCancellationToken : MarshalByRefObject, IDisposable
    {
        private readonly CancellationTokenRegistration registration;

        public MarshalableCancellationToken(CancellationToken cancellationToken)
        {
            registration = cancellationToken.Register(() => Cancelled?.Invoke(this, EventArgs.Empty));
        }

        public event EventHandler<EventArgs> Cancelled;

        public void Dispose()
        {
            registration.Dispose();
        }
    }
}
