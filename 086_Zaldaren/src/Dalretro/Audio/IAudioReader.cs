/*
 * Declares an audio reader that can be closed, converts milliseconds to bytes, returns its format
 * as a native pointer, and reads data whole or from a skip and length.
 */
using System;

namespace Dalretro.Audio
{
    public interface IAudioReader
    {
        void Close();
        int Milliseconds2Bytes(int milliseconds);
        IntPtr ReadFormat();

        byte[] ReadData();
        int GetDurationInMS();
        int GetLengthInBytes();
        /// <summary>
        /// ReadData counts skip and length in seconds and ReadDataInBytes counts them in bytes;
        /// ReadData(int) and ReadDataInBytes(int) have the same parameter list, so they could not
        /// share one method name.
        /// </summary>
        byte[] ReadData(int skipSeconds);
        byte[] ReadDataInBytes(int skipBytes);
        byte[] ReadData(int skipSeconds, int readSeconds);
        byte[] ReadDataInBytes(int skipBytes, int readBytes);
    }
}
