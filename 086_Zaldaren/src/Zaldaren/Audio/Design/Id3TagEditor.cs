/*
 * Reads the 128-byte ID3v1 block at the end of an audio file and uses its title and artist fields
 * to hold a 32-character identifier. GetMd5Hash reads the tag through ReadTag and ReadId3FromFile,
 * and returns the title and artist prefixes if together they form a legal file name. Otherwise it
 * computes a hash of the file and has AddMd5Hash write it into the tag. Writing opens the file
 * again and either overwrites the existing block or appends a new one.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using Zaldaren.IO;

namespace Zaldaren.Audio.Design;

public sealed class ID3TagV1
{
    public bool HaveTag = false;
    public string Title;
    public string Artist;
    public string Album;
    public string Year;
    public string Comments;
    public int ZeroByte;
    public int TrackNumber;
    public int Genre;

}

public sealed class Id3TagV1Editor
{

    public static string GetMd5Hash(string audioFilePath)
    {
        var id3Editor = new Id3TagV1Editor();
        var tag = id3Editor.ReadTag(audioFilePath);

        if (tag.HaveTag)
        {
            // Reverses the split made by AddMd5Hash: 15 characters from the title plus 17 from the
            // artist give 32 characters.
            var hex = tag.Title[..15] + tag.Artist[..17];
            if (FileHelper.IsLegalName(hex))
            {
                //use title and artist as md5 hash
                return hex;
            }
        }

        var hash = Md5Hash.GetMd5Hash(audioFilePath);
        //insert hash into the tag and save it
        AddMd5Hash(audioFilePath, hash);
        return hash;
    }

    public static void AddMd5Hash(string filename, string hash)
    {
        var id3Editor = new Id3TagV1Editor();
        var tag = id3Editor.ReadTag(filename);
        using (System.IO.Stream id3Stream = new System.IO.FileStream(filename, System.IO.FileMode.Open, System.IO.FileAccess.Write, System.IO.FileShare.ReadWrite))
        using (System.IO.BinaryWriter binStream = new System.IO.BinaryWriter(id3Stream))
        {
            // An existing tag is overwritten in place; a file without one grows by 128 bytes.
            if (tag.HaveTag)
            {
                id3Stream.Seek(-128, System.IO.SeekOrigin.End);
            }
            else
            {
                id3Stream.Seek(0, System.IO.SeekOrigin.End);
            }
            // Only the TAG marker, title and artist are filled, so any album, year, comment or
            // genre previously in the block is replaced by zero bytes.
            var id3Bytes = new byte[128];
            tag.Title = hash[..15];
            // For a 32-character hash, the title gets characters 0 to 14 and the artist the
            // remaining 17, written at byte offsets 3 and 33.
            tag.Artist = hash[15..];
            Encoding.ASCII.GetBytes("TAG").CopyTo(id3Bytes, 0);
            Encoding.ASCII.GetBytes(tag.Title).CopyTo(id3Bytes, 3);
            Encoding.ASCII.GetBytes(tag.Artist).CopyTo(id3Bytes, 33);
            binStream.Write(id3Bytes);
            binStream.Flush();
        }
    }

    private ID3TagV1 ReadTag(string filename)
    {
        var id3 = new ID3TagV1();
        var tagData = ReadId3FromFile(filename);
        // Latin-1 decoding keeps one character per byte with the same value, so the string offsets
        // below match the byte offsets of the ID3v1 layout.
        var strData = Encoding.Latin1.GetString(tagData);
        if (string.IsNullOrEmpty(strData))
        {
            id3.HaveTag = false;
            return id3;
        }
        else
        {
            // Padding to 128 characters keeps every Substring below in range if fewer bytes were
            // decoded.
            strData = strData.PadRight(128);
        }
        // An all-zero block, as returned for short files, lacks the TAG prefix, so HaveTag stays
        // false and the text fields stay null.
        id3.HaveTag = string.CompareOrdinal(strData[..3], "TAG") == 0;
        if (id3.HaveTag == true)
        {
            id3.Title = strData.Substring(3, 30);
            id3.Artist = strData.Substring(33, 30);
            id3.Album = strData.Substring(63, 30);
            id3.Year = strData.Substring(93, 4);
            id3.Comments = strData.Substring(97, 30);
            id3.ZeroByte = GetIntTag(strData, 125);
            id3.TrackNumber = GetIntTag(strData, 126);
            id3.Genre = GetIntTag(strData, 127);

        }
        return id3;
    }

    /// <summary>
    /// Returns the byte value of one character.
    /// </summary>
    private int GetIntTag(string dataString, int startPoint)
    {
        var thisInt = (int)dataString[startPoint];
        return thisInt;
    }

    private static byte[] ReadId3FromFile(string filename)
    {
        var id3Data = new byte[128];
        Array.Clear(id3Data, 0, 128);
        var fileStream = new FileStream(filename, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
        try
        {
            // Files of 128 bytes or less keep the zeroed buffer, which ReadTag treats as having no
            // tag.
            if (fileStream.Length > 128)
            {
                using var binReader = new BinaryReader(fileStream);

                binReader.BaseStream.Seek(-128, SeekOrigin.End);
                id3Data = binReader.ReadBytes(128);
                binReader.Close();
            }
        }
        finally
        {
            fileStream.Close();
            fileStream.Dispose();
        }
        return id3Data;
    }
}
