using System;
using System.Linq;
using System.Runtime.InteropServices;
using Dalretro.Audio;
using Xunit;

namespace Zaldaren.Tests.DalretroAudio
{
    public class FormatTests
    {
        private static IntPtr Format(short tag, int rate, short bits, short channels, int avgBytes, short blockAlign = 1)
        {
            var format = new WaveFormat { wFormatTag = tag, nSamplesPerSec = rate, wBitsPerSample = bits, nChannels = channels, nAvgBytesPerSec = avgBytes, nBlockAlign = blockAlign };
            var block = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(WaveFormat)));
            Marshal.StructureToPtr(format, block, false);
            return block;
        }

        [Fact]
        public void BuffersHoldWholeBlocksOfTheGivenTimeAndMp3BuffersAtLeastTheMinimum()
        {
            Assert.Equal(17640, Helper.GetBufferSizeInMs(Format(1, 44100, 16, 2, 176400, 4), 100));
            Assert.Equal(1518, Helper.GetBufferSizeInMs(Format(1, 8000, 8, 1, 8000, 3), 190));
            Assert.Equal(4000, Helper.GetBufferSizeInMs(Format(0x55, 44100, 0, 2, 16000), 100));
            Assert.Equal(8000, Helper.GetBufferSizeInMs(Format(0x55, 44100, 0, 2, 16000), 500));
        }

        [Fact]
        public void FormatsSortByTagThenRateBitsChannelsAndByteRate()
        {
            FormatDetails Details(string name, IntPtr format) => new FormatDetails { FormatName = name, FormatHandle = format };
            var formats = new[]
            {
                Details("mp3", Format(0x55, 8000, 0, 1, 1000)),
                Details("pcm 22k", Format(1, 22050, 8, 1, 22050)),
                Details("pcm 8k 16 bit", Format(1, 8000, 16, 1, 16000)),
                Details("pcm 8k stereo", Format(1, 8000, 8, 2, 16000)),
                Details("pcm 8k mono", Format(1, 8000, 8, 1, 8000)),
            };

            Array.Sort(formats);

            Assert.Equal(new[] { "pcm 8k mono", "pcm 8k stereo", "pcm 8k 16 bit", "pcm 22k", "mp3" }, formats.Select(f => f.ToString()));
        }
    }
}
