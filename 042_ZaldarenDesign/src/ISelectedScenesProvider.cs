/*
 * Exposes the selected scenes with an observable whose Unit values signal selection changes.
 */
using System;
using System.Collections.Generic;
namespace Zaldaren.Design;

public interface ISelectedScenesProvider {
	IObservable<System.Reactive.Unit> WhenSelectionChanged { get; }
	IEnumerable<IScene> SelectedScenes { get; }
}
