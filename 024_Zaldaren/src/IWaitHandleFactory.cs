/*
 * Creates IWaitHandle instances for initialization, activation and first-instance checks;
 * CreateFirstInstance pairs its handle with a bool.
 */
using Zaldaren.Doubles.Threading;
using System;

namespace Zaldaren
{
    public interface IWaitHandleFactory
    {
        IWaitHandle CreateInitialization();

        IWaitHandle CreateActivation();

        Tuple<IWaitHandle, bool> CreateFirstInstance();

        bool CheckFirstInstanceExists();
    }
}
