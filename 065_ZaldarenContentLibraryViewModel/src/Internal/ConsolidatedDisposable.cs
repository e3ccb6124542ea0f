/*
 * Disposes each wrapped object in the order given; if one throws, the loop stops and the later
 * ones are left undisposed.
 */
using System;
using System.Collections.Generic;

namespace Zaldaren.ContentLibrary.ViewModel.Internal
{
    internal sealed class ConsolidatedDisposable : IDisposable
    {
        private readonly IEnumerable<IDisposable> disposables;

        public ConsolidatedDisposable(params IDisposable[] disposables)
        {
            this.disposables = disposables;
        }

        public void Dispose()
        {
            foreach (var disposable in disposables)
            {
                disposable.Dispose();
            }
        }
    }
}
