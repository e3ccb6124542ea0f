/*
 * Manages named encoding presets stored as XML files in a per-version user settings folder, and
 * turns a chosen preset into a configured encoder. The static constructor fixes the folder and
 * writes any missing default presets before any other member runs, so the combo loader and both
 * encoder builders find the files in place. The combo loader reads each file into a summary and
 * puts the built-in As Is entry first. The two builders load a preset by name, or create an As Is
 * encoder, and then apply cropping-based scaling, an overlay clipped to the video, brightness,
 * contrast, volume and, on the player path, trimming.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Zaldaren.Diagnostics;
using Zaldaren.Video.Design.Dialogs;
using Zaldaren.Video.Design.Interfaces;
using Zaldaren.Video.Encoder;
using Zaldaren.Video.Encoding;
using static Zaldaren.Windows.Forms.Instances;
using Microsoft.Extensions.Logging;

namespace Zaldaren.Video.Design;

public sealed class EncodingSettings
{
    #region Private Fields

    // As Is

    public static readonly string AsIsSettingName = "As Is";

    // Medium

    public static readonly string DefaultSettingName = "Medium";

    // These need to never change. Only written to the user settings folder when the file is missing:

    public static readonly string[] InitialSettingFiles = ["Small", "Medium", "Large"];

    #endregion Private Fields

    #region Static Constructor

    static EncodingSettings()
    {
        // The folder depends on the running assembly's file major and minor version, so each such
        // version keeps its own presets. For file version 3.2.x the folder ends in Video
        // Encoder\3.2\UserSettings under the shared application data path.
        var thisVersion = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location);
        UserSettingsPath = Path.Combine(
            FileEnvironmentSettings.SharedApplicationData,
            string.Format(
                System.Globalization.CultureInfo.InvariantCulture,
                "{0}\\{1}.{2}\\UserSettings",
                "Video Encoder",
                thisVersion.FileMajorPart,
                thisVersion.FileMinorPart));

        // Seeding runs once, when the type is first used. Its failures are logged inside
        // CreateInitialUserSettings, so they do not surface from the static constructor.
        CreateInitialUserSettings();
    }

    #endregion Static Constructor

    #region Public Properties

    /// <summary>
    /// The setter can change the folder later, but that does not seed the new folder;
    /// CreateInitialUserSettings has to be called again for that.
    /// </summary>
    public static string UserSettingsPath { get; set; }

    #endregion Public Properties

    #region Public Methods

    /// <summary>
    /// Writes each default preset from the embedded resources only when its XML file is absent, so
    /// files the user already has or has edited are left alone. Any failure, such as an unwritable
    /// folder, is logged at information level and swallowed, and presets later in the loop are then
    /// not written.
    /// </summary>
    public static void CreateInitialUserSettings()
    {
        try
        {
            if (string.IsNullOrEmpty(UserSettingsPath))
            {
                return;
            }

            if (!Directory.Exists(UserSettingsPath))
            {
                _ = Directory.CreateDirectory(UserSettingsPath);
            }

            foreach (var fileName in InitialSettingFiles)
            {
                if (!File.Exists(Path.Combine(UserSettingsPath, fileName + ".xml")))
                {
                    // The resource name must match "Zaldaren.Video.Settings.<name>.xml". A missing
                    // resource is skipped silently.
                    var streamReader = Assembly.GetExecutingAssembly()
                        .GetManifestResourceStream("Zaldaren.Video.Settings." + fileName + ".xml");
                    if (streamReader != null)
                    {
                        using (var r = new StreamReader(streamReader))
                        {
                            // The resource text is copied as is, so a freshly written preset file
                            // matches the embedded one exactly.
                            File.WriteAllText(Path.Combine(UserSettingsPath, fileName + ".xml"), r.ReadToEnd());
                        }

                        streamReader.Close();
                    }
                }
            }
        }
        catch (Exception ex)
        {
            Loggers.Video.LogInformation(ex, $"{nameof(EncodingSettings)}.{nameof(CreateInitialUserSettings)} failed");
        }
    }

    /// <summary>
    /// Reports whether a name is reserved. The As Is name must match exactly, while default preset
    /// names match ignoring case, so "medium" counts as protected and "as is" does not.
    /// </summary>
    public static bool IsProtectedName(string settingName)
    {
        if (settingName == AsIsSettingName)
        {
            return true;
        }

        foreach (var i in InitialSettingFiles)
        {
            if (i.ToLower() == settingName.ToLower())
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Rebuilds the list from scratch: As Is first, then one summary per XML file in the settings
    /// folder, then a selection. The box stays disabled while it is filled, and
    /// GetSelectedEncodingSettingSummary returns null while it is disabled.
    /// </summary>
    public static void LoadComboBoxWithEncodingSettings(ComboBox comboBox, string selectedSetting)
    {
        comboBox.Enabled = false;
        comboBox.Items.Clear();

        // Items display their Name, which is also the text FindStringExact matches below.
        comboBox.DisplayMember = nameof(EncodingSettingSummary.Name);
        try
        {
            var asIs = new EncodingSettingSummary
            {
                Name = AsIsSettingName, CustomText = "Use original size", CanCustomize = false
            };
            _ = comboBox.Items.Add(asIs);
            var directoryInfo = new DirectoryInfo(UserSettingsPath);
            foreach (var fileInfo in directoryInfo.GetFiles("*.xml"))
            {
                var encoder = Encoding.Encoder.LoadFromXml(Path.Combine(UserSettingsPath, fileInfo.Name));
                // The summary reads bit rates through these casts, so each listed file needs a
                // bit-rate video method and an MP3 audio method. Any exception ends the scan, but
                // the catch keeps the items added so far.
                var videoEncoding = encoder.VideoEncodingMethod as BitRateVideoEncodingMethod;
                var audioEncoding = encoder.AudioEncodingMethod as MP3AudioEncodingMethod;
                // The file name without its extension becomes the preset name, so Large.xml is
                // listed as Large and is found again by appending .xml. Bit rates are cast to int
                // and then integer-divided by 1000, so 1500000 becomes 1500 and 128999 becomes
                // 128.
                var e = new EncodingSettingSummary
                {
                    Name = Path.GetFileNameWithoutExtension(fileInfo.Name),
                    VideoBitRate = (int)videoEncoding.BitRate / 1000,
                    AudioBitRate = (int)audioEncoding.BitRate / 1000,
                    AudioChannels = TypeToUiConverter.GetDescription(encoder.AudioEncodingMethod.Channels),
                    Size = encoder.VideoEncodingMethod.FrameSize,
                    CanCustomize = true
                };
                _ = comboBox.Items.Add(e);
            }
        }
        catch (Exception ex)
        {
            // The selection step below still runs after a failure, over whatever items were added.
            Loggers.Video.LogInformation(ex, $"{nameof(EncodingSettings)}.{nameof(LoadComboBoxWithEncodingSettings)} failed to retrieve settings files");
        }

        // With a requested name, the fallback order is that name, then Medium, then the first
        // item; for example, a missing "Huge" selects Medium when it is listed. With no name, the
        // first item, As Is, is picked directly without trying Medium.
        if (!string.IsNullOrEmpty(selectedSetting))
        {
            var index = comboBox.FindStringExact(selectedSetting);
            if (index >= 0)
            {
                comboBox.SelectedIndex = index;
            }
            else
            {
                // finally Medium then first item:
                index = comboBox.FindStringExact(DefaultSettingName);
                if (index >= 0)
                {
                    comboBox.SelectedIndex = index;
                }
                else if (comboBox.Items.Count > 0)
                {
                    comboBox.SelectedIndex = 0;
                }
            }
        }
        else
        {
            if (comboBox.Items.Count > 0)
            {
                comboBox.SelectedIndex = 0;
            }
        }

        comboBox.Enabled = true;
    }

    /// <summary>
    /// Returns the selected summary, or null while the box is disabled during loading or when
    /// nothing is selected.
    /// </summary>
    public static EncodingSettingSummary GetSelectedEncodingSettingSummary(ComboBox comboBox,
        AdvancedEncodingDialog advancedEncodingDialog)
    {
        if (!comboBox.Enabled || comboBox.SelectedItem == null)
        {
            return null;
        }

        return comboBox.SelectedItem as EncodingSettingSummary;
    }

    /// <summary>
    /// Re-targets an existing package's encoder to a preset. The new encoder supplies only its
    /// video and audio methods, which replace the package encoder's methods. Cropping, overlay,
    /// brightness, contrast and volume are then reapplied from the package, and the chosen name is
    /// stored on the package last.
    /// </summary>
    public static void CopyNewEncodingSettingToPackage(IEncodingPackage package, string encodingSetting)
    {
        IEncoder newEncoder = encodingSetting == AsIsSettingName ? EncodingPackage.CreateAsIsEncoder() :
            Encoding.Encoder.LoadFromXml(Path.Combine(UserSettingsPath, encodingSetting + ".xml"));
        // Volume is read before the methods are swapped and is written onto the replacement audio
        // method at the end. The replacement comes from the preset, not from the package.
        var volume = package.Volume;
        package.Encoder.VideoEncodingMethod = newEncoder.VideoEncodingMethod;
        package.Encoder.AudioEncodingMethod = newEncoder.AudioEncodingMethod;
        package.Encoder.LoadInputVideo(package.InputFileLocation);

        // create Rectangle based on cropping:
        var cropRect = package.CropEnabled
            ? Rectangle.FromLTRB(
                package.Encoder.CroppingWindow.UpperLeft.X,
                package.Encoder.CroppingWindow.UpperLeft.Y,
                package.Encoder.CroppingWindow.LowerRight.X,
                package.Encoder.CroppingWindow.LowerRight.Y)
            : new Rectangle(0, 0, package.Encoder.InputVideoInfo.FrameSize.Width,
                package.Encoder.InputVideoInfo.FrameSize.Height);
        // The reference region is the encoder's cropping window when cropping is on, otherwise the
        // full input frame, which is only known because the input video was loaded just above.
        // Each ratio compares the preset's frame size with that region.
        var wRatio = (float)newEncoder.VideoEncodingMethod.FrameSize.Width / cropRect.Width;
        var hRatio = (float)newEncoder.VideoEncodingMethod.FrameSize.Height / cropRect.Height;
        // The scale is the smaller ratio capped at 1, so output shrinks to fit but never grows. A
        // 1280x720 preset over a 1920x1080 region gives 0.667, stored as 66.7 percent. Over a
        // 640x480 region the ratios 2 and 1.5 cap to 100 percent. As Is always uses 100.
        float size = encodingSetting == AsIsSettingName ? 1 : Math.Min(Math.Min(wRatio, hRatio), 1);
        // relative to the cropped region:
        package.Encoder.VideoEncodingMethod.RelativeFrameSize = size * 100;
        // An overlay is set up only when the package names an overlay file. Its natural pixel size
        // is read from the image, its placed size comes from the package, and its opacity is
        // OverlayAlpha rounded to an int.
        if (!string.IsNullOrEmpty(package.OverlayFileLocation))
        {
            System.Drawing.Size imageOverlaySize;
            // The image is opened only to measure it and is disposed at once, so the file is not
            // left open.
            using (var i = System.Drawing.Image.FromFile(package.OverlayFileLocation))
            {
                imageOverlaySize = new(i.Width, i.Height);
            }

            var videoRec = new Rectangle(System.Drawing.Point.Empty,
                new(package.SourceVideoWidth, package.SourceVideoHeight));
            var overlayRec = new Rectangle(package.OverlayLocation,
                package.OverlaySize);
            // An overlay reaching past the source frame is trimmed, not moved: each edge that
            // sticks out is pulled back to the frame edge. With a 1920x1080 frame and an overlay
            // at (-50, 10) sized 200x100, moveLeft is 50, so left becomes 0, right stays 150 and
            // the width becomes 150.
            if (!videoRec.Contains(overlayRec))
            {
                var moveLeft = videoRec.Left - overlayRec.Left;
                var moveRight = overlayRec.Right - videoRec.Right;
                var moveUp = videoRec.Top - overlayRec.Top;
                var moveBottom = overlayRec.Bottom - videoRec.Bottom;

                overlayRec = Rectangle.FromLTRB(
                    overlayRec.Left + (moveLeft > 0 ? moveLeft : 0),
                    overlayRec.Top + (moveUp > 0 ? moveUp : 0),
                    overlayRec.Right - (moveRight > 0 ? moveRight : 0),
                    overlayRec.Bottom - (moveBottom > 0 ? moveBottom : 0));
            }

            package.Encoder.ImageOverlay = new ImageOverlay(package.OverlayFileLocation,
                overlayRec.Location, imageOverlaySize, overlayRec.Size, ImageOverlayHorizontalAlignment.None,
                ImageOverlayVerticalAlignment.None, (int)Math.Round(package.OverlayAlpha));
        }

        // Brightness and contrast exist only on lossy methods. Any video method that is not
        // lossless is cast to LossyVideoEncodingMethod, so every such method must be one.
        if (package.Encoder.VideoEncodingMethod is not LosslessVideoEncodingMethod)
        {
            ((LossyVideoEncodingMethod)package.Encoder.VideoEncodingMethod).Brightness = package.Brightness;
            ((LossyVideoEncodingMethod)package.Encoder.VideoEncodingMethod).Contrast = package.Contrast;
        }

        package.Encoder.AudioEncodingMethod.VolumeLevel = volume;
        package.EncodingSetting = encodingSetting;
    }

    /// <summary>
    /// Builds a fresh encoder for export from the player's current state. It takes the preset or As
    /// Is methods and a new temporary output file whose extension follows the format, then applies
    /// scaling, cropping, overlay, picture adjustments, volume and an optional trim range. Unlike
    /// CopyNewEncodingSettingToPackage, it reads crop and size from the player and sets the
    /// cropping window itself.
    /// </summary>
    public static IEncoder CreateEncoderFromUi(IVideoPlayer video, string settingName,
        ExportVideoFormat outputFormat)
    {
        IEncoder encoder = settingName == AsIsSettingName ? EncodingPackage.CreateAsIsEncoder()
            : Encoding.Encoder.LoadFromXml(Path.Combine(UserSettingsPath, settingName + ".xml"));
        // Each call gets a new temporary file name, ending .webm for VP9 WebM and .mp4 otherwise.
        encoder.OutputFileLocation = FileEnvironmentSettings.GetTempFileName(FileHelper.GetFileExtensionFromOutputFormat(outputFormat));
        encoder.VideoEncodingFormat = outputFormat;
        encoder.LoadInputVideo(video.SourceVideoFileName);

        // create Rectangle based on cropping:
        var cropRect = video.CroppingEnabled
            ? Rectangle.FromLTRB(
                video.CroppingRectangle.Left,
                video.CroppingRectangle.Top,
                video.CroppingRectangle.Right,
                video.CroppingRectangle.Bottom)
            : new Rectangle(0, 0, video.SourceVideoSize.Width,
                video.SourceVideoSize.Height);
        // Uses the same capped scaling rule as CopyNewEncodingSettingToPackage, measured against
        // the player's crop rectangle or its full source size.
        var wRatio = (float)encoder.VideoEncodingMethod.FrameSize.Width / cropRect.Width;
        var hRatio = (float)encoder.VideoEncodingMethod.FrameSize.Height / cropRect.Height;
        var size = settingName == AsIsSettingName ? 1 : Math.Min(Math.Min(wRatio, hRatio), 1);

        // relative to the cropped region:
        encoder.VideoEncodingMethod.RelativeFrameSize = size * 100;

        if (video.CroppingEnabled)
        {
            // The window is built from the rectangle's upper-left and lower-right corners, the
            // same corners CopyNewEncodingSettingToPackage reads back into a rectangle.
            var cropWindow = new VideoCroppingWindow(
                new System.Drawing.Point(video.CroppingRectangle.Left, video.CroppingRectangle.Top),
                new System.Drawing.Point(video.CroppingRectangle.Right, video.CroppingRectangle.Bottom));
            encoder.CroppingWindow = cropWindow;
        }

        // An overlay lying wholly in the cropped-away area is dropped. Clipping below still uses
        // the full source frame, not the crop.
        if (video.HasOverlay && video.OverlayOverlapsCroppedRegion)
        {
            System.Drawing.Size imageOverlaySize;
            using (var i = System.Drawing.Image.FromFile(video.OverlayFile))
            {
                imageOverlaySize = new(i.Width, i.Height);
            }

            var videoRec = new Rectangle(System.Drawing.Point.Empty, video.SourceVideoSize);
            var overlayRec = new Rectangle(video.OverlayLocation, video.OverlaySize);
            if (!videoRec.Contains(overlayRec))
            {
                var moveLeft = videoRec.Left - overlayRec.Left;
                var moveRight = overlayRec.Right - videoRec.Right;
                var moveUp = videoRec.Top - overlayRec.Top;
                var moveBottom = overlayRec.Bottom - videoRec.Bottom;

                overlayRec = Rectangle.FromLTRB(
                    overlayRec.Left + (moveLeft > 0 ? moveLeft : 0),
                    overlayRec.Top + (moveUp > 0 ? moveUp : 0),
                    overlayRec.Right - (moveRight > 0 ? moveRight : 0),
                    overlayRec.Bottom - (moveBottom > 0 ? moveBottom : 0));
            }

            // Opacity comes from transparency: a transparency of 0.25 gives (1 - 0.25) * 100 = 75.
            encoder.ImageOverlay = new ImageOverlay(video.OverlayFile,
                overlayRec.Location, imageOverlaySize, overlayRec.Size, ImageOverlayHorizontalAlignment.None,
                ImageOverlayVerticalAlignment.None, (int)((1 - video.OverlayTransparency) * 100));
        }

        if (encoder.VideoEncodingMethod is not LosslessVideoEncodingMethod)
        {
            ((LossyVideoEncodingMethod)encoder.VideoEncodingMethod).Brightness = video.Brightness;
            ((LossyVideoEncodingMethod)encoder.VideoEncodingMethod).Contrast = video.Contrast;
        }

        encoder.AudioEncodingMethod.VolumeLevel = video.Volume;
        // Trimming becomes a millisecond time slice only when it is enabled; otherwise no slice is
        // set.
        if (video.TrimEnabled)
        {
            encoder.TimeSlice = new VideoTimeSlice(video.TrimStartPositionMilliseconds,
                video.TrimEndPositionMilliseconds);
        }

        // The encoder is returned configured but not started.
        return encoder;
    }

    #endregion Public Methods
}
