/*
 * Decides whether a file is a Burn bundle executable. It parses just enough of the MZ/PE headers
 * to scan the section table for a section named .wixburn. MzPeReader seeks straight to each field
 * and checks the file length before each group of reads. A header that is too short or carries the
 * wrong signature yields false rather than an exception. Opening the file can still throw if it is
 * missing or unreadable.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using System.IO;
using System.Text;

namespace Zaldaren.ThreeSixty.InstallerService.Internal;

internal sealed class InstallerDetector : IInstallerDetector
{
   public bool IsInstaller(string path)
   {
      using MzPeReader reader = new(path);
      return reader.HasWixBurnSection();
   }

   private sealed class MzPeReader : IDisposable
   {
      private const int MzHeaderLen = 0x40;
      /// <summary>
      /// e_lfanew: the Int32 at 0x3C in the DOS header holds the file offset of the PE signature.
      /// </summary>
      private const int MzElfanewOffset = 0x3C;

      /// <summary>
      /// COFF file header size, which follows the four-byte PE signature.
      /// </summary>
      private const int PeHeaderLen = 0x14;

      /// <summary>
      /// Both field offsets are relative to the COFF header, so ReadPeShort adds the signature
      /// length to them.
      /// </summary>
      private const int PeNumberOfSectionsOffset = 0x02;
      private const int PeSizeOfOptionalHeaderOffset = 0x10;

      /// <summary>
      /// Each section header is 40 bytes and begins with its eight-byte name.
      /// </summary>
      private const int SectionHeaderLen = 0x28;

      private static readonly byte[] MzSignature = { 0x4D, 0x5A };
      private static readonly byte[] PeSignature = { 0x50, 0x45, 0x00, 0x00 };
      /// <summary>
      /// ".wixburn" is exactly eight bytes, so it fills the whole name field and the match is exact
      /// rather than a prefix.
      /// </summary>
      private static readonly byte[] WixSignature = Encoding.UTF8.GetBytes(".wixburn");

      private readonly FileStream fileStream;
      private readonly BinaryReader binaryReader;

      public MzPeReader(string path)
      {
         fileStream = new FileStream(path, FileMode.Open, FileAccess.Read);
         // leaveOpen is true, so Dispose closes the reader and the stream separately; the encoding
         // is irrelevant because only raw bytes and integers are read.
         binaryReader = new BinaryReader(fileStream, Encoding.ASCII, true);
      }

      public bool HasWixBurnSection()
      {
         // Locate the start of the executable portion of the PE header
         if (!HasRemaining(0, MzHeaderLen))
         {
            return false;
         }

         if (!IsMatchingSignature(MzSignature, 0))
         {
            return false;
         }

         int newExecutableOffset = ReadMzInt(MzElfanewOffset);
         // ReadInt32 can return a negative offset, which must be rejected before it is used as a
         // position.
         if (newExecutableOffset < 0 || !HasRemaining(newExecutableOffset, PeSignature.Length + PeHeaderLen))
         {
            return false;
         }

         if (!IsMatchingSignature(PeSignature, newExecutableOffset))
         {
            return false;
         }

         // Locate the section header overlays
         int sectionCount = ReadPeShort(newExecutableOffset, PeNumberOfSectionsOffset);
         int optionalHeaderSize = ReadPeShort(newExecutableOffset, PeSizeOfOptionalHeaderOffset);

         // Example: e_lfanew 0x80 and an optional header of 0xF0 give 0x80 + 4 + 0x14 + 0xF0 =
         // 0x188.
         int sectionsArrayStart = newExecutableOffset
                                  + PeSignature.Length
                                  + PeHeaderLen
                                  + optionalHeaderSize;

         // A section count read as a negative short makes the length check pass trivially, but the
         // loop then runs zero times and the result is false.
         if (sectionsArrayStart < 0 || !HasRemaining(sectionsArrayStart, sectionCount * SectionHeaderLen))
         {
            return false;
         }

         for (int i = 0; i < sectionCount; i++)
         {
            if (IsMatchingSignature(WixSignature, sectionsArrayStart + (i * SectionHeaderLen)))
            {
               return true;
            }
         }

         return false;
      }

      /// <summary>
      /// ReadBytes returns fewer bytes at end of file, which makes SequenceEqual false instead of
      /// throwing.
      /// </summary>
      private bool IsMatchingSignature(IReadOnlyCollection<byte> signature, int offset)
      {
         fileStream.Position = offset;
         return signature.SequenceEqual(binaryReader.ReadBytes(signature.Count));
      }

      private int ReadMzInt(int fieldOffset)
      {
         fileStream.Position = fieldOffset;
         return binaryReader.ReadInt32();
      }

      private short ReadPeShort(int newExecutableOffset, int fieldOffset)
      {
         fileStream.Position = newExecutableOffset + PeSignature.Length + fieldOffset;
         return binaryReader.ReadInt16();
      }

      /// <summary>
      /// Also true whenever expectedRemaining is zero or negative.
      /// </summary>
      private bool HasRemaining(int seekPosition, int expectedRemaining)
      {
         return fileStream.Length - seekPosition >= expectedRemaining;
      }

      public void Dispose()
      {
         binaryReader.Dispose();
         fileStream.Dispose();
      }
   }
}
