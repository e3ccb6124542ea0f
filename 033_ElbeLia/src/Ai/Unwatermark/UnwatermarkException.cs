/*
 * Serializable exception for the unwatermark code; it carries only a message string.
 */
using System;
namespace ElbeLia.Ai.Unwatermark
{
    [Serializable]
    internal sealed class UnwatermarkException : Exception
    {
        public UnwatermarkException(string message)
            :base(message)
        {
        }
    }
}
