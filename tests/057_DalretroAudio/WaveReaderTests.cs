using System;
using System.IO;
using System.Text;
using Dalretro.Audio;
using Xunit;

namespace Zaldaren.Tests.DalretroAudio
{
    public class WaveReaderTests
    {
        // 8 kHz, 16-bit mono PCM: 16000 bytes a second.
        private static readonly byte[] PcmFormat = { 1, 0, 1, 0, 0x40, 0x1F, 0, 0, 0x80, 0x3E, 0, 0, 2, 0, 16, 0 };

        private static byte[] Samples(int seconds)
        {
            var samples = new byte[16000 * seconds];
            for (var i = 0; i < samples.Length; i++)
                samples[i] = (byte)(i * 7);
            return samples;
        }

        private static MemoryStream Wave(byte[] samples)
        {
            var stream = new MemoryStream();
            new WaveWriter(stream, PcmFormat).WriteData(samples);
            return new MemoryStream(stream.ToArray());
        }

        [Fact]
        public void WaveWrittenByWaveWriterReadsBackItsFormatLengthAndSamples()
        {
            var samples = Samples(3);
            using var reader = new WaveReader(Wave(samples));

            var format = AudioCompressionManager.GetWaveFormat(reader.ReadFormat());
            Assert.Equal((1, 1, 8000, 16000, 2, 16), ((int)format.wFormatTag, (int)format.nChannels, format.nSamplesPerSec, format.nAvgBytesPerSec, (int)format.nBlockAlign, (int)format.wBitsPerSample));
            Assert.Equal(3000, reader.GetDurationInMS());
            Assert.Equal(samples, reader.ReadData());
        }

        [Fact]
        public void ReadDataSkipsAndLimitsWholeSeconds()
        {
            var samples = Samples(3);
            using var reader = new WaveReader(Wave(samples));

            Assert.Equal(samples.AsSpan(16000).ToArray(), reader.ReadData(1));
            Assert.Equal(samples.AsSpan(16000, 16000).ToArray(), reader.ReadData(1, 1));
            Assert.Equal(samples.AsSpan(32000).ToArray(), reader.ReadData(2, int.MaxValue));
            Assert.Equal("Can not find data", Assert.Throws<WaveReaderException>(() => reader.ReadData(3)).Message);
        }

        [Fact]
        public void DataChunkIsFoundAfterOtherChunks()
        {
            var samples = Samples(1);
            var stream = new MemoryStream();
            var writer = new BinaryWriter(stream, Encoding.ASCII);
            writer.Write(Encoding.ASCII.GetBytes("RIFF"));
            writer.Write(4 + 8 + PcmFormat.Length + 12 + 8 + samples.Length);
            writer.Write(Encoding.ASCII.GetBytes("WAVEfmt "));
            writer.Write(PcmFormat.Length);
            writer.Write(PcmFormat);
            writer.Write(Encoding.ASCII.GetBytes("LIST"));
            writer.Write(4);
            writer.Write(Encoding.ASCII.GetBytes("INFO"));
            writer.Write(Encoding.ASCII.GetBytes("data"));
            writer.Write(samples.Length);
            writer.Write(samples);

            using var reader = new WaveReader(new MemoryStream(stream.ToArray()));

            Assert.Equal(1000, reader.GetDurationInMS());
            Assert.Equal(samples, reader.ReadData());
        }

        [Fact]
        public void StreamsThatAreNoWaveOrHoldNoDataAreRefused()
        {
            using var notRiff = new WaveReader(new MemoryStream(Encoding.ASCII.GetBytes("OggS and more bytes")));
            Assert.Equal("Invalid header", Assert.Throws<WaveReaderException>(() => notRiff.ReadFormat()).Message);

            using var notWave = new WaveReader(new MemoryStream(Encoding.ASCII.GetBytes("RIFF\0\0\0\0AVI LIST\0\0\0\0")));
            Assert.Equal("Invalid format", Assert.Throws<WaveReaderException>(() => notWave.ReadFormat()).Message);

            var noData = Wave(Array.Empty<byte>());
            using var empty = new WaveReader(noData);
            Assert.Equal("Can not find data", Assert.Throws<WaveReaderException>(() => empty.ReadData()).Message);
        }

        [Fact]
        public void OnlyMpegLayer3DataIsCopiedOutAsMp3()
        {
            using var reader = new WaveReader(Wave(Samples(1)));
            var mp3 = new MemoryStream();

            Assert.Equal("Data format is not 'MPEG Layer-3'", Assert.Throws<AudioException>(() => reader.MakeMP3(mp3)).Message);
            Assert.Equal(0, mp3.Length);
        }
    }
}
