namespace Zaldaren.Internal.IO.Packaging
{
    using System.IO;

    internal interface IDeflateTransform
    {
        // Summary:
        //     Compresses and writes a stream to the given sink.
        //
        // Parameters:
        //   source:
        //     The source stream to compress
        //
        //   sink:
        //     The sink stream to write the compressed source stream into
        void Compress(Stream source, Stream sink);
        //
        // Summary:
        //     Decompresses and writes a stream to the given sink.
        //
        // Parameters:
        //   source:
        //     The source stream to decompress
        //
        //   sink:
        //     The sink stream to write the decompressed source stream into
        void Decompress(Stream source, Stream sink);
    }
}
