/*
 * Bundles the settings for one video encode (input and output paths, overlay placement, trim,
 * crop, brightness, contrast, volume, source dimensions) with the encoder built from them. Four
 * persistence routes exist: XElement write/read, ISerializable, a copy constructor used by
 * cloning, and XmlSerializer round-tripping in Clone. Every route that restores a package ends by
 * calling CreateEncoder, which loads the encoder from the named settings file and pushes the
 * package's time slice, cropping window and volume into it. The static factories build a package
 * straight from an input file and reject files without a usable video frame.
 */
using System;
using System.Drawing;
using System.IO;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;

using Zaldaren.Runtime.Serialization;
using Zaldaren.Video.Encoding;

using Microsoft.Extensions.Logging;

namespace Zaldaren.Video.Design;

/// <summary>
/// Defines a package of video encoding construction objects for an <see cref="EncodingSetting"/> encoding the video at the <see cref="InputFileLocation"/> file, storing the encoded video at the <see cref="OutputFileLocation"/> file.
/// </summary>
[Serializable()]
public sealed class EncodingPackage : IEncodingPackage, IXElementCreator, IDeepCloneable, ISerializable
{
  /// <summary>
  /// Backing field for Encoder; the static factories assign through the property and then read this
  /// field directly.
  /// </summary>
  Encoding.Encoder encoder;

  /// <summary>
  /// The explicit interface setter uses 'as', so an IEncoder that is not an Encoding.Encoder is
  /// stored as null.
  /// </summary>
  IEncoder IEncodingPackage.Encoder
  {
    get { return Encoder; }
    set { Encoder = value as Encoding.Encoder; }
  }

  public Encoding.Encoder Encoder
  {
    get { return encoder; }
    set { encoder = value; }
  }

  /// <summary>
  /// Either a settings file name without its ".xml" extension, or the as-is setting name;
  /// CreateEncoder treats empty or null like the as-is name.
  /// </summary>
  public string EncodingSetting { get; set; }
  public string InputFileLocation { get; set; }
  public string OutputFileLocation { get; set; }
  public string OverlayFileLocation { get; set; }
  public Point OverlayLocation { get; set; }
  public Point OverlayOriginalLocation { get; set; }
  public Size OverlaySize { get; set; }
  public Size OverlayOriginalSize { get; set; }
  public Size OverlayMinimumSize { get; set; }
  public float OverlayAlpha { get; set; }
  public bool TrimEnabled { get; set; }

  /// <summary>
  /// As with Encoder, a value of another IVideoTimeSlice type is stored as null.
  /// </summary>
  IVideoTimeSlice IEncodingPackage.TimeSlice
  {
    get { return TimeSlice; }
    set { TimeSlice = value as VideoTimeSlice; }
  }

  public VideoTimeSlice TimeSlice { get; set; }

  public bool CropEnabled { get; set; }

  /// <summary>
  /// As with Encoder, a value of another IVideoCroppingWindow type is stored as null.
  /// </summary>
  IVideoCroppingWindow IEncodingPackage.CroppingWindow
  {
    get { return CroppingWindow; }
    set { CroppingWindow = value as VideoCroppingWindow; }
  }

  public VideoCroppingWindow CroppingWindow { get; set; }
  public int Brightness { get; set; }
  public int Contrast { get; set; }
  public int Volume { get; set; }

  /// <summary>
  /// The three source-video values are persisted and copied, but ContentEquals does not compare
  /// them.
  /// </summary>
  public int SourceVideoWidth { get; set; }
  public int SourceVideoHeight { get; set; }
  public int SourceVideoDuration { get; set; }

  public int HiddenTrimMilliseconds { get; set; }


  /// <summary>
  /// Leaves the encoder null until a caller assigns one; the defaults of 100 match the fallbacks
  /// the serialization constructor uses.
  /// </summary>
  public EncodingPackage()
  {
    this.Volume = 100;
    this.OverlayAlpha = 100.0f;
  }

  public EncodingPackage(XElement xelement, IXContext context)
  {
    this.ReadXElement(xelement, context);
  }

  /// <summary>
  /// Each scalar read passes a fallback used when the name is absent; TimeSlice and CroppingWindow
  /// go through the standard GetValue, which has no fallback.
  /// </summary>
  private EncodingPackage(SerializationInfo info, StreamingContext context)
  {
    this.EncodingSetting = info.GetString("EncodingSetting", EncodingSettings.DefaultSettingName);
    this.InputFileLocation = info.GetString("InputFileLocation", string.Empty);
    this.OutputFileLocation = info.GetString("OutputFileLocation", string.Empty);

    this.OverlayFileLocation = info.GetString("OverlayFileLocation", string.Empty);
    this.OverlayLocation = info.GetPoint("OverlayLocation", Point.Empty);
    this.OverlayOriginalLocation = info.GetPoint("OverlayOriginalLocation", Point.Empty);
    this.OverlaySize = info.GetSize("OverlaySize", Size.Empty);
    this.OverlayOriginalSize = info.GetSize("OverlayOriginalSize", Size.Empty);
    this.OverlayMinimumSize = info.GetSize("OverlayMinimumSize", Size.Empty);
    this.OverlayAlpha = info.GetSingle("OverlayAlpha", 100.0f);

    this.TrimEnabled = info.GetBoolean("TrimEnabled", false);
    this.TimeSlice = (VideoTimeSlice)info.GetValue("TimeSlice", typeof(VideoTimeSlice));

    this.CropEnabled = info.GetBoolean("CropEnabled", false);
    this.CroppingWindow = (VideoCroppingWindow)info.GetValue("CroppingWindow", typeof(VideoCroppingWindow));

    this.Brightness = info.GetInt32("Brightness", 0);
    this.Contrast = info.GetInt32("Contrast", 0);
    this.Volume = info.GetInt32("Volume", 100);

    this.SourceVideoWidth = info.GetInt32("SourceVideoWidth", 0);
    this.SourceVideoHeight = info.GetInt32("SourceVideoHeight", 0);
    this.SourceVideoDuration = info.GetInt32("SourceVideoDuration", 0);

    this.HiddenTrimMilliseconds = info.GetInt32("HiddenTrimMilliseconds", 0);

    // Must stay last: the encoder copies TimeSlice, CroppingWindow and Volume, so they have to be
    // restored first.
    this.CreateEncoder();
  }

  /// <summary>
  /// Scalars and strings are assigned directly, while TimeSlice and CroppingWindow are cloned per
  /// copyOptions; the encoder is not copied but rebuilt from EncodingSetting, so it reloads the
  /// settings file.
  /// </summary>
  public EncodingPackage(EncodingPackage other, CopyOptions copyOptions)
  {
    this.EncodingSetting = other.EncodingSetting;
    this.InputFileLocation = other.InputFileLocation;
    this.OutputFileLocation = other.OutputFileLocation;

    this.OverlayFileLocation = other.OverlayFileLocation;
    this.OverlayLocation = other.OverlayLocation;
    this.OverlayOriginalLocation = other.OverlayOriginalLocation;
    this.OverlaySize = other.OverlaySize;
    this.OverlayOriginalSize = other.OverlayOriginalSize;
    this.OverlayMinimumSize = other.OverlayMinimumSize;
    this.OverlayAlpha = other.OverlayAlpha;

    this.TrimEnabled = other.TrimEnabled;
    this.TimeSlice = ObjectCloner.CloneMember(other.TimeSlice, copyOptions);

    this.CropEnabled = other.CropEnabled;
    this.CroppingWindow = ObjectCloner.CloneMember(other.CroppingWindow, copyOptions);

    this.Brightness = other.Brightness;
    this.Contrast = other.Contrast;
    this.Volume = other.Volume;

    this.SourceVideoWidth = other.SourceVideoWidth;
    this.SourceVideoHeight = other.SourceVideoHeight;
    this.SourceVideoDuration = other.SourceVideoDuration;

    this.HiddenTrimMilliseconds = other.HiddenTrimMilliseconds;

    this.CreateEncoder();
  }


  /// <summary>
  /// Only the setting name is written, not the encoder itself, which ReadXElement rebuilds;
  /// XAttribute rejects a null value, so EncodingSetting must be non-null here.
  /// </summary>
  public XElement CreateXElement(IXWriter writer, XName name)
  {
    return new XElement(name,
      new XAttribute("setting", this.EncodingSetting),
      new XAttribute("brightness", this.Brightness),
      new XAttribute("contrast", this.Contrast),
      new XAttribute("volume", this.Volume),
      new XElement("input", this.InputFileLocation),
      new XElement("output", this.OutputFileLocation),
      new XElement("overlay",
        new XAttribute("alpha", this.OverlayAlpha),
        new XElement("file", this.OverlayFileLocation),
        this.OverlayLocation.CreateXElement("loc"),
        this.OverlaySize.CreateXElement("sz"),
        this.OverlayMinimumSize.CreateXElement("minSz"),
        new XElement("orig",
          this.OverlayOriginalLocation.CreateXElement("loc"),
          this.OverlayOriginalSize.CreateXElement("sz"))),
      new XElement("trim",
        new XAttribute("enabled", this.TrimEnabled),
        new XAttribute("hiddenMS", this.HiddenTrimMilliseconds),
        this.TimeSlice != null ? this.TimeSlice.CreateXElement(writer, "slice") : null),
      new XElement("crop",
        new XAttribute("enabled", this.CropEnabled),
        this.CroppingWindow != null ? this.CroppingWindow.CreateXElement(writer, "window") : null),
      new XElement("source",
        new XAttribute("w", this.SourceVideoWidth),
        new XAttribute("h", this.SourceVideoHeight),
        new XAttribute("dur", this.SourceVideoDuration))
      );
  }

  /// <summary>
  /// The explicit casts throw if a required attribute is missing, and a missing overlay, trim, crop
  /// or source element fails on its first member access.
  /// </summary>
  public void ReadXElement(XElement xelement, IXContext context)
  {
    this.EncodingSetting = (string)xelement.Attribute("setting");
    this.Brightness = (int)xelement.Attribute("brightness");
    this.Contrast = (int)xelement.Attribute("contrast");
    this.Volume = (int)xelement.Attribute("volume");
    // A null path was written as an empty element, so it reads back as an empty string, not null.
    this.InputFileLocation = (string)xelement.Element("input");
    this.OutputFileLocation = (string)xelement.Element("output");

    var overlay = xelement.Element("overlay");
    this.OverlayAlpha = (float)overlay.Attribute("alpha");
    this.OverlayFileLocation = (string)overlay.Element("file");
    this.OverlayLocation = overlay.Element("loc").ToPoint();
    this.OverlaySize = overlay.Element("sz").ToSize();
    // Older elements without minSz fall back to sz; an overlay written with sz 320x240 and no
    // minSz gets a minimum size of 320x240.
    this.OverlayMinimumSize = (overlay.Element("minSz") ?? overlay.Element("sz")).ToSize();
    var orig = overlay.Element("orig");
    // The nested orig element reuses the loc and sz names, so these reads must go through orig,
    // not overlay.
    this.OverlayOriginalLocation = orig.Element("loc").ToPoint();
    this.OverlayOriginalSize = orig.Element("sz").ToSize();

    var trim = xelement.Element("trim");
    this.TrimEnabled = (bool)trim.Attribute("enabled");
    this.HiddenTrimMilliseconds = (int)trim.Attribute("hiddenMS");
    this.TimeSlice = trim.HasElement("slice") ? new VideoTimeSlice(trim.Element("slice"), context) : null;

    var crop = xelement.Element("crop");
    this.CropEnabled = (bool)crop.Attribute("enabled");
    this.CroppingWindow = crop.HasElement("window") ? new VideoCroppingWindow(crop.Element("window"), context) : null;

    var source = xelement.Element("source");
    this.SourceVideoWidth = (int)source.Attribute("w");
    this.SourceVideoHeight = (int)source.Attribute("h");
    this.SourceVideoDuration = (int)source.Attribute("dur");

    this.CreateEncoder();
  }

  /// <summary>
  /// A named setting loads UserSettingsPath combined with, for example, "HD.xml"; an empty or as-is
  /// setting uses the fixed as-is encoder. The encoder then receives the same TimeSlice and
  /// CroppingWindow references, so later replacing either property on the package does not reach
  /// the encoder.
  /// </summary>
  void CreateEncoder()
  {
    ((IEncodingPackage)this).Encoder = 
      !String.IsNullOrEmpty(EncodingSetting) && EncodingSetting != EncodingSettings.AsIsSettingName ? 
        Encoding.Encoder.LoadFromXml(Path.Combine(EncodingSettings.UserSettingsPath, EncodingSetting + ".xml")) 
        : CreateAsIsEncoder();

    this.Encoder.TimeSlice = this.TimeSlice;
    this.Encoder.CroppingWindow = this.CroppingWindow;
    this.Encoder.AudioEncodingMethod.VolumeLevel = this.Volume;

  }


  /// <summary>
  /// Goes through ObjectCloner in deep-copy mode, unlike Clone, which copies through XML
  /// serialization.
  /// </summary>
  public object DeepClone()
  {
    return ObjectCloner.Clone(this, copyOptions: CopyOptions.DeepCopy);
  }

  /// <summary>
  /// Keys must match those read by the serialization constructor; the encoder is not stored because
  /// that constructor rebuilds it.
  /// </summary>
  public void GetObjectData(SerializationInfo info, StreamingContext context)
  {
    info.AddValue("EncodingSetting", this.EncodingSetting);
    info.AddValue("InputFileLocation", this.InputFileLocation);
    info.AddValue("OutputFileLocation", this.OutputFileLocation);

    info.AddValue("OverlayFileLocation", this.OverlayFileLocation);
    info.AddValue("OverlayLocation", this.OverlayLocation);
    info.AddValue("OverlayOriginalLocation", this.OverlayOriginalLocation);
    info.AddValue("OverlaySize", this.OverlaySize);
    info.AddValue("OverlayOriginalSize", this.OverlayOriginalSize);
    info.AddValue("OverlayMinimumSize", this.OverlayMinimumSize);
    info.AddValue("OverlayAlpha", this.OverlayAlpha);

    info.AddValue("TrimEnabled", this.TrimEnabled);
    info.AddValue("TimeSlice", this.TimeSlice);

    info.AddValue("CropEnabled", this.CropEnabled);
    info.AddValue("CroppingWindow", this.CroppingWindow);

    info.AddValue("Brightness", this.Brightness);
    info.AddValue("Contrast", this.Contrast);
    info.AddValue("Volume", this.Volume);

    info.AddValue("SourceVideoWidth", this.SourceVideoWidth);
    info.AddValue("SourceVideoHeight", this.SourceVideoHeight);
    info.AddValue("SourceVideoDuration", this.SourceVideoDuration);

    info.AddValue("HiddenTrimMilliseconds", this.HiddenTrimMilliseconds);
  }

  /// <summary>
  /// Input and output paths and the source-video values are left out, so two packages for different
  /// files can compare equal.
  /// </summary>
  public bool ContentEquals(object obj)
  {
    if(obj == null)
      return false;

    if(this.GetType() != obj.GetType())
      return false;

    var other = (EncodingPackage)obj;
    if(!this.Brightness.Equals(other.Brightness))
      return false;
    if(!this.Contrast.Equals(other.Contrast))
      return false;
    if (!this.Volume.Equals(other.Volume))
      return false;

    if(!this.CropEnabled.Equals(other.CropEnabled))
      return false;
    // A null window on this side only matches a null window on the other; a non-null one defers to
    // its own ContentEquals.
    if(this.CroppingWindow == null && other.CroppingWindow != null)
      return false;
    if(this.CroppingWindow != null && !this.CroppingWindow.ContentEquals(other.CroppingWindow))
      return false;

    // Assumes both packages have an encoder, which holds after any constructor except the
    // parameterless one.
    if(!this.Encoder.ContentEquals(other.Encoder))
      return false;

    if(!this.EncodingSetting.Equals(other.EncodingSetting, StringComparison.Ordinal))
      return false;

    if(!this.HiddenTrimMilliseconds.Equals(other.HiddenTrimMilliseconds))
      return false;
    if (!this.OverlayAlpha.Equals(other.OverlayAlpha))
      return false;
    // An empty or null overlay path on this side matches either empty or null on the other; a
    // non-empty path is compared ignoring case, so "A.PNG" equals "a.png".
    if(String.IsNullOrEmpty(this.OverlayFileLocation) && !String.IsNullOrEmpty(other.OverlayFileLocation))
      return false;
    if(!String.IsNullOrEmpty(this.OverlayFileLocation) && !this.OverlayFileLocation.Equals(other.OverlayFileLocation, StringComparison.OrdinalIgnoreCase))
      return false;
    if(!this.OverlayLocation.Equals(other.OverlayLocation))
      return false;
    if(!this.OverlayMinimumSize.Equals(other.OverlayMinimumSize))
      return false;
    if(!this.OverlayOriginalLocation.Equals(other.OverlayOriginalLocation))
      return false;
    if(!this.OverlayOriginalSize.Equals(other.OverlayOriginalSize))
      return false;
    if(!this.OverlaySize.Equals(other.OverlaySize))
      return false;
    if(!this.TrimEnabled.Equals(other.TrimEnabled))
      return false;
    if(this.TimeSlice == null && other.TimeSlice != null)
      return false;
    if(this.TimeSlice != null && !this.TimeSlice.ContentEquals(other.TimeSlice))
      return false;

    return true;
  }


  /// <summary>
  /// Returns null if deserialization fails, because Load logs the error and yields no package.
  /// </summary>
  public IEncodingPackage Clone()
  {
    using(var ms = new Zaldaren.IO.NativeMemoryStream())
    {
      // XmlWriter.Create leaves the stream open by default, and disposing the writer inside Save
      // flushes it, so rewinding and reading here sees the whole document.
      EncodingPackage.Save(this, ms);
      ms.Seek(0, SeekOrigin.Begin);
      using(var reader = XmlReader.Create(ms))
        return EncodingPackage.Load(reader);
    }
  }


  /// <summary>
  /// UnknownFormat, NoVideo and NoVideoAndNoAudio share the no-video message; any reason not listed
  /// gets the general failure text.
  /// </summary>
  public static string EncodingExceptionToErrorString(EncodingException encodingException)
  {
    switch(encodingException.Reason)
    {
      case EncodingExceptionReason.FailureToSave:
        return Zaldaren.Video.Properties.Resources.ERROR_ENCODING_SAVEFAILURE;
      case EncodingExceptionReason.ImageOverlayNotFound:
        return Zaldaren.Video.Properties.Resources.ERROR_ENCODING_IMAGEOVERLAYNOTFOUND;
      case EncodingExceptionReason.InvalidFrameRate:
        return Zaldaren.Video.Properties.Resources.ERROR_ENCODING_INVALIDFRAMERATE;
      case EncodingExceptionReason.UnknownFormat:
      case EncodingExceptionReason.NoVideo:
      case EncodingExceptionReason.NoVideoAndNoAudio:
        return Zaldaren.Video.Properties.Resources.ERROR_ENCODING_NOVIDEO;
      case EncodingExceptionReason.OutOfMemory:
        return Zaldaren.Video.Properties.Resources.ERROR_ENCODING_OUTOFMEMORY;
      case EncodingExceptionReason.VideoNotFound:
        return Zaldaren.Video.Properties.Resources.ERROR_ENCODING_VIDEONOTFOUND;
      default:
        return Zaldaren.Video.Properties.Resources.ERROR_ENCODING_GENERALFAILURE;
    }
  }

  public static IEncodingPackage CreateDefaultEncodingPackage(string inputFileLocation)
  {
    // Loads the default settings file first, then probes the input; the check rejects a file with
    // no video stream or a zero frame size by throwing EncodingPackageException.
    var package = new EncodingPackage() { Encoder = CreateDefaultEncoder() as Encoding.Encoder, EncodingSetting = EncodingSettings.DefaultSettingName, InputFileLocation = inputFileLocation };
    package.encoder.LoadInputVideo(inputFileLocation);
    if(!package.encoder.InputVideoInfo.HasVideo || package.encoder.InputVideoInfo.FrameSize.IsEmpty)
      throw new EncodingPackageException("The file " + inputFileLocation + " has no video.");

    return package;
  }


  /// <summary>
  /// Creates an encoding package that will encode as-is.
  /// </summary>
  public static IEncodingPackage CreateAsIsEncodingPackage(string inputFileLocation)
  {
    // Same probe and rejection as the default package, but with the fixed as-is encoder and no
    // settings file read.
    var package = new EncodingPackage() { Encoder = CreateAsIsEncoder(), EncodingSetting = EncodingSettings.AsIsSettingName, InputFileLocation = inputFileLocation };
    package.encoder.LoadInputVideo(inputFileLocation);
    if(!package.encoder.InputVideoInfo.HasVideo || package.encoder.InputVideoInfo.FrameSize.IsEmpty)
      throw new EncodingPackageException("The file " + inputFileLocation + " has no video.");

    return package;
  }


  /// <summary>
  /// A fixed MP3 audio and constant bit-rate video configuration, also used by CreateEncoder when
  /// the setting is empty.
  /// </summary>
  public static Zaldaren.Video.Encoding.Encoder CreateAsIsEncoder()
  {
    return new Zaldaren.Video.Encoding.Encoder()
    {
      AudioEncodingMethod = new MP3AudioEncodingMethod()
      {
        SamplingRate = AudioSamplingRate.Rate44Khz,
        BitRate = MP3BitRate.Rate320KBitPerSec,
        Channels = AudioChannels.Mono,
      },
      VideoEncodingMethod = new BitRateVideoEncodingMethod()
      {
        BitRate = VideoBitRate.Rate1500KBitPerSec,
        BitRateType = VideoBitRateType.Constant
      }
    };
  }

  static IEncoder CreateDefaultEncoder()
  {
    return CreateEncoder(EncodingSettings.DefaultSettingName);
  }

  /// <summary>
  /// Resolves a setting name to an ".xml" file under the user settings path, the same way the
  /// instance CreateEncoder does.
  /// </summary>
  static IEncoder CreateEncoder(string settingName)
  {
    return Encoding.Encoder.LoadFromXml(Path.Combine(EncodingSettings.UserSettingsPath, settingName + ".xml"));
  }



  static void Save(EncodingPackage package, XmlWriter writer)
  {
    if(writer == null)
      throw new ArgumentNullException(nameof(writer));

    // A serializer is built on every call.
    var factory = new XmlSerializerFactory();
    var serializer = factory.CreateSerializer(typeof(EncodingPackage));

    if (serializer != null)
      serializer.Serialize(writer, package);
  }

  static void Save(EncodingPackage package, Stream stream)
  {
    using(var writer = XmlWriter.Create(stream))
      EncodingPackage.Save(package, writer);
  }

  /// <summary>
  /// CanDeserialize checks the reader's current element first; when it fails, or deserialization
  /// throws, the result is null and the exception is only logged at information level.
  /// </summary>
  static EncodingPackage Load(XmlReader reader)
  {
    if(reader == null)
      throw new ArgumentNullException(nameof(reader));

    EncodingPackage package = null;

    var factory = new XmlSerializerFactory();
    var serializer = factory.CreateSerializer(typeof(EncodingPackage));

    if (serializer != null && serializer.CanDeserialize(reader))
    {
      try
      {
        package = (EncodingPackage)serializer.Deserialize(reader);
      }
      catch (Exception ex)
      {
        Diagnostics.Loggers.Video.LogInformation(ex, "EncodingPackage failed to deserialize");
      }
    }

    return package;
  }


}

/// <summary>
/// Thrown by the static factories when the input file has no usable video; the message includes the
/// input path.
/// </summary>
public sealed class EncodingPackageException : Exception
{
  public EncodingPackageException(string message) :
    base(message)
  {
  }
}
