/*
 * Saves a project to the given file path in a single call.
 */
namespace Zaldaren.IO
{
    using Zaldaren.Doubles.IO;

    public interface IProjectSaveOperation
    {
        void Save(string filePath);
    }
}
