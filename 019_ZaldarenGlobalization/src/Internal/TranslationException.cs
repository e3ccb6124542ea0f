/*
 * Exception type for translation failures, with the usual constructor set including the
 * serialization constructor that [Serializable] exceptions need to be deserialized.
 */
using System;
using System.Runtime.Serialization;

namespace Zaldaren.Globalization.Internal
{
    [Serializable]
    internal class TranslationException : Exception
    {
        public TranslationException()
        {
        }

        public TranslationException(string message) : base(message)
        {
        }

        public TranslationException(string message, Exception inner) : base(message, inner)
        {
        }

        protected TranslationException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
