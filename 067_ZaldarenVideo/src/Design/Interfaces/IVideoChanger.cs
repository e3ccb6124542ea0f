/*
 * Declares a change operation that may rewrite the source path and returns a bool.
 */
namespace Zaldaren.Video.Design.Interfaces
{
    public interface IVideoChanger
    {
        bool Change(ref string sourceVideoFilePath);
    }
}
