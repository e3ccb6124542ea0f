namespace Zaldaren.ContentLibrary.ViewModel;

using System;

/// <summary>
/// The sorting picker, which can be hidden or disabled.
/// </summary>
public interface ISortingSelection : IComboBox<Sorting>, IEnableable
{
    event EventHandler VisibleChanged;

	// ReSharper disable all UnusedMemberInSuper.Global
	bool Visible { get; }
    string Label { get; }
    // ReSharper restore all UnusedMemberInSuper.Global
}
