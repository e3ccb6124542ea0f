/*
 * Exception that carries only a message and adds no members.
 */
using System;

namespace Zaldaren.Design
{
    public sealed class UnknownTypeException : Exception
    {
        public UnknownTypeException(string message)
            : base(message)
        {
        }
    }
}
