/*
 * Declares a factory that builds an int progress observer from next and completed callbacks.
 */
using System;
using System.Reactive;

namespace ElbeLia.Packaging.Templates
{
    internal sealed class DelegateFactories
    {
        internal delegate IObserver<int> ProgressObserver(
            Action<int> onNext,
            Action onCompleted);
    }
}
