/*
 * Reports state changes, each carrying the package meta and its state.
 */
namespace Zaldaren.ContentLibrary.ViewModel;

using System;
using ThreeSixty.Model;

public interface IStateNotifier : IDisposable
{
	event EventHandler<EventArgs<IContentLibraryPackageMeta, State>> StateChanged;
}
