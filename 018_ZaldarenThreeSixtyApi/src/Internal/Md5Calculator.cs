/*
 * Computes the MD5 of a file read through the IFileSystem abstraction, on a thread-pool task.
 */
namespace Zaldaren.ThreeSixty.Api.Internal
{
    using System.IO;
    using System.Threading.Tasks;

    using Zaldaren.Doubles.IO;
    using Zaldaren.IO;

    internal sealed class Md5Calculator : IMd5Calculator
    {
        private readonly IFileSystem fileSystem;

        public Md5Calculator(IFileSystem fileSystem)
        {
            this.fileSystem = fileSystem;
        }

        public Task<string> CalculateAsync(string filePath)
        {
            // Task.Run keeps the blocking file read and hashing off the caller's thread.
            return Task.Run(
                () =>
                    {
                        // FileShare.Read lets other readers open the file while it is hashed. The
                        // stream is disposed inside the task after the hash is computed.
                        using (Stream fileStream = this.fileSystem.FileOpen(
                            filePath,
                            FileMode.Open,
                            FileAccess.Read,
                            FileShare.Read))
                        {
                            return fileStream.CalculateMd5();
                        }
                    });
        }
    }
}
