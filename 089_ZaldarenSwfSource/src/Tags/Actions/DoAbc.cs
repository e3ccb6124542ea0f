/*
 * Holds an AVM2 bytecode tag as a flags word, a name, and the raw bytecode. The bytecode comes
 * from a byte array, a stream, or both; writes use a scratch file stream and the length is
 * calculated automatically.
 */
using System;
using System.IO;
using Zaldaren.IO;
namespace Zaldaren.SwfSource.Tags.Actions
{
    public sealed class DoAbc : TagBase
    {
        public uint Flags { get; set; }

        public string Name { get; set; }

        public byte[] ByteCode { get; set; }

        public  Stream ByteCodeStream { get; set; }
        
        
        public DoAbc()
            : base(TagCodes.AVM2Data)
        {
            base.AutoCalcLength = true;
        }
        

        protected override Stream GetScratchStream()
        {
            return ScratchFile.CreateScratchStream();
        }        

        protected override void WriteContent(BitStreamWriter stream)
        {
            stream.Write(Flags);
            stream.Write(Name,true);
            // If both ByteCode and ByteCodeStream are set, both are written, array first.
            if (ByteCode != null)
            {
                foreach (byte b in ByteCode)
                {
                    stream.Write(b);
                }
            }
            if (ByteCodeStream != null)
            {
                // Rewinds so the entire stream is copied even if it was read or written before.
                ByteCodeStream.Position = 0;
                stream.Write(ByteCodeStream);
            }
            
            
        }
        protected override void ReadContent(BitStreamReader stream)
        {
            Flags = stream.ReadDWord();
            
            Name = stream.ReadString();

            stream.ReadByte();
            
            // The body is the tag length minus the 4-byte flags and the name plus its terminator.
            // A 100-byte tag named "main" leaves 100 - 4 - 5 = 91 bytes.
            long remaining = (long)Length - 4 - (Name.Length + 1);
            if (remaining < 0 || remaining > int.MaxValue)
            {
                throw new InvalidDataException("Invalid DoAbc tag length.");
            }
            int restLength = (int)remaining;
            ByteCode = new byte[restLength];
            stream.ReadBytes(ByteCode,0, restLength);
        }
    }
}
