/*
 * Declares resampling an input file to an output file, with a gain in decibels and a target
 * bitrate.
 */
namespace Zaldaren.Audio.Design
{
    public interface IAudioResampler
    {
        void Resample(
            string inputFilePath,
            string outputFilePath,
            double gainDecibels,
            EncodingBitrates bitrates);
    }
}
