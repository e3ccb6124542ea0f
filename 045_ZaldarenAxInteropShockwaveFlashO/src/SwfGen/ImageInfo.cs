/*
 * Holds an image's pixel size, animation and loop count, and transparency flag.
 */
namespace Zaldaren.AxInterop.ShockwaveFlashObjects.SwfGen
{
	public struct ImageInfo
	{
		public int Width;
		public int Height;
		public bool IsAnimated;
		public int LoopCount;
		public bool Transparent;
	}
}
