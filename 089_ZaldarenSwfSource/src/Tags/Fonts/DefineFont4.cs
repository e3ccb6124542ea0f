using System.IO;
namespace Zaldaren.SwfSource.Tags.Fonts
{
    /// <summary>
    /// Expanded version of <see cref="DefineFont3"/>, including an internal font name for use with Flash floating point visible text area rendering.
    /// </summary>
    public sealed class DefineFont4 : TagBase, ICharacter
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public DefineFont4()
            : base((ushort)TagCodes.DefineFont4)
        {
        }

        /// <summary>
        /// Which content flags should be written into this font.
        /// </summary>
        public DefineFont4Flags Flags
        {
            get;
            set;
        }
        /// <summary>
        /// Name of the font
        /// </summary>
        public string FontName
        {
            get;
            set;
        }
        /// <summary>
        /// The raw CFF data for this font
        /// </summary>
        public byte [] FontData
        {
            get;
            set;
        }
        /// <summary>
        /// ID of the font character
        /// </summary>
        public ushort CharacterID
        {
            get;
            set;
        }

        /// <summary>
        /// Content reader
        /// </summary>
        /// <param name="stream">Stream to read from</param>
        protected override void ReadContent(BitStreamReader stream)
        {
            CharacterID = stream.ReadCharacterID();
            Flags = (DefineFont4Flags)stream.ReadByte();
            FontName = stream.ReadString();
            
            // Font data has no length field, so it runs to the end of the tag content; everything
            // left in the stream is taken as the font.
            if (Flags.HasFlag(DefineFont4Flags.HasFontData))
            {
                using (MemoryStream font = new MemoryStream())
                {
                    int b;
                    // Reads straight from the underlying stream, bypassing the bit reader, so any
                    // pending bit position is not considered here.
                    while ((b = stream.Stream.ReadByte()) != -1)
                        font.WriteByte((byte)b);
                    FontData = font.ToArray();
                }
            }
        }
        /// <summary>
        /// Content writer
        /// </summary>
        /// <param name="stream">Stream to write to</param>
        protected override void WriteContent(BitStreamWriter stream)
        {
            stream.Write(CharacterID);
            stream.Write((byte)Flags);
            // The name is written with the flag set to true, matching the string that ReadContent
            // expects before the font data.
            stream.Write(FontName, true);
            // Font data is written only when the flag is set, so FontData is ignored otherwise and
            // must be non-null when it is set.
            if (Flags.HasFlag(DefineFont4Flags.HasFontData))
            {
                foreach (byte b in FontData)
                    stream.Write(b);
            }
        }
    }
}
