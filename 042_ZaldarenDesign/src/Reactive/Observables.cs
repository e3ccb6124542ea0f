/*
 * Exposes shape-name and slide-display-name change notifications as read-only observables over
 * internal subjects. Each value type wraps the changed shape or slide through an internal Create
 * factory. Code inside this assembly pushes values into Subjects, and outside subscribers see them
 * through Observables.
 */
using Zaldaren.Model;
using Zaldaren.Reactive;
using System;
using System.Reactive.Linq;
using System.Reactive.Subjects;

namespace Zaldaren.Design.Reactive;

public static class Observables
{
    /// <summary>
    /// AsObservable hides the subject, so subscribers cannot cast back and push values themselves.
    /// </summary>
    public static readonly IObservable<ShapeNameObservableValue> WhenShapeNameChanged = Subjects.WhenShapeNameChanged.AsObservable();

    public static readonly IObservable<SlideDisplayNameObservableValue> WhenSlideDisplayNameChanged = Subjects.WhenSlideDisplayNameChanged.AsObservable();
}

public sealed class ShapeNameObservableValue : ObservableValue<IShape>
{
    internal static ShapeNameObservableValue Create(IShape shape) => Create<ShapeNameObservableValue>(shape);
}

public sealed class SlideDisplayNameObservableValue : ObservableValue<ISlideBase>
{
    internal static SlideDisplayNameObservableValue Create(ISlideBase slide) => Create<SlideDisplayNameObservableValue>(slide);
}

/// <summary>
/// Internal so that only this assembly can publish changes; every subscriber through Observables
/// shares these two subjects.
/// </summary>
internal static class Subjects
{
    public static readonly ISubject<ShapeNameObservableValue> WhenShapeNameChanged = new Subject<ShapeNameObservableValue>();

    public static readonly ISubject<SlideDisplayNameObservableValue> WhenSlideDisplayNameChanged = new Subject<SlideDisplayNameObservableValue>();
}
