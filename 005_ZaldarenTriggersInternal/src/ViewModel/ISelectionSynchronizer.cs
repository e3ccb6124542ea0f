/*
 * Links trigger selection to shape selection and signals when the selection should be scrolled
 * into view.
 */
using System;
using System.Reactive;

namespace Zaldaren.Triggers.Internal.ViewModel
{
    internal interface ISelectionSynchronizer
    {
        IObservable<Unit> WhenScrollSelectionIntoView { get; }

        void SelectShapeForTrigger(ITrigger trigger);
    }
}
