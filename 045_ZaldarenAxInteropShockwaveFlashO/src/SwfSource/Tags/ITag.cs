/*
 * A tag reads and writes its body content through bit stream readers and writers.
 */
namespace Zaldaren.AxInterop.ShockwaveFlashObjects.SwfSource.Tags
{
	public interface ITag
	{
		void ReadContent(BitStreamReader stream);
		void WriteContent(BitStreamWriter stream);
	}
}
