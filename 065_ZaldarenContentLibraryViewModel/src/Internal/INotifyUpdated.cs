namespace Zaldaren.ContentLibrary.ViewModel.Internal;

/// <summary>
/// Lets callers raise Updated directly.
/// </summary>
internal interface INotifyUpdated : IUpdateable
{
	// ReSharper disable once UnusedMember.Global
	void NotifyUpdated();
}
