namespace Zaldaren.IO
{
    using System;

    #region Class: IStreamWriter

    /// <summary>
    /// A Wrapper around Stream Writer that allow faking for unit testing purposes. 
    /// </summary>
    public interface IStreamWriter : IDisposable
    {
        #region Methods: Public

        /// <summary>
        /// Writes only a line terminator.
        /// </summary>
        void WriteLine();

        void WriteLine(string value);

        /// <summary>
        /// Pushes buffered text to the underlying stream before it is disposed.
        /// </summary>
        void Flush();

        #endregion
    }

    #endregion
}
