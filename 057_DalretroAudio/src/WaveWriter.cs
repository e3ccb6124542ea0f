using System;
using System.Text;
using System.IO;
using System.Runtime.InteropServices;
using System.ComponentModel;

namespace Dalretro.Audio
{
	/// <summary>
	/// Writes WAVE (waveform audio format) data to the stream.
	/// </summary>
	[CLSCompliant(true), Description("Writes WAVE (waveform audio format) data to the stream.")]
	public class WaveWriter : BinaryWriter
	{
		//Structure of WAV file:
		//Field/Chunk       Length (bytes)Value
		//RIFF Header       4 	//RIFF
		//WAVE Chunk length	4 	//is length of whole file in bytes (integer) , not including the first 8 bytes (RIFF header) 
		//‘WAVE’ ID		4 	//single bytes for (hex) 57,41,56,45
		//‘fmt ‘ ID		4 	'f', 'm', 't', ' '
		//Format length		4 	//16 for normal or value (integer) from 40 to find in the existing format
		//Format                16 	//format data
		//'data' ID		4 	//single bytes for (hex) 64, 61, 74, 61
		//Data			4 	//4 bytes showing how long the data is
		byte [] _FormatHeader;
		int waveDataSize;

		public WaveWriter(Stream output,byte [] formatHeader):base(output,Encoding.ASCII)
		{
			_FormatHeader=formatHeader;
			MakeWaveHeader();
		}
		private void MakeWaveHeader()
		{
			WriteHeader();
			WriteFormat();
			WriteEndHeader();
		}
		private void WriteHeader()
		{
			string szRIFF="RIFF    WAVEfmt ";
			WriteString(szRIFF);
		}
		private void WriteFormat()
		{
			int formatLength=_FormatHeader.Length;
			Write(formatLength);
			Write(_FormatHeader,0,formatLength);
		}
		private void WriteEndHeader()
		{
			string szEndHeader="data\0\0\0\0";
			WriteString(szEndHeader);
		}
		private void WriteString(string header)
		{
			byte [] arr=Encoding.ASCII.GetBytes(header);
			int end=arr.Length;
			Write(arr,0,end);
		}
		private void UpdateHeader(int dataSize)
		{
			int formatLength=_FormatHeader.Length;
			int totalSize=dataSize+formatLength+12+8;

			Seek(4,SeekOrigin.Begin);
			Write(totalSize);

			Seek(formatLength+24,SeekOrigin.Begin);
			Write(dataSize);
		}
		public void WriteData(byte [] buffer)
		{
			int size=buffer.Length;
			if(size==0)return;
			Seek(0,SeekOrigin.End);
			Write(buffer);
			waveDataSize+=size;
			UpdateHeader(waveDataSize);
		}
		public IntPtr GetFormat()
		{
			int size=_FormatHeader.Length;

			IntPtr ptrFormat=Marshal.AllocHGlobal(size);
			Marshal.Copy(_FormatHeader,0,ptrFormat,size);
			return ptrFormat;
		}
	}
}
