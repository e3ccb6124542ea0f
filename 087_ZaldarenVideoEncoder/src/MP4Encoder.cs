/*
 * Drives an external ffmpeg executable to re-encode a source video to H.264, pull mono WAV audio
 * out of it, join audio files into one MP3 and grab single-frame JPEG thumbnails, reading source
 * metadata through MediaInfoReader. A video is encoded in one of two ways: one ffmpeg process over
 * the whole source or a single chunk, or one AVI temp file per VideoChunk whose bytes are appended
 * into one file and then re-encoded by a final combine process. Encode blocks until the work is
 * finished, while BeginEncode returns at once and relies on the Exited handler. Both paths share
 * the fields encodingprocess, combineprocess, BatchProcesses, encodingduration and
 * encodingcomplete. Progress is parsed from the "time=" lines ffmpeg writes to stderr and raised
 * through EncodingProgress as a percentage. Every process start goes through TryStartProcess,
 * which retries after one-second pauses.
 */
using System;
using System.Text;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using Zaldaren.IO;
using System.Linq;
using System.Globalization;
using Zaldaren.Configuration;
using Zaldaren.Video.Encoder.MediaInfo;

namespace Zaldaren.Video.Encoder
{
    /// <summary>
    /// An instance tracks one encode at a time: each Encode or BeginEncode call overwrites
    /// currentoutputfile, encodingprocess, combineprocess and BatchProcesses.
    /// </summary>
    public class MP4Encoder : IMP4Encoder
    {
        #region members

        /// <summary>
        /// ffmpeg exit code counted as success; any other code makes the audio helpers return
        /// false.
        /// </summary>
        private const int FFMPEG_EXITCODE_OK = 0;
        /// <summary>
        /// Fixed output format for GenerateDalretroWav: 22050 Hz, one channel, 16-bit little-endian
        /// PCM. Callers can override the rate per call, but not the channel count or the codec.
        /// </summary>
        private const int DALRETRO_COMPAT_Rate = 22050;
        private const int DALRETRO_COMPAT_Channels = 1;
        private const string DALRETRO_COMPAT_Codec = "pcm_s16le";
        private string _ffmpegpath = string.Empty;
        /// <summary>
        /// Written only by infoprocess_ErrorDataReceived from a parsed "video:" line and exposed by
        /// Size. It stays zero by zero until such a line is seen.
        /// </summary>
        private Size size;
        private Size outputsize = Size.Empty;
        /// <summary>
        /// Filled by GetVideoInfo from the media info and also by the duration parser below.
        /// BeginEncode uses it as the progress denominator when no chunk duration applies.
        /// </summary>
        private int durationinmilliseconds;
        private Process encodingprocess;
        /// <summary>
        /// True only while Encode runs its chunked path. encodeprocess_Exited checks it so that a
        /// chunk exit seen at that time does not start a combine, because Encode calls
        /// CombineBatchFiles itself after its loop.
        /// </summary>
        private bool synchronous;
        /// <summary>
        /// Total milliseconds being encoded, used as the divisor for every progress figure. In the
        /// chunked paths it is the sum of all chunk durations.
        /// </summary>
        private int encodingduration;
        /// <summary>
        /// Reset at the start of each encode and set right after 100 is reported, so NotifyProgress
        /// drops any late progress lines that arrive afterwards.
        /// </summary>
        private bool encodingcomplete;
        private Process combineprocess;
        /// <summary>
        /// Remembered because CombineBatchFiles may run later from an Exited handler and needs the
        /// final destination.
        /// </summary>
        private string currentoutputfile = string.Empty;
        private readonly string sourceFile = string.Empty;
        /// <summary>
        /// The number of chunks the caller adds here selects between the single-process path and
        /// the chunked path.
        /// </summary>
        private readonly List<VideoChunk> videochunks = new List<VideoChunk>();
        /// <summary>
        /// One entry per chunk, in chunk order; that order fixes the byte order of the combined
        /// file. The list is also the lock object that serializes chunk exits.
        /// </summary>
        private readonly List<BatchProcessInfo> BatchProcesses = new List<BatchProcessInfo>();
        /// <summary>
        /// Win32 call that writes the 8.3 short form of an existing path into the buffer. The
        /// string wrapper below is what the audio helpers use.
        /// </summary>
        [DllImport("Kernel32.DLL", CharSet = CharSet.Auto)]
        public static extern int GetShortPathName([MarshalAs(UnmanagedType.LPTStr)] string lpszLongPath,
                                           [MarshalAs(UnmanagedType.LPTStr)] StringBuilder lpszShortPath,
                                           int cchBuffer);

        /// <summary>
        /// Concatenated chunk AVI fed to the combine process; it is deleted when that process
        /// exits.
        /// </summary>
        private string combinetempfile = string.Empty;

        /// <summary>
        /// Set only on the single-process path, after WaitForExit in Encode or in the Exited
        /// handler for BeginEncode. The chunked and combine paths leave it as it was.
        /// </summary>
        public int ExitCode { get; private set; }

        #endregion

        #region constructors
        /// <summary>
        /// Given a source, media info is read at once so OutputSize, FrameRate and the codec flags
        /// are ready before encoding. GetVideoInfo's result is ignored, so a file without exactly
        /// one video stream still constructs, with only the duration filled.
        /// </summary>
        public MP4Encoder(string sourceFile = null)
        {
            if (sourceFile != null)
            {
                this.sourceFile = sourceFile;
                GetVideoInfo();
            }
        }
        #endregion

        /// <summary>
        /// QT Encoder does not accept odd values. 
        /// Therefore we need to round it up to 
        /// the nearest even value.
        /// </summary>
        /// <param name="value">Integer to round for encoding</param>
        /// <returns></returns>
        public static int RoundDimensionsForEncoding(int value)
        {
            // Integer division rounds odd values up: 5 gives (6/2)*2 = 6, while 4 gives (5/2)*2 =
            // 4. Because division truncates toward zero, -3 gives -2.
            value = (((value + 1) / 2) * 2);
            return value;
        }

        /// <summary>
        /// Point is a struct, so the caller's value is left as it is and a rounded copy is
        /// returned.
        /// </summary>
        public static Point RoundDimensionsForEncoding(Point point)
        {
            point.X = RoundDimensionsForEncoding(point.X);
            point.Y = RoundDimensionsForEncoding(point.Y);
            return point;
        }

        /// <summary>
        /// Same as the Point overload: the Size copy is rounded on both axes and returned.
        /// </summary>
        public static Size RoundDimensionsForEncoding(Size sz)
        {
            sz.Width = RoundDimensionsForEncoding(sz.Width);
            sz.Height = RoundDimensionsForEncoding(sz.Height);
            return sz;
        }

        /// <summary>
        /// Instance entry point that forwards to the static version, so callers holding an instance
        /// can use it.
        /// </summary>
        public bool GetMediaFileInfo(string mediaFile, out double durationMs, out int channels, out int bitrate, out int frequency, out string fileType)
        {
            return GetMediaFileInfoStatic(mediaFile, out durationMs, out channels, out bitrate, out frequency, out fileType);
        }

        /// <summary>
        /// Only the first audio stream is read. durationMs is filled even when there is no audio
        /// stream, in which case the other outputs stay zero or empty and the result is false.
        /// </summary>
        public static bool GetMediaFileInfoStatic(string mediaFile, out double durationMs, out int channels, out int bitrate, out int frequency, out string fileType)
        {
            durationMs = 0;
            channels = 0;
            bitrate = 0;
            frequency = 0;
            fileType = string.Empty;

            var mediainfo = MediaInfoReader.ReadMediaInfo(mediaFile);
            durationMs = mediainfo.Duration.TotalMilliseconds;
            var audiostreaminfo = mediainfo.AudioStreams.FirstOrDefault();
            if (audiostreaminfo == null)
            {
                return false;
            }
            channels = audiostreaminfo.NumberOfChannels;
            bitrate = audiostreaminfo.BitRate;
            frequency = audiostreaminfo.SamplingFrequency;
            fileType = audiostreaminfo.Encoder;

            return true;
        }

        /// <summary>
        /// The buffer holds 255 characters. The count returned by the Win32 call is not checked;
        /// the audio helpers treat an empty result as "no short name" and fall back to the long
        /// path.
        /// </summary>
        public static string GetShortPathName(string path)
        {
            StringBuilder sb = new StringBuilder(255);
            GetShortPathName(path, sb, sb.Capacity);
            return sb.ToString();
        }

        /// <summary>
        /// Generates an .wav audio segment for use in Dalretro
        /// </summary>
        public bool GenerateDalretroWav(string outputWavFile, int frequency = DALRETRO_COMPAT_Rate)
        {
            // Flow: shorten the source path, prepare a short output path, build arguments from the
            // fixed Dalretro settings, run ffmpeg while tracking progress from stderr, then report
            // success from the exit code.
            using (Process p = GetFFMpegProcess(FFmpegPath))
            {
                var shortsourcefile = GetShortPathName(this.SourceFile);
                var shortoutputfile = outputWavFile;

                // A short name can only be obtained for a path that exists, so an empty
                // placeholder is created first and deleted again once the short path is known.
                using (var tempstream = File.Create(outputWavFile))
                {
                    tempstream.Close();
                }

                shortoutputfile = GetShortPathName(outputWavFile);
                // Only the directory part is shortened; the long file name is appended again,
                // because after the placeholder is deleted the file exists only under the name
                // ffmpeg will create.
                shortoutputfile = Path.Combine(GetShortPathName(Path.GetDirectoryName(shortoutputfile)),
                                               Path.GetFileName(outputWavFile));

                //file may not exist or may be empty, that's OK
                if (File.Exists(outputWavFile))
                {
                    try
                    {
                        File.Delete(outputWavFile);
                    }
                    catch
                    {
                        //delete failed, hmm
                    }
                }

                // The short lookup failed, so the long path is used as given.
                if (shortoutputfile == string.Empty)
                {
                    shortoutputfile = outputWavFile;
                }

                // Video settings are nulled for this audio-only run. Channels and codec come from
                // the constants and the rate from the parameter. The cast to ushort wraps any
                // value above 65535.
                p.StartInfo.Arguments = new EncodeStringBuilder(shortsourcefile, shortoutputfile)
                {
                    PixelFormat = null,
                    Preset = null,
                    SameQuantizers = null,
                    NumberOfAudioChannels = DALRETRO_COMPAT_Channels,
                    AudioSamplingRateInHz = (ushort)frequency,
                    AudioCodec = DALRETRO_COMPAT_Codec
                }.ToString();


                #region Start the process with the info we got.

                p.StartInfo.RedirectStandardInput = true;

                // Until ffmpeg prints its start banner, each stderr line is buffered in
                // ffmpegStartupInfo so the Duration header can be parsed from it in one go.
                var encodingStarted = false;
                var success = true;

                // When we has output from the process, forward the data to the appropiate event.
                var ffmpegStartupInfo = new StringBuilder();


                TimeSpan fileDuration = new TimeSpan();
                // Runs on a thread-pool thread for each stderr line. The buffering step comes
                // before the empty check, so blank lines also land in the startup text.
                DataReceivedEventHandler errorHandler = (sender, e) =>
                {
                    if (!encodingStarted)
                    {
                        ffmpegStartupInfo.AppendLine(e.Data);
                    }

                    if (string.IsNullOrEmpty(e.Data))
                    {
                        return;
                    }

                    // ffmpeg builds print either form of the banner. Once it appears, the total
                    // duration is taken from the buffered header and later lines are no longer
                    // buffered.
                    if (e.Data == "Press [q] to stop encoding" || e.Data == "Press [q] to stop, [?] for help")
                    {
                        encodingStarted = true;
                        fileDuration = ExtractDuration(ffmpegStartupInfo.ToString());
                    }

                    //size=    1215kB time=00:00:54.15 bitrate= 183.6kbits/s 
                    var durationRx = new Regex(@"size=[ \t]+(?<size>[0-9]*)(?<sizeUnits>[a-zA-Z]+) time=(?:[ \t]+)?(?<time>[0-9]+:[0-9]+:[0-9\.]+) bitrate=[ \t]+(?<bitrate>[0-9\.]+)(?<bitrateUnits>[a-zA-Z]+/s)", RegexOptions.Compiled);
                    // Example: time=00:00:27.08 against a header duration of 54.15 s (54.152 s
                    // after the added 2 ms) gives 27.08 / 54.152 * 100 ≈ 50.
                    var audioMatch = durationRx.Match(e.Data);
                    if (audioMatch.Success && fileDuration > TimeSpan.Zero)
                    {
                        var currentduration = TimeSpan.Parse(audioMatch.Groups["time"].Value, CultureInfo.InvariantCulture);
                        // Progress is a percentage of the file's duration. Until the duration is
                        // known fileDuration is zero and no progress is reported.
                        var progress = (short)Math.Round(currentduration.TotalSeconds / fileDuration.TotalSeconds * 100);

                        // Unlike NotifyProgress, this passes null instead of Argument and does not
                        // look at encodingcomplete.
                        if (EncodingProgress != null)
                        {
                            EncodingProgress(this, new EncodingProgressEventArgs(progress, null));
                        }
                    }
                };
                p.ErrorDataReceived += errorHandler;

                // The asynchronous read must start after Start. WaitForExit without a timeout also
                // waits for the redirected stream to finish, so the handler has seen every line
                // before it is removed.
                if (TryStartProcess(p))
                {
                    p.BeginErrorReadLine();
                    p.WaitForExit();
                    p.ErrorDataReceived -= errorHandler;

                    // A non-zero exit code, or three failed start attempts, makes the method
                    // return false.
                    if (p.ExitCode != FFMPEG_EXITCODE_OK)
                    {
                        success = false;
                    }
                }
                else
                {
                    success = false;
                }

                #endregion

                return success;
            }
        }

        /// <summary>
        /// Joins the given audio files into a single .mp3 file
        /// </summary>
        public bool GenerateSingleMp3(List<string> fileList, string outputMp3File)
        {
            // Same placeholder and short-path steps as GenerateDalretroWav, but only the output
            // path is shortened. The input paths go to the builder as given, and an empty fileList
            // throws at fileList[0].
            using (Process p = GetFFMpegProcess(FFmpegPath))
            {
                using (var tempstream = File.Create(outputMp3File))
                {
                    tempstream.Close();
                }

                var shortoutputfile = GetShortPathName(outputMp3File);
                shortoutputfile = Path.Combine(GetShortPathName(Path.GetDirectoryName(shortoutputfile)),
                                               Path.GetFileName(outputMp3File));

                if (File.Exists(outputMp3File))
                {
                    try
                    {
                        File.Delete(outputMp3File);
                    }
                    catch
                    {
                        //delete failed, hmm
                    }
                }

                if (shortoutputfile == string.Empty)
                {
                    shortoutputfile = outputMp3File;
                }

                p.StartInfo.Arguments = new EncodeStringBuilder(fileList[0], shortoutputfile)
                {
                    PixelFormat = null,
                    Preset = null,
                    Concatenate = true,
                    FileList = fileList
                }.ToString();

                var success = true;

                // No stderr handler is attached, but the output is still read asynchronously so
                // ffmpeg cannot stall on a full stderr pipe.
                if (TryStartProcess(p))
                {
                    p.BeginErrorReadLine();
                    p.WaitForExit();

                    if (p.ExitCode != FFMPEG_EXITCODE_OK)
                    {
                        success = false;
                    }
                }
                else
                {
                    success = false;
                }

                return success;
            }
        }

        /// <summary>
        /// Parses an ffmpeg stream header. "Stream #0:1(eng): Audio: aac (LC), 44100 Hz, stereo,
        /// fltp" gives format "aac", frequency 44100, channels 2 and codec "fltp". "6 channels" is
        /// parsed as 6, and any other channel text makes the result false.
        /// </summary>
        private static bool ExtractStreamInfo(string rawInfo, out string fileFormat, out int frequency, out int channels, out string codec)
        {
            fileFormat = string.Empty;
            frequency = 0;
            channels = 0;
            codec = string.Empty;

            var audioRx = new Regex(@"Stream #\d+(:\d+)?(\(\w+\))?:.Audio:.(?<fileFormat>[^,]+), (?<frequency>\d+) Hz, (?<channels>mono|stereo|\d+\s+channels), (?<audioCodec>[^\n,]+)", RegexOptions.Compiled);
            var audioMatch = audioRx.Match(rawInfo);

            if (!audioMatch.Success)
            {
                return false;
            }

            fileFormat = FormatFileFormat(audioMatch.Groups["fileFormat"].Value);
            frequency = int.Parse(audioMatch.Groups["frequency"].Value);
            codec = audioMatch.Groups["audioCodec"].Value;

            string channelText = audioMatch.Groups["channels"].Value;

            if (channelText == "stereo")
            {
                channels = 2;
            }
            else if (channelText == "mono")
            {
                channels = 1;
            }
            else if (!Int32.TryParse(channelText.Replace("channels", string.Empty), out channels))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Keeps the text before the first space, so "aac (LC)" becomes "aac".
        /// </summary>
        private static string FormatFileFormat(string fileFormat)
        {
            string[] items = fileFormat.Split(new[] { ' ' });
            if (items.Length > 0)
            {
                return items[0];
            }
            return fileFormat;
        }

        /// <summary>
        /// Reads the overall bitrate from a header such as "bitrate: 195 kb/s", giving 195; it
        /// returns 0 when no such line is found.
        /// </summary>
        private static int ExtractAudioRate(string rawInfo)
        {
            int bitRate = 0;

            #region extract target audio rate

            //bitrate: 195 kb/s
            var audioRx = new Regex(@"bitrate:.(?<bitrate>[0-9\.]+).(?<bitrateUnits>[a-zA-Z]+/s)", RegexOptions.Compiled);
            var audioMatch = audioRx.Match(rawInfo);
            if (audioMatch.Success)
            {
                bitRate = int.Parse(audioMatch.Groups["bitrate"].Value);
            }
            #endregion

            return bitRate;
        }

        /// <summary>
        /// From "Duration: 00:00:54.15," this returns 54.150 s plus 2 ms. If there is no match or
        /// the value cannot be parsed it returns zero, and callers read zero as "duration unknown".
        /// </summary>
        private static TimeSpan ExtractDuration(string rawInfo)
        {
            TimeSpan fileDuration = new TimeSpan(0);

            var audioRx = new Regex(@"[D|d]uration:.(?<duration>[0-9:.]+),", RegexOptions.Compiled);
            var audioMatch = audioRx.Match(rawInfo);

            TimeSpan runningFileDuration;

            if (audioMatch.Success && TimeSpan.TryParse(audioMatch.Groups["duration"].Value, CultureInfo.InvariantCulture, out runningFileDuration))
            {
                fileDuration = runningFileDuration;
                // Add 2 milliseconds just to make sure we are 
                // not beyond end of media file
                fileDuration = fileDuration.Add(new TimeSpan(0, 0, 0, 0, 2));
            }

            return fileDuration;
        }


        #region public properyties

        /// <summary>
        /// Static, so a path set through QtFastPath applies to every instance.
        /// </summary>
        private static string _qtfastpath = string.Empty;
        /// <summary>
        /// A null or empty value means the default, so assigning an empty string restores
        /// DefaultFFmpegPath.
        /// </summary>
        public string FFmpegPath
        {
            get
            {
                if (string.IsNullOrEmpty(_ffmpegpath))
                {
                    return MP4Encoder.DefaultFFmpegPath;
                }
                else
                {
                    return _ffmpegpath;
                }
            }

            set
            {
                _ffmpegpath = value;
            }
        }

        public static string DefaultFFmpegPath
        {
            get
            {
                return Zaldaren.Video.Encoder.FFMpeg.FfmpegPaths.EncoderPathDefault;
            }
        }



        /// <summary>
        /// MakeProgressive checks that this file exists and does nothing if it is missing.
        /// </summary>
        public static string QtFastPath
        {
            get
            {
                if (string.IsNullOrEmpty(_qtfastpath))
                {
                    return DefaultQtFastPath;
                }
                else
                {
                    return _qtfastpath;
                }
            }

            set
            {
                _qtfastpath = value;
            }
        }

        static public string DefaultQtFastPath
        {
            get
            {
                return Path.Combine(
                    Zaldaren.Video.Encoder.FFMpeg.FfmpegPaths.EncoderExeDirectory, "qtencoder.exe");
            }
        }

        /// <summary>
        /// Passed back unchanged in each event raised through NotifyProgress, so a handler can tell
        /// which job the progress belongs to.
        /// </summary>
        public object Argument { get; set; }


        public MediaContainer MediaInfo { get; set; }

        /// <summary>
        /// Chooses the settings block in GetFFmpegString: AVI for chunk temp files, H264 for final
        /// outputs.
        /// </summary>
        private enum FFCodec
        {
            H264,
            MPEG2,
            AVI
        }

        /// <summary>
        /// The duration is stored before the stream check, so it is set even when the method
        /// returns false. Otherwise the output size, frame rate and codec flags come from the
        /// single video stream, which makes H264 output keep the source dimensions.
        /// </summary>
        private bool GetVideoInfo()
        {
            var mediainfo = MediaInfoReader.ReadMediaInfo(new FileInfo(SourceFile));
            this.MediaInfo = mediainfo;
            durationinmilliseconds = (int)mediainfo.Duration.TotalMilliseconds;
            if (mediainfo.VideoStreams.Length != 1)
            {
                return false;
            }

            OutputSize = mediainfo.VideoStreams[0].Size;
            // The flags come from exact encoder names ("vp6a", "flashsv"), except IsWmv2, which
            // matches any encoder name starting with "wmv2".
            HasAlphaChannel = mediainfo.VideoStreams[0].Encoder == "vp6a";
            IsFlashScreenVideo = mediainfo.VideoStreams[0].Encoder == "flashsv";
            IsWmv2 = mediainfo.VideoStreams[0].Encoder.StartsWith("wmv2");
            FrameRate = mediainfo.VideoStreams[0].FrameRate;

            return true;
        }


        public string SourceFile
        {
            get
            {
                return sourceFile;
            }
        }

        public System.Drawing.Size OutputSize
        {
            get
            {
                return outputsize;
            }
            set
            {
                outputsize = value;
            }
        }

        public bool HasAlphaChannel
        {
            get;
            set;
        }

        public bool IsFlashScreenVideo
        {
            get;
            set;
        }

        public bool IsWmv2 { get; set; }

        public float FrameRate { get; set; }
        public System.Drawing.Size Size
        {
            get
            {
                return size;
            }
        }

        public int DurationInMilliseconds
        {
            get
            {
                return durationinmilliseconds;
            }
        }

        /// <summary>
        /// Returns the live list, so chunks added by callers here are what the next Encode or
        /// BeginEncode reads.
        /// </summary>
        public List<VideoChunk> VideoChunks
        {
            get
            {
                return videochunks;
            }
        }
        #endregion

        #region public static methods
        #region GetThumbnail
        /// <summary>
        /// The bytes are copied into memory first because an Image built from a stream needs that
        /// stream for its whole life; this lets the temp file be deleted at once. The finally block
        /// deletes an existing file even when it is empty or fails to decode. A missing or empty
        /// file gives null.
        /// </summary>
        private static Image ReadImageFromFile(string tempfile)
        {
            var file = new FileInfo(tempfile);
            // Read output file...

            if (file.Exists)
            {
                try
                {
                    if (file.Length > 0)
                    {
                        var memoryStream = new MemoryStream(File.ReadAllBytes(file.FullName));
                        return Image.FromStream(memoryStream);
                    }
                }
                finally
                {
                    FileUtils.TryDelete(file);
                }
            }

            return null;
        }

        /// <summary>
        /// Uses the first video stream at full source size and 1 ms in. A source without video
        /// streams throws at VideoStreams[0].
        /// </summary>
        public static Image GetThumbnail(string sourceFile)
        {
            var mediainfo = MediaInfoReader.ReadMediaInfo(new FileInfo(sourceFile));
            var size = mediainfo.VideoStreams[0].Size;
            return GetThumbnail(sourceFile, size, 1);
        }

        /// <summary>
        /// Get video thumb for the video at the given millisecond position
        /// </summary>
        public static Image GetThumbnail(string sourceFile, Size thumbSize, int timeMs)
        {
            if (timeMs < 0)
                throw new ArgumentException("Value cannot be less than zero", "timeMs");
            // Zero is moved to 1 ms, matching the one-argument overload.
            if (timeMs == 0) timeMs = 1;

            // Rounds each side to an even number of pixels: 321 gives 322 and 320 stays 320.
            thumbSize.Width = (int)RoundToInterval(thumbSize.Width, 2f);
            thumbSize.Height = (int)RoundToInterval(thumbSize.Height, 2f);

            using (Process p = GetFFMpegProcess(MP4Encoder.DefaultFFmpegPath))
            {
                var tempfile = PathHelper.GetTempFileName(".jpg");

                #region Start the process with the info we got.

                // Asks for a single mjpeg frame at the given start time, scaled to the rounded
                // size, written to the temp .jpg.
                p.StartInfo.Arguments = new EncodeStringBuilder(sourceFile, tempfile)
                {
                    PixelFormat = null,
                    Preset = null,
                    SameQuantizers = false,
                    ForceOutputFormat = "mjpeg",
                    EncodeSize = thumbSize,
                    Frames = 1,
                    StartTime = TimeSpan.FromMilliseconds(timeMs)
                }.ToString();

                // These handlers are empty. Reading both streams keeps ffmpeg from blocking on
                // full pipes while nothing is done with the text.
                p.ErrorDataReceived += encodingprocess_ErrorDataReceived;
                p.OutputDataReceived += encodingprocess_OutputDataReceived;

                try
                {
                    if (!TryStartProcess(p))
                    {
                        return null;
                    }

                    p.BeginErrorReadLine();
                    p.BeginOutputReadLine();

                    // The wait is capped at 30 seconds. After that, the encoder is stopped and the
                    // method goes on with whatever image file exists.
                    if (!p.WaitForExit(30000))
                    {
                        // Kill can throw if the process ends on its own in the meantime; that is
                        // ignored and the image check below still runs.
                        try
                        {
                            p.Kill();
                            p.WaitForExit();
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
                finally
                {
                    p.ErrorDataReceived -= encodingprocess_ErrorDataReceived;
                    p.OutputDataReceived -= encodingprocess_OutputDataReceived;
                }

                if (!File.Exists(tempfile))
                {
                    return null;
                }

                return ReadImageFromFile(tempfile);

                #endregion
            }
        }

        /// <summary>
        /// Rounds the value to the given interval
        /// eg: 1429 -> 1400 (nearest 100), 1.182 -> 1.2 (nearest .1)
        /// </summary>
        /// <param name="val">Value to round</param>
        /// <param name="interval">Interval eg: .1, 100</param>
        /// <returns>Returns the value to the nearest given interval</returns>
        public static float RoundToInterval(float val, float interval)
        {
            // Example with 1429 and 100: 14.29 truncates to 14, giving 1400, and the remainder
            // 0.29 is below 0.5, so the result stays 1400. A remainder of exactly one half rounds
            // away from zero only for positive values: -1450 gives -1400.
            decimal d = (decimal)val;
            decimal part = (decimal)interval;
            decimal ip = (int)(d / part);
            ip *= part;
            if (((d - ip) / part) >= .5m)
                ip += part;
            //get rid of fp noise
            return (float)ip;

        }
        #endregion

        /// <summary>
        /// Parses ffmpeg info lines. "Duration: 00:01:02.50," gives 0 h, 1 min and 2.5 s, so 62500
        /// ms; the offset of 10 skips "duration: ". For "video: h264, yuv420p, 640x480 [sar 1:1 dar
        /// 4:3]" the third comma field splits on 'x' and ParseInt reads 640 and 480.
        /// </summary>
        private void infoprocess_ErrorDataReceived(object sender, DataReceivedEventArgs e)
        {
            string line = e.Data;
            if (!string.IsNullOrEmpty(line))
            {
                line = line.ToLowerInvariant();
                int pos = line.IndexOf("duration:");
                int vidpos = line.IndexOf("video:");
                if (pos > -1)
                {
                    //duration is available

                    int ind = line.IndexOf(',', pos);
                    var nums = line.Substring(pos + 10, ind - (pos + 10)).Split(new[] { ':' });
                    float hours = float.Parse(nums[0]);
                    float mins = float.Parse(nums[1]);
                    float secs = float.Parse(nums[2]);
                    double ms = hours * 60 * 60 * 1000;
                    ms += mins * 60 * 1000;
                    ms += secs * 1000f;
                    durationinmilliseconds = (int)ms;
                }
                else if (vidpos > -1)
                {
                    //looks like video dimensions info is available
                    var frmt = line.Split(new[] { ',' });
                    var nums = frmt[2].Split(new[] { 'x' });
                    if (nums.Length == 2)
                    {
                        int width = ParseInt(nums[0]);
                        int height = ParseInt(nums[1]);
                        size = new Size(width, height);
                    }
                }
            }
        }

        /// <summary>
        /// Trims the text and keeps what comes before the first space, so "480 [sar 1:1]" gives
        /// 480. Any other non-numeric text makes int.Parse throw.
        /// </summary>
        private int ParseInt(string intString)
        {
            intString = intString.Trim();
            int spacepos = intString.IndexOf(' ');
            if (spacepos > -1)
            {
                intString = intString.Substring(0, spacepos);
            }

            return int.Parse(intString);
        }

        /// <summary>
        /// Uses the directory that holds ffmpeg as the working directory.
        /// </summary>
        public static Process GetFFMpegProcess(string ffmpegFilePath)
        {
            return GetFFMpegProcess(ffmpegFilePath, Path.GetDirectoryName(ffmpegFilePath));
        }
        /// <summary>
        /// UseShellExecute must be false for stream redirection, and EnableRaisingEvents must be
        /// true for the Exited handlers in BeginEncode and CombineBatchFiles to run.
        /// </summary>
        public static Process GetFFMpegProcess(string ffmpegFilePath, string workingDirectoryPath)
        {
            var p = new Process
            {
                StartInfo =
                {
                    UseShellExecute = false,
                    RedirectStandardOutput = true,
                    RedirectStandardError = true,
                    CreateNoWindow = true,
                    WorkingDirectory = workingDirectoryPath,
                    FileName = ffmpegFilePath
                },
                EnableRaisingEvents = true
            };
            return p;
        }

        /// <summary>
        /// Same settings as the ffmpeg process, but with no working directory set and with the path
        /// taken from QtFastPath.
        /// </summary>
        public static Process GetQtFastProcess()
        {
            var p = new Process
            {
                StartInfo =
                {
                    UseShellExecute = false,
                    RedirectStandardOutput = true,
                    RedirectStandardError = true,
                    CreateNoWindow = true,
                    FileName = MP4Encoder.QtFastPath
                },
                EnableRaisingEvents = true
            };
            return p;
        }
        #endregion

        /// <summary>
        /// Rewrites fileName into fileName.qt with the external tool, then swaps it in place of the
        /// original. Success is judged only by whether the temp file exists, not by exit code, and
        /// a failed delete or move is ignored.
        /// </summary>
        public static void MakeProgressive(string fileName)
        {
            if (File.Exists(MP4Encoder.QtFastPath))
            {
                var tempfilename = fileName + ".qt";

                using (Process p = GetQtFastProcess())
                {
                    #region Start the process with the info we got.
                    p.StartInfo.Arguments = string.Format("\"{0}\" \"{1}\"", fileName, tempfilename);

                    if (TryStartProcess(p))
                    {
                        p.WaitForExit();
                    }
                    #endregion
                }
                if (File.Exists(tempfilename))
                {
                    try
                    {
                        File.Delete(fileName);
                        File.Move(tempfilename, fileName);
                    }
                    catch (Exception)
                    {

                    }
                }
            }
        }

        /// <summary>
        /// Blocking encode. With no chunks, or with ModelChangeVideos on and exactly one chunk, a
        /// single ffmpeg process is run (limited to that chunk's range when there is one).
        /// Otherwise chunks are encoded one after another and then combined. Any existing output is
        /// deleted first.
        /// </summary>
        public void Encode(string outputFile, string encodeString = null)
        {
            currentoutputfile = outputFile;
            encodingcomplete = false;
            DeleteFile(outputFile);

            if (VideoChunks.Count == 0 || (FeatureExtensions.IsAvailable(Features.ModelChangeVideos) && VideoChunks.Count == 1))
            {
                TimeSpan? duration = null;
                TimeSpan? starttime = null;

                if (FeatureExtensions.IsAvailable(Features.ModelChangeVideos))
                {
                    duration = VideoChunks.Count > 0 ? TimeSpan.FromMilliseconds(VideoChunks[0].Duration) : default(TimeSpan?);
                    starttime = VideoChunks.Count > 0 ? TimeSpan.FromMilliseconds(VideoChunks[0].StartTime) : default(TimeSpan?);
                }

                // This process gets only the empty stream handlers, so this path raises no
                // progress events; ExitCode is stored only if the process started.
                encodingprocess = GetFFMpegProcess(FFmpegPath);
                if (string.IsNullOrEmpty(encodeString))
                {
                    encodeString = GetFFmpegString(SourceFile, outputFile, FFCodec.H264, duration, starttime);
                }

                encodingprocess.StartInfo.Arguments = encodeString;

                encodingprocess.ErrorDataReceived += encodingprocess_ErrorDataReceived;
                encodingprocess.OutputDataReceived += encodingprocess_OutputDataReceived;

                try
                {
                    if (TryStartProcess(encodingprocess))
                    {
                        encodingprocess.BeginErrorReadLine();
                        encodingprocess.BeginOutputReadLine();
                        encodingprocess.WaitForExit();
                        ExitCode = encodingprocess.ExitCode;
                    }
                }
                finally
                {
                    encodingprocess.ErrorDataReceived -= encodingprocess_ErrorDataReceived;
                    encodingprocess.OutputDataReceived -= encodingprocess_OutputDataReceived;
                    encodingprocess.Dispose();
                    encodingprocess = null;
                }
            }
            else
            {
                // Chunks run one after another, each awaited, and the combine is also awaited.
                // Chunk processes have no Exited handler here, but the combine process does, and
                // that handler deletes the temp files.
                synchronous = true;

                try
                {
                    BatchProcesses.Clear();

                    encodingduration = 0;
                    foreach (VideoChunk chunk in VideoChunks)
                    {
                        encodingduration += chunk.Duration;
                        AddBatchProcessInfo(chunk.StartTime, chunk.Duration, false);
                    }

                    foreach (var x in BatchProcesses)
                    {
                        if (TryStartProcess(x.Process, 3))
                        {
                            x.Process.BeginErrorReadLine();
                            x.Process.WaitForExit();
                        }
                        // Each chunk process is disposed once it has finished, or once it has
                        // failed to start.
                        x.Process.Dispose();
                    }
                    CombineBatchFiles(false);
                }
                finally
                {
                    synchronous = false;
                }
            }
        }

#pragma warning disable S1006 // Method overrides should not change parameter defaults
        /// <summary>
        /// Non-blocking encode with the same path choice as Encode. On the single-process path it
        /// returns the started process. It returns null on the chunked path and when the process
        /// cannot be started.
        /// </summary>
        public Process BeginEncode(string outputFile, string encodeString = null, string workingDirectoryPath = null)
#pragma warning restore S1006 // Method overrides should not change parameter defaults
        {
            currentoutputfile = outputFile;
            encodingcomplete = false;
            DeleteFile(outputFile);

            if (VideoChunks.Count == 0 || (FeatureExtensions.IsAvailable(Features.ModelChangeVideos) && VideoChunks.Count == 1))
            {

                TimeSpan? duration = null;
                TimeSpan? starttime = null;

                if (FeatureExtensions.IsAvailable(Features.ModelChangeVideos))
                {
                    duration = VideoChunks.Count > 0 ? TimeSpan.FromMilliseconds(VideoChunks[0].Duration) : default(TimeSpan?);
                    starttime = VideoChunks.Count > 0 ? TimeSpan.FromMilliseconds(VideoChunks[0].StartTime) : default(TimeSpan?);
                }

                //duration in ms
                encodingduration = duration.HasValue ? (int)duration.Value.TotalMilliseconds : DurationInMilliseconds;

                encodingprocess = (workingDirectoryPath == null) ? GetFFMpegProcess(FFmpegPath) : GetFFMpegProcess(FFmpegPath, workingDirectoryPath);
                encodingprocess.ErrorDataReceived += encodeprocess_ErrorDataReceived;
                encodingprocess.Exited += encodeprocess_Exited;

                if (string.IsNullOrEmpty(encodeString))
                {
                    encodeString = GetFFmpegString(SourceFile, outputFile, FFCodec.H264, duration, starttime);
                }
                encodingprocess.StartInfo.Arguments = encodeString;

                if (TryStartProcess(encodingprocess))
                {
                    encodingprocess.BeginErrorReadLine();
                    return encodingprocess;
                }
            }
            else
            {
                BatchProcesses.Clear();
                encodingduration = 0;
                foreach (VideoChunk chunk in VideoChunks)
                {
                    encodingduration += chunk.Duration;
                    AddBatchProcessInfo(chunk.StartTime, chunk.Duration, true);
                }
                // Unlike Encode, all chunk processes start at once and run in parallel. The last
                // one to exit starts the combine. The lock holds back exit handlers until every
                // chunk has been started.
                lock (BatchProcesses)
                {
                    foreach (var x in BatchProcesses)
                    {
                        if (TryStartProcess(x.Process, 3))
                        {
                            x.Process.BeginErrorReadLine();
                        }
                        else
                        {
                            // A chunk that never started is reported as exited, so the all-done
                            // check can still be reached. Monitor locks are re-entrant, so the
                            // handler's own lock succeeds on this thread.
                            encodeprocess_Exited(x.Process, EventArgs.Empty);
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Each chunk writes to its own GUID-named AVI in the temp folder, so parallel chunks never
        /// share an output file. With asyncOp set, the chunk's exit is handled by encodeprocess_Exited.
        /// </summary>
        private void AddBatchProcessInfo(int startTime, int duration, bool asyncOp)
        {
            // Every chunk's stderr feeds the shared progress handler, which finds the chunk by its
            // process.
            Process p = GetFFMpegProcess(FFmpegPath);

            string tempfile = Path.Combine(Path.GetTempPath(), System.Guid.NewGuid().ToString() + ".avi");

            p.StartInfo.Arguments = GetFFmpegString(SourceFile, tempfile, FFCodec.AVI, TimeSpan.FromMilliseconds(duration), TimeSpan.FromMilliseconds(startTime));

            p.ErrorDataReceived += encodeprocess_ErrorDataReceived;
            if (asyncOp)
            {
                p.Exited += encodeprocess_Exited;
            }

            BatchProcesses.Add(new BatchProcessInfo(p, duration, tempfile));
        }

        private string GetFFmpegString(string sourceFile, string outputFile, FFCodec codec, TimeSpan? duration = null, TimeSpan? startTime = null)
        {
            // Example of the key-frame interval: 25 fps gives round(208.25) = 208 frames, and
            // 29.97 fps gives round(249.65) = 250.
            var ffmpeg = new EncodeStringBuilder(sourceFile, outputFile)
            {
                StartTime = startTime,
                Duration = duration,
                // A key frame every 8.33 s, counted in frames; left to the encoder when the frame rate is unknown.
                GopSize = FrameRate > 0 ? (int)Math.Round(8.33 * FrameRate) : null
            };

            switch (codec)
            {
                // The final output keeps OutputSize, which is the source size unless the caller
                // changes it, with 44100 Hz audio.
                case FFCodec.H264:
                    ffmpeg.EncodeSize = OutputSize;
                    ffmpeg.AudioSamplingRateInHz = 44100;
                    ffmpeg.AudioBitrate = 96;

                    break;
                case FFCodec.MPEG2:
                    ffmpeg.AudioSamplingRateInHz = 44100;
                    ffmpeg.AudioBitrate = 96;
                    ffmpeg.AudioCodec = "libfaac";
                    break;
                // Settings for intermediate chunk files: msmpeg4 video at a constant bitrate of
                // 1000 and libmp3lame audio at 192.
                case FFCodec.AVI:
                    ffmpeg.VideoCodec = "msmpeg4";
                    ffmpeg.ConstantVideoBitRate = 1000;
                    ffmpeg.AudioSamplingRateInHz = 44100;
                    ffmpeg.AudioBitrate = 192;
                    ffmpeg.AudioCodec = "libmp3lame";
                    break;
                default:
                    break;
            }
            return ffmpeg.ToString();
        }

        #region events
        public event EncodingProgressEventHandler EncodingProgress;


        #endregion

        #region eventhandlers
        /// <summary>
        /// Maps "time=" values to overall progress. A single process reports time / total. In
        /// chunked mode the chunk stage sums every chunk's elapsed time and fills 0 to 50, and the
        /// combine stage fills 50 to 99. With a 60000 ms total and two chunks at 15000 ms each,
        /// that is 30000 / 60000 / 2 = 25%. A combine time of 30000 then gives 0.25 + 0.5 = 75%.
        /// Only Exited reports 100.
        /// </summary>
        private void encodeprocess_ErrorDataReceived(object sender, DataReceivedEventArgs e)
        {
            try
            {
                if (!string.IsNullOrEmpty(e.Data))
                {
                    string line = e.Data.ToLowerInvariant();
                    int pos = line.IndexOf("time=");
                    if (pos > -1)
                    {
                        //time is available
                        int ind = line.IndexOf(" ", pos);

                        // The value runs from just after "time=" to the next space. A line with no
                        // space after it makes Substring throw, and the catch below ignores it.
                        var time = line.Substring(pos + 5, ind - (pos + 5));
                        var span = TimeSpan.Parse(time);
                        float ms = (float)span.TotalMilliseconds;
                        float prog = 0;
                        if (sender == encodingprocess)
                        {
                            prog = ms / encodingduration;
                        }
                        else if (sender == combineprocess)
                        {
                            prog = ms / encodingduration;
                            prog /= 2;
                            prog += 0.5f;
                            if (prog > 0.99)
                            {
                                prog = 0.99f;
                            }
                        }
                        else
                        {
                            var info = GetInfoForProcess(sender as Process);
                            if (info != null)
                            {
                                info.Elapsed = ms;
                                float elapsed = 0;
                                foreach (var i in BatchProcesses)
                                {
                                    elapsed += i.Elapsed;
                                }
                                prog = elapsed / encodingduration;
                                prog /= 2;
                                if (prog > 0.5)
                                {
                                    prog = 0.5f;
                                }
                            }
                        }
                        if (prog > 0.99)
                        {
                            prog = 0.99f;
                        }

                        NotifyProgress((int)(prog * 100));
                    }
                }
            }
            catch
            {
                //exception eaten here
                //deliberately not raising error event because we should still be able to complete file
            }
        }

        /// <summary>
        /// Matches by reference. It returns null once the list has been cleared or when the process
        /// is not one of the chunks.
        /// </summary>
        private BatchProcessInfo GetInfoForProcess(Process process)
        {
            foreach (var i in BatchProcesses)
            {
                if (i.Process == process)
                {
                    return i;
                }
            }
            return null;
        }

        /// <summary>
        /// Drops events once the encode is complete, so a stderr line read after the exit cannot
        /// follow the final 100.
        /// </summary>
        private void NotifyProgress(int progress)
        {
            if (EncodingProgress != null && !encodingcomplete)
            {
                EncodingProgress(this, new EncodingProgressEventArgs(progress, Argument));
            }
        }

        /// <summary>
        /// Three cases. The single process stores its exit code and reports 100. The combine
        /// process deletes every chunk file and the combined file, clears the list and reports 100.
        /// A chunk process is disposed and its Process set to null, which marks it finished, and
        /// the last one to finish starts the asynchronous combine.
        /// </summary>
        private void encodeprocess_Exited(object sender, EventArgs e)
        {
            if (sender == encodingprocess)
            {
                ExitCode = encodingprocess.ExitCode;
                NotifyProgress(100);
                encodingcomplete = true;
                encodingprocess.Dispose();
                encodingprocess = null;
            }
            else if (sender == combineprocess)
            {
                foreach (var x in BatchProcesses)
                {
                    DeleteFile(x.FileName);
                }
                DeleteFile(combinetempfile);
                BatchProcesses.Clear();
                NotifyProgress(100);
                encodingcomplete = true;
                combineprocess.Dispose();
                combineprocess = null;
            }
            else
            {
                // Chunk exits arrive on thread-pool threads; the lock ensures exactly one of them
                // sees every Process as null and starts the combine.
                lock (BatchProcesses)
                {
                    var info = GetInfoForProcess(sender as Process);
                    if (info != null)
                    {
                        info.Process.Dispose();
                        info.Process = null;
                    }
                    foreach (var x in BatchProcesses)
                    {
                        if (x.Process != null)
                        {
                            //process has not exited yet
                            return;
                        }
                    }
                    if (!synchronous)
                    {
                        CombineBatchFiles(true);
                    }
                }
            }
        }

        /// <summary>
        /// Missing files are skipped and delete failures are ignored, so cleanup never throws.
        /// </summary>
        private void DeleteFile(string fileName)
        {
            if (File.Exists(fileName))
            {
                try
                {
                    File.Delete(fileName);
                }
                catch
                {
                    //bah...
                }
            }
        }

        /// <summary>
        /// Appends the raw bytes of each chunk AVI, in list order and skipping any missing file,
        /// into a new temp file, then re-encodes that file to H264 at currentoutputfile. With
        /// asyncOp false it waits for the combine to finish. Either way the combine's Exited
        /// handler deletes the temp files.
        /// </summary>
        private void CombineBatchFiles(bool asyncOp)
        {
            combinetempfile = Path.Combine(Path.GetTempPath(), System.Guid.NewGuid().ToString() + ".avi");
            // The name is a fresh GUID, so Append creates a new file; each chunk is read whole
            // into memory before it is written.
            using (var stream = new FileStream(combinetempfile, FileMode.Append))
            {
                var writer = new BinaryWriter(stream);
                foreach (var x in BatchProcesses)
                {
                    if (File.Exists(x.FileName))
                    {
                        writer.Write(File.ReadAllBytes(x.FileName));
                    }
                }
                writer.Close();
                stream.Close();
            }


            var encodeString =
                GetFFmpegString(combinetempfile, currentoutputfile, FFCodec.H264);

            combineprocess = GetFFMpegProcess(FFmpegPath);
            combineprocess.StartInfo.Arguments = encodeString;
            combineprocess.ErrorDataReceived += encodeprocess_ErrorDataReceived;
            combineprocess.Exited += encodeprocess_Exited;
            if (TryStartProcess(combineprocess))
            {
                combineprocess.BeginErrorReadLine();
                if (!asyncOp)
                {
                    combineprocess.WaitForExit();
                }
            }
        }
        #endregion

        /// <summary>
        /// Empty handlers attached in Encode's single-process path and in GetThumbnail; the lines
        /// read there are discarded.
        /// </summary>
        private static void encodingprocess_OutputDataReceived(object sender, DataReceivedEventArgs e)
        {
        }

        private static void encodingprocess_ErrorDataReceived(object sender, DataReceivedEventArgs e)
        {

        }


        /// <summary>
        /// Tries Start up to attempts times and sleeps one second after each failure, the last one
        /// included, so three failures take about three seconds before false is returned. Zero
        /// attempts returns false without trying.
        /// </summary>
        public static bool TryStartProcess(Process process, int attempts = 3)
        {
            for (var i = 0; i < attempts; i++)
            {
                try
                {
                    process.Start();
                    return true;
                }
                catch (Exception)
                {
                    System.Threading.Thread.Sleep(1000);
                }
            }

            return false;
        }

    }
}
