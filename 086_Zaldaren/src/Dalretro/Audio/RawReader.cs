using System.IO;

namespace Dalretro.Audio
{
	/// <summary>
	/// Reads raw data where the wave format has created by AudioCompressionManager.
	/// </summary>
	public class RawReader: AudioReader
	{
		/// <summary>
		/// The stream holds no header. The caller supplies the format, and the whole stream counts
		/// as sample data.
		/// </summary>
		System.IntPtr _format;
		/// <summary>
		/// Initializes a new instance of the RawReader.
		/// </summary>
		/// <param name="input">A readable stream.</param>
		/// <param name="format">A pointer to WAVEFORMATEX structure.</param>
		public RawReader(Stream input, System.IntPtr format): base(input)
		{
			_format = format;
		}

		/// <summary>
		/// Reads wave format.
		/// </summary>
		/// <returns>Wave format.</returns>
		public override System.IntPtr ReadFormat()
		{
			return _format;
		}
	
		/// <summary>
		/// Reads data from the stream.
		/// </summary>
		/// <returns>An array of data.</returns>
		public override byte[] ReadData()
		{
			return ReadDataInBytes(0);
		}
		

		/// <summary>
		/// Gets duration in milliseconds.
		/// </summary>
		/// <returns>Duration in milliseconds.</returns>
		public override int GetDurationInMS()
		{
			WaveFormat wfex = AudioCompressionManager.GetWaveFormat(_format);
			// Computed in long because length * 1000 overflows int for streams above about 2 MB.
			// 441000 bytes at 176400 bytes/s gives 2500 ms. A format with nAvgBytesPerSec 0 throws
			// DivideByZeroException.
			return (int)(GetLengthInBytes() * 1000L / (long)wfex.nAvgBytesPerSec);
		}
		
		/// <summary>
		/// Gets length in bytes.
		/// </summary>
		/// <returns>Size of in bytes.</returns>
		public override int GetLengthInBytes()
		{
			// The stream must be seekable. Its full length is taken as data.
			return (int)BaseStream.Length;
		}

		/// <summary>
		/// Reads some bytes from the position.
		/// </summary>
		/// <param name="skipBytes">An integer for skipping bytes.</param>
		/// <returns>An array of data.</returns>
		public override byte[] ReadDataInBytes(int skipBytes)
		{
			// Reads from skipBytes to the end of the stream.
			int count = System.Math.Max(0, GetLengthInBytes() - skipBytes);
			return ReadDataInBytes(skipBytes, count);
		}

		/// <summary>
		/// Reads some bytes from the position.
		/// </summary>
		/// <param name="skipBytes">An integer for skipping bytes.</param>
		/// <param name="readBytes">An integer for reading bytes</param>
		/// <returns>An array of data.</returns>
		public override byte[] ReadDataInBytes(int skipBytes, int readBytes)
		{
			// Positions are absolute from the start, so each read is independent of the one
			// before.
			BaseStream.Seek(skipBytes, SeekOrigin.Begin);
			return this.ReadBytes(readBytes); ;
		}

		/// <summary>
		/// Reads some seconds from the position.
		/// </summary>
		/// <param name="skipSeconds">An integer for skipping seconds.</param>
		/// <returns>An array of data.</returns>
		public override byte[] ReadData(int skipSeconds)
		{
			int skipBytes = AudioCompressionManager.Seconds2Bytes(AudioCompressionManager.GetWaveFormat(_format), skipSeconds);
			return ReadDataInBytes(skipBytes);
		}

		/// <summary>
		/// Reads some seconds from the position.
		/// </summary>
		/// <param name="skipSeconds">An integer for skipping seconds.</param>
		/// <param name="readSeconds">An integer for reading seconds.</param>
		/// <returns>An array of data.</returns>
		public override byte[] ReadData(int skipSeconds, int readSeconds)
		{
			// Both offsets use the same format, so skip and read lengths stay in the same units.
			WaveFormat wfex = AudioCompressionManager.GetWaveFormat(_format);
			int skipBytes = AudioCompressionManager.Seconds2Bytes(wfex, skipSeconds);
			int readBytes = AudioCompressionManager.Seconds2Bytes(wfex, readSeconds);
			return ReadDataInBytes(skipBytes,readBytes);
		}
	}

	/// <summary>
	/// Reads raw data which the wave format has created by AudioCompressionManager.
	/// </summary>
	public class RawReadWriter: RawReader, IAudioReadWriter
	{
		RawWriter rw;

		/// <summary>
		/// Initializes a new instance of the RawReadWriter class.
		/// </summary>
		public RawReadWriter(Stream input, System.IntPtr format) : base(input, format)
		{
			// The writer works on the same stream as the reader. Reads always seek first, so
			// writes moving the position do not change what a read returns.
			rw = new RawWriter(input);
		}

		/// <summary>
		/// Both close the one shared stream. Stream.Close may be called more than once.
		/// </summary>
		public override void Close()
		{
			base.Close();
			rw.Close();
		}

		#region IAudioWriter Members

		/// <summary>
		/// Writes the buffer to the end of stream.
		/// </summary>
		/// <param name="buffer">Buffer data</param>
		public void WriteData(byte[] buffer)
		{
			rw.WriteData(buffer);
		}

		/// <summary>
		/// Writes buffer at specific position.
		/// </summary>
		/// <param name="buffer">Buffer data</param>
		/// <param name="position">Position in bytes</param>
		public long WriteData(byte[] buffer, long position)
		{
			return rw.WriteData(buffer, position);
		}

		/// <summary>
		/// Writes buffer at specific position.
		/// </summary>
		/// <param name="buffer">Buffer</param>
		/// <param name="position">Position in bytes</param>
		public long WriteData(byte[] buffer, long position, WriteMode mode)
		{
			return rw.WriteData(buffer, position, mode);
		}

		#endregion
	}
}
