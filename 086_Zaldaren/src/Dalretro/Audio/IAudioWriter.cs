/*
 * Declares writing a byte buffer, optionally at a position and with an overwrite-or-insert mode.
 */
namespace Dalretro.Audio
{
    public interface IAudioWriter
    {
        void WriteData(byte[] buffer);
        long WriteData(byte[] buffer, long position);
        long WriteData(byte[] buffer, long position, WriteMode mode);
    }
}
