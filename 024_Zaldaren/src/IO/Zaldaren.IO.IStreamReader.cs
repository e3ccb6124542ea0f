namespace Zaldaren.IO
{
    using System;

    /// <summary>
    /// A wrapper around StreamReader that allows faking for unit testing purposes.
    /// </summary>
    public interface IStreamReader : IDisposable
    {
        bool EndOfStream { get; }

        string ReadLine();

        string ReadToEnd();
    }
}
