/*
 * Preview panel: name, image, accept button, an Updated event, and a command that opens the
 * subscription page.
 */
namespace Zaldaren.ContentLibrary.ViewModel;

using System;

public interface IPreview : IDisposable
{
	event EventHandler Updated;
	string DisplayName { get; }
	IPreviewImage Image { get; }
	IAcceptButton Button { get; }
	void OpenSubscriptionPage();
}
