/*
 * Draws one entry of a recording sound-source list: when a source is present it draws a microphone
 * or speaker icon and a volume bar filled from the current and maximum volumes of an
 * IVolumeProvider, and when the source is null it draws a muted icon with the "no audio" text.
 * RecordingSoundSourceBitmaps loads the images once; the painter reads them on each paint and its
 * owner disposes them. Display text, and therefore equality, comes from the wrapped SoundSource or
 * the "no audio" resource.
 */
using System;
using System.Drawing;
using Zaldaren.Capture.Model;
using Zaldaren.Drawing;
using Zaldaren.Resources;
using Zaldaren.Capture.Resources;
using Zaldaren.Windows.Forms.Metro;

namespace Zaldaren.Capture.Recording;

/// <summary>
/// Wraps a possibly null SoundSource; null stands for the "no audio" entry and is handled by
/// painting, ToString and IsMicrophone.
/// </summary>
public class RecordingSoundSource : IEquatable<RecordingSoundSource>
{
    private readonly IVolumeProvider volumeProvider;
    private readonly RecordingSoundSourceBitmaps soundSourceBitmaps;

    public SoundSource SoundSource { get; }

    public RecordingSoundSource(IVolumeProvider volumeProvider, SoundSource source, 
        RecordingSoundSourceBitmaps soundSourceBitmaps)
	{
        this.volumeProvider = volumeProvider;
        this.soundSourceBitmaps = soundSourceBitmaps;
        SoundSource = source;
	}

    /// <summary>
    /// Defaults to the microphone icon and microphone volumes.
    /// </summary>
    public void PaintSelectedItem(Graphics g, Rectangle contentRect)
    {
        PaintSelectedItem(g, contentRect, true);
    }

    public void PaintSelectedItem(Graphics graphics, Rectangle contentRect, bool mic)
    {
        var bgImg = soundSourceBitmaps.VolumeBackground;
        var fgImg = soundSourceBitmaps.VolumeForeground;

        // The "no audio" entry draws the muted icon and text and returns before any volume is
        // read.
        if (SoundSource == null)
        {
            var iconRect = new Rectangle(5, 0,
                soundSourceBitmaps.MicOnMute.Width, soundSourceBitmaps.MicOnMute.Height);
            iconRect = contentRect.RelativeCenterVertically(iconRect);
            graphics.DrawImage((Image)soundSourceBitmaps.MicOnMute, iconRect);
            // Text starts 2 pixels to the right of the muted icon and is inset 5 pixels top and
            // bottom.
            contentRect = contentRect.TrimLeft(iconRect.Right + 2);
            contentRect = contentRect.TrimTop(5);
            contentRect = contentRect.TrimBottom(5);
            contentRect.Width += 2;
            using var f = new DeviceIndependentFont(MetroTheme.Fontname, 12F, FontStyle.Bold,
                GraphicsUnit.Pixel, (byte)1, null, true);
            using var stringFormat = new StringFormat
            {
                Alignment = StringAlignment.Near,
                LineAlignment = StringAlignment.Center,
                FormatFlags = StringFormatFlags.NoWrap
            };
            // Sets the hint on the caller's Graphics, so it stays in effect after this method
            // returns.
            graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
            graphics.DrawString(Properties.Resources.NoAudio, f, Brushes.White, contentRect, stringFormat);
            return;
        }

        Image icon = mic ? (Image)soundSourceBitmaps.Mic : soundSourceBitmaps.Speaker;
        // The speaker icon is shifted 1 pixel to the right; the microphone icon starts at 0.
        var micOffset = mic ? 0 : 1;
        var iconRectangle = new Rectangle(micOffset, 0, icon.Width, icon.Height);
        iconRectangle = contentRect.RelativeCenterVertically(iconRectangle);
        graphics.DrawImage(icon, iconRectangle);

        // The bar is placed at x 20, to the right of the icon, at the background image's full
        // size.
        var rect = new Rectangle(20, 0, bgImg.Width, bgImg.Height);
        rect = contentRect.RelativeCenterVertically(rect);
        graphics.DrawImage(bgImg, rect);

        var maxVolume = mic ? volumeProvider.MaxMicVolume : volumeProvider.MaxSpeakerVolume;
        var volume = mic ? volumeProvider.CurrentMicVolume : volumeProvider.CurrentSpeakerVolume;
        // A maximum of zero or less leaves only the empty background, which also avoids dividing
        // by zero.
        if (maxVolume > 0)
        {
            // Example: volume 30 of maximum 60 gives 0.5, so a 100-pixel background yields a width
            // of 50 and only the left half of the full image is drawn.
            var currentPercent = (float)volume / maxVolume;

            var width = bgImg.Width * currentPercent;
            rect.Width = (int)Math.Round(width);

            graphics.DrawImageUnscaledAndClipped(fgImg, rect);
        }
    }

    public string Text => ToString();

    public override string ToString()
    {
        if (SoundSource == null)
            return Properties.Resources.NoAudio;
        return SoundSource.ToString();
    }

    public bool IsMicrophone => SoundSource != null && SoundSource.IsMicrophone;

    /// <summary>
    /// Compares display text, so two entries with equal names, or two "no audio" entries, are
    /// equal.
    /// </summary>
    public bool Equals(RecordingSoundSource other)
    {
        return ToString() == other.ToString();
    }
}

public sealed class RecordingSoundSourceBitmaps : IDisposable
{
    public BitmapWrapper VolumeBackground { get; }
    public BitmapWrapper VolumeForeground { get; }
    public BitmapWrapper Mic { get; }
    public Image Speaker { get; }
    public BitmapWrapper MicOnMute { get; }

    public RecordingSoundSourceBitmaps()
    {
        VolumeBackground = CaptureResources.GetToolbarImage("recording_volumemin.png");
        VolumeForeground = CaptureResources.GetToolbarImage("recording_volumefull.png");
        Mic = CaptureResources.GetComboImage("audioicon.png");
        Speaker = StockResources.GetSharedImage(StockImages.speaker_large);
        MicOnMute = CaptureResources.GetComboImage("noaudioicon.png");
    }

    public void Dispose()
    {
        VolumeBackground.Dispose();
        VolumeForeground.Dispose();
        Mic.Dispose();
        MicOnMute.Dispose();
    }
}
