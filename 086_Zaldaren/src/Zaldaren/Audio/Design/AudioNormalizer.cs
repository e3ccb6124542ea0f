using Zaldaren.Audio;
using Zaldaren.Doubles.IO;
using Zaldaren.IO;

namespace Zaldaren.Audio.Design
{
    public class AudioNormalizer
    {
        private readonly IAudioGainCalculator audioGainCalculator;

        private readonly IAudioResampler audioResampler;

        private readonly IFileSystem fileSystem;

        private readonly IFileSystemCleaner fileSystemCleaner;

        private readonly IPath path;

        private readonly IPathHelper pathHelper;

        public AudioNormalizer(IAudioGainCalculator audioGainCalculator, IAudioResampler audioResampler, IFileSystem fileSystem, IFileSystemCleaner fileSystemCleaner, IPath path, IPathHelper pathHelper)
        {
            this.audioGainCalculator = audioGainCalculator;
            this.audioResampler = audioResampler;
            this.fileSystem = fileSystem;
            this.fileSystemCleaner = fileSystemCleaner;
            this.path = path;
            this.pathHelper = pathHelper;
        }

        /// <summary>
        /// Returns false on any exception, including from the gain calculator; true also when no
        /// resampling was needed.
        /// </summary>
        public bool Normalize(string audioFilePath, EncodingBitrates bitrates)
        {
            var normalizeSucceeded = true;
            string tempFilePath = null;
            var sourceMoved = false;
            try
            {
                var gain = audioGainCalculator.CalculateGain(audioFilePath);
                //Only resample when the gain is below 40
                if (gain.HasValue && gain.Value < 40.0)
                {
                    tempFilePath = pathHelper.GetTempFileName(path.GetExtension(audioFilePath));
                    // The source is moved aside so the resampler can write its output to the
                    // original path; if resampling fails the original file is moved back.
                    fileSystem.FileMove(audioFilePath, tempFilePath);
                    sourceMoved = true;
                    audioResampler.Resample(tempFilePath, audioFilePath, gain.Value, bitrates);
                }
            }
            catch
            {
                normalizeSucceeded = false;
                if (sourceMoved)
                {
                    var sourcePath = tempFilePath;
                    // Keep the temporary copy whether or not it can be restored.
                    tempFilePath = null;
                    try
                    {
                        fileSystemCleaner.TryDeleteFile(audioFilePath);
                        fileSystem.FileMove(sourcePath, audioFilePath);
                    }
                    catch
                    {
                    }
                }
            }
            finally
            {
                // Null means there is no temporary copy to clean up.
                if (tempFilePath != null)
                {
                    fileSystemCleaner.TryDeleteFile(tempFilePath);
                }
            }
            return normalizeSucceeded;
        }
    }
}
