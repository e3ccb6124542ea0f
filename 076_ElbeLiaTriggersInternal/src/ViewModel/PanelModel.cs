/*
 * Declares the trigger panel's view-model contracts. These cover object groups that collapse and
 * report changes through an observable, their equatable keys, and persistence of the collapsed
 * flag per key and slide. They also cover collapsible panel sections, the trigger selection, and a
 * synchronizer that publishes requests to scroll bounds, groups or triggers into view.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reactive;

namespace ElbeLia.Triggers.Internal.ViewModel
{
    internal interface ICollapsedPersistence
    {
        /// <summary>
        /// Collapsed state is keyed by both group key and slide, so the same key can carry
        /// different states on different slides.
        /// </summary>
        void Save(bool collapsed, IObjectGroupKey groupKey, ISlide slide);
        bool Get(IObjectGroupKey groupKey, ISlide slide);
        void Prune(IEnumerable<IObjectGroupKey> groupKeys, ISlide slide);
    }

    internal interface IObjectGroup
    {
        IObservable<Unit> WhenCollapsedChanged { get; }
        bool Collapsed { get; set; }
        Guid GroupingId { get; }
        IReadOnlyList<ITriggerGroup> Groups { get; }
        IEnumerable<string> Titles { get; }
        int ObjectCount { get; }
        PanelSection Section { get; }
        IObjectGroupKey ObjectGroupKey { get; }
        bool HasObject(Guid objectGuid);
    }

    /// <summary>
    /// Equality is part of the contract, so each implementation defines when two keys name the same
    /// group, apart from reference identity.
    /// </summary>
    internal interface IObjectGroupKey : IEquatable<IObjectGroupKey>
    {
        IEnumerable<string> Titles { get; }
        Guid Id { get; }
        int ObjectCount { get; }
        PanelSection PanelSection { get; }
        bool HasObject(Guid objectGuid);
    }

    internal interface IPanelSections
    {
        void Toggle(PanelSection panelSection);
        bool CanCollapse(PanelSection panelSection);
    }

    internal interface ISelection
    {
        /// <summary>
        /// Updated is a plain event, while ISelectionSynchronizer reports through observables. The
        /// members take params arrays, so one trigger or many can be passed.
        /// </summary>
        event EventHandler Updated;
        ITrigger CurrentTrigger { get; set; }
        ITrigger[] CurrentTriggers { get; }
        void AddToSelection(params ITrigger[] triggers);
        void Clear();
        bool Contains(params ITrigger[] triggers);
        void RemoveFromSelection(params ITrigger[] triggers);
    }

    internal interface ISelectionSynchronizer
    {
        IObservable<Rectangle> WhenScrollBoundsIntoView { get; }
        IObservable<IObjectGroup[]> WhenScrollGroupsIntoView { get; }
        IObservable<ITrigger[]> WhenScrollTriggersIntoView { get; }
        void SelectShapeForTriggers(params ITrigger[] trigger);
        void ScrollBoundsIntoView(Rectangle bounds);
        void ScrollSelectionIntoView();
    }
}
