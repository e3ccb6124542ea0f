using System.IO;

namespace Zaldaren.IO;

/// <summary>
/// Copies the rest of one stream into another.
/// </summary>
public static class StreamHelper
{
    public static void Copy(Stream source, Stream destination)
    {
        Copy(source, destination, new byte[81920]);
    }

    public static void Copy(Stream source, Stream destination, byte[] buffer)
    {
        int read;
        while ((read = source.Read(buffer, 0, buffer.Length)) > 0)
        {
            destination.Write(buffer, 0, read);
        }
    }
}
