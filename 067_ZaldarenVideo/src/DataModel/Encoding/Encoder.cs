/*
 * Holds an encoding profile (input video, encoding methods, overlay, cue points, crop window, time
 * slice, file paths), saves and loads it as XML, and drives an IVideoEncoder picked from assembly
 * settings. An input must be loaded, through LoadInputVideo or LoadFromXml, before encoding or a
 * processed frame save, because PrepareForEncoding requires InputVideoInfo. EncodeASync copies the
 * profile onto the encoder, starts the encode and starts a timer. Each timer tick polls the
 * encoder and raises EncodingInProgress while it is still encoding, then stops the timer and
 * raises EncodingComplete. The syncRoot lock keeps those ticks from overlapping abort and flush.
 */
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Timers;
using System.Xml.Serialization;
using Zaldaren.Diagnostics;
using Zaldaren.Video.Encoding;
using Microsoft.Extensions.Logging;
using ZaldarenElapsedEventArgs = System.Timers.ElapsedEventArgs;

namespace Zaldaren.Video.DataModel.Encoding
  {
  public sealed class Encoder : IEncoder
    {
    private readonly IVideoEncoder currentVideoEncoder;
    private readonly int encodingTimerInterval;
    private ArrayList cuePoints;
    private Timer encodingTimer;

    // Use this object to lock to ensure thread safety
    private readonly object syncRoot = new object();

    public Encoder()
      {
      // The setting becomes the timer interval in milliseconds; a value that is not an integer
      // makes the constructor throw.
      encodingTimerInterval = int.Parse(AssemblySettings.Default["EncodingTimerInterval"], CultureInfo.InvariantCulture);

      string encoder = AssemblySettings.Default["Encoder"];
      // "FFmpeg" is the only accepted value, so any other setting makes construction fail with
      // NotSupportedException.
      switch (encoder)
        {
        case "FFmpeg":
            currentVideoEncoder = new FFmpegVideoEncoder();
            break;
        default:
          throw new NotSupportedException(string.Format(Properties.Resources.InvalidEncoder, encoder));
        }
      }

    /// <summary>
    /// The input info is not written to XML; LoadFromXml rebuilds it from InputFileLocation
    /// instead.
    /// </summary>
    [XmlIgnore]
    public VideoInfo InputVideoInfo { get; set; }
    public VideoEncodingMethod VideoEncodingMethod { get; set; }
    public AudioEncodingMethod AudioEncodingMethod { get; set; }
    public ImageOverlay ImageOverlay { get; set; }
    /// <summary>
    /// Declaring CuePoint as the element type lets the XML serializer read and write the untyped
    /// ArrayList items as CuePoint elements.
    /// </summary>
    [XmlElement(Type = typeof(CuePoint))]
    public ArrayList CuePoints
      {
      // The list is created on first read, so the getter never returns null and the deserializer
      // has a list to add to.
      get => cuePoints ?? (cuePoints = new ArrayList());
      set => cuePoints = value;
      }


    /// <summary>
    /// The setter casts with "as", so an IVideoCroppingWindow that is not a VideoCroppingWindow is
    /// stored as null.
    /// </summary>
    IVideoCroppingWindow IEncoder.CroppingWindow
      {
      get => CroppingWindow;
      set => CroppingWindow = value as VideoCroppingWindow;
      }


    public VideoCroppingWindow CroppingWindow { get; set; }
    /// <summary>
    /// As with the cropping window, a time slice of any other type is stored as null.
    /// </summary>
    IVideoTimeSlice IEncoder.TimeSlice
      {
      get => TimeSlice;
      set => TimeSlice = value as VideoTimeSlice;
      }
    public VideoTimeSlice TimeSlice { get; set; }
    public string InputFileLocation { get; set; }
    public string OutputFileLocation { get; set; }

    public override string ToString()
      {

      return string.Format("input video info={0}\nvideo encoding method={1}\naudioEncodingMethod={2}\nimage overlay={3}\ncropping window={4}\ntime slice={5}",
       InputVideoInfo,
       VideoEncodingMethod,
       AudioEncodingMethod,
       ImageOverlay,
       CroppingWindow,
       TimeSlice
      );
      }

    public event EncodingCompleteEventHandler EncodingComplete;
    /// <summary>
    /// Raised from the timer's thread; having no subscribers is allowed.
    /// </summary>
    private void OnEncodingComplete(EncodingCompleteEventArgs e) => EncodingComplete?.Invoke(this, e);

    public event EncodingInProgressEventHandler EncodingInProgress;
    private void OnEncodingInProgress(EncodingInProgressEventArgs e) => EncodingInProgress?.Invoke(this, e);

    /// <summary>
    /// After deserializing, the input video is loaded again from InputFileLocation, because
    /// InputVideoInfo is not part of the XML.
    /// </summary>
    public static IEncoder LoadFromXml(string xmlFileName)
      {
      Encoder encoder = null;
      using (StreamReader responseReader = new StreamReader(xmlFileName))
        {
        var ser = new XmlSerializerFactory().CreateSerializer(typeof(Encoder));
        encoder = (Encoder)ser?.Deserialize(responseReader);
        responseReader.Close();
        
        if (encoder != null && !string.IsNullOrEmpty(encoder.InputFileLocation))
          encoder.LoadInputVideo(encoder.InputFileLocation); //we are forcing the input video to load on load
        }
      return encoder;
      }

    /// <summary>
    /// The serializer is built for Encoder, so passing another IEncoder implementation makes
    /// Serialize throw.
    /// </summary>
    public static void SaveToXml(IEncoder currentEncoder, string xmlFileName)
      {
      var s = new XmlSerializerFactory().CreateSerializer(typeof(Encoder));
      using (TextWriter tw = new StreamWriter(xmlFileName))
        {
        s?.Serialize(tw, currentEncoder);
        tw.Close();
        }
      }



    /// <summary>
    /// Every profile setting is copied onto the shared encoder before each encode or processed
    /// frame save; the encoding methods run last, after the general settings are in place.
    /// </summary>
    private void PrepareForEncoding()
      {
      if (InputVideoInfo == null)
        throw new ArgumentNullException("inputVideoInfo", Properties.Resources.InputVideoInfoEncoderIsNull);

      currentVideoEncoder.ImageOverlay = ImageOverlay;

      currentVideoEncoder.CuePoints = cuePoints;

      currentVideoEncoder.CroppingWindow = CroppingWindow;
      currentVideoEncoder.TimeSlice = TimeSlice;

      if (!string.IsNullOrEmpty(OutputFileLocation))
        {
        // The format follows the file extension, e.g. "clip.FLV" gives Flv.
        currentVideoEncoder.OutputFormat = GetOutputFormatFromFileExtension(OutputFileLocation);
        currentVideoEncoder.OutputFile = OutputFileLocation;
        }
      SelectVideoInputFrameworkForEncoding(); //This method is used to try and load the video if the BestVideoInputFramework can't correctly load (see: SelectVideoInputFrameworkForEncoding method for more information)


      if (VideoEncodingMethod != null)
        VideoEncodingMethod.PrepareForEncoding(currentVideoEncoder);

      if (AudioEncodingMethod != null)
        AudioEncodingMethod.PrepareForEncoding(currentVideoEncoder);

      }

    /// <summary>
    /// Matching ignores case, and any unlisted extension falls back to MP4, e.g. "out.avi" gives
    /// MP4.
    /// </summary>
    private static VideoFormat GetOutputFormatFromFileExtension(string filePath)
      {
      if (filePath.EndsWith(".flv", StringComparison.InvariantCultureIgnoreCase))
        return VideoFormat.Flv;
      if (filePath.EndsWith(".swf", StringComparison.InvariantCultureIgnoreCase))
        return VideoFormat.Swf;

      if (filePath.EndsWith(".mp4", StringComparison.InvariantCultureIgnoreCase))
        return VideoFormat.MP4;

      return VideoFormat.MP4;
      }

    //When the loaded input has no audio, each input framework is tried in turn until one loads
    //both video and audio. If the video really has no audio, every framework is tried.
    private void SelectVideoInputFrameworkForEncoding()
      {
      // Frameworks are tried in array order. InputVideoInfo is replaced after every load that does
      // not throw, and a failing framework is only logged before the next one is tried.
      string[] inputFrameworks = { "DirectShow", "WindowsMedia", "QuickTime", "" };
      if (!InputVideoInfo.HasAudio)
        foreach (string inputFramework in inputFrameworks)
          try
            {
            InputVideoInfo = currentVideoEncoder.LoadSourceVideo(InputVideoInfo.FileName, inputFramework);
            if (InputVideoInfo.HasVideo && InputVideoInfo.HasAudio)
              break;
            }
          catch (Exception ex)
            {
            Loggers.Video.LogCritical("Encoder::SelectVideoInputFrameworkForEncoding(). Exception with framework " + inputFramework + ". Exception: " + ex.Message);
            }
      }

    /// <summary>
    /// A timer left over from an earlier call is stopped, detached and disposed first, so its ticks
    /// cannot report on the new run.
    /// </summary>
    public bool EncodeASync(bool encodeVideo, bool encodeAudio)
      {
      if (encodingTimer != null)
        {
        encodingTimer.Stop();
        encodingTimer.Elapsed -= EncodeASyncMonitor;
        encodingTimer.Dispose();
        }
        encodingTimer = new Timer { Interval = encodingTimerInterval };
      encodingTimer.Elapsed += EncodeASyncMonitor;
      if (String.IsNullOrEmpty(OutputFileLocation))
        throw new ArgumentNullException(OutputFileLocation, Properties.Resources.OutputFileLocationIsNull);

      // PrepareForEncoding runs before the timer starts, so an exception there leaves the new
      // timer stopped and no events are raised.
      PrepareForEncoding();

      encodingTimer.Start();
      return currentVideoEncoder.EncodeAsync(InputVideoInfo.FileName);
      }

    /// <summary>
    /// Runs on each timer tick. Completion is taken from EncodeAsyncIsEncoding turning false, and
    /// the result values are read from the encoder at that moment.
    /// </summary>
    private void EncodeASyncMonitor(object sender, ZaldarenElapsedEventArgs e)
      {
      lock (syncRoot)
        {
        if (!currentVideoEncoder.EncodeAsyncIsEncoding)
          {
          ((Timer)sender).Stop();
          OnEncodingComplete(new EncodingCompleteEventArgs(InputFileLocation, OutputFileLocation,
            currentVideoEncoder.EncodeAsyncResult, currentVideoEncoder.EncodeAsyncResultString,
            currentVideoEncoder.EncodingExceptionReason));
          }
        else
          {
          OnEncodingInProgress(new EncodingInProgressEventArgs(InputFileLocation, OutputFileLocation,
            currentVideoEncoder.EncodeAsyncInputTime, currentVideoEncoder.EncodeAsyncOutputTime,
            currentVideoEncoder.EncodeAsyncPercentage));
          }
        }
      }

    /// <summary>
    /// The timer is stopped before the cancel, under the lock the monitor also takes, so no tick
    /// runs while the encoder is cancelling.
    /// </summary>
    public void EncodeASyncAbort()
      {
      lock (syncRoot)
        {
        encodingTimer.Stop();
        currentVideoEncoder.EncodeAsyncCancel();
        }
      }

    /// <summary>
    /// Polling stops before the flush, and the encoder's flush result is returned.
    /// </summary>
    public bool EncodeFlush()
      {
      lock (syncRoot)
        {
        encodingTimer.Stop();
        return currentVideoEncoder.EncodeFlush();
        }
      }

    /// <summary>
    /// The video is loaded through the current encoder with the same framework argument as the
    /// final entry of the fallback list, and the path is kept for saving and event arguments.
    /// </summary>
    public void LoadInputVideo(string fileName)
      {
      InputVideoInfo = currentVideoEncoder.LoadSourceVideo(fileName, "");
      InputFileLocation = fileName;
      }

    public bool SaveInputFrame(string inputFileName, string outputFileName, int currentPositionMilliseconds, bool processed)
      {
      //This code makes sure all profile encoding information is set correctly so that when SaveFrame() is
      //called all setting are preserved in the output frame. This is called here so that when the user
      //clicks on a video frame to bookmark that frame we have all profile and encoding properties set correctly.
      if (processed)
        PrepareForEncoding();

      // Unprocessed frames skip PrepareForEncoding, so for them the profile and InputVideoInfo are
      // not checked.
      return currentVideoEncoder.SaveFrame(inputFileName, outputFileName, currentPositionMilliseconds, processed);
      }

    /// <summary>
    /// Only the audio method, cropping window, time slice and video method are compared; file
    /// paths, overlay and cue points are ignored. Null cropping windows or time slices on both
    /// sides count as equal.
    /// </summary>
    public bool ContentEquals(IEncoder encoder)
      {
      if (encoder == null)
        return false;

      if(GetType() != encoder.GetType())
        return false;

      if (!AudioEncodingMethod.ContentEquals(encoder.AudioEncodingMethod))
        return false;
      if ((CroppingWindow == null) && encoder.CroppingWindow != null)
        return false;
      if ((CroppingWindow != null) && !CroppingWindow.ContentEquals(encoder.CroppingWindow))
        return false;

      if ((TimeSlice == null) && encoder.TimeSlice != null)
        return false;
      if ((TimeSlice != null) && !TimeSlice.ContentEquals(encoder.TimeSlice))
        return false;
      if (!VideoEncodingMethod.ContentEquals(encoder.VideoEncodingMethod))
        return false;
      return true;
      }
    }
  }
