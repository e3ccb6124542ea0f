/*
 * Progress callback signature taking a sender and FontGeneratorProgressEventArgs.
 */
using Zaldaren.AxInterop.ShockwaveFlashObjects.SwfGen;

namespace Zaldaren.SwfGen
{
    public delegate void FontGeneratorProgressEventHandler(object sender, FontGeneratorProgressEventArgs e);
}
