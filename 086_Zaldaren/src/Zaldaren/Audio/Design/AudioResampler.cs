/*
 * Runs one FFmpeg re-encode with a gain applied. It logs the request, builds the arguments, and
 * passes them to an FFmpeg process along with output callbacks from a BaseOutputProcessor.
 */
using Zaldaren.Diagnostics;
using Zaldaren.Video.Encoder;
using Microsoft.Extensions.Logging;

namespace Zaldaren.Audio.Design;

internal class AudioResampler : IAudioResampler
{
    public void Resample(string inputFilePath, string outputFilePath, double gainDecibels, EncodingBitrates bitrates)
    {
        // The using block disposes the FFmpeg process when Run returns or throws.
        using (var ffMpegProcess = new FFMpegProcess())
        {
            var outputProcessor = new BaseOutputProcessor();

            Loggers.Audio.LogInformation("== ENCODING - Starting FFMpeg to encode with normalized audio from {InputFilePath} to {OutputFilePath} with gain {GainDecibels} dB ==", inputFilePath, outputFilePath, gainDecibels);

            var args = AudioResampleArgumentGenerator.GenerateArguments(inputFilePath, outputFilePath, gainDecibels, bitrates);

            ffMpegProcess.Run(args, outputProcessor.OutputDataReceived, outputProcessor.ErrorDataReceived);
        }
    }
}
