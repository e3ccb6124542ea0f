using System;

namespace Zaldaren.Video.Encoding
{
    /// <summary>
    /// Base class for encoding event args
    /// </summary>
    public abstract class EncodingEventArgs : EventArgs
    {
        #region Public properties
        /// <summary>
        /// Input file name
        /// </summary>
        public string InputFile { get; set; }
        /// <summary>
        /// Output file name
        /// </summary>
        public string OutputFile { get; set; }
        #endregion
        #region Constructors
        /// <summary>
        /// Constructor for encoding event args
        /// </summary>
        /// <param name="inputFile">Input file name</param>
        /// <param name="outputFile">Output file name</param>
        protected EncodingEventArgs(string inputFile, string outputFile)
        {
            // Both names are the encoder's stored paths. The output may be empty if it was never
            // set.
            InputFile = inputFile;
            OutputFile = outputFile;
        }
        #endregion
    }
}
