/*
 * Manages encoding presets kept as XML files in a user folder. It seeds the folder with bundled
 * presets, lists them in a combo box, and builds an Encoder from a chosen preset plus the edits
 * held in a Video. UserSettingsPath is shared static state and must be set first. A setting name
 * is the preset's file name without .xml.
 */
using System;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Serialization;
using Zaldaren.Design;
using Zaldaren.Common.Video.Encoding.UI.Properties;
using Zaldaren.Video.Encoding;

namespace Zaldaren.Common.Video.Encoding.UI
{
    internal class EncodingSettings
    {
        /// <summary>
        /// Used by LoadComboBoxWithEncodingSettings as the fallback when the requested setting is
        /// not in the list.
        /// </summary>
        public static readonly string DefaultSettingName = "Medium";
        /// <summary>
        /// Bundled preset names: each is copied into the user folder on first use, and
        /// IsProtectedName treats them as protected.
        /// </summary>
        public static readonly string[] InitialSettingFiles = new string[] { "Small", "Medium", "Large" };

        private static string userSettingsPath;

        public static string UserSettingsPath
        {
            get { return userSettingsPath; }
            set { userSettingsPath = value; }
        }

        /// <summary>
        /// Creates an initial set of user settings.
        /// </summary>
        public static void CreateInitialUserSettings()
        {
            // Any exception from creating the folder or copying is caught and discarded, so a
            // failure partway leaves only the presets copied before it.
            try
            {
                if (string.IsNullOrEmpty(UserSettingsPath))
                    return;


                if (!Directory.Exists(UserSettingsPath))
                    Directory.CreateDirectory(UserSettingsPath);

                // copy intiial files if they do not exist
                foreach (string name in InitialSettingFiles)
                {
                    // Existing files are kept, so a user's copy is not replaced; if only
                    // Medium.xml exists, just Small.xml and Large.xml are copied.
                    if (!File.Exists(Path.Combine(UserSettingsPath, name + ".xml")))
                    {
                        // The source is the Settings subfolder beside the application's startup
                        // path.
                        File.Copy(Path.Combine(Application.StartupPath, @"Settings\" + name + ".xml"), Path.Combine(UserSettingsPath, name + ".xml"));
                    }
                }
            }
            catch (Exception ex)
            {
                
            }
        }

        /// <summary>
        /// Check it the setting is one of the non-deletable ones
        /// </summary>
        /// <param name="settingName">Name of the encoding setting (Small, Medium, or Large)</param>
        /// <returns></returns>
        public static bool IsProtectedName(string settingName)
        {
            // Both sides are lowered before comparing, so "small" matches "Small"; a null
            // settingName throws NullReferenceException.
            foreach (string fileName in InitialSettingFiles)
            {
                if(fileName.ToLower() == settingName.ToLower()) return true;
            }

            return false;
        }

        public static void LoadComboBoxWithEncodingSettings(ComboBox comboBox, string selectedSetting)
        {
            // The box stays disabled while it is rebuilt, and GetSelectedEncodingSettingSummary
            // returns null during that time.
            comboBox.Enabled = false;
            comboBox.Items.Clear();
            // Displaying Name makes FindStringExact below match on the setting name, which
            // WinForms compares without regard to case.
            comboBox.DisplayMember = "Name";

            // The try wraps the whole loop, so the first file that fails to load or cast ends it;
            // items added before that stay listed.
            try
            {

                DirectoryInfo dirInfo = new DirectoryInfo(userSettingsPath);
                FileInfo[] files = dirInfo.GetFiles("*.xml");
                foreach (FileInfo file in files)
                {
                    Encoder currentEncoder = (Encoder)Encoder.LoadFromXml(Path.Combine(userSettingsPath, file.Name));

                    EncodingSettingSummary item = new EncodingSettingSummary();
                    item.Name = Path.GetFileNameWithoutExtension(file.Name);
                    // The cast requires a BitRateVideoEncodingMethod, and other types throw into
                    // the catch. The rate is cast to int, then integer-divided, so 499999 becomes
                    // 499.
                    item.VideoBitRate = (int)((BitRateVideoEncodingMethod)currentEncoder.VideoEncodingMethod).BitRate / 1000;
                    item.AudioBitRate = (int)((MP3AudioEncodingMethod)currentEncoder.AudioEncodingMethod).BitRate / 1000;
                    item.AudioChannels = TypeToUIConverter.GetDescription(currentEncoder.AudioEncodingMethod.Channels);
                    item.Size = currentEncoder.VideoEncodingMethod.FrameSize;

                    comboBox.Items.Add(item);
                }
            }
            catch(Exception ex) { }

            // Selection order: the requested name if present, else "Medium", else the first item;
            // with no requested name the first item is chosen, and an empty list leaves nothing
            // selected.
            if (!String.IsNullOrEmpty(selectedSetting))
            {
                int index = comboBox.FindStringExact(selectedSetting);
                if (index >= 0)
                    comboBox.SelectedIndex = index;
                else
                {
                    index = comboBox.FindStringExact(DefaultSettingName);
                    if (index >= 0)
                        comboBox.SelectedIndex = index;
                    else if (comboBox.Items.Count > 0)
                        comboBox.SelectedIndex = 0;
                }
            }
            else if (comboBox.Items.Count > 0)
                comboBox.SelectedIndex = 0;

            comboBox.Enabled = true;
        }

        /// <summary>
        /// Returns null while the box is disabled or has no selection; the as cast also yields null
        /// for an item that is not an EncodingSettingSummary.
        /// </summary>
        public static EncodingSettingSummary GetSelectedEncodingSettingSummary(ComboBox comboBox, AdvancedEncodingDialog advancedEncodingDialog)
        {

            if (!comboBox.Enabled || null == comboBox.SelectedItem)
                return null;

            EncodingSettingSummary settingSummary = comboBox.SelectedItem as EncodingSettingSummary;

            return settingSummary;

        }

        /// <summary>
        /// Create the Encoder specifically to handle the batch encoded files - we're not dealing with the main
        /// video handling the UI in this case
        /// We're just sending the filename, the cropping, editing etc has already beeen taken care of 
        /// We don't want to alter the settings on the fly to whatever the user is
        /// editing with the UI right now
        /// </summary>
        /// <param name="video"></param>
        /// <param name="batchSourceFileName"></param>
        /// <param name="settingName"></param>
        /// <returns></returns>
        public static Encoder CreateEncoderFromUI(Video video, string batchSourceFileName, string settingName)
        {
            Encoder encoder = null;

            // The settings applied below change only this Encoder object; nothing here writes back
            // to the preset file.
            encoder = (Encoder)Encoder.LoadFromXml(Path.Combine(userSettingsPath, settingName + ".xml"));
            encoder.OutputFileLocation = Workspace.GetTempFileName(".flv");//temp file name

            //so all we need to take care of crop, scaling, overlays - 
            //because we'll be treating the overlays like it wasn't cropping - we'll be saving them out like that
            //it will already have been cropped
            encoder.LoadInputVideo(batchSourceFileName);

            //make the input video the one we just passed in
            //define crop area, and apply it after with the correct crop settings

            //input video dimensions is what we SOURCE is
            bool doCropping = (video.CroppingEnabled && encoder.InputVideoInfo.FrameSize.Width == video.SourceVideoWidth && encoder.InputVideoInfo.FrameSize.Height == video.SourceVideoHeight);
            // Cropping is used only when the batch file keeps the source's width and height.
            // Example: a 640x480 source and a 320x240 batch file give no crop and a 0,0,320,240
            // rectangle.
            Rectangle cropRectangle = doCropping ? Rectangle.FromLTRB(video.CroppingRectangle.Left, video.CroppingRectangle.Top, video.CroppingRectangle.Right, video.CroppingRectangle.Bottom) :
                new Rectangle(0, 0, encoder.InputVideoInfo.FrameSize.Width, encoder.InputVideoInfo.FrameSize.Height);

            // One factor, the smaller ratio capped at 1, scales the frame down but never up.
            // Example: preset 320x240 and a 640x360 crop give 0.5 and 0.667, so 0.5.
            float scaleWidth = ((float)encoder.VideoEncodingMethod.FrameSize.Width / (float)cropRectangle.Width);
            float scaleHeight = ((float)encoder.VideoEncodingMethod.FrameSize.Height / (float)cropRectangle.Height);
            float scaleFactor = Math.Min(Math.Min(scaleWidth, scaleHeight), 1);
            // Stored as a percentage, so a factor of 0.5 becomes 50.
            encoder.VideoEncodingMethod.RelativeFrameSize = scaleFactor * 100;

            // Cropping
            if (doCropping)
                encoder.CroppingWindow = new VideoCroppingWindow(new Point(video.CroppingRectangle.Left, video.CroppingRectangle.Top),
                    new Point(video.CroppingRectangle.Right, video.CroppingRectangle.Bottom));

            // Overlay
            if (video.HasOverlay && video.OverlayOverlapsCroppedRegion)
            {
                Point overlayLocation;
                Size overlaySize;

                // Maps the overlay from the source dimensions to the batch file's dimensions,
                // passing the crop rectangle only when cropping applies, and returns location and
                // size as out values.
                video.TransformOverlayForNewVideo(video.OverlayFile,
                    new Size(video.SourceVideoWidth, video.SourceVideoHeight),//video dims
                    video.CroppingRectangle,
                    video.OverlayLocation,
                    video.OverlaySize,
                    new Size(encoder.InputVideoInfo.FrameSize.Width, encoder.InputVideoInfo.FrameSize.Height),//input video dims
                    doCropping ? video.CroppingRectangle : Rectangle.Empty,
                    out overlayLocation, out overlaySize);

                // The crop rectangle's origin is subtracted and each coordinate clamped at 0.
                // Example: overlay at (150, 20) and crop origin (100, 40) give (50, 0).
                Point adjustedOverlayLocation =
                    new Point(
                        Math.Max(overlayLocation.X - video.CroppingRectangle.X, 0),
                        Math.Max(overlayLocation.Y - video.CroppingRectangle.Y, 0));

                // Scaled by the same factor as the frame, so with 0.5 the point (50, 0) becomes
                // (25, 0).
                Point scaledOverlayLocation =
                    new Point(
                        (int)Math.Round(adjustedOverlayLocation.X * scaleFactor),
                        (int)Math.Round(adjustedOverlayLocation.Y * scaleFactor));

                // Math.Round rounds halves to even, so a width of 101 at factor 0.5 gives 50.5 and
                // rounds to 50.
                Size scaledOverlaySize =
                    new Size(
                        (int)Math.Round(overlaySize.Width * scaleFactor),
                        (int)Math.Round(overlaySize.Height * scaleFactor));

                string overlayFile = video.GenerateOverlayFile(scaleFactor);

                Size imageDimensions = Size.Empty;
                // The overlay image's own pixel size is read here, and the using block disposes
                // the Bitmap once it is measured.
                using (Bitmap overlay = new Bitmap(video.OverlayFile))
                    imageDimensions = new Size(overlay.Width, overlay.Height);

                // The last argument is opacity as a whole percent: transparency 0.25 gives (1 -
                // 0.25) * 100 = 75, with the cast truncating any fraction.
                encoder.ImageOverlay = new ImageOverlay(
                        overlayFile,
                        scaledOverlayLocation,
                        imageDimensions,
                        scaledOverlaySize,
                        ImageOverlayHorizontalAlignment.Left,
                        ImageOverlayVerticalAlignment.Top,
                        (int)((1 - video.OverlayTransparency) * 100));
            }

            // Brightness and contrast are copied only when the method is not lossless; a lossless
            // method is left as loaded.
            if (!(encoder.VideoEncodingMethod is LosslessVideoEncodingMethod))
            {
                ((LossyVideoEncodingMethod)encoder.VideoEncodingMethod).Brightness = video.Brightness;
                ((LossyVideoEncodingMethod)encoder.VideoEncodingMethod).Contrast = video.Contrast;
            }

            encoder.AudioEncodingMethod.VolumeLevel = video.Volume;
            //DO NOT SET TRIM TIMES - TIMESLICE! We already did this when we edited the file and saved to our working file

            return encoder;
        }

        /// <summary>
        /// Builds the encoder for the video being edited: the input is the Video's original source,
        /// cropping follows CroppingEnabled alone, and the trim range is applied.
        /// </summary>
        public static Encoder CreateEncoderFromUI(Video video, string settingName)
        {
            Encoder encoder = null;

            encoder = (Encoder)Encoder.LoadFromXml(Path.Combine(userSettingsPath, settingName + ".xml"));
            encoder.OutputFileLocation = Workspace.GetTempFileName(".flv");//temp file name

            encoder.LoadInputVideo(video.SourceVideoInfo.FileName);

            Rectangle cropRectangle = video.CroppingEnabled ? Rectangle.FromLTRB(video.CroppingRectangle.Left, video.CroppingRectangle.Top, video.CroppingRectangle.Right, video.CroppingRectangle.Bottom) :
                new Rectangle(0, 0, video.SourceVideoWidth, video.SourceVideoHeight);

            float scaleWidth = ((float)encoder.VideoEncodingMethod.FrameSize.Width / (float)cropRectangle.Width);
            float scaleHeight = ((float)encoder.VideoEncodingMethod.FrameSize.Height / (float)cropRectangle.Height);
            float scaleFactor = Math.Min(Math.Min(scaleWidth, scaleHeight), 1);
            encoder.VideoEncodingMethod.RelativeFrameSize = scaleFactor * 100;

            // Cropping
            if (video.CroppingEnabled)
                encoder.CroppingWindow = new VideoCroppingWindow(new Point(video.CroppingRectangle.Left, video.CroppingRectangle.Top),
                    new Point(video.CroppingRectangle.Right, video.CroppingRectangle.Bottom));

            // Overlay
            if (video.HasOverlay && video.OverlayOverlapsCroppedRegion)
            {
                // No mapping is needed because the input is the source file; the stored location
                // is moved by the crop origin and clamped at 0.
                Point adjustedOverlayLocation =
                    new Point(
                        Math.Max(video.OverlayLocation.X - video.CroppingRectangle.X, 0),
                        Math.Max(video.OverlayLocation.Y - video.CroppingRectangle.Y, 0));

                Point scaledOverlayLocation =
                    new Point(
                        (int)Math.Round(adjustedOverlayLocation.X * scaleFactor),
                        (int)Math.Round(adjustedOverlayLocation.Y * scaleFactor));

                Size scaledOverlaySize =
                    new Size(
                        (int)Math.Round(video.OverlaySize.Width * scaleFactor),
                        (int)Math.Round(video.OverlaySize.Height * scaleFactor));

                string overlayFile = video.GenerateOverlayFile(scaleFactor);

                Size imageDimensions = Size.Empty;
                using (Bitmap overlay = new Bitmap(video.OverlayFile))
                    imageDimensions = new Size(overlay.Width, overlay.Height);

                encoder.ImageOverlay = new ImageOverlay(
                        overlayFile,
                        scaledOverlayLocation,
                        imageDimensions,
                        scaledOverlaySize,
                        ImageOverlayHorizontalAlignment.Left,
                        ImageOverlayVerticalAlignment.Top,
                        (int)((1 - video.OverlayTransparency) * 100));
            }

            if (!(encoder.VideoEncodingMethod is LosslessVideoEncodingMethod))
            {
                ((LossyVideoEncodingMethod)encoder.VideoEncodingMethod).Brightness = video.Brightness;
                ((LossyVideoEncodingMethod)encoder.VideoEncodingMethod).Contrast = video.Contrast;
            }

            encoder.AudioEncodingMethod.VolumeLevel = video.Volume;
            // Trim start and end, in milliseconds, become the encoder's time slice, since this
            // overload reads the source file directly.
            encoder.TimeSlice = new VideoTimeSlice(video.TrimStartPositionMilliseconds, video.TrimEndPositionMilliseconds);

            return encoder;
        }
    }
}
