namespace Zaldaren.Video.Encoding
{
    /// <summary>
    /// Raised on each timer tick while the encoder is still running. Its values are a snapshot
    /// taken at that moment.
    /// </summary>
    public class EncodingInProgressEventArgs : EncodingEventArgs
    {
        #region Public properties
        /// <summary>
        /// The inttime offset in the input file
        /// </summary>
        public int InputTime { get; set; }
        /// <summary>
        /// The inttime offset in the output file
        /// </summary>
        public int OutputTime { get; set; }
        /// <summary>
        /// The percentage complete of the encoding
        /// </summary>
        public float PercentComplete { get; set; }
        #endregion
        #region Constructors
        /// <summary>
        /// Constructor for EncodingInProgress eventhandler
        /// </summary>
        /// <param name="inputFile">Input file name</param>
        /// <param name="outputFile">Output file name</param>
        /// <param name="inputTime">The inttime offset in input file</param>
        /// <param name="outputTime">The inttime offset in the output file</param>
        /// <param name="percentComplete">The percentage complete of the encoding</param>
        public EncodingInProgressEventArgs(string inputFile, string outputFile, int inputTime, int outputTime, float percentComplete)
            : base(inputFile, outputFile)
        {
            // Input and output times can differ when a time slice trims the start of the source.
            InputTime = inputTime;
            OutputTime = outputTime;
            PercentComplete = percentComplete;
        }
        #endregion
    }
}
