/*
 * Reads and writes a table that maps character IDs to class names: a 16-bit count, then an ID and
 * a string for each entry.
 */
using System.Collections.Generic;

namespace Zaldaren.SwfSource.Tags.Control
{
    /// <summary>
    /// Represents the Actionscript 3 SymbolClass tag, which provides mappings between character IDs and class bindings.
    /// </summary>
    public sealed class SymbolClass : TagBase
    {
        public SymbolClass() : base((ushort)SwfTagCode.SymbolClass)
        {
            AutoCalcLength = true;
            Mappings = new Dictionary<ushort, string>();
        }

        protected override void ReadContent(BitStreamReader stream)
        {
            ushort num = stream.ReadWord();

            for (int i = 0; i < num; i++)
            {
                // Dictionary.Add throws on a repeated key, so a stream that lists one ID twice
                // fails to read.
                Mappings.Add(stream.ReadCharacterID(), stream.ReadString());
            }
        }

        protected override void WriteContent(BitStreamWriter stream)
        {
            stream.Write((ushort)Mappings.Count);

            // Entries are written in the dictionary's enumeration order, which is not guaranteed
            // to match the order they were read in.
            foreach (var mapping in Mappings.Keys)
            {
                stream.Write(mapping);
                stream.Write(Mappings[mapping], true);
            }
        }

        public IDictionary<ushort, string> Mappings { get; private set; }
    }
}
