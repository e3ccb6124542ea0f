/*
 * Lets a type fill its state by reading from a BitStreamReader.
 */
namespace Zaldaren.AxInterop.ShockwaveFlashObjects.SwfSource
{
	public interface IBitStreamReadable
	{
		void Read(BitStreamReader reader);
	}
}
