/*
 * A browsable item: its bitmap or load failure, border flag, display and sorting text, selection
 * state and commands, and WhenUpdated, an observable that signals changes.
 */
namespace Zaldaren.ContentLibrary.ViewModel;

using System;
using System.Reactive;
using Zaldaren.Drawing.Imaging;

public interface IItem : IDisposable
{
	BitmapPrimitive BitmapPrimitive { get; }
	bool FailedToLoadImage { get; }
	bool DrawBorder { get; }
	string DisplayText { get; }
	string SortingText { get; }
	bool Selected { get; }
	IObservable<Unit> WhenUpdated { get; }
	void Select();
	void Deselect();
	void Execute();
}
