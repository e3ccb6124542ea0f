/*
 * Lazily builds up to two trigger units per factory, one ungrouped and one grouped, both bound to
 * the subclass's Getter and Setter through the injected TriggerUnit factory delegate.
 */
using System;
using Zaldaren.Design.Triggers;

namespace ElbeLia.Triggers.Internal.ViewModel;

/// <summary>
/// Creates trigger units that can be requested i.e. used.
/// </summary>
internal abstract class TriggerUnitFactory<T> : ITriggerUnitFactory<T> {
    private readonly Lazy<TriggerUnit<T>> ungroupedUnit;
    private readonly Lazy<TriggerUnit<T>> groupedUnit;
    protected abstract bool IsEventUnit { get; }

    protected abstract T Getter(ITrigger trigger);

    protected abstract void Setter(T value, ITrigger trigger);

    /// <summary>
    /// When IsEventUnit is false the grouped Lazy is never evaluated, so Grouped and Ungrouped
    /// return the same instance.
    /// </summary>
    public ITriggerUnit<T> Grouped => IsEventUnit ? groupedUnit.Value : Ungrouped;

    public ITriggerUnit<T> Ungrouped => ungroupedUnit.Value;

    protected TriggerUnitFactory(TriggerUnit<T>.Factory factory) {
        ungroupedUnit = new Lazy<TriggerUnit<T>>(() => factory.Invoke(Getter, Setter, false));
        groupedUnit = new Lazy<TriggerUnit<T>>(() => factory.Invoke(Getter, Setter, true));
    }
}
