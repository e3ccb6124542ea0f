/*
 * Describes a slide or layer for trigger editing. It covers identity and names, the owning scene,
 * shapes, markers and navigation setup. It also exposes a stream that fires on name changes and
 * links to its root slide and sub slides.
 */
using System;
using System.Collections.Generic;
using System.Reactive;

using Zaldaren.Model.Player;

namespace Zaldaren.Triggers.Internal.ViewModel
{
    internal interface ISlide
    {
        string DisplayName { get; }

        string SelfReferenceName { get; }

        Guid Guid { get; }

        string Name { get; }

        IScene Scene { get; }

        IEnumerable<IShape> Shapes { get; }

        /// <summary>
        /// A layer and its base slide are related through RootSlide and SubSlides, and IsLayer
        /// marks which kind the instance is.
        /// </summary>
        ISlide RootSlide { get; }

        IEnumerable<ISlide> SubSlides { get; }

        IEnumerable<IMarker> Markers { get; }

        INavigationConfiguration NavigationConfiguration { get; }

        IObservable<Unit> WhenNameChanged { get; }

        bool IsLayer { get; }
    }

    /// <summary>
    /// Pairs a state name with a category; IShape.GetAllStateNames returns these.
    /// </summary>
    public interface IStateName
    {
        string Name { get; }

        string Category { get; }
    }
}
