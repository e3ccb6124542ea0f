/*
 * Disposable container that takes named stream entries; cleanName defaults to false.
 */
namespace Zaldaren.IO
{
    using System;
    using System.IO;

    public interface IWriteableStreamContainer : IDisposable
    {
        void AddEntry(string entryName, Stream stream, bool cleanName = false);
    }
}
