/*
 * Reads WAVE content from a seekable stream. ReadFormat rewinds, checks the 'RIFF' and 'WAVEfmt '
 * markers at fixed places and copies the format block to unmanaged memory, which its callers free
 * with FreeHGlobal. ReadDataSize then rewinds and scans byte by byte for the 'data' tag. The data
 * readers call both in that order, so the stream sits at the first data byte before any skip or
 * read.
 */
using System;
using System.Text;
using System.IO;
using System.Runtime.InteropServices;

namespace Dalretro.Audio
{
	public class WaveReader:BinaryReader
	{
		public void MakeMP3(Stream stream)
		{
			const short WaveFormatMpegLayer3=0x0055;
			IntPtr ptrFormat=ReadFormat();
			byte []arr=ReadData();

			WaveFormat wf=AudioCompressionManager.GetWaveFormat(ptrFormat);
			Marshal.FreeHGlobal(ptrFormat);

			// The format and all the data are read before this check, so a file in another format
			// throws only after its data has been loaded.
			if(wf.wFormatTag != WaveFormatMpegLayer3)
			{
				throw new AudioException("Data format is not 'MPEG Layer-3'");
			}

			BinaryWriter output=new BinaryWriter(stream);
			output.Write(arr);
		}
		public WaveReader(Stream input):base(input,Encoding.ASCII)
		{
		}
		/// <summary>
		/// Compares the bytes at the current position with the ASCII marker, with no searching. A
		/// short read leaves zeros, which fail the comparison.
		/// </summary>
		private bool ReadString(string header)
		{
			byte [] arr=Encoding.ASCII.GetBytes(header);
			int len=arr.Length;
			byte [] result=new byte[len];
			Read(result, 0, len);

			return EqualArrays(arr,result);
		}
		private static bool EqualArrays(byte[] hdr, byte[] result)
		{
			int len = hdr.Length;
			if(len != result.Length)return false;
			for(int i = 0; i < len; i++)
			{
				if(hdr[i] != result[i])return false;
			}
			return true;
		}
		public IntPtr ReadFormat()
		{
			BaseStream.Seek(0, SeekOrigin.Begin);
            
			//Read RIFF ID
			bool isRIFF=ReadString("RIFF");
			//If RIFF ID OK, Read Size All file
			if(isRIFF)
			{
				//Read Size All file
				byte [] bytes32 = ReadBytes(4);
				//Read WAVEfmt 
				bool isWAVEfmt=ReadString("WAVEfmt ");
				//If WAVEfmt OK, Read sizeFormat
				if(isWAVEfmt)
				{
					int sizeFormat = ReadInt32();
					if(sizeFormat < 0 || sizeFormat > Helper.MaxSizeFormat)
					{
						throw new WaveReaderException("Invalid format");
					}
					//alloc memory
					byte [] format=new byte[Helper.MaxSizeFormat];

					//Read format
					Read(format,0,sizeFormat);

					// MaxSizeFormat bytes are always allocated and copied, so any bytes past
					// sizeFormat stay zero.
					IntPtr ptrFormat=Marshal.AllocHGlobal(Helper.MaxSizeFormat);
					Marshal.Copy(format,0,ptrFormat,Helper.MaxSizeFormat);
					return ptrFormat;
				}
				else
				{
					throw new WaveReaderException("Invalid format");
				}
			}
			else 
			{
				throw new WaveReaderException("Invalid header");
			}
		}
		public int GetDurationInMS()
		{
			IntPtr ptr=ReadFormat();
			WaveFormat wf=AudioCompressionManager.GetWaveFormat(ptr);
			Marshal.FreeHGlobal(ptr);
			int totalDataSize=ReadDataSize();
			if(totalDataSize==-1)
			{
				throw new WaveReaderException("Can not find data");
			}
			// Example: 88200 data bytes at 44100 average bytes per second gives 88200*1000/44100 =
			// 2000 ms. The 1000L keeps the product in a long.
			long ms=totalDataSize*1000L / wf.nAvgBytesPerSec;
			return(int)ms;
		}
		/// <summary>
		/// Returns -1 when no 'data' tag is found. Otherwise the stream is left just after the
		/// 4-byte length, at the first data byte.
		/// </summary>
		private int ReadDataSize()
		{
			BaseStream.Seek(0,SeekOrigin.Begin);
			string strChunk="data";
			byte [] hdr=Encoding.ASCII.GetBytes(strChunk);
			int len=hdr.Length;
			byte [] result=new byte[len];
			//Read chunk
			bool isData=SeekChunk(hdr,len,result);
			if(isData)
			{
				//data size
				int dataSize=ReadInt32();
				return dataSize;
			}
			return -1;
		}
		/// <summary>
		/// Returns all data in stream (from current position).
		/// </summary>
		/// <returns></returns>
		public byte [] ReadData()
		{
			return ReadData(0);
			
		}
		/// <summary>
		/// Returns some data in stream (from current position).
		/// </summary>
		/// <param name="skipSeconds"></param>
		/// <returns></returns>
		public byte [] ReadData(int skipSeconds)
		{
			IntPtr ptrFormat=ReadFormat();
			WaveFormat wf=AudioCompressionManager.GetWaveFormat(ptrFormat);
			Marshal.FreeHGlobal(ptrFormat);
			int skipSize=AudioCompressionManager.Seconds2Bytes(wf,skipSeconds);
			
			int totalDataSize=ReadDataSize();
			// Example: 10000 data bytes with a 4000-byte skip leaves 6000 to read. A skip that
			// reaches or passes the end throws.
			int dataSize=totalDataSize-skipSize;

			if(totalDataSize==-1 || dataSize<=0)
			{
				throw new WaveReaderException("Can not find data");
			}
			byte [] data=new byte[dataSize];
			if(skipSize>0)
			{
				// The seek is relative to the first data byte, where ReadDataSize left the stream.
				BaseStream.Seek(skipSize,SeekOrigin.Current);
			}
			Read(data,0,dataSize);
			return data;
		}
		/// <summary>
		/// Returns up to readBytes bytes of the data (all that is left when readBytes is
		/// negative), from skipBytes bytes after its start; empty once skipBytes is past its end.
		/// </summary>
		public byte [] ReadDataInBytes(int skipBytes,int readBytes)
		{
			Marshal.FreeHGlobal(ReadFormat());
			int totalDataSize=ReadDataSize();
			if(totalDataSize==-1)
			{
				throw new WaveReaderException("Can not find data");
			}
			// Clamped at zero, so a skip past the end yields an empty array instead of an
			// exception.
			int dataSize=Math.Max(0,totalDataSize-skipBytes);
			if(readBytes>=0 && dataSize>readBytes)
			{
				dataSize=readBytes;
			}
			if(dataSize==0)
			{
				return new byte[0];
			}
			BaseStream.Seek(skipBytes,SeekOrigin.Current);
			byte [] data=new byte[dataSize];
			int read=Read(data,0,dataSize);
			if(read<dataSize)
			{
				Array.Resize(ref data,read);
			}
			return data;
		}
		public byte [] ReadData(int skipSeconds,int readSeconds)
		{
			IntPtr ptrFormat=ReadFormat();

			WaveFormat wf=AudioCompressionManager.GetWaveFormat(ptrFormat);
			Marshal.FreeHGlobal(ptrFormat);
			int skipSize=AudioCompressionManager.Seconds2Bytes(wf,skipSeconds);
			// int.MaxValue means read everything left, with no conversion to bytes.
			int readSize=readSeconds==int.MaxValue?int.MaxValue:AudioCompressionManager.Seconds2Bytes(wf,readSeconds);
			
			int totalDataSize=ReadDataSize();
			int dataSize=totalDataSize-skipSize;

			if(totalDataSize==-1 || dataSize<=0)
			{
				throw new WaveReaderException("Can not find data");
			}
			if(dataSize>readSize)
			{
				dataSize=readSize;
			}
			byte [] data=new byte[dataSize];
			if(skipSize>0)
			{
				BaseStream.Seek(skipSize,SeekOrigin.Current);
			}
			Read(data,0,dataSize);
			return data;
		}
		/// <summary>
		/// Slides a window of len bytes forward one byte at a time until it equals the tag. It
		/// returns true with the stream just past the tag, or false at end of stream. The window
		/// starts as zeros, so only real bytes can match a tag with no zero bytes.
		/// </summary>
		private bool SeekChunk(byte [] hdr,int len,byte []result)
		{
			do
			{
				for(int i = 0; i < len-1; i++)
				{
					result[i] = result[i+1];
				}
				try
				{
					result[len-1] = ReadByte();
				}
				catch(System.IO.EndOfStreamException)
				{
		            return false;
				}
			} while(!EqualArrays(result, hdr));
            return true;
		}
	}
}
