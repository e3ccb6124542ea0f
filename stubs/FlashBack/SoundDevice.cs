// Stand-in for the sound hardware behind the FlashBack SDK's recorder: one device with one microphone
// source and the speakers, whose volumes can be read and set, and which "hears" a steady 440 Hz tone.
using System;
using System.IO;

namespace FlashBackStandIn
{
    internal static class SoundDevice
    {
        public const string DeviceName = "Stand-in Sound Device";
        public const string MicrophoneName = "Microphone";
        public const int MicrophoneWaveId = 0;
        public const int SpeakerId = -1;
        /// <summary>
        /// The mixer line component type of a microphone.
        /// </summary>
        public const int MicrophoneComponentType = 0x1003;
        public const int VolumeMinimum = 0;
        public const int VolumeMaximum = 65535;
        public const int LevelMaximum = 32767;
        const int ToneAmplitude = 16384;
        const int SampleRate = 8000;

        static int microphoneVolume = VolumeMaximum / 2;
        static int speakerVolume = VolumeMaximum / 2;

        public static string MicrophoneFullName => MicrophoneName + " (" + DeviceName + ")";

        public static void GetVolume(int sourceId, out int value, out int minimum, out int maximum)
        {
            value = sourceId == SpeakerId ? speakerVolume : Volume(sourceId);
            minimum = VolumeMinimum;
            maximum = VolumeMaximum;
        }

        public static void SetVolume(int sourceId, int value)
        {
            if (value < VolumeMinimum || value > VolumeMaximum)
            {
                throw new ArgumentOutOfRangeException(nameof(value));
            }
            if (sourceId == SpeakerId)
            {
                speakerVolume = value;
            }
            else
            {
                Volume(sourceId);
                microphoneVolume = value;
            }
        }

        static int Volume(int sourceId)
        {
            if (sourceId != MicrophoneWaveId)
            {
                throw new ArgumentException("No sound source " + sourceId, nameof(sourceId));
            }
            return microphoneVolume;
        }

        /// <summary>
        /// The peak level of the tone as heard through a source at its volume.
        /// </summary>
        public static int Level(int sourceId)
        {
            int volume = sourceId == SpeakerId ? speakerVolume : Volume(sourceId);
            return (int)((long)ToneAmplitude * volume / VolumeMaximum);
        }

        /// <summary>
        /// Writes the tone at the given level for the given time as a 16-bit mono PCM wave file.
        /// </summary>
        public static void WriteWave(string path, int level, TimeSpan duration)
        {
            int samples = (int)(duration.TotalSeconds * SampleRate);
            using (var writer = new BinaryWriter(File.Create(path)))
            {
                writer.Write(new[] { (byte)'R', (byte)'I', (byte)'F', (byte)'F' });
                writer.Write(36 + samples * 2);
                writer.Write(new[] { (byte)'W', (byte)'A', (byte)'V', (byte)'E', (byte)'f', (byte)'m', (byte)'t', (byte)' ' });
                writer.Write(16);
                writer.Write((short)1);
                writer.Write((short)1);
                writer.Write(SampleRate);
                writer.Write(SampleRate * 2);
                writer.Write((short)2);
                writer.Write((short)16);
                writer.Write(new[] { (byte)'d', (byte)'a', (byte)'t', (byte)'a' });
                writer.Write(samples * 2);
                for (int i = 0; i < samples; i++)
                {
                    writer.Write((short)(level * Math.Sin(2 * Math.PI * 440 * i / SampleRate)));
                }
            }
        }
    }
}
