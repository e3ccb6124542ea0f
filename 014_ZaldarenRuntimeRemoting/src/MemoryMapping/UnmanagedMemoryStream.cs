using Zaldaren.Runtime.Remoting.MemoryMapping;
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace Zaldaren.Runtime.Remoting.MemoryMapping
{
  /// <summary>
  /// The stream based on unmanaged memory data.
  /// </summary>
  public sealed class UnmanagedMemoryStream : Stream
  {
    #region Variables
    private readonly IUnmanagedMemoryResource unmanagedMemory;
    private readonly IBufferedResource bufferedResource;
    private long position;
    private long length;
    private readonly nint baseAddress;
    #endregion

    #region Constructors
    /// <summary>
    /// Initializes a new instance of the <see cref="UnmanagedMemoryStream"/> class.
    /// </summary>
    /// <param name="unmanagedMemorySource">The unmanaged memory source.</param>
    public UnmanagedMemoryStream(IUnmanagedMemoryResource unmanagedMemorySource)
    {
      unmanagedMemory = unmanagedMemorySource;
      // Null when the resource has no buffering, in which case Flush does nothing.
      bufferedResource = unmanagedMemorySource as IBufferedResource;
      // The logical length starts as the whole block and can only be changed later through
      // SetLength.
      length = unmanagedMemory.Length;
      baseAddress = unmanagedMemory.BaseAddress;
    }
    #endregion

    #region Properties

    /// <summary>
    /// Gets a value indicating whether the current stream supports seeking.
    /// </summary>
    /// <returns>true if the stream supports seeking; otherwise, false.</returns>
    public override bool CanSeek
    {
      get { return true; }
    }

    /// <summary>
    /// Gets a value indicating whether the current stream supports writing.
    /// </summary>
    /// <returns>true if the stream supports writing; otherwise, false.</returns>
    public override bool CanWrite
    {
      get { return unmanagedMemory.CanWrite; }
    }

    /// <summary>
    /// Gets a value indicating whether the current stream supports reading.
    /// </summary>
    /// <returns>true if the stream supports reading; otherwise, false.</returns>
    public override bool CanRead
    {
      get { return true; }
    }

    /// <summary>
    /// Gets the length in bytes of the stream.
    /// </summary>
    /// <returns>A long value representing the length of the stream in bytes.</returns>
    public override long Length
    {
      get { return length; }
    }

    /// <summary>
    /// Gets or sets the position within the current stream.
    /// </summary>
    /// <returns>The current position within the stream.</returns>
    public override long Position
    {
      get { return position; }
      set { position = value; }
    }

    #endregion

    #region Methods

    /// <summary>
    /// Gets the address of the current position.
    /// </summary>
    /// <returns>Address of the current position</returns>
    nint GetCurrentAddress()
    {
      // Every access needs a position strictly inside [0, length), so reading or writing at
      // exactly the end throws here rather than returning nothing.
      if (this.position >= length)
        throw new ArgumentException("You cannot read beyond the end of stream.");
      if (this.position < 0)
        throw new ArgumentException("Invalid stream position.");
      return baseAddress + (nint)this.position;
    }

    /// <summary>
    /// Adjusts the amount of the accessed bytes so it won't cause an overflow.
    /// </summary>
    /// <param name="count">The amount of bytes to access.</param>
    /// <returns>Adjusted amount of bytes to access.</returns>
    int AdjustAccessedBytes(int count)
    {
      var result = count;
      // Clamps the count to the bytes left before the logical length. With length 100, position 90
      // and count 20, the result is 10.
      if (this.position + result > length)
        result = (int)(length - this.position);
      return result;
    }

    /// <summary>
    /// Reads a sequence of bytes from the current stream and advances the position within the stream by the number of bytes read.
    /// </summary>
    /// <param name="buffer">An array of bytes. When this method returns, the buffer contains the specified byte array with the values between offset and (offset + count - 1) replaced by the bytes read from the current source.</param>
    /// <param name="offset">The zero-based byte offset in buffer at which to begin storing the data read from the current stream.</param>
    /// <param name="count">The maximum number of bytes to be read from the current stream.</param>
    /// <returns>
    /// The total number of bytes read into the buffer. This can be less than the number of bytes requested if that many bytes are not currently available, or zero (0) if the end of the stream has been reached.
    /// </returns>
    /// <exception cref="T:System.ArgumentException">Either buffer is null, or offset or count is less than zero.-or- The sum of offset and count is larger than the buffer length.</exception><exception cref="T:System.ObjectDisposedException">Methods were called after the stream was closed.</exception><exception cref="T:System.NotSupportedException">The stream does not support reading.</exception>
    public override int Read(byte[] buffer, int offset, int count)
    {
      if (buffer == null)
      {
        throw new ArgumentNullException("buffer");
      }
      int result = AdjustAccessedBytes(count);
      // Zero or fewer available bytes means end of stream: nothing is copied, the position stays
      // put, and Read returns that count.
      if (result > 0)
      {
        Marshal.Copy(GetCurrentAddress(), buffer, offset, result);
        // Moving forward through Seek keeps every position change in one place.
        Seek(result, System.IO.SeekOrigin.Current);
      }
      return result;
    }

    /// <summary>
    /// Writes a sequence of bytes to the current stream and advances the current position within this stream by the number of bytes written.
    /// </summary>
    /// <param name="buffer">An array of bytes. This method copies count bytes from buffer to the current stream.</param>
    /// <param name="offset">The zero-based byte offset in buffer at which to begin copying bytes to the current stream.</param>
    /// <param name="count">The number of bytes to be written to the current stream.</param>
    /// <exception cref="T:System.ArgumentException">Either buffer is null, or offset or count is less than zero.-or- The sum of offset and count is larger than the buffer length.</exception><exception cref="T:System.ObjectDisposedException">Write was called after the stream was closed.</exception><exception cref="T:System.NotSupportedException">The stream does not support writing.</exception>
    public override void Write(byte[] buffer, int offset, int count)
    {
      if (!CanWrite)
      {
        throw new NotSupportedException("Writing is not supported by this stream");
      }
      if (buffer == null)
      {
        throw new ArgumentNullException("buffer");
      }
      int num = AdjustAccessedBytes(count);
      // A write is all or nothing. If fewer than count bytes fit before length, it throws before
      // any byte is copied, so the memory is never partly written.
      if (num != count)
      {
        throw new ArgumentException("You cannot write beyond the end of the stream.");
      }
      Marshal.Copy(buffer, offset, GetCurrentAddress(), num);
      Seek(num, System.IO.SeekOrigin.Current);
    }

    /// <summary>
    /// Reads a byte from a stream and advances the position within the stream by one byte, or returns -1 if at the end of the stream.
    /// </summary>
    /// <returns>
    /// The unsigned byte cast to an Int32, or -1 if at the end of the stream.
    /// </returns>
    /// <exception cref="T:System.ObjectDisposedException">Methods were called after the stream was closed. </exception>
    public override int ReadByte()
    {
      int result;
      // This checks the position against Length itself instead of calling GetCurrentAddress, so
      // the end of the stream yields -1 rather than an exception.
      if (this.Position < this.Length)
      {
        result = (int)Marshal.ReadByte(GetCurrentAddress());
        Seek(1L, System.IO.SeekOrigin.Current);
      }
      else
        result = -1;
      return result;
    }

    /// <summary>
    /// Writes a byte to the current position in the stream and advances the position within the stream by one byte.
    /// </summary>
    /// <param name="value">The byte to write to the stream.</param>
    /// <exception cref="T:System.ObjectDisposedException">Write was called after the stream was closed. </exception>
    /// <exception cref="T:System.NotSupportedException">The stream does not support writing, or the stream is already closed. </exception>
    public override void WriteByte(byte value)
    {
      if (!CanWrite)
      {
        throw new NotSupportedException("Writing is not supported by this stream");
      }
      // GetCurrentAddress throws at or past the end, so WriteByte can never extend the stream.
      Marshal.WriteByte(GetCurrentAddress(), value);
      Seek(1L, System.IO.SeekOrigin.Current);
    }

    /// <summary>
    /// Closes the current stream and releases any resources (such as sockets and file handles) associated with the current stream. Instead of calling this method, ensure that the stream is properly disposed.
    /// </summary>
    public override void Close()
    {
      // Buffered data is flushed before the base stream closes and before the memory resource is
      // disposed. Disposing first would lose the memory that Flush works on.
      Flush();
      base.Close();

      // The stream owns the resource it was given and disposes it on Close, so callers must not
      // keep using that resource afterwards.
      unmanagedMemory.Dispose();
    }

    /// <summary>
    /// Clears all buffers for this stream and causes any buffered data to be written to the underlying device.
    /// </summary>
    /// <exception cref="T:System.IO.IOException">An I/O error occurs.</exception>
    public override void Flush()
    {
      // Only resources that also implement IBufferedResource have anything to flush. For all
      // others Flush does nothing.
      if (this.bufferedResource != null)
      {
        bufferedResource.Flush();
      }
    }

    /// <summary>
    /// Sets the position within the current stream.
    /// </summary>
    /// <param name="offset">A byte offset relative to the origin parameter.</param>
    /// <param name="origin">A value of type <see cref="T:System.IO.SeekOrigin"></see> indicating the reference point used to obtain the new position.</param>
    /// <returns>
    /// The new position within the current stream.
    /// </returns>
    /// <exception cref="T:System.IO.IOException">An I/O error occurs.</exception><exception cref="T:System.NotSupportedException">The stream does not support seeking, such as if the stream is constructed from a pipe or console output.</exception><exception cref="T:System.ObjectDisposedException">Methods were called after the stream was closed.</exception>
    public override long Seek(long offset, SeekOrigin origin)
    {
      // Seek never range-checks, so any position may be stored. Invalid positions are only caught
      // by the next read or write. An unknown origin leaves the position unchanged.
      switch (origin)
      {
        case System.IO.SeekOrigin.Begin:
          this.Position = offset;
          break;
        case System.IO.SeekOrigin.Current:
          this.Position += offset;
          break;
        case System.IO.SeekOrigin.End:
          this.Position = this.Length + offset;
          break;
      }

      return this.Position;
    }

    /// <summary>
    /// Sets the length, which must not exceed the initial memory size
    /// </summary>
    /// <param name="value">The required length.</param>
    /// <exception cref="T:System.ArgumentOutOfRangeException">The length exceeds the amount of allocated memory.</exception>
    public override void SetLength(long value)
    {
      // The limit is the size of the mapped memory read live from the resource, not the current
      // length. The length can therefore shrink and later grow back, but never past the block.
      if (value > unmanagedMemory.Length)
      {
        throw new ArgumentOutOfRangeException("value", "Length must not exceed the amount of allocated memory");
      }
      // Shrinking leaves the position as it is, so it may now sit past the end and the next access
      // will throw or read nothing.
      this.length = value;
    }
    #endregion
  }
}
