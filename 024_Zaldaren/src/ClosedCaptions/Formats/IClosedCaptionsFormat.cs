using Zaldaren.ClosedCaptions.Parsers;
using Zaldaren.ClosedCaptions.Writers;
using Zaldaren.Configuration;
using Zaldaren.IO;

namespace Zaldaren.ClosedCaptions.Formats
{
    /// <summary>
    /// Contains logic specific to production (handling) <see cref="ClosedCaptionsFileSource"/>.
    /// </summary>
    public interface IClosedCaptionsFormat
    {
        /// <summary>
        /// Gets the closed caption file extensions (minus the the dot or period) supported by this format.
        /// </summary>
        string[] FileExtensions { get; }

        /// <summary>
        /// Gets the default representative file extension (minus the dot or period) used in the production of files in this closed caption format.
        /// </summary>
        string DefaultFileExtension { get; }

        /// <summary>
        /// Gets an instance of a <see cref="IClosedCaptionsFormatParser"/> suitable for reading files in this closed caption format.
        /// </summary>
        IClosedCaptionsFormatParser CreateTimeCodesParser();

        /// <summary>
        /// Gets an instance of a <see cref="IClosedCaptionsFileWriter"/> suitable for producing files in this closed caption format.
        /// </summary>
        IClosedCaptionsFileWriter CreateFileWriter(IStreamWriterFactory streamWriterFactory, IProductInformationBase productInformation);
    }
}
