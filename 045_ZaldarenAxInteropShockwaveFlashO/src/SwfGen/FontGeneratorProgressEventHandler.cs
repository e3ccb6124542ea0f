/*
 * Callback type for font generator progress, given the sender and FontGeneratorProgressEventArgs.
 */
namespace Zaldaren.AxInterop.ShockwaveFlashObjects.SwfGen
{
	public delegate void FontGeneratorProgressEventHandler(object sender, FontGeneratorProgressEventArgs e);
}
