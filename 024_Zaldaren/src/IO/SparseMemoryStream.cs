using System;
using System.Collections.Generic;
using System.IO;

namespace Zaldaren.IO;

/// <summary>
/// A memory stream kept in fixed-size blocks instead of one array, so growing it never copies
/// what is already written and a large stream needs no single large allocation.
/// </summary>
public sealed class SparseMemoryStream : Stream
{
    private const int BlockSize = 64 * 1024;

    private readonly List<byte[]> _blocks = new List<byte[]>();
    private long _length;
    private long _position;

    public override bool CanRead => true;

    public override bool CanSeek => true;

    public override bool CanWrite => true;

    public override long Length => _length;

    public override long Position
    {
        get => _position;
        set
        {
            if (value < 0)
                throw new ArgumentOutOfRangeException(nameof(value));
            _position = value;
        }
    }

    public override void Flush()
    {
    }

    public override int Read(byte[] buffer, int offset, int count)
    {
        int total = 0;
        while (count > 0 && _position < _length)
        {
            int block = (int)(_position / BlockSize);
            int inBlock = (int)(_position % BlockSize);
            int n = (int)Math.Min(Math.Min(count, BlockSize - inBlock), _length - _position);
            Buffer.BlockCopy(_blocks[block], inBlock, buffer, offset, n);
            offset += n;
            count -= n;
            total += n;
            _position += n;
        }
        return total;
    }

    public override void Write(byte[] buffer, int offset, int count)
    {
        while (count > 0)
        {
            int block = (int)(_position / BlockSize);
            int inBlock = (int)(_position % BlockSize);
            while (_blocks.Count <= block)
                _blocks.Add(new byte[BlockSize]);
            int n = Math.Min(count, BlockSize - inBlock);
            Buffer.BlockCopy(buffer, offset, _blocks[block], inBlock, n);
            offset += n;
            count -= n;
            _position += n;
        }
        if (_position > _length)
            _length = _position;
    }

    public override long Seek(long offset, SeekOrigin origin)
    {
        switch (origin)
        {
            case SeekOrigin.Begin:
                Position = offset;
                break;
            case SeekOrigin.Current:
                Position = _position + offset;
                break;
            case SeekOrigin.End:
                Position = _length + offset;
                break;
        }
        return _position;
    }

    public override void SetLength(long value)
    {
        if (value < 0)
            throw new ArgumentOutOfRangeException(nameof(value));
        // Bytes past a shortened end are cleared, so growing again reads zeros.
        for (long p = value; p < Math.Min(_length, (long)_blocks.Count * BlockSize); p++)
        {
            _blocks[(int)(p / BlockSize)][p % BlockSize] = 0;
        }
        _length = value;
        if (_position > _length)
            _position = _length;
    }

    /// <summary>
    /// The whole content in one array.
    /// </summary>
    public byte[] ToArray()
    {
        byte[] result = new byte[_length];
        long done = 0;
        for (int i = 0; done < _length; i++)
        {
            int n = (int)Math.Min(BlockSize, _length - done);
            Buffer.BlockCopy(_blocks[i], 0, result, (int)done, n);
            done += n;
        }
        return result;
    }
}
