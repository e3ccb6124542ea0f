/*
 * Import progress arguments: the encoding progress values plus a time remaining. The raiser
 * computes the time remaining beforehand, and this class only stores it.
 */
using System;
using Zaldaren.Video.Encoding;

namespace Zaldaren.Video.Design;

public sealed class ImportInProgressEventArgs : EncodingInProgressEventArgs
{
    #region Public Properties

    public TimeSpan TimeRemaining { get; }

    #endregion Public Properties

    #region Public Constructors

    public ImportInProgressEventArgs(string inputFile, string outputFile, int inputTime, int outputTime,
        float percentComplete, TimeSpan timeRemaining)
        : base(inputFile, outputFile, inputTime, outputTime, percentComplete)
    {
        TimeRemaining = timeRemaining;
    }

    #endregion Public Constructors
}
