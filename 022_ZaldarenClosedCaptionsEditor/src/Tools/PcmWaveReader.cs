/*
 * Validates a RIFF/WAVE header and locates its samples without reading them. It walks the chunk
 * table to find the first format chunk and the first data chunk. It then checks that the format is
 * uncompressed PCM, mono, 16 kHz and 16-bit, and returns the sample rate, the byte offset of the
 * samples and their count. The stream must be readable and seekable and is left open, and callers
 * seek to DataOffset themselves. Malformed, unsupported or truncated input ends in
 * InvalidDataException, with the offending header values in its Data dictionary.
 */
using System;
using Polyfills;
using System.Buffers.Binary;
using System.IO;
using System.Text;

namespace Zaldaren.ClosedCaptionsEditor.Tools;

internal static class PcmWaveReader
{
    private const int MinimumFormatChunkSize = 16;
    private const int PcmFormat = 1;
    private const int RequiredBitsPerSample = 16;
    private const int RequiredBlockAlignment = 2;
    private const int RequiredChannelCount = 1;
    private const int RequiredSampleRate = 16000;
    private const int RiffPreambleSize = 8;
    private const uint DataChunkId = 0x61746164;   // data
    private const uint FormatChunkId = 0x20746d66; // fmt
    private const uint RiffChunkId = 0x46464952;   // RIFF
    private const uint WaveFormatId = 0x45564157;  // WAVE

    internal static PcmWaveData Read(Stream stream)
    {
        ArgumentNullException.ThrowIfNull(stream);
        if (!stream.CanRead || !stream.CanSeek)
            throw new ArgumentException("The WAV stream must support reading and seeking.", nameof(stream));

        // BinaryReader signals a short file with EndOfStreamException, which is rethrown as
        // InvalidDataException so callers handle one exception type for bad files.
        try
        {
            return ReadCore(stream);
        }
        catch (EndOfStreamException exception)
        {
            throw new InvalidDataException("The WAV file is truncated.", exception);
        }
    }

    private static PcmWaveData ReadCore(Stream stream)
    {
        // leaveOpen keeps the caller's stream usable after the reader is disposed; BinaryReader
        // reads little-endian values, matching the RIFF layout.
        using var reader = new BinaryReader(stream, Encoding.UTF8, leaveOpen: true);
        var riffId = reader.ReadUInt32();
        if (riffId != RiffChunkId)
            throw new InvalidDataException("The audio file is not a RIFF file.");

        var riffSize = reader.ReadUInt32();
        var waveId = reader.ReadUInt32();
        if (waveId != WaveFormatId)
            throw new InvalidDataException("The RIFF file is not a WAVE file.");

        // The RIFF size counts the bytes after the 8-byte id-and-size preamble, so a size of 36
        // gives an end offset of 44. A size under 4 would end before the WAVE id just read, and
        // the second check rejects that.
        var riffEnd = (long)RiffPreambleSize + riffSize;
        if (riffEnd > stream.Length)
            throw new InvalidDataException("The WAV file is truncated.");
        if (riffEnd < stream.Position)
            throw new InvalidDataException("The WAV chunk table is malformed.");

        int? sampleRate = null;
        long? dataOffset = null;
        uint? dataSize = null;

        while (stream.Position < riffEnd)
        {
            // Each chunk begins with an 8-byte id and size, so fewer remaining bytes cannot hold
            // another chunk.
            if (riffEnd - stream.Position < RiffPreambleSize)
                throw new InvalidDataException("The WAV chunk table is malformed.");

            var chunkId = reader.ReadUInt32();
            var chunkSize = reader.ReadUInt32();
            var chunkDataPosition = stream.Position;
            var chunkDataEnd = chunkDataPosition + chunkSize;
            if (chunkDataEnd > riffEnd)
            {
                throw new InvalidDataException("The WAV chunk table is malformed.")
                {
                    Data = { ["chunkId"] = chunkId, ["chunkSize"] = chunkSize }
                };
            }

            // Only the first format chunk and the first data chunk are used; later duplicates are
            // skipped like unknown chunks.
            if (chunkId == FormatChunkId && !sampleRate.HasValue)
            {
                sampleRate = ReadFormat(reader, chunkSize);
            }
            else if (chunkId == DataChunkId && !dataOffset.HasValue)
            {
                dataOffset = stream.Position;
                dataSize = chunkSize;
            }

            // The walk stops once both are known, so any chunks after them are never examined.
            if (sampleRate.HasValue && dataOffset.HasValue)
                break;

            // Chunk bodies are padded to an even length, so a 5-byte chunk is followed by one pad
            // byte and the next header starts 6 bytes on. Seeking here also skips any format bytes
            // beyond the 16 that ReadFormat consumed.
            var nextChunkPosition = chunkDataEnd + chunkSize % 2;
            if (nextChunkPosition > riffEnd)
            {
                throw new InvalidDataException("The WAV chunk table is malformed.")
                {
                    Data = { ["chunkId"] = chunkId, ["chunkSize"] = chunkSize }
                };
            }
            stream.Position = nextChunkPosition;
        }

        if (!sampleRate.HasValue)
            throw new InvalidDataException("The WAV file does not contain a format chunk.");

        if (!dataOffset.HasValue || !dataSize.HasValue)
            throw new InvalidDataException("The WAV file does not contain an audio data chunk.");

        // Each sample is two bytes, so an odd data size cannot hold only whole samples.
        if (dataSize.Value % 2 != 0)
        {
            throw new InvalidDataException("The WAV audio data is not aligned to complete samples.")
            {
                Data = { ["dataSize"] = dataSize.Value }
            };
        }

        var sampleCount = checked((int)(dataSize.Value / 2));
        return new PcmWaveData(sampleRate.Value, dataOffset.Value, sampleCount);
    }

    private static int ReadFormat(BinaryReader reader, uint chunkSize)
    {
        if (chunkSize < MinimumFormatChunkSize)
        {
            throw new InvalidDataException("The WAV format chunk is malformed.")
            {
                Data = { ["chunkSize"] = chunkSize }
            };
        }

        var audioFormat = reader.ReadUInt16();
        var channelCount = reader.ReadUInt16();
        var sampleRate = reader.ReadUInt32();
        // The byte-rate field is read only to step past it and is not checked.
        _ = reader.ReadUInt32();
        var blockAlignment = reader.ReadUInt16();
        var bitsPerSample = reader.ReadUInt16();

        if (audioFormat != PcmFormat
            || channelCount != RequiredChannelCount
            || sampleRate != RequiredSampleRate
            || blockAlignment != RequiredBlockAlignment
            || bitsPerSample != RequiredBitsPerSample)
        {
            throw new InvalidDataException("The WAV file format is not supported.")
            {
                Data =
                {
                    ["audioFormat"] = audioFormat,
                    ["channelCount"] = channelCount,
                    ["sampleRate"] = sampleRate,
                    ["blockAlignment"] = blockAlignment,
                    ["bitsPerSample"] = bitsPerSample
                }
            };
        }

        return checked((int)sampleRate);
    }
}
