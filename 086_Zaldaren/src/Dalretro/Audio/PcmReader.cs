/*
 * Wraps another IAudioReader and returns its audio as PCM. The constructor reads the inner
 * reader's format once. When that format is not PCM, the constructor chooses a compatible PCM
 * format and an AcmConverter, and every ReadData overload then passes the inner reader's bytes
 * through that converter. PCM input is returned unchanged. ReadFormat reports the output format,
 * not the inner one.
 */
using System;

namespace Dalretro.Audio
{
	/// <summary>
	/// Link another audio reader with a PCM reader.
	/// </summary>
	public class PcmReader: IAudioReader
	{
		/// <summary>
		/// Initializes a new instance of the PcmReader class.
		/// </summary>
		/// <param name="format">A pointer to WAVEFORMATEX structure.</param>
		/// <param name="data">Audio data.</param>
		public PcmReader(IntPtr format, byte[] data):this(new RawReader(new System.IO.MemoryStream(data), format))
		{
		}

		/// <summary>
		/// Initializes a new instance of the PcmReader.
		/// </summary>
		/// <param name="ir">An audio data reader.</param>
		public PcmReader(IAudioReader ir)
		{
			_ir = ir;
			inFormat = _ir.ReadFormat();
			WaveFormat wf = AudioCompressionManager.GetWaveFormat(inFormat);	

			// Format tag 1 means PCM. Only for other tags is a converter created, so acm stays
			// null for PCM input.
			isPcm = wf.wFormatTag == 1;
			if (!isPcm)
			{
				pcmFormat = AudioCompressionManager.GetCompatibleFormat(inFormat, 1);
				acm = new AcmConverter(inFormat, pcmFormat, false);
			}
			else
			{
				pcmFormat = inFormat;
			}
		}

		IAudioReader _ir;
		IntPtr inFormat;
		IntPtr pcmFormat;
		AcmConverter acm;
		bool isPcm = false;

		#region IAudioReader Members

		public void Close()
		{
			// acm is checked because it exists only for non-PCM input. The inner reader is closed
			// in either case.
			if (acm != null)
			{
				acm.Close();
			}
			_ir.Close();
		}

		public int Milliseconds2Bytes(Int32 milliseconds)
		{
			throw new Exception("The method or operation is not implemented.");
		}

		public IntPtr ReadFormat()
		{
			return pcmFormat;
		}

		public byte[] ReadData()
		{
			byte[] data = _ir.ReadData();
			if (!isPcm)
			{
				return acm.Convert(data);
			}
			else
			{
				return data;
			}
		}

		public Int32 GetDurationInMS()
		{
			// Duration is taken directly from the inner reader.
			return _ir.GetDurationInMS();
		}

		public Int32 GetLengthInBytes()
		{
			throw new Exception("The method or operation is not implemented.");
		}

		public byte[] ReadData(Int32 skipSeconds)
		{
			// The skip is applied by the inner reader in its own format, before any conversion to
			// PCM.
			byte[] data = _ir.ReadData(skipSeconds);
			if (!isPcm)
			{
				return acm.Convert(data);
			}
			else
			{
				return data;
			}
		}

		public byte[] ReadDataInBytes(Int32 skipBytes)
		{
			throw new Exception("The method or operation is not implemented.");
		}

		public byte[] ReadData(Int32 skipSeconds, Int32 readSeconds)
		{
			byte[] data = _ir.ReadData(skipSeconds, readSeconds);
			if (!isPcm)
			{
				return acm.Convert(data);
			}
			else
			{
				return data;
			}
		}

		public byte[] ReadDataInBytes(Int32 skipBytes, Int32 readBytes)
		{
			throw new Exception("The method or operation is not implemented.");
		}

		#endregion
	}
}
