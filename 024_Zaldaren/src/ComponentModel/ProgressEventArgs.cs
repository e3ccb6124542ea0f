using System;

namespace Zaldaren.ComponentModel
{
    /// <summary>
    /// A progress notification: what the display should do (<see cref="Operation"/>), which of the
    /// fields carry a value (<see cref="Specified"/>), and those values.
    /// </summary>
    public class ProgressEventArgs : EventArgs
    {
        public ProgressEventArgs(object context, ProgressOperation operation, ProgressSpecified specified, string message, int upperBound, int current)
        {
            Context = context;
            Operation = operation;
            Specified = specified;
            Message = message;
            UpperBound = upperBound;
            Current = current;
        }

        public object Context { get; }

        public ProgressOperation Operation { get; }

        public ProgressSpecified Specified { get; }

        public string Message { get; }

        public int UpperBound { get; }

        public int Current { get; }

        public int StepBy { get; set; }

        public bool IsSpecified(ProgressSpecified specified) => (Specified & specified) == specified;
    }
}
