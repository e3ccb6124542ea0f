using System.IO;

namespace Zaldaren.IO
{
    public sealed class StreamReaderWrapper : IStreamReader
    {
        private readonly StreamReader streamReader;

        public StreamReaderWrapper(StreamReader streamReader)
        {
            this.streamReader = streamReader;
        }

        public bool EndOfStream => streamReader.EndOfStream;

        public string ReadLine() => streamReader.ReadLine();

        public string ReadToEnd() => streamReader.ReadToEnd();

        public void Dispose() => streamReader.Dispose();
    }
}
