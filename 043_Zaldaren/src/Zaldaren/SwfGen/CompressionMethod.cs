/*
 * Image encoding choice; explicit values fix Lossless at 0 and Jpeg at 1.
 */
namespace Zaldaren.SwfGen
{
    public enum CompressionMethod
    {
        Lossless = 0,
        Jpeg = 1,
    }
}
