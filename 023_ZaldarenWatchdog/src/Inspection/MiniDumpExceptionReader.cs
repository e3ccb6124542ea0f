using System.IO;
using Zaldaren.Utility;

namespace Zaldaren.Watchdog.Inspection;

/// <summary>
/// Decodes the MiniDump exception stream (type 6) of a crash dump: the faulting thread, the
/// faulting instruction address and the raw exception code. For access violations the access
/// type and the target address are decoded as well.
/// </summary>
internal static class MiniDumpExceptionReader
{
    private const uint MiniDumpSignature = 0x504D444D; // "MDMP"
    private const uint ExceptionStreamType = 6;
    private const int HeaderSize = 32;       // MINIDUMP_HEADER
    private const int DirectoryEntrySize = 12; // MINIDUMP_DIRECTORY
    private const int StreamDirectoryRvaOffset = 12;
    private const int NumberOfStreamsOffset = 8;
    private const int ExceptionStreamSize = 160; // MINIDUMP_EXCEPTION_STREAM
    /// Exception code for a memory access violation; for these the stream also carries the access type and target address.
    private const uint ExceptionAccessViolation = 0xC0000005;

    /// <summary>Reads exception metadata from the dump at <paramref name="dumpPath"/>, or null when unreadable/absent. Never throws.</summary>
    public static FaultInfo? TryRead(string dumpPath)
    {
        try
        {
            using FileStream stream = File.Open(dumpPath, FileMode.Open, FileAccess.Read, FileShare.Read);

            ReadOnlySpan<byte> header = Read(stream, 0, HeaderSize);
            // Read returns null when the file is shorter than the 32-byte header; a null array
            // converts to an empty span, so truncated files stop here.
            if (header.IsEmpty || header.ReadUInt32LittleEndian(0) != MiniDumpSignature)
            {
                return null;
            }

            uint streamCount = header.ReadUInt32LittleEndian(NumberOfStreamsOffset);
            uint directoryRva = header.ReadUInt32LittleEndian(StreamDirectoryRvaOffset);

            uint exceptionRva = FindExceptionStreamRva(stream, directoryRva, streamCount);
            if (exceptionRva == 0)
            {
                return null;
            }

            return ReadExceptionStream(stream, exceptionRva);
        }
        catch (Exception)
        {
            // The dump is absent, still being written, or not a valid MiniDump.
            return null;
        }
    }

    private static uint FindExceptionStreamRva(Stream stream, uint directoryRva, uint streamCount)
    {
        // Caps the scan at 128 entries so a corrupt count cannot drive billions of reads; a dump
        // whose exception stream lies beyond entry 128 is reported as absent.
        uint count = Math.Min(streamCount, 128); // defensive bound against a corrupt directory
        for (uint i = 0; i < count; i++)
        {
            // Offset arithmetic is unsigned 32-bit, so a huge RVA wraps around; Read's length
            // check still rejects ranges past the end of the file.
            ReadOnlySpan<byte> entry = Read(stream, directoryRva + (i * DirectoryEntrySize), DirectoryEntrySize);
            if (entry.IsEmpty)
            {
                return 0;
            }

            if (entry.ReadUInt32LittleEndian(0) == ExceptionStreamType)
            {
                // An RVA of zero would point at the header, so zero doubles as the "not found"
                // result for the caller.
                return entry.ReadUInt32LittleEndian(8); // DataSize at +4, Rva at +8
            }
        }

        return 0;
    }

    private static FaultInfo? ReadExceptionStream(Stream stream, uint rva)
    {
        // Requires the full 160-byte stream; a dump cut short inside the exception record yields
        // null rather than partial data.
        ReadOnlySpan<byte> data = Read(stream, rva, ExceptionStreamSize);
        if (data.IsEmpty)
        {
            return null;
        }

        int faultingThreadId = (int)data.ReadUInt32LittleEndian(0);
        uint exceptionCode = data.ReadUInt32LittleEndian(8);
        ulong faultingRva = data.ReadUInt64LittleEndian(24);
        uint parameterCount = data.ReadUInt32LittleEndian(32);

        string? accessType = null;
        ulong? faultingAddress = null;
        // The first two exception parameters are read only when the record declares at least two,
        // so stale slots are never interpreted.
        if (exceptionCode == ExceptionAccessViolation &&
            parameterCount >= 2)
        {
            ulong accessTypeValue = data.ReadUInt64LittleEndian(40);
            faultingAddress = data.ReadUInt64LittleEndian(48);
            // Parameter zero holds the access kind: 0 read, 1 write, 8 execute (DEP); any other
            // value maps to "unknown".
            accessType = accessTypeValue switch
            {
                0 => "read",
                1 => "write",
                8 => "execute",
                _ => "unknown"
            };
        }

        return new FaultInfo
        {
            ExceptionCode = exceptionCode,
            ExceptionCodeName = FaultCodeNames.TryGetName(exceptionCode),
            FaultingAddress = faultingAddress,
            AccessType = accessType,
            FaultingOsThreadId = faultingThreadId,
            FaultingRva = faultingRva
        };
    }

    /// <summary>Reads exactly <paramref name="count"/> bytes at <paramref name="offset"/>, or null if out of range.</summary>
    private static byte[]? Read(Stream stream, long offset, int count)
    {
        if (offset < 0 || offset + count > stream.Length)
        {
            return null;
        }

        // Seeking per read keeps each lookup independent of where the previous read left the
        // stream.
        stream.Position = offset;
        byte[] buffer = new byte[count];
        stream.ReadExactly(buffer, 0, count);

        return buffer;
    }
}
