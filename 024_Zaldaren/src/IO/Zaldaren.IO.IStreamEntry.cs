/*
 * A named entry whose Open method returns a stream of its content.
 */
namespace Zaldaren.IO
{
    using System.IO;

    public interface IStreamEntry
    {
        string Name { get; }
        Stream Open();
    }
}
