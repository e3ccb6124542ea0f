namespace Dalretro.Audio
{
    /// <summary>
    /// The genre byte of an ID3v1 tag. Only its "no genre" value (255, the byte a tag without a
    /// genre holds) is named here; the others are the tag's numbers.
    /// </summary>
    public enum Genre : byte
    {
        None = 255
    }
}
