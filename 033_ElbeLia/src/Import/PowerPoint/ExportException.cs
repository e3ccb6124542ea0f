/*
 * Export failure exception; one constructor wraps a COMException, reusing its message and keeping
 * it as the inner exception.
 */
using System;

namespace ElbeLia.Import.PowerPoint
{
    public sealed class ExportException : ApplicationException
    {
        public ExportException()
        {
        }

        public ExportException(System.Runtime.InteropServices.COMException comException) : base(comException.Message, comException)
        {
        }
    }
}
