using System;
using System.Threading;
using System.Threading.Tasks;
namespace Zaldaren.Design.Localization.Narration;

internal sealed class NarrationGenerationGate : INarrationGenerationGate
{
    // Caps how many generation operations run at a time.
    private const int DefaultConcurrencyLimit = 10;

    private readonly SemaphoreSlim slots;

    public NarrationGenerationGate() : this(DefaultConcurrencyLimit) { }

    public NarrationGenerationGate(int concurrencyLimit)
    {
        slots = new SemaphoreSlim(concurrencyLimit, concurrencyLimit);
    }

    public async Task<IDisposable> EnterAsync(CancellationToken cancellationToken)
    {
        await slots.WaitAsync(cancellationToken).ConfigureAwait(false);
        return new Slot(slots);
    }

    // The gate lifetime is the call-site `using`; disposal is idempotent so a double dispose cannot over-release.
    private sealed class Slot : IDisposable
    {
        private SemaphoreSlim slots;

        public Slot(SemaphoreSlim gateSlots) => this.slots = gateSlots;

        public void Dispose()
        {
            Interlocked.Exchange(ref slots, null)?.Release();
        }
    }
}
