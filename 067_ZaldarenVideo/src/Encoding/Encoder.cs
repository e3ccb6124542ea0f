using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Xml.Serialization;
using Zaldaren.Video.Encoder;
using Zaldaren.Video.Properties;
using Timer = System.Timers.Timer;

namespace Zaldaren.Video.Encoding
{
    /// <summary>
    /// Front end that collects the encoding settings, hands them to the underlying video encoder,
    /// and turns its state into completion and progress events through a polling timer.
    /// </summary>
    public sealed class Encoder : IEncoder
    {
        #region Constructors
        /// <summary>
        /// Default constructor for the Encoder class
        /// </summary>
        public Encoder()
        {
            // The polling interval and the encoder choice both come from the assembly settings. An
            // unparsable interval or any encoder name other than FFmpeg fails construction.
            encodingTimerInterval = Int32.Parse(AssemblySettings.Default["EncodingTimerInterval"], System.Globalization.CultureInfo.InvariantCulture);
            var encoder = AssemblySettings.Default["Encoder"];
            if (encoder == "FFmpeg")
                currentVideoEncoder = new FFmpegVideoEncoder();
            else
                throw new NotSupportedException(string.Format(Properties.Resources.InvalidEncoder, encoder));
        }
        #endregion

        #region ToString
        /// <summary>
        /// Parses the xml into a human readable string
        /// </summary>
        public override string ToString()
        {
            return $"input video info={InputVideoInfo}\nvideo encoding method={VideoEncodingMethod}\naudioEncodingMethod={AudioEncodingMethod}\nimage overlay={ImageOverlay}\ncropping window={CroppingWindow}\ntime slice={TimeSlice}";
        }
        #endregion

        #region EventHandlers

        #region EncodingComplete event trigger
        /// <summary>
        /// EncodingComplete event trigger
        /// </summary>
        public event EncodingCompleteEventHandler EncodingComplete;
        /// <summary>
        /// The handler is read once by the null-conditional call, so a handler removed on another
        /// thread cannot cause a null call.
        /// </summary>
        void OnEncodingComplete(EncodingCompleteEventArgs e)
        {
            EncodingComplete?.Invoke(this, e);
        }
        #endregion

        #region  EncodingInProgress event trigger
        /// <summary>
        /// EncodingInProgress event trigger
        /// </summary>
        public event EncodingInProgressEventHandler EncodingInProgress;
        void OnEncodingInProgress(EncodingInProgressEventArgs e)
        {
            EncodingInProgress?.Invoke(this, e);
        }
        #endregion

        #endregion

        #region Static methods

        /// <summary>
        /// Loads an Encoder from a xml file
        /// </summary>
        /// <param name="xmlFileName">The path to the xml file</param>
        /// <returns>The loaded encoder</returns>
        public static IEncoder LoadFromXml(string xmlFileName)
        {
            // Remains null, and null is returned, if the serializer could not be created.
            Encoder videoEncoder = null;
            using (StreamReader streamReader = new StreamReader(xmlFileName))
            {
                XmlSerializerFactory serializerFactory = new XmlSerializerFactory();
                XmlSerializer serializer = serializerFactory.CreateSerializer(typeof(Encoder));
                if (serializer != null)
                    videoEncoder = (Encoder)serializer.Deserialize(streamReader);
                streamReader.Close();
                // Input video info is not serialized, so it is rebuilt from the stored input path
                // after loading. Loading that file can throw if the path no longer exists.
                if (videoEncoder != null && !string.IsNullOrEmpty(videoEncoder.InputFileLocation))
                    videoEncoder.LoadInputVideo(videoEncoder.InputFileLocation);
            }
            return videoEncoder;
        }

        /// <summary>
        /// Serializes an Encoder object to a XML file
        /// </summary>
        /// <param name="currentEncoder">The IEncoder to serialize</param>
        /// <param name="xmlFileName">The output file</param>
        public static void SaveToXml(IEncoder currentEncoder, string xmlFileName)
        {
            XmlSerializerFactory serializerFactory = new XmlSerializerFactory();
            XmlSerializer serializer = serializerFactory.CreateSerializer(typeof(Encoder));
            // An existing file at the path is overwritten.
            using (StreamWriter streamWriter = new StreamWriter(xmlFileName))
            {
                if (serializer != null)
                    serializer.Serialize(streamWriter, currentEncoder);
            }
        }
        #endregion

        #region Public properties

        /// <summary>
        /// Describes media content of input videofile
        /// </summary>
        [XmlIgnore]
        public IVideoInfo InputVideoInfo { get; set; }
        /// <summary>
        /// Format to write to
        /// </summary>
        [XmlIgnore]
        public ExportVideoFormat VideoEncodingFormat { get; set; }
        /// <summary>
        /// Describes how to encode the video to be outputed
        /// </summary>
        public VideoEncodingMethod VideoEncodingMethod { get { return videoEncodingMethod; } set { videoEncodingMethod = value; } }
        /// <summary>
        /// Describes how to encode the audio
        /// </summary>
        public AudioEncodingMethod AudioEncodingMethod { get { return audioEncodingMethod; } set { audioEncodingMethod = value; } }
        /// <summary>
        /// Describes what information to superimpose on the video that should be automatically re-generated as the video encoding takes place
        /// </summary>
        public ImageOverlay ImageOverlay { get { return imageOverlay; } set { imageOverlay = value; } }
        /// <summary>
        /// Cue points to add to the video
        /// </summary>
        [XmlElement(
            Type = typeof(CuePoint))
        ]
        public ArrayList CuePoints
        {
            get
            {
                if (cuePoints == null)
                    cuePoints = new ArrayList();
                return cuePoints;
            }
            set { cuePoints = value; }
        }
        /// <summary>
        /// Describes the cropping window of the video
        /// </summary>
        IVideoCroppingWindow IEncoder.CroppingWindow 
        { 
            get => CroppingWindow; 
            // A window of any other implementation becomes null here rather than throwing.
            set => CroppingWindow = value as VideoCroppingWindow; 
        }
        public VideoCroppingWindow CroppingWindow 
        { 
            get => croppingWindow; 
            set => croppingWindow = value; 
        }
        IVideoTimeSlice IEncoder.TimeSlice
        { 
            get => TimeSlice; 
            // A slice of any other implementation becomes null here rather than throwing.
            set => TimeSlice = value as VideoTimeSlice; 
        }
        /// <summary>
        /// Desctibes the time slice of the video i.e, describes what the start time and end time of the video should be in the encoded output
        /// </summary>
        public VideoTimeSlice TimeSlice 
        { 
            get => timeSlice; 
            set => timeSlice = value;
        }
        /// <summary>
        /// The input file to encode
        /// </summary>
        public string InputFileLocation { get { return inputFileLocation; } set { inputFileLocation = value; } }
        /// <summary>
        /// The file to output
        /// </summary>
        public string OutputFileLocation { get { return outputFileLocation; } set { outputFileLocation = value; } }
        #endregion

        #region Private variables
        AudioEncodingMethod audioEncodingMethod;
        VideoCroppingWindow croppingWindow;
        ArrayList cuePoints;
        Timer encodingTimer;
        ImageOverlay imageOverlay;
        readonly IVideoEncoder currentVideoEncoder;
        string inputFileLocation;
        string outputFileLocation;
        VideoTimeSlice timeSlice;
        VideoEncodingMethod videoEncodingMethod;
        readonly int encodingTimerInterval;
        readonly object syncRoot = new object();
        #endregion

        #region Public methods

        /// <summary>
        /// Prepare the Encoder for encoding
        /// </summary>
        void PrepareForEncoding()
        {
            // Input must have been loaded first, either directly or through the XML load.
            if (InputVideoInfo == null)
                throw new ArgumentNullException("inputVideoInfo", Properties.Resources.InputVideoInfoEncoderIsNull);
            currentVideoEncoder.ImageOverlay = imageOverlay;
            currentVideoEncoder.CuePoints = cuePoints;
            currentVideoEncoder.CroppingWindow = croppingWindow;
            currentVideoEncoder.TimeSlice = timeSlice;
            currentVideoEncoder.OutputFormat = VideoEncodingFormat;
            // An empty output path leaves the encoder's previous output file in place.
            if (!string.IsNullOrEmpty(outputFileLocation))
                currentVideoEncoder.OutputFile = outputFileLocation;
            if (videoEncodingMethod != null)
                videoEncodingMethod.PrepareForEncoding(currentVideoEncoder);
            if (audioEncodingMethod != null)
                audioEncodingMethod.PrepareForEncoding(currentVideoEncoder);
        }

        /// <summary>
        /// Do the encoding asynchronously
        /// </summary>
        public bool EncodeASync(bool encodeVideo, bool encodeAudio)
        {
            // A new timer is made for each call; a timer from an earlier run is stopped and
            // released first.
            if (encodingTimer != null)
            {
                encodingTimer.Stop();
                encodingTimer.Elapsed -= EncodeASyncMonitor;
                encodingTimer.Dispose();
            }
            encodingTimer = new Timer
            {
                Interval = encodingTimerInterval
            };
            encodingTimer.Elapsed += EncodeASyncMonitor;
            if (string.IsNullOrEmpty(outputFileLocation))
                throw new ArgumentNullException(OutputFileLocation, Properties.Resources.OutputFileLocationIsNull);
            // Settings are pushed before the timer starts so the first poll sees a configured
            // encoder.
            PrepareForEncoding();
            encodingTimer.Start();
            return currentVideoEncoder.EncodeAsync(InputVideoInfo);
        }

        /// <summary>
        /// Runs on a timer pool thread. The first poll after the encoder stops raises completion
        /// once and stops the timer; every earlier poll raises a progress event.
        /// </summary>
        void EncodeASyncMonitor(object sender, System.Timers.ElapsedEventArgs e)
        {
            // ensure that only one encoding monitor is running at a time, and at the end of this we can get a sane value for EncodeAsyncIsEncoding
            lock (syncRoot)
            {
                if (!currentVideoEncoder.EncodeAsyncIsEncoding)
                {
                    ((Timer)sender).Stop();
                    OnEncodingComplete(new EncodingCompleteEventArgs(inputFileLocation, outputFileLocation, currentVideoEncoder.EncodeAsyncResult, currentVideoEncoder.EncodeAsyncResultString, currentVideoEncoder.EncodingExceptionReason));
                }
                else
                    OnEncodingInProgress(new EncodingInProgressEventArgs(inputFileLocation, outputFileLocation, currentVideoEncoder.EncodeAsyncInputTime, currentVideoEncoder.EncodeAsyncOutputTime, currentVideoEncoder.EncodeAsyncPercentage));
            }
        }

        /// <summary>
        /// Cancel an encoding sessions that is synchronous asynchronously
        /// </summary>
        public void EncodeASyncAbort()
        {
            // prevent the monitor thread from runing at the same time, or running after this call is complete
            lock (syncRoot)
            {
                encodingTimer.Stop();
                currentVideoEncoder.EncodeAsyncCancel();
            }
        }

        /// <summary>
        /// Flushes the encoded video and audio to the file and waits for the encoding to complete
        /// </summary>
        public bool EncodeFlush()
        {
            // prevent the monitor thread from runing at the same time, or running after this call is complete
            lock (syncRoot)
            {
                encodingTimer.Stop();
                return currentVideoEncoder.EncodeFlush();
            }
        }

        /// <summary>
        /// Loads a source video file to be used for encoding
        /// </summary>
        /// <param name="fileName">The file to load</param>
        public void LoadInputVideo(string fileName)
        {
            // Info is loaded before the path is stored, so a failed load leaves the previous input
            // path unchanged.
            InputVideoInfo = currentVideoEncoder.LoadSourceVideo(fileName);
            inputFileLocation = fileName;
        }


        /// <summary>
        /// Describes whether an object is same as the current instance of the Encoder
        /// </summary>
        /// <param name="encoder">The object to test</param>
        public bool ContentEquals(IEncoder encoder)
        {
            if (encoder == null)
                return false;

            if (GetType() != encoder.GetType())
                return false;

            if (!AudioEncodingMethod.ContentEquals(encoder.AudioEncodingMethod))
                return false;

            // A missing window equals only another missing window, and the same holds for the time
            // slice below.
            if (CroppingWindow == null && encoder.CroppingWindow != null)
                return false;
            if (CroppingWindow != null && !CroppingWindow.ContentEquals(encoder.CroppingWindow))
                return false;

            if (TimeSlice == null && encoder.TimeSlice != null)
                return false;
            if (TimeSlice != null && !TimeSlice.ContentEquals(encoder.TimeSlice))
                return false;

            if (!VideoEncodingMethod.ContentEquals(encoder.VideoEncodingMethod))
                return false;
            return true;
        }
        #endregion

    }
}
