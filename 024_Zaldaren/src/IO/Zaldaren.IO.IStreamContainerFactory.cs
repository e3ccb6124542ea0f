/*
 * Creates writable stream containers, either over a stream or as a named child inside a parent
 * container, and opens readable containers from a stream. Every overload takes an optional
 * password that defaults to null.
 */
namespace Zaldaren.IO
{
    using System.IO;

    public interface IStreamContainerFactory
    {
        IWriteableStreamContainer Create(Stream containerStream, string password = null);
        IWriteableStreamContainer Create(IWriteableStreamContainer parentContainer, string childContainerName, string password = null);
        IReadableStreamContainer Open(Stream containerStream, string password = null);
    }
}
