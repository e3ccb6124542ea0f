namespace Dalretro.Audio
{
    using System;
    using System.IO;
    using System.Text;

    /// <summary>
    /// Has Vox2Wav and Wav2Vox conversion
    /// </summary>
    public class Vox
    {
        /// <summary>
        /// Vox2Mp3 rounds a requested rate up to the next entry in this list.
        /// </summary>
        static int[] samplesPerSecArr = new int[] { 
            8000, 11025, 12000, 16000, 22050, 24000, 32000, 44100, 48000 };

        /// <summary>
        /// AdpcmStatus
        /// </summary>
        public struct AdpcmStatus
        {
            /// <summary>
            /// Last decoded sample, within the 12-bit range -2048..2047.
            /// </summary>
            public short Last;

            /// <summary>
            /// Index into step_size, kept within 0..48.
            /// </summary>
            public short StepIndex;
        }

        static short[] step_size = new short[]
            { 16, 17, 19, 21, 23, 25, 28, 31, 34, 37, 41, 45, 50, 55, 60, 66,
              73, 80, 88, 97, 107, 118, 130, 143, 157, 173, 190, 209, 230,
              253, 279, 307, 337, 371, 408, 449, 494, 544, 598, 658, 724,
              796, 876, 963, 1060, 1166, 1282, 1408, 1552
            };

        /// <summary>
        /// Indexed by the code without its sign bit. Magnitudes 0-3 lower the step index by 1, and
        /// 4-7 raise it by 2, 4, 6 or 8.
        /// </summary>
        static short[] step_adjust_table = new short[] 
            { -1, -1, -1, -1, 2, 4, 6, 8 };

        /// <summary>
        /// Converts audio data from RAW format to Dialogic Adaptive Differential Pulse Code Modulation(ADPCM)
        /// </summary>
        /// <param name="br">BinaryReader of RAW file</param>
        /// <param name="bw">BinaryWriter of Vox file</param>
        /// <param name="bitsPerSample">Bits per sample in RAW file</param>
        ///<seealso cref="Vox2Wav(BinaryReader,WaveWriter)"/> 
        ///<seealso cref="Vox2Mp3(BinaryReader,BinaryWriter,int)"/> 
        public static void Raw2Vox(BinaryReader br, BinaryWriter bw, short bitsPerSample)
        {
            // Each output byte packs two samples, the first in the high nibble, which is the order
            // Vox2Wav decodes. Encoder state carries across buffers.
            AdpcmStatus coder_stat = new AdpcmStatus();

            int BUFFER_SIZE = 1024;
            short[] sound_buffer = new short[BUFFER_SIZE];
            byte[] coder_buffer = new byte[BUFFER_SIZE / 2];
            int cnt = 0;
            while ((cnt = read12(br, bitsPerSample, sound_buffer, BUFFER_SIZE)) > 0)
            {
                int k = 0;
                for (int i = 0; i < (cnt + 1) / 2; i++)
                {
                    coder_buffer[i] = (byte)(adpcm_encode(sound_buffer[k++], ref coder_stat) << 4);
                    if (k >= cnt)
                        coder_buffer[i] |= (byte)(adpcm_encode(0, ref coder_stat));
                    else
                        coder_buffer[i] |= (byte)(adpcm_encode(sound_buffer[k++], ref coder_stat));
                }
                cnt = (cnt + 1) / 2;
                bw.Write(coder_buffer, 0, cnt);
            }
        }
        
    
        /// <summary>
        /// Reads samples scaled to 12 bits and returns their count, 0 at end of stream. 8-bit input
        /// is unsigned, so 255 becomes 127 and then 2032. 16-bit input is divided by 16, so 32767
        /// becomes 2047.
        /// </summary>
        static int read12(BinaryReader br, short sample_size, short[] buffer12, int buffer_size)
        {
            int i, readen;
            if (sample_size == 8)
            {
                byte[] buff = new byte[buffer_size];
                readen = br.Read(buff, 0, buffer_size);
                for (i = 0; i < readen; i++)
                {
                    buffer12[i] = (short)(buff[i] - 128);
                    buffer12[i] <<= 4;
                }
            }
            else
            {
                byte[] tmp_buff = new byte[buffer12.Length * sizeof(short)];
                readen = br.Read(tmp_buff, 0, tmp_buff.Length);
                Buffer.BlockCopy(tmp_buff, 0, buffer12, 0, tmp_buff.Length);
                readen /= 2;
                for (i = 0; i < readen; i++)
                    buffer12[i] /= 16;
            }

            return readen;
        }

        /// <summary>
        /// Converts audio from Vox format to PCM format (Wav)
        /// </summary>
        /// <param name="br">BinaryReader of Vox file</param>
        /// <param name="ww">WaveWriter of wav file</param>
        public static void Vox2Wav(BinaryReader br, WaveWriter ww)
        {
            // The WAV format's bit depth selects 8- or 16-bit output in write12.
            var wf = AudioCompressionManager.GetWaveFormat(ww.GetFormat());
            // Decoding starts from Last 0 and StepIndex 0 on every call.
            AdpcmStatus coder_stat = new AdpcmStatus();

            int BUFFER_SIZE = 1024;
            short[] sound_buffer = new short[BUFFER_SIZE];
            byte[] coder_buffer = new byte[BUFFER_SIZE / 2];

            int cnt;   //count of readed data
            cnt = br.Read(coder_buffer, 0, BUFFER_SIZE / 2);
            while (cnt > 0)
            {
                int k = 0;
                // Two samples per byte, high nibble first, so cnt bytes give cnt * 2 samples.
                for (int i = 0; i < cnt; i++)
                {
                    sound_buffer[k++] = adpcm_decode((short)((coder_buffer[i] >> 4) & 0xF), ref coder_stat);
                    sound_buffer[k++] = adpcm_decode((short)(coder_buffer[i] & 0xF), ref coder_stat);
                }

                write12(ww, wf.wBitsPerSample, sound_buffer, cnt * 2);
                cnt = br.Read(coder_buffer, 0, BUFFER_SIZE / 2);
            }
        }


        /// <summary>
        /// Converts audio from Vox format to PCM format (Wav)
        /// </summary>
        /// <param name="br">BinaryReader of Vox file</param>
        /// <param name="ww">WaveWriter of wav file</param>
        /// <param name="coder_stat">ADPCM coder status</param>
		public static void Vox2Wav(BinaryReader br, WaveWriter ww, ref AdpcmStatus coder_stat)
		{
			// Decoding starts from the state in coder_stat and leaves its final state there, so a
			// caller can continue a stream across calls.
			var wf = AudioCompressionManager.GetWaveFormat(ww.GetFormat());
			
			int BUFFER_SIZE = 1024;
			short[] sound_buffer = new short[BUFFER_SIZE];
			byte[] coder_buffer = new byte[BUFFER_SIZE / 2];

			int cnt;   //count of readed data
			cnt = br.Read(coder_buffer, 0, BUFFER_SIZE / 2);
			while (cnt > 0)
			{
				int k = 0;
				for (int i = 0; i < cnt; i++) {
					sound_buffer[k++] = adpcm_decode((short)((coder_buffer[i] >> 4) & 0xF), ref coder_stat);
					sound_buffer[k++] = adpcm_decode((short)(coder_buffer[i] & 0xF), ref coder_stat);
				}

				write12(ww, wf.wBitsPerSample, sound_buffer, cnt * 2);
                cnt = br.Read(coder_buffer, 0, BUFFER_SIZE / 2);
			}
		}

        /// <summary>
		/// Converts audio from Vox format to mp3 format
		/// </summary>
		/// <param name="voxFile">Input Vox file path</param>
		/// <param name="mp3File">Output Mp3 file path</param>
		/// <param name="samplesPerSec">Samples lengt of output channel</param>
		public static void Vox2Mp3(string voxFile, string mp3File, int samplesPerSec)
		{
			// The reader and writer built over these streams are closed at the end, which closes
			// both files.
			Vox2Mp3(File.OpenRead(voxFile), File.Create(mp3File), samplesPerSec);
		}

        /// <summary>
        /// Converts audio from Vox format to mp3 format
        /// </summary>
        /// <param name="voxStream">Vox file stream to read data</param>
        /// <param name="mp3Stream">Output mp3 file stream to write output data</param>
        /// <param name="samplesPerSec">Samples lengt of output channel</param>
		public static void Vox2Mp3(Stream voxStream, Stream mp3Stream, int samplesPerSec)
		{
		    Vox2Mp3(new BinaryReader(voxStream), new BinaryWriter(mp3Stream), samplesPerSec);
		}
		
		/// <summary>
		/// Converts audio from Vox format to mp3 format
		/// </summary>
		/// <param name="voxStream">Vox file stream to read data</param>
		/// <param name="mp3Stream">Output mp3 file stream to write output data</param>
		/// <param name="samplesPerSec">Samples lengt of output channel</param>
		/// <param name="coder_stat">coder status</param>
		public static void Vox2Mp3(Stream voxStream, Stream mp3Stream, int samplesPerSec, ref AdpcmStatus coder_stat)
        {
            Vox2Mp3(new BinaryReader(voxStream), new BinaryWriter(mp3Stream), samplesPerSec, ref coder_stat);
        }

        /// <summary>
        /// Keeps channel count and bit depth and changes only the rate. Both format and data are
        /// replaced.
        /// </summary>
        static void Resample(ref IntPtr format, ref byte[] data, int samplesPerSec)
        {
            var waveFormat = AudioCompressionManager.GetWaveFormat(format);
            var outFormat = AudioCompressionManager.GetPcmFormat(waveFormat.nChannels, waveFormat.wBitsPerSample, samplesPerSec);
            var outData = AudioCompressionManager.Convert(format, outFormat, data, false);

            format = outFormat;
            data = outData;
        }

        /// <summary>
		/// Converts a stream of audio from Vox format to mp3 format
		/// </summary>
		/// <param name="br">Input vox BinaryReder</param>
		/// <param name="bw">Output mp3 BinaryWriter</param>
		/// <param name="samplesPerSec">Samples lengt of output channel</param>
		public static void Vox2Mp3(BinaryReader br, BinaryWriter bw, int samplesPerSec)
		{
			// Decoded audio is mono 16-bit PCM at the requested rate. The Vox data has no header,
			// so this is the rate the WAV declares.
			IntPtr format = AudioCompressionManager.GetPcmFormat(1, 16, samplesPerSec);

			MemoryStream ms = new MemoryStream();
			WaveWriter ww = new WaveWriter(
                    ms, 
                    AudioCompressionManager.FormatBytes(format)
                    );
            Vox2Wav(br, ww); // берем данные из vox и кладем в pcm

            // Closing br also closes the input stream.
            br.Close();

			// Rounds up to the smallest listed rate at or above samplesPerSec: 10000 gives 11025
			// and 44100 stays. Above 48000 the rate stays at 48000.
			var sampleRate = 48000;
			for (int i = 0; i < samplesPerSecArr.Length; i++)
			{
				if (samplesPerSec <= samplesPerSecArr[i])
				{
					sampleRate = samplesPerSecArr[i];
					break;
				}
			}
								
			WaveReader wr = new WaveReader(ms); 
			var bytes = wr.ReadData(); // берем данные из pcm
			wr.Close();
			
			// Resampling runs only when the requested rate is not itself in the list.
			if (samplesPerSec != sampleRate)
			{
			    // делаем ресемплинг.
			    Resample(ref format, ref bytes, sampleRate);
			}
			
			var format2 = AudioCompressionManager.GetCompatibleFormat(format, 85);
			
			var mp3Bytes = AudioCompressionManager.Convert(format, format2, bytes, false);
			
			bw.Write(mp3Bytes, 0, mp3Bytes.Length);  // помещаем данные в mp3 файл
			// Closing bw also closes the output stream.
			bw.Close();
			ww.Close();
		}


        /// <summary>
        /// Converts a stream of audio from Vox format to mp3 format
        /// </summary>
        /// <param name="br">Input vox BinaryReder</param>
        /// <param name="bw">Output mp3 BinaryWriter</param>
        /// <param name="samplesPerSec">Samples lengt of output channel</param>
        /// <param name="coder_stat">coder status</param>
        public static void Vox2Mp3(BinaryReader br, BinaryWriter bw, int samplesPerSec, ref AdpcmStatus coder_stat)
        {
			// Same as the overload above, but ADPCM state comes from coder_stat and is left there.
			var format = AudioCompressionManager.GetPcmFormat(1, 16, samplesPerSec);

			MemoryStream ms = new MemoryStream();
			WaveWriter ww = new WaveWriter(
			    ms, 
			    AudioCompressionManager.FormatBytes(format)
			    );
			Vox2Wav(br, ww, ref coder_stat);  // берем данные из vox и кладем в, pcm
			
			br.Close();

			var sampleRate = 48000;
			for (int i = 0; i < samplesPerSecArr.Length; i++) {
				if (samplesPerSec <= samplesPerSecArr[i]) {
					sampleRate = samplesPerSecArr[i];
					break;
				}
			}
			
			WaveReader wr = new WaveReader(ms); 
			var bytes = wr.ReadData(); // берем данные из pcm
			wr.Close();
			
			if (samplesPerSec != sampleRate) {
			    Resample(ref format, ref bytes, sampleRate);
			}
			
			var format2 = AudioCompressionManager.GetCompatibleFormat(format, 85);
			
			var mp3Bytes = AudioCompressionManager.Convert(format, format2, bytes, false);
			
			bw.Write(mp3Bytes, 0, mp3Bytes.Length);  // помещаем данные в mp3 файл
			bw.Close();
			ww.Close();
        }

        /// <summary>
        /// Inverse of read12, and it rescales buffer12 in place. For 8-bit, 2047 / 16 = 127, plus
        /// 128 gives 255. For 16-bit, shifting left by 4 turns 2047 into 32752.
        /// </summary>
        static void write12(WaveWriter ww, int sample_size, short[] buffer12,
            int buffer_size)
        {
            int i;
            if (sample_size == 8)
            {
                byte[] buff = new byte[buffer_size];
                for (i = 0; i < buffer_size; i++)
                {
                    buffer12[i] /= 16;
                    buff[i] = (byte)(buffer12[i] + 128);
                }
                ww.WriteData(buff);
            }
            else
            {
                for (i = 0; i < buffer_size; i++)
                    buffer12[i] <<= 4;
                byte[] tmp_buff = new byte[buffer_size * sizeof(short)];
                Buffer.BlockCopy(buffer12, 0, tmp_buff, 0, tmp_buff.Length);
                ww.WriteData(tmp_buff);
            }
        }

        /// <summary>
        /// Quantizes the difference from the last sample against step, step/2 and step/4 into three
        /// magnitude bits, with 8 as the sign bit. The code is decoded here so Last and StepIndex
        /// match what a decoder will rebuild. At step 16, a difference of 30 gives code 7.
        /// </summary>
        static short adpcm_encode(short samp, ref AdpcmStatus stat)
        {
            int nib;
            short code, step, diff, diffq;

            step = step_size[stat.StepIndex];
            nib = 0;
            diff = (short)(samp - stat.Last);
            if (diff < 0)                           //sets nib sign bit 
                nib = 8;                            //based on sign bit
            diffq = (short)((diff < 0) ? (-diff) : diff);
            if (diffq >= step)
            {                   //subtract
                nib |= 4;                   //scaled code word
                diffq -= step;
            }
            if (diffq >= step / 2)
            {
                nib |= 2;
                diffq -= (short)(step / 2);
            }
            if (diffq >= step / 4)
                nib |= 1;
            code = (short)nib;
            stat.Last = adpcm_decode(code, ref stat);
            return code;
        }


        /// <summary>
        /// Rebuilds the difference as step/8 plus the parts selected by bits 1, 2 and 4. At
        /// StepIndex 0 (step 16), code 7 gives 2 + 4 + 8 + 16 = 30 and code 15 gives -30, and
        /// StepIndex then rises by 8.
        /// </summary>
        static short adpcm_decode(short code, ref AdpcmStatus stat)
        {
            short diffq, step;

            step = step_size[stat.StepIndex];
            diffq = (short)(step / 8);
            if ((code & 1) == 1)
                diffq += (short)(step / 4);
            if ((code & 2) == 2)
                diffq += (short)(step / 2);
            if ((code & 4) == 4)
                diffq += (short)(step);

            short diff = (short)(((code & 8) == 8) ? -diffq : diffq); //calculates pcm

            short samp = (short)(stat.Last + diff);
            // Samples are clamped to 12 bits, -2048..2047.
            if (samp > 2047)
                samp = 2047;
            if (samp < -2048)
                samp = -2048;

            stat.Last = samp;

            // Clamped to the 49 entries of step_size.
            stat.StepIndex += step_adjust_table[code & 7];
            if (stat.StepIndex < 0)
                stat.StepIndex = 0;
            if (stat.StepIndex > 48)
                stat.StepIndex = 48;

            return samp;
        }
    }
}
