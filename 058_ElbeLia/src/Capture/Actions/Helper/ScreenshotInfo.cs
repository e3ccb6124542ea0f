/*
 * Picks the background screenshot for a mouse click as soon as the object is built. By default it
 * is the click frame's own screenshot. In Test or Try recording modes, with a registry flag set,
 * it is instead the earliest sampled frame since the previous event that looks almost the same as
 * the click frame. Frames are compared by shrinking both to 20% and counting pixels that changed.
 * The chosen bitmap belongs to this instance and is disposed when it is replaced or the instance
 * is disposed.
 */
using Zaldaren;
using System;
using Zaldaren.Capture;
using Zaldaren.Capture.Recording;
using Zaldaren.Configuration;
using Zaldaren.Drawing;
using Zaldaren.Enums;
using ElbeLia.Capture.Interfaces;

namespace ElbeLia.Capture.Actions.Helper;

internal sealed class ScreenshotInfo : DisposableBase
{
    private const string captureFrameBeforeHoverEnabled = "CaptureFrameBeforeHoverEnabled";
    private const string captureFrameBeforeHoverThreshold = "CaptureFrameBeforeHoverThreshold";
    private ITrainingSettings trainingSettings;
    private IFlashbackEditor editor;
    private BitmapWrapper backgroundImage;
    /// <summary>
    /// Stays -1 only until the constructor runs, because every path through CalculateScreenshotInfo
    /// assigns a frame.
    /// </summary>
    private int backgroundImageFrame = -1;

    public ScreenshotInfo(IFlashbackEditor editor, ITrainingSettings trainingSettings,
        int previousEventFrame, int mouseClickFrame)
    {
        this.editor = editor;
        this.trainingSettings = trainingSettings;
        // Runs last in the constructor because the calculation reads editor and trainingSettings
        // through instance members.
        CalculateScreenshotInfo(previousEventFrame, mouseClickFrame);
    }

    private static bool CaptureFrameBeforeHoverEnabled
    {
        get
        {
            // The registry value defaults to "0" and is compared as a string, so only a stored
            // value of exactly "1" turns the feature on.
            return RegistryHelper
                       .ReadFromProductSettingsRegistryPath(captureFrameBeforeHoverEnabled, "0").ToString() == "1";
        }
    }

    private static int CaptureFrameBeforeHoverThreshold
    {
        get
        {
            // Reads its own registry value, falling back to the default of 3 percent.
            return (int)RegistryHelper.ReadFromProductSettingsRegistryPath(captureFrameBeforeHoverThreshold, 3);
        }
    }

    private void CalculateScreenshotInfo(int previousEventFrame, int mouseClickFrame)
    {
        bool captureNearMouseDown = true;

        // If this is not enabled then exit
        if (!CaptureFrameBeforeHoverEnabled)
        {
            BackgroundImageFrame = mouseClickFrame;
            BackgroundImage = editor.GetScreenshotFromFrame(BackgroundImageFrame, false);
            return;
        }

        // Outside Test and Try modes the search is skipped, and captureNearMouseDown stays true,
        // so the click frame is used.
        if (IsAssessment)
        {
            // This click screenshot is only a reference for the comparisons and is disposed here.
            // The frame that is kept is fetched again as a separate bitmap.
            using (var mouseClickImage = editor.GetScreenshotFromFrame(mouseClickFrame, false))
            {
                // Only do this if we aren't the first frame capture
                if (previousEventFrame != -1)
                {
                    // Want to get the first frame whose difference from the mouse click is below the threshold
                    int period = (int)Math.Round((mouseClickFrame - previousEventFrame) / 15f);
                    // A gap shorter than 7.5 frames rounds to a period of 0, and the loop below
                    // would then never advance. For example, previous 100 and click 104 gives 4/15
                    // ≈ 0.27, which rounds to 0 and is raised to 1.
                    if (period == 0)
                    {
                        period = 1;
                    }

                    // Start from the previous frame
                    for (int frame = previousEventFrame; frame < mouseClickFrame; frame = frame + period)
                    {
                        // Sampling goes forward from previousEventFrame, and the first frame under
                        // the threshold wins. With previous 100 and click 250 the period is 10, so
                        // frames 100, 110, …, 240 are tested. The threshold is read from the
                        // registry again on each test.
                        if (GetPercentImageChangeForFrame(frame, mouseClickImage) <
                            CaptureFrameBeforeHoverThreshold)
                        {
                            BackgroundImage = editor.GetScreenshotFromFrame(frame, false);
                            this.BackgroundImageFrame = frame;
                            captureNearMouseDown = false;
                            break;
                        }
                    }
                }
            }
        }

        // If we didn't find any screenshots that are appropriate.  Just revert to mouse click image
        if (captureNearMouseDown)
        {
            // Also reached when there is no previous event (-1) or when no sampled frame came
            // close enough.
            BackgroundImageFrame = mouseClickFrame;
            BackgroundImage = editor.GetScreenshotFromFrame(BackgroundImageFrame, false);
        }
    }

    /// <summary>Gets the image percent change for frame.</summary>
    /// <param name="previousEventFrame">
    /// The frame to compare.
    /// </param>
    /// <param name="mouseClickImage">
    /// The mouse click image.
    /// </param>
    /// <returns>
    /// The percentage different (0-100) of the image
    /// </returns>
    private float GetPercentImageChangeForFrame(int previousEventFrame, BitmapWrapper mouseClickImage)
    {
        // Starts at 100 so that a frame whose size differs from the click image counts as fully
        // changed and can never pass the threshold.
        float percentageDifferent = 100;
        using (var backgroundImage = editor.GetScreenshotFromFrame(previousEventFrame, false))
        {
            // Another sanity check
            if (IsDataValid(backgroundImage, mouseClickImage))
            {
                if (backgroundImage is not null)
                {
                    percentageDifferent = GetImagePercentDifference(backgroundImage, mouseClickImage);
                }
            }
        }
        return percentageDifferent;
    }

    /// <summary>
    /// Sanity checks that the frames are the same size
    /// </summary>
    /// <param name="backgroundImage"></param>
    /// <param name="mouseClickImage"></param>
    /// <returns></returns>
    private static bool IsDataValid(ImageWrapper backgroundImage, ImageWrapper mouseClickImage)
    {
        bool widthMatches = backgroundImage.Width == mouseClickImage.Width;
        bool heightMatches = backgroundImage.Height == mouseClickImage.Height;
        return widthMatches && heightMatches;
    }

    /// <summary>The percentage difference (0 - 100) between two images.</summary>
    /// <param name="firstImage">
    /// The first image.
    /// </param>
    /// <param name="secondImage">
    /// The second image.
    /// </param>
    /// <returns>
    /// The images percentage difference (0 - 100) between two images.
    /// </returns>
    private static float GetImagePercentDifference(BitmapWrapper firstImage, BitmapWrapper secondImage)
    {
        // A size mismatch is reported as a total difference rather than letting the per-pixel loop
        // read outside the smaller image.
        if (firstImage.Width != secondImage.Width || firstImage.Height != secondImage.Height)
        {
            return 100;
        }

        int pixels = 0;
        int drawnPixels = 0;
        // Both images are shrunk to 20% of the first image's size before comparing. For example,
        // 1920×1080 becomes 384×216, which is 82,944 pixels. This keeps the per-pixel GetPixel
        // loop affordable.
        var resizedFirstImage =
            firstImage.Resize((int)(firstImage.Width * .2f), (int)(firstImage.Height * .2f),
                System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic);
        BitmapWrapper resizedSecondImage = null;
        BitmapWrapper image = null;
        try
        {
            resizedSecondImage = secondImage.Resize(
                    (int)(firstImage.Width * .2f), (int)(firstImage.Height * .2f),
                    System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic);
            image = new BitmapWrapper(resizedFirstImage.Width, resizedFirstImage.Height);
            for (var x = 0; x < resizedFirstImage.Width; ++x)
            {
                for (var y = 0; y < resizedFirstImage.Height; ++y)
                {
                    // Draw pink pixels where every colour channel differs
                    System.Drawing.Color backgroundPixel = resizedSecondImage.GetPixel(x, y);
                    byte backgroundR = backgroundPixel.R;
                    int backgroundG = backgroundPixel.G;
                    int backgroundB = backgroundPixel.B;
                    int clickR = resizedFirstImage.GetPixel(x, y).R;
                    int clickG = resizedFirstImage.GetPixel(x, y).G;
                    int clickB = resizedFirstImage.GetPixel(x, y).B;

                    // A pixel counts as changed only when R, G and B all differ. A change in just
                    // one or two channels leaves it counted as unchanged.
                    if (backgroundR != clickR && backgroundG != clickG && backgroundB != clickB)
                    {
                        pixels++;
                        image.SetPixel(x, y, System.Drawing.Color.HotPink);
                    }
                    else
                    {
                        image.SetPixel(x, y, resizedFirstImage.GetPixel(x, y));
                    }
                    // Incremented for every pixel, so it ends up as width × height of the resized
                    // image and serves as the denominator.
                    drawnPixels++;
                }
            }
            // For example, 4,147 changed pixels out of 82,944 gives 5%. That is compared against
            // the threshold, whose default is 3.
            return MathEx.Constrain((float)pixels / drawnPixels * 100, 0, 100);
        }
        finally
        {
            resizedFirstImage?.Dispose();
            resizedSecondImage?.Dispose();
            image?.Dispose();
        }
    }

    private bool IsAssessment
    {
        get
        {
            return trainingSettings.RecordingMode == RecordingMode.Test ||
                   trainingSettings.RecordingMode == RecordingMode.Try;
        }
    }

    public BitmapWrapper BackgroundImage
    {
        get { return backgroundImage; }

        // Assigning disposes the previous bitmap, so a caller must not keep using an image it read
        // from this property before it was replaced or the instance was disposed.
        private set
        {
            backgroundImage?.Dispose();
            backgroundImage = value;
        }
    }

    public int BackgroundImageFrame
    {
        get { return backgroundImageFrame; }
        private set { backgroundImageFrame = value; }
    }

    protected override void DisposeManagedResources()
    {
        // Goes through the setter so that the owned bitmap is disposed and the field is cleared.
        BackgroundImage = null;
    }

    protected override void DisposeUnmanagedResources()
    {
    }
}
