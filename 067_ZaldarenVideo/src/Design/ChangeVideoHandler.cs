/*
 * Declares a handler that receives the source video path by reference, so it can replace it, and
 * returns a bool.
 */
namespace Zaldaren.Video.Design
{
    public delegate bool ChangeVideoHandler(ref string sourceVideoFilePath);
}
