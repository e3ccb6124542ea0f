using System;
using System.Threading;
using Zaldaren.Doubles.Threading;

namespace Zaldaren
{
    /// <summary>
    /// Creates the named events that SingleInstance uses: the first-instance event (whoever creates
    /// it is the first instance), the activation event a later instance sets to wake the first, and
    /// an unnamed initialization event local to the process.
    /// </summary>
    public class WaitHandleFactory : IWaitHandleFactory
    {
        private readonly string firstInstanceName;
        private readonly string activationName;

        public WaitHandleFactory(string firstInstanceName, string activationName)
        {
            this.firstInstanceName = firstInstanceName;
            this.activationName = activationName;
        }

        public IWaitHandle CreateInitialization()
        {
            return new EventWaitHandleWrapper(new EventWaitHandle(false, EventResetMode.ManualReset));
        }

        public IWaitHandle CreateActivation()
        {
            // Auto reset: each Set wakes the listening first instance once.
            return new EventWaitHandleWrapper(new EventWaitHandle(false, EventResetMode.AutoReset, activationName));
        }

        public Tuple<IWaitHandle, bool> CreateFirstInstance()
        {
            var waitHandle = new EventWaitHandle(false, EventResetMode.ManualReset, firstInstanceName, out var createdNew);
            return Tuple.Create<IWaitHandle, bool>(new EventWaitHandleWrapper(waitHandle), createdNew);
        }

        public bool CheckFirstInstanceExists()
        {
            if (!EventWaitHandle.TryOpenExisting(firstInstanceName, out var waitHandle))
            {
                return false;
            }

            waitHandle.Dispose();
            return true;
        }
    }
}
