/*
 * Holds one word with its start and end times, compared by value as a record.
 */
using Newtonsoft.Json;
using System;
using System.Text.Json;

namespace Zaldaren.Design.Ai.Captions
{
    [Serializable]
    public sealed record WordTiming(string Word, double Start, double End)
    {
        /// <summary>
        /// Copies Word, Start and End through the record's own copy constructor.
        /// </summary>
        public WordTiming(WordTiming other, CopyOptions copyOptions) : this(other)
        {
        }
    }
}
