/*
 * Exposes the selected slides with an observable whose Unit values signal selection changes.
 */
using System;
using System.Collections.Generic;
namespace Zaldaren.Design;

public interface ISelectedSlidesProvider {
	IObservable<System.Reactive.Unit> WhenSelectionChanged { get; }
	IEnumerable<ISlide> SelectedSlides { get; }
}
