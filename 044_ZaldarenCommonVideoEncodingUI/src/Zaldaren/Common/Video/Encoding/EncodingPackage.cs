using System;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using Zaldaren.Common.Video.Encoding;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using Zaldaren.Video.Encoding;
using Encoder = Zaldaren.Video.Encoding.Encoder;

namespace Zaldaren.Common.Video.Encoding 
{
    /// <summary>
    /// Class that encapsulates all data that makes up a single video encoding in the Video Encoder UI
    /// Used by the Quizmaker studio importer to capture all the information necessary to
    /// pass back over the the Quizmaker studio class
    /// </summary>
    public class EncodingPackage
    {
        //events
        private EncodingCompleteEventHandler encodingComplete;
        /// <summary>
        /// The event accessors only store handlers here; they reach the encoder when Encode runs,
        /// so handlers added after that call are never forwarded.
        /// </summary>
        private EncodingInProgressEventHandler encodingInProgress;
        public event EncodingCompleteEventHandler EncodingComplete { add { encodingComplete += value; } remove { encodingComplete -= value; } }
        public event EncodingInProgressEventHandler EncodingInProgress { add { encodingInProgress += value; } remove { encodingInProgress -= value; } }

        /// <summary>
        /// Set by the path constructor, or by the serializer through the Encoder property; the
        /// parameterless constructor leaves it null, so Encode then fails.
        /// </summary>
        private Encoder encoder;
        private string encodingSetting;
        private Bitmap stillFrame;
        private string inputFileLocation;
        private string outputFileLocation;
        private string overlayFileLocation;
        private Point overlayLocation;
        private Point overlayOriginalLocation;
        private Size overlaySize;
        private Size overlayOriginalSize;
        private Size overlayMinimumSize;
        private float overlayAlpha;
        private bool trimEnabled;
        private bool cropEnabled;
        private int brightness;
        private int contrast;
        private int sourceVideoWidth;
        private int sourceVideoHeight;
        private int sourceVideoDuration;

        /// <summary>
        /// Carried through XML save and load with the other settings; nothing in this class reads
        /// it.
        /// </summary>
        private int hiddenTrimMilliseconds;


        /// <summary>
        /// Needed by XmlSerializer, which builds the object this way in Load and then fills the
        /// public properties.
        /// </summary>
        public EncodingPackage() { }

        /// <summary>
        /// Called by Quizmaker Studio to create an encoding package from QMS.
        /// Generates the still frame as well.
        /// </summary>
        /// <param name="inputFileLocation">This should be the saved video file QMS will give us to be encoded, NOT the original source video file!</param>
        public EncodingPackage(string inputFileLocation)
        {
            this.inputFileLocation = inputFileLocation;
            this.encoder = new Encoder();
            // The input must be loaded before InputVideoInfo is checked below.
            this.encoder.LoadInputVideo(inputFileLocation);

            // An audio-only file or one with an empty frame size is rejected here, so a package
            // built this way always has a frame for the still image.
            if (!encoder.InputVideoInfo.HasVideo || encoder.InputVideoInfo.FrameSize.IsEmpty)
                throw new EncodingPackageException("The file " + inputFileLocation + " has no video.");

            //GenerateStillFrame throws exceptions upward - so we better be catching them in QMS if it fails
            this.GenerateStillFrame();
        }

        private void GenerateStillFrame()
        {
            // With no time slice the preview comes from the start of the clip; otherwise from the
            // trim start, so the still matches what will be encoded.
            int previewTime = 0;
            if(encoder.TimeSlice != null)
                previewTime = encoder.TimeSlice.Start;

            // The trim start is part of the file name, so stills for different trim points get
            // different temp files.
            string previewFileLocation = Path.GetTempPath() + Path.GetFileNameWithoutExtension(inputFileLocation) + "_Processed_" + previewTime + ".jpg";

            //display a still frame of the current position
            if (this.StillFrame != null)
            {
                // The old bitmap is disposed before its file is replaced, because a Bitmap made
                // from a file keeps that file locked until disposed.
                this.stillFrame.Dispose();
                this.stillFrame = null;
            }
            // File.Delete does nothing when the file does not exist, so the first call is fine.
            File.Delete(previewFileLocation);
            this.encoder.SaveInputFrame(this.inputFileLocation, previewFileLocation, previewTime, true);
            // Any failure in saving or loading the frame reaches the caller; the constructor does
            // not catch it.
            this.stillFrame = new Bitmap(previewFileLocation);                   
        }

        /// <summary>
        /// Called by Quizmaker Studio's EncodingPackage class
        /// Will show the editor to trim and crop and adjust the brightness/contrast and other image settings
        /// </summary>
        public void Edit()
        {
            // The form gets this package and writes the edited values back into it after the
            // dialog closes.
            using (UI.MainForm form = new Zaldaren.Common.Video.Encoding.UI.MainForm(this))
            {
                // Errors from the dialog, from writing values back, or from regenerating the still
                // are swallowed, so Edit never throws and the package may be left partly updated.
                try
                {
                    form.ShowDialog();

                    //we know all the values on the UI have been updated in our current package
                    
                    form.PopulateEncodingPackage(this);

                    //we need to show the still frame the way it is AFTER the user has gone through the command window
                    //quizmaker starts the form once we have opened a file (the load frame is empty until the user goes in there!)
                    GenerateStillFrame();
                    
                }
                catch (Exception)
                {

                }
            }

        }


        /// <summary>
        /// Called by Quizmaker Studio's EncodingPackage class
        /// </summary>
        /// <returns></returns>
        public bool Encode()
        {
            // Handlers are removed before being added, so calling Encode twice leaves them on the
            // encoder once.
            encoder.EncodingInProgress -= this.encodingInProgress;
            encoder.EncodingComplete -= this.encodingComplete;
            encoder.EncodingInProgress += this.encodingInProgress;
            encoder.EncodingComplete += this.encodingComplete;
            // The output always goes next to the encoder's input file with ".flv" added, for
            // example "clip.avi" becomes "clip.avi.flv"; OutputFileLocation on this package is not
            // used.
            encoder.OutputFileLocation = encoder.InputFileLocation + ".flv";
            bool isEncoding = encoder.EncodeASync(true, true);

            return isEncoding;
        }

        #region Properties
        public Encoder Encoder
        {
            get { return encoder; }
            set { encoder = value; }
        }


        public string EncodingSetting
        {
            get { return encodingSetting; }
            set { encodingSetting = value; }
        }

        /// <summary>
        /// Read-only so the serializer skips it; the still is rebuilt from the video and never
        /// stored in XML.
        /// </summary>
        public Bitmap StillFrame
        {
            get { return stillFrame; }
        }

        public string InputFileLocation
        {
            get { return inputFileLocation; }
            set { inputFileLocation = value; }
        }

        public string OutputFileLocation
        {
            get { return outputFileLocation; }
            set { outputFileLocation = value; }
        }

        public string OverlayFileLocation
        {
            get { return overlayFileLocation; }
            set { overlayFileLocation = value; }
        }

        public Point OverlayLocation
        {
            get { return overlayLocation; }
            set { overlayLocation = value; }
        }

        public Point OverlayOriginalLocation
        {
            get { return overlayOriginalLocation; }
            set { overlayOriginalLocation = value; }
        }

        public Size OverlaySize
        {
            get { return overlaySize; }
            set { overlaySize = value; }
        }

        public Size OverlayOriginalSize
        {
            get { return overlayOriginalSize; }
            set { overlayOriginalSize = value; }
        }

        public Size OverlayMinimumSize
        {
            get { return overlayMinimumSize; }
            set { overlayMinimumSize = value; }
        }

        public float OverlayAlpha
        {
            get { return overlayAlpha; }
            set { overlayAlpha = value; }
        }

        public bool TrimEnabled
        {
            get { return trimEnabled; }
            set { trimEnabled = value; }
        }

        public bool CropEnabled
        {
            get { return cropEnabled; }
            set { cropEnabled = value; }
        }

        public int Brightness
        {
            get { return brightness; }
            set { brightness = value; }
        }

        public int Contrast
        {
            get { return contrast; }
            set { contrast = value; }
        }

        public int SourceVideoWidth
        {
            get { return sourceVideoWidth; }
            set { sourceVideoWidth = value; }
        }

        public int SourceVideoHeight
        {
            get { return sourceVideoHeight; }
            set { sourceVideoHeight = value; }
        }

        public int SourceVideoDuration
        {
            get { return sourceVideoDuration; }
            set { sourceVideoDuration = value; }
        }

        public int HiddenTrimMilliseconds
        {
            get { return this.hiddenTrimMilliseconds; }
            set { this.hiddenTrimMilliseconds = value; }
        }
        #endregion

        #region Load and Save
        /// <summary>
        /// Writes an EncodingPackage object to a XmlWriter object
        /// Used by Quizmaker Studio to save object as Xml
        /// </summary>
        /// <param name="package"></param>
        /// <param name="writer"></param>
        public static void Save(EncodingPackage package, XmlWriter writer)
        {
            // Make sure the writer is not null.
            if (writer == null)
                throw new ArgumentNullException("writer");

            // Create a new serializer, setting value to the type.
            XmlSerializer serializer = new XmlSerializer(typeof(EncodingPackage));

            // Serialize the object.
            serializer.Serialize(writer, package);
        }

        /// <summary>
        /// Creates a new EncodingPackage object by parsing an XML flie
        /// Used by Quizmaker Studio to load an XML file
        /// </summary>
        /// <param name="reader"></param>
        /// <returns></returns>
        public static EncodingPackage Load(XmlReader reader)
        {
            // Make sure the reader is not null.
            if (reader == null)
                throw new ArgumentNullException("reader");

            // Declare the object.
            EncodingPackage package = null;

            //create the serializer
            XmlSerializer serializer = new XmlSerializer(typeof(EncodingPackage));
            // Returns null, not an exception, when the XML root does not match this type or the
            // content cannot be deserialized.
            if (serializer.CanDeserialize(reader))
            {
                //try to deserialize
                try
                {
                    package = (EncodingPackage)serializer.Deserialize(reader);

                }
                catch
                {
                    // Failed to deserialize.
                    // return null
                }
            }

            // Return the object.
            return package;
        }
        #endregion
    }
}
