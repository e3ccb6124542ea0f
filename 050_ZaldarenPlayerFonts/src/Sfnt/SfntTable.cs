/*
 * Base for one sfnt table: it keeps the tag and a byte buffer sized from the directory entry, and
 * writes those bytes unchanged. Subclasses override Length and Write when they re-serialize.
 */
using System;
using System.IO;
using System.Text;

namespace Zaldaren.Player.Fonts.Sfnt;

internal class SfntTable
{
    private readonly string tag;

    private readonly byte[] bytes;

    public SfntDirEntry Entry;

    public string Tag { get => tag; }
    public byte[] Bytes { get => bytes; }
    public virtual int Length { get => Bytes.Length; }

    public virtual void Write(Stream stream)
    {
        stream.Write(Bytes, 0, Bytes.Length);
    }

    public SfntTable(SfntDirEntry entry)
    {
        Entry = entry;
        tag = Encoding.ASCII.GetString(BitConverter.GetBytes(entry.Tag));
        // The directory length is stored big-endian, so it is byte-reversed; the new buffer starts
        // zeroed.
        bytes = new byte[FontReader.ReverseBytes(entry.Length)];
    }

    public override string ToString()
    {
        return Tag;
    }
}
