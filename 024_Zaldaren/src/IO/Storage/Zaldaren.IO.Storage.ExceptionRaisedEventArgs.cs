namespace Zaldaren.IO.Storage
{
    using System;

    /// <summary>
    /// The exception a storage operation reported.
    /// </summary>
    public sealed class ExceptionRaisedEventArgs : EventArgs
    {
        public ExceptionRaisedEventArgs(Exception exception)
        {
            Exception = exception;
        }

        public Exception Exception { get; }
    }
}
