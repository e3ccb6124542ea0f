/*
 * Lets a type emit its state by writing to a BitStreamWriter.
 */
namespace Zaldaren.AxInterop.ShockwaveFlashObjects.SwfSource
{
	public interface IBitStreamWriteable
	{
		void Write(BitStreamWriter writer);
	}
}
