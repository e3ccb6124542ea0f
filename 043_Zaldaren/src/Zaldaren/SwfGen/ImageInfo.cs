/*
 * Mutable value type with public fields for an image's size, animation, looping and transparency.
 */
namespace Zaldaren.SwfGen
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
