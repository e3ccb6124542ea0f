/*
 * Builds the marquee for the given connection status.
 */
namespace Zaldaren.ContentLibrary.ViewModel.Internal;

using ThreeSixty.Model;

public interface IMarqueeFactory
{
	IMarquee Create(ConnectionStatus connectionStatus);
}
