namespace Zaldaren.Video.Encoding
{
    /// <summary>
    /// Raised once, when polling finds the encoder no longer running. It carries the encoder's
    /// final result, message and exception reason.
    /// </summary>
    public class EncodingCompleteEventArgs : EncodingEventArgs
    {
        #region Public properties
        /// <summary>
        /// The result value from the encoding, or -1 if the encoding could not begin
        /// </summary>
        public int EncodingResultValue { get; set; }
        /// <summary>
        /// The message describing the result of the encoding
        /// </summary>
        public string EncodingResultMessage { get; set; }
        /// <summary>
        /// Any exception that may have been encountered while encoding
        /// </summary>
        public EncodingExceptionReason ExceptionReason { get; set; }
        #endregion
        #region Constructors
        /// <summary>
        /// Constructor for EncodingComplete eventhandler
        /// </summary>
        /// <param name="inputFile">Input file name</param>
        /// <param name="outputFile">Output file name</param>
        /// <param name="encodingResultValue">Encoding result value</param>
        /// <param name="encodingResultMessage">Encoding result string</param>
        /// <param name="exceptionReason">The reason didn't have any success in encoding</param>
        public EncodingCompleteEventArgs(string inputFile, string outputFile, int encodingResultValue, string encodingResultMessage, EncodingExceptionReason exceptionReason)
            : base(inputFile, outputFile)
        {
            // Values are copied from the encoder at the moment its run was seen to end.
            EncodingResultValue = encodingResultValue;
            EncodingResultMessage = encodingResultMessage;
            ExceptionReason = exceptionReason;
        }
        #endregion
    }
}
