using Zaldaren.Diagnostics;
using Zaldaren.Drawing;
using Zaldaren.DataModel;
using Zaldaren.DataModel.Design.Media.EncodingPackage;
using Zaldaren.DataModel.SimpleModels;
using Zaldaren.DataModel.SimpleTypes;
using Zaldaren.IO;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Video.Design;
using Zaldaren.Video.Design.Dialogs;
using Zaldaren.Video.DataModel.Encoding;
using Zaldaren.Video.Encoding;
using Zaldaren.Video.Properties;
using Microsoft.Extensions.Logging;
using System;
using System.Drawing;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;

namespace Zaldaren.Video.DataModel.Design
{
	/// <summary>
	/// The encoding package.
	/// </summary>
	[Serializable]
	public sealed class EncodingPackage : ModelItem<EncodingPackageModel>, IEncodingPackage, IXElementCreator, IDeepCloneable
	{
		#region Public properties

		#region IEncodingPackage Members
		/// <summary>
		/// Explicit interface members let the package be handled through IEncodingPackage while the
		/// public properties keep the concrete types.
		/// </summary>
		IEncoder IEncodingPackage.Encoder
		{
			get
			{
				return Encoder;
			}
			set
			{
				// An encoder of any other IEncoder type becomes null here, and the next read of
				// Encoder then builds a fresh one from the current settings.
				Encoder = value as Zaldaren.Video.Encoding.Encoder;
			}
		}

		Zaldaren.Video.Encoding.IVideoTimeSlice IEncodingPackage.TimeSlice
		{
			get { return TimeSlice; }
			// Any implementation is copied into the model; null clears the trim time slice.
			set { SetTimeSlice(value); }
		}

		IVideoCroppingWindow IEncodingPackage.CroppingWindow
		{
			get { return CroppingWindow; }
			// Any implementation is copied into the model; null clears the crop window.
			set { SetCroppingWindow(value); }
		}
		#endregion

		/// <summary>
		/// Gets or sets the encoder.
		/// </summary>
		public Zaldaren.Video.Encoding.Encoder Encoder
		{
			get
			{
				// The encoder is created lazily and cached, so it reflects the settings at first
				// read; later changes to EncodingSetting, trim, crop or volume do not rebuild it.
				return encoder ?? (encoder = CreateEncoder() as Zaldaren.Video.Encoding.Encoder);
			}
			set
			{
				encoder = value;
			}
		}

		/// <summary>
		/// Gets or sets the type of the encoding.
		/// </summary>
		public string EncodingSetting
		{
			get { return Model.EncodingSetting; }
			set { Model.EncodingSetting = value; }
		}

		public string InputFileLocation
		{
			get { return (string)Model.InputFileLocation; }
			set { Model.InputFileLocation.Text = value; }
		}

		public string OutputFileLocation
		{
			get { return (string)Model.OutputFileLocation; }
			set { Model.OutputFileLocation.Text = value; }
		}
		public string OverlayFileLocation
		{
			get { return (string)Model.Overlay.FileLocation; }
			set { Model.Overlay.FileLocation.Text = value; }
		}

		public Point OverlayLocation
		{
			get { return Model.Overlay.Location; }
			set { Model.Overlay.Location.Value = value; }
		}

		public Point OverlayOriginalLocation
		{
			get { return Model.Overlay.Original.Location; }
			set { Model.Overlay.Original.Location.Value = value; }
		}
		public Size OverlaySize
		{
			get { return Model.Overlay.Size; }
			set { Model.Overlay.Size.Value = value; }
		}

		public Size OverlayOriginalSize
		{
			get { return Model.Overlay.Original.Size; }
			set { Model.Overlay.Original.Size.Value = value; }
		}

		public Size OverlayMinimumSize
		{
			get { return Model.Overlay.MinSize; }
			set { Model.Overlay.MinSize.Value = value; }
		}

		public float OverlayAlpha
		{
			get { return Model.Overlay.Alpha; }
			set { Model.Overlay.Alpha = value; }
		}

		public bool TrimEnabled
		{
			get { return Model.Trim.IsEnabled; }
			set { Model.Trim.IsEnabled = value; }
		}

		/// <summary>
		/// Copies the values into the model rather than keeping the caller's object, so the package
		/// never shares state with the argument.
		/// </summary>
		private void SetTimeSlice(IVideoTimeSlice value)
		{
			if (value == null)
			{
				Model.Trim.TimeSlice = null;
				timeSlice = null;
				return;
			}

			// The model slice is created only when it is missing, so an existing slice keeps its
			// identity and the cached wrapper stays bound to it.
			Model.Trim.TimeSlice ??= new TrimTimeSliceModel();

			if (value is Zaldaren.Video.DataModel.Encoding.VideoTimeSlice videoTimeSlice)
			{
				Model.Trim.TimeSlice.CopyFrom(videoTimeSlice.Model);
			}
			else
			{
				// Any other implementation is copied through its XML form, using the concrete
				// type's name as the element name.
				Model.Trim.TimeSlice.CopyFrom(value.CreateXElement(null, nameof(Zaldaren.Video.DataModel.Encoding.VideoTimeSlice)));
			}

			// The cached wrapper already points at the model slice, so it only needs to be told
			// that the model changed.
			timeSlice?.OnModelChanged();
		}

		public Zaldaren.Video.DataModel.Encoding.VideoTimeSlice TimeSlice
		{
			get
			{	
				// The wrapper is cached once built; it stays null while the model has no time
				// slice.
				return timeSlice ?? (timeSlice = Model.Trim.TimeSlice == null ? null : new Zaldaren.Video.DataModel.Encoding.VideoTimeSlice(Model.Trim.TimeSlice));
			}
			set
			{
				SetTimeSlice(value);
			}
		}

		public bool CropEnabled
		{
			get { return Model.Crop.IsEnabled; }
			set { Model.Crop.IsEnabled = value; }
		}

		/// <summary>
		/// Same copy-into-model rule as SetTimeSlice, applied to the crop window.
		/// </summary>
		private void SetCroppingWindow(IVideoCroppingWindow argValue)
		{
			if (argValue == null)
			{
				Model.Crop.CroppingWindow = null;
				croppingWindow = null;
				return;
			}

			Model.Crop.CroppingWindow ??= new CroppingWindowModel();

			if (argValue is Zaldaren.Video.DataModel.Encoding.VideoCroppingWindow videoCroppingWindow)
			{	
				Model.Crop.CroppingWindow.CopyFrom(videoCroppingWindow.Model);
			}
			else
			{
				Model.Crop.CroppingWindow.CopyFrom(argValue.CreateXElement(null, nameof(Zaldaren.Video.DataModel.Encoding.VideoCroppingWindow)));
			}

			croppingWindow?.OnModelChanged();
		}

		public Zaldaren.Video.DataModel.Encoding.VideoCroppingWindow CroppingWindow
		{
			get
			{
				// The wrapper is cached once built; it stays null while the model has no cropping
				// window.
				return croppingWindow ?? (croppingWindow = Model.Crop.CroppingWindow == null ? null : new Zaldaren.Video.DataModel.Encoding.VideoCroppingWindow(Model.Crop.CroppingWindow));
			}
			set
			{
				SetCroppingWindow(value);
			}
		}

		/// <summary>
		/// Gets or sets the brightness.
		/// </summary>
		public int Brightness
		{
			get { return Model.Brightness; }
			set { Model.Brightness = value; }
		}

		/// <summary>
		/// Gets or sets the contrast.
		/// </summary>
		public int Contrast
		{
			get { return Model.Contrast; }
			set { Model.Contrast = value; }
		}

		/// <summary>
		/// Gets or sets the volume.
		/// </summary>
		public int Volume
		{
			get { return Model.Volume; }
			set { Model.Volume = value; }
		}

		/// <summary>
		/// Gets or sets the width of the source video.
		/// </summary>
		public int SourceVideoWidth
		{
			get { return Model.Source.Width; }
			set { Model.Source.Width = value; }
		}

		/// <summary>
		/// Gets or sets the height of the source video.
		/// </summary>
		public int SourceVideoHeight
		{
			get { return Model.Source.Height; }
			set { Model.Source.Height = value; }
		}

		/// <summary>
		/// Gets or sets the duration of the source video.
		/// </summary>
		public int SourceVideoDuration
		{
			get { return Model.Source.Duration; }
			set { Model.Source.Duration = value; }
		}

		public int HiddenTrimMilliseconds
		{
			get { return Model.Trim.HiddenTrimMilliseconds; }
			set { Model.Trim.HiddenTrimMilliseconds = value; }
		}

		public static string DefaultVideoLocation
		{
			get { return Zaldaren.Video.Design.Preferences.DefaultVideoLocation; }
		}

		public static string VideoFileFilter
		{
			get { return Zaldaren.Video.Design.Preferences.VideoFileFilter; }
		}

		#endregion
		#region Ctor
		public EncodingPackage() : base(new EncodingPackageModel())
		{
		}

		public EncodingPackage(EncodingPackageModel model) : base(model)
		{
		}

		/// <summary>
		/// Creates an encoder based on the current settings.
		/// </summary>
		/// <returns></returns>
		private IEncoder CreateEncoder()
		{
			IEncoder result;

			// An empty setting name and the As Is name both lead to the built-in As Is encoder;
			// any other name must match an XML file in the user settings folder.
			if (!string.IsNullOrEmpty(EncodingSetting) && (EncodingSetting != EncodingSettings.AsIsSettingName))
			{
				result = Zaldaren.Video.Encoding.Encoder.LoadFromXml(Path.Combine(EncodingSettings.UserSettingsPath, EncodingSetting + @".xml"));
			}
			else
			{
				IEncoder encoder = CreateAsIsEncoder();
				result = encoder;
			}
			// Trim, crop and volume are applied only when the encoder is built, so they take the
			// package's values at that moment.
			result.TimeSlice = TimeSlice;
			result.CroppingWindow = CroppingWindow;
			result.AudioEncodingMethod.VolumeLevel = Volume;

			return result;
		}
		#endregion

		#region Serialization
		private EncodingPackage(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}

		private static class SerializationConstants
		{
			public const string EncodingSetting = @"EncodingSetting";
			public const string InputFileLocation = @"InputFileLocation";
			public const string OutputFileLocation = @"OutputFileLocation";
			public const string OverlayFileLocation = @"OverlayFileLocation";
			public const string OverlayLocation = @"OverlayLocation";
			public const string OverlayOriginalLocation = @"OverlayOriginalLocation";
			public const string OverlaySize = @"OverlaySize";
			public const string OverlayOriginalSize = @"OverlayOriginalSize";
			public const string OverlayMinimumSize = @"OverlayMinimumSize";
			public const string OverlayAlpha = @"OverlayAlpha";
			public const string TrimEnabled = @"TrimEnabled";
			public const string TimeSlice = @"TimeSlice";
			public const string CropEnabled = @"CropEnabled";
			public const string CroppingWindow = @"CroppingWindow";
			public const string Brightness = @"Brightness";
			public const string Contrast = @"Contrast";
			public const string Volume = @"Volume";
			public const string SourceVideoWidth = @"SourceVideoWidth";
			public const string SourceVideoHeight = @"SourceVideoHeight";
			public const string SourceVideoDuration = @"SourceVideoDuration";
			public const string HiddenTrimMilliseconds = @"HiddenTrimMilliseconds";
		}

		protected override void LegacySetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.LegacySetObjectData(info, context);
			// A missing entry leaves the setting's default in place, so each member here needs a
			// fallback value.
			EncodingSetting = info.GetString(SerializationConstants.EncodingSetting, EncodingSettings.DefaultSettingName);
			InputFileLocation = info.GetString(SerializationConstants.InputFileLocation, string.Empty);
			OutputFileLocation = info.GetString(SerializationConstants.OutputFileLocation, string.Empty);

			OverlayFileLocation = info.GetString(SerializationConstants.OverlayFileLocation, string.Empty);
			OverlayLocation = info.GetPoint(SerializationConstants.OverlayLocation, Point.Empty);
			OverlayOriginalLocation = info.GetPoint(SerializationConstants.OverlayOriginalLocation, Point.Empty);
			OverlaySize = info.GetSize(SerializationConstants.OverlaySize, Size.Empty);
			OverlayOriginalSize = info.GetSize(SerializationConstants.OverlayOriginalSize, Size.Empty);
			OverlayMinimumSize = info.GetSize(SerializationConstants.OverlayMinimumSize, Size.Empty);
			// Alpha falls back to 100 and volume to 100, while brightness and contrast fall back
			// to 0.
			OverlayAlpha = info.GetSingle(SerializationConstants.OverlayAlpha, 100);

			TrimEnabled = info.GetBoolean(SerializationConstants.TrimEnabled, false);
			// The stored objects are read as the Zaldaren.Video.Encoding types and then copied
			// into the model by the setters.
			SetTimeSlice((IVideoTimeSlice)info.GetValue(SerializationConstants.TimeSlice, typeof(Zaldaren.Video.Encoding.VideoTimeSlice)));

			CropEnabled = info.GetBoolean(SerializationConstants.CropEnabled, false);
			SetCroppingWindow((IVideoCroppingWindow)info.GetValue(SerializationConstants.CroppingWindow, typeof(Zaldaren.Video.Encoding.VideoCroppingWindow)));

			Brightness = info.GetInt32(SerializationConstants.Brightness, 0);
			Contrast = info.GetInt32(SerializationConstants.Contrast, 0);
			Volume = info.GetInt32(SerializationConstants.Volume, 100);

			SourceVideoWidth = info.GetInt32(SerializationConstants.SourceVideoWidth, 0);
			SourceVideoHeight = info.GetInt32(SerializationConstants.SourceVideoHeight, 0);
			SourceVideoDuration = info.GetInt32(SerializationConstants.SourceVideoDuration, 0);
			HiddenTrimMilliseconds = info.GetInt32(SerializationConstants.HiddenTrimMilliseconds, 0);
		}
		#endregion


		#region ICloneable Members

		/// <summary>
		/// Creates a new object that is a deep copy of the current instance.
		/// </summary>
		/// <returns>A new object that is a deep copy of this instance.</returns>
		public object DeepClone()
		{
			// The round trip through binary serialization yields a copy that shares no objects
			// with this instance.
			using (var memoryStream = new NativeMemoryStream())
			{
				BinaryFormatter formatter = new BinaryFormatter();
				formatter.Serialize(memoryStream, this);
				memoryStream.Seek(0, SeekOrigin.Begin);
				return (EncodingPackage)formatter.Deserialize(memoryStream);
			}
		}

		#endregion

		#region IEncodingPackage Members

		/// <summary>
		/// Fires when encoding has completed.
		/// </summary>
		public event EncodingCompleteEventHandler EncodingComplete;

		/// <summary>
		/// Fires while encoding is in progress.
		/// </summary>
		public event EncodingInProgressEventHandler EncodingInProgress;

		/// <summary>
		/// Determines whether the specified object contains equal content to this instance.
		/// </summary>
		/// <param name="obj">The object to compare with the current instance.</param>
		/// <returns>
		///   <c>true</c> if the current instance has the same value as specified; otherwise, <c>false</c>.
		/// </returns>
		public bool ContentEquals(object obj)
		{
			if (obj == null) return false;
			if (this.GetType() != obj.GetType()) return false;
			var target = (EncodingPackage)obj;

			if (!Brightness.Equals(target.Brightness)) return false;
			if (!Contrast.Equals(target.Contrast)) return false;
			if (!Volume.Equals(target.Volume)) return false;

			if (!CropEnabled.Equals(target.CropEnabled)) return false;
			// A null window equals only a null window; comparing a window with a null target is
			// left to ContentEquals.
			if (CroppingWindow == null && target.CroppingWindow != null) return false;
			if (CroppingWindow != null && !CroppingWindow.ContentEquals(target.CroppingWindow)) return false;

			// Reading Encoder on either side can create and cache an encoder from the settings
			// file.
			if (!Encoder.ContentEquals(target.Encoder)) return false;

			// EncodingSetting must not be null here, or Equals throws.
			if (!EncodingSetting.Equals(target.EncodingSetting)) return false;

			if (!HiddenTrimMilliseconds.Equals(target.HiddenTrimMilliseconds)) return false;

			if (!OverlayAlpha.Equals(target.OverlayAlpha)) return false;

			// A null and an empty overlay path count as equal.
			if (string.IsNullOrEmpty(OverlayFileLocation) && !string.IsNullOrEmpty(target.OverlayFileLocation)) return false;
			if (!string.IsNullOrEmpty(OverlayFileLocation) && !OverlayFileLocation.Equals(target.OverlayFileLocation)) return false;
			if (!OverlayLocation.Equals(target.OverlayLocation)) return false;
			if (!OverlayMinimumSize.Equals(target.OverlayMinimumSize)) return false;
			if (!OverlayOriginalLocation.Equals(target.OverlayOriginalLocation)) return false;
			if (!OverlayOriginalSize.Equals(target.OverlayOriginalSize)) return false;
			if (!OverlaySize.Equals(target.OverlaySize)) return false;

			if (!TrimEnabled.Equals(target.TrimEnabled)) return false;
			if (TimeSlice == null && target.TimeSlice != null) return false;
			if (TimeSlice != null && !TimeSlice.ContentEquals(target.TimeSlice)) return false;

			return true;
		}

		/// <summary>
		/// Creates a new object that is a copy of the current instance.
		/// </summary>
		/// <returns>
		/// A new object that is a copy of this instance.
		/// </returns>
		public Zaldaren.Video.Design.IEncodingPackage Clone()
		{
			// The copy is made through XML serialization, so only what XmlSerializer writes is
			// carried over, and it is null if reading it back fails.
			using (var stream = new NativeMemoryStream())
			{
				Save(this, stream);
				stream.Seek(0, SeekOrigin.Begin);
				using (var reader = XmlReader.Create(stream))
					return Load(reader);
			}
		}

		#endregion

		/// <summary>
		/// Converts an encoding exception to an error message.
		/// </summary>
		/// <param name="encodingException">The encoding exception thrown that needs to be converted.</param>
		/// <returns>Error message text that relates to the <paramref name="encodingException"/>.</returns>
		public static string EncodingExceptionToErrorString(EncodingException encodingException)
		{
			string result;
			switch (encodingException.Reason)
			{
				case EncodingExceptionReason.FailureToSave:
					result = Zaldaren.Video.Properties.Resources.ERROR_ENCODING_SAVEFAILURE;
					break;
				case EncodingExceptionReason.ImageOverlayNotFound:
					result = Zaldaren.Video.Properties.Resources.ERROR_ENCODING_IMAGEOVERLAYNOTFOUND;
					break;
				case EncodingExceptionReason.InvalidFrameRate:
					result = Zaldaren.Video.Properties.Resources.ERROR_ENCODING_INVALIDFRAMERATE;
					break;
				// UnknownFormat and NoVideoAndNoAudio show the same message as NoVideo.
				case EncodingExceptionReason.UnknownFormat:
					result = Zaldaren.Video.Properties.Resources.ERROR_ENCODING_NOVIDEO;
					break;
				case EncodingExceptionReason.NoVideo:
					result = Zaldaren.Video.Properties.Resources.ERROR_ENCODING_NOVIDEO;
					break;
				case EncodingExceptionReason.NoVideoAndNoAudio:
					result = Zaldaren.Video.Properties.Resources.ERROR_ENCODING_NOVIDEO;
					break;
				case EncodingExceptionReason.OutOfMemory:
					result = Zaldaren.Video.Properties.Resources.ERROR_ENCODING_OUTOFMEMORY;
					break;
				case EncodingExceptionReason.VideoNotFound:
					result = Zaldaren.Video.Properties.Resources.ERROR_ENCODING_VIDEONOTFOUND;
					break;
				// Any reason not listed here gets the general failure message.
				default:
					result = Zaldaren.Video.Properties.Resources.ERROR_ENCODING_GENERALFAILURE;
					break;
			}
			return result;
		}

		#region Helper methods

		/// <summary>
		/// Creates a Encoding Package object with default encoding settings
		/// </summary>
		/// <param name="inputFileLocation">The input file location.</param>
		/// <returns></returns>
		public static IEncodingPackage CreateDefaultEncodingPackage(string inputFileLocation)
		{
			var result = new EncodingPackage
			{
				Encoder = CreateDefaultEncoder(),
				EncodingSetting = EncodingSettings.DefaultSettingName,
				InputFileLocation = inputFileLocation
			};
			// Loading the input fills InputVideoInfo, which the check below needs.
			result.encoder.LoadInputVideo(inputFileLocation);
			// A file counts as having no video when the stream is absent or its frame size is
			// empty.
			if (!result.encoder.InputVideoInfo.HasVideo || result.encoder.InputVideoInfo.FrameSize.IsEmpty)
			{
				throw new EncodingPackageException(@"The file " + inputFileLocation + @" has no video.");
			}
			return result;
		}

		/// <summary>
		/// Creates the encoding package for the file specified with As Is settings.
		/// </summary>
		/// <param name="inputFileLocation">The input file location.</param>
		/// <returns></returns>
		public static IEncodingPackage CreateAsIsEncodingPackage(string inputFileLocation)
		{
			var result = new EncodingPackage
			{
				Encoder = CreateAsIsEncoder(),
				EncodingSetting = EncodingSettings.AsIsSettingName,
				InputFileLocation = inputFileLocation
			};

			result.Encoder.LoadInputVideo(inputFileLocation);
			if (!result.Encoder.InputVideoInfo.HasVideo || result.Encoder.InputVideoInfo.FrameSize.IsEmpty)
			{
				throw new EncodingPackageException(@"The file " + inputFileLocation + @" has no video.");
			}

			return result;
		}

		/// <summary>
		/// Creates an "As Is" Encoder (no changes)
		/// </summary>
		/// <returns></returns>
		public static Zaldaren.Video.Encoding.Encoder CreateAsIsEncoder()
		{
			// These fixed values are what the As Is choice encodes with.
			return new Zaldaren.Video.Encoding.Encoder
			{
				AudioEncodingMethod = new MP3AudioEncodingMethod
				{
					SamplingRate = AudioSamplingRate.Rate44Khz,
					BitRate = MP3BitRate.Rate320KBitPerSec,
					Channels = AudioChannels.Mono
				},
				VideoEncodingMethod = new BitRateVideoEncodingMethod
				{
					BitRate = VideoBitRate.Rate1500KBitPerSec,
					BitRateType = VideoBitRateType.Constant
				}
			};
		}

		/// <summary>
		/// Creates the default encoder based on the default system settings
		/// </summary>
		/// <returns></returns>
		private static Zaldaren.Video.Encoding.Encoder CreateDefaultEncoder()
		{
			return CreateEncoder(EncodingSettings.DefaultSettingName);
		}

		private static Zaldaren.Video.Encoding.Encoder CreateEncoder(string settingName)
		{
			return Zaldaren.Video.Encoding.Encoder.LoadFromXml(Path.Combine(EncodingSettings.UserSettingsPath, settingName + ".xml")) as Zaldaren.Video.Encoding.Encoder;
		}

		#endregion

		#region IEncodingPackage Members

		/// <summary>
		/// Displays the user interface for editing the import settings and copies
		/// the recorded file to the output location. This is the method to
		/// call if you were to write your own user interface.
		/// </summary>
		/// <returns></returns>
		public bool ImportVideo()
		{
			// Remembers the input file's folder as the default location for the next file choice.
			Preferences.DefaultVideoLocation = Path.GetDirectoryName(InputFileLocation);

			using (var dialog = new PublishDialog(PublishDialog.DisplayMode.Import))
			{
				dialog.Video = null;
				dialog.Package = this;
				dialog.IsCaptured = false;
				dialog.Initialize(false);
				return (dialog.ShowDialog() == DialogResult.OK);
			}
		}

		/// <summary>
		/// Displays the user interface for editing the full encoding package.
		/// </summary>
		/// <param name="publishAfterEdit"></param>
		/// <returns></returns>
		public bool Edit(bool publishAfterEdit)
		{
			using (var form = new MainForm(this, videoRecorder: null, controller: null))
			{
				// The non-short-circuit & still calls ShowDialog when publishAfterEdit is false;
				// the publish step runs only when both are true.
				if (form.ShowDialog() == DialogResult.OK & publishAfterEdit)
				{
					using (var publishDialog = new PublishDialog(PublishDialog.DisplayMode.Import))
					{
						publishDialog.Video = null;
						publishDialog.Package = this;
						publishDialog.IsCaptured = false;
						publishDialog.Initialize(false);
						// Publishing starts as soon as the dialog opens, with no further user
						// action.
						publishDialog.StartPublishImmediately = true;
						return (publishDialog.ShowDialog() == DialogResult.OK);
					}
				}
				// Cancelling the editor, or choosing not to publish, returns false even when edits
				// were accepted.
				return false;
			}
		}

		/// <summary>
		/// Displays the user interface for encoding the video without modification.
		/// This is the method to call if you were to write your own user interface.
		/// </summary>
		/// <returns></returns>
		public bool Encode()
		{
			// The Encoder getter creates the encoder when needed. The handlers are removed before
			// being added, so calling Encode twice leaves them on the encoder once.
			var currentEncoder = Encoder;
			currentEncoder.EncodingInProgress -= EncodingInProgress;
			currentEncoder.EncodingComplete -= EncodingComplete;
			currentEncoder.EncodingInProgress += EncodingInProgress;
			currentEncoder.EncodingComplete += EncodingComplete;
			currentEncoder.OutputFileLocation = OutputFileLocation;
			return currentEncoder.EncodeASync(showDialog: true, closeDialog: true);
		}

		#endregion

		private Zaldaren.Video.Encoding.Encoder encoder;
        private Zaldaren.Video.DataModel.Encoding.VideoTimeSlice timeSlice;
        private Zaldaren.Video.DataModel.Encoding.VideoCroppingWindow croppingWindow;

		#region Serialization
		private static void Save(EncodingPackage package, XmlWriter writer)
		{
			if (writer == null)
				throw new ArgumentNullException("writer");

			var factory = new XmlSerializerFactory();
			var serializer = factory.CreateSerializer(typeof(EncodingPackage));
			// The writer is created and disposed by the caller's using, so the output is flushed
			// before the stream is rewound.
			serializer?.Serialize(writer, package);
		}

		private static void Save(EncodingPackage package, Stream stream)
		{
			using (var writer = XmlWriter.Create(stream))
				Save(package, writer);
		}

		private static EncodingPackage Load(XmlReader reader)
		{
			if (reader == null)
				throw new ArgumentNullException("reader");

			EncodingPackage package = null;
			var factory = new XmlSerializerFactory();
			var serializer = factory.CreateSerializer(typeof(EncodingPackage));
			// A reader positioned on an element the serializer cannot read yields null instead of
			// an exception.
			if (serializer != null && serializer.CanDeserialize(reader))
			{
				try
				{
					package = (EncodingPackage)serializer.Deserialize(reader);
				}
				catch
				{
					// nothing we can do if deserialization fails.
					Loggers.Video.LogInformation("EncodingPackage failed to deserialize");
				}
			}
			
			// Null here means either an unreadable reader or a failed deserialization, both of
			// which are only logged.
			return package;

		}
		#endregion
	}
}
