using System;
using System.IO;
using System.Threading.Tasks;

namespace Zaldaren.ThreeSixty.Remoting.Server.Internal
{
    /// <summary>
    /// Turns the streams the model's renderers return into byte arrays, which travel to a client
    /// in another process; the stream is disposed once read, and no stream gives no bytes.
    /// </summary>
    internal static class Convert
    {
        public static byte[] ToBytes(Func<Stream> render)
        {
            using (var stream = render())
            {
                return ReadAll(stream);
            }
        }

        public static async Task<byte[]> ToBytesAsync(Func<Task<Stream>> renderAsync)
        {
            using (var stream = await renderAsync().ConfigureAwait(false))
            {
                return ReadAll(stream);
            }
        }

        private static byte[] ReadAll(Stream stream)
        {
            if (stream == null)
            {
                return null;
            }

            using (var memoryStream = new MemoryStream())
            {
                stream.CopyTo(memoryStream);
                return memoryStream.ToArray();
            }
        }
    }
}
