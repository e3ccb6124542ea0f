/*
 * Draws a spinning ring indicator as a set of pre-rendered bitmaps and cycles them on a Windows
 * Forms timer. Start renders the frames on first use and starts the timer, each tick moves to the
 * next frame, and Stop halts the timer. After each of these, the frameChanged callback runs so the
 * owner can read CurrentFrame and repaint. Dispose releases the timer and any frames that were
 * rendered.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using Timer = System.Windows.Forms.Timer;

namespace ElbeLia.Commands.Localization;

internal sealed class RibbonSpinnerAnimation : IDisposable
{
    /// <summary>
    /// There are twelve frames, each rotated a further 360 / 12 = 30 degrees. At 80 ms per frame,
    /// one full turn takes 960 ms.
    /// </summary>
    private const int FrameCount = 12;
    private const int FrameIntervalMs = 80;
    private const float FullTurnDegrees = 360f;
    private const int MarginPixels = 1;
    /// <summary>
    /// Shapes are laid out in a 14 by 14 design square, which CreateFrame scales to the frame size.
    /// </summary>
    private const float DesignSize = 14f;
    private const float RingWidth = 2f;

    private const float HeadLeft = 6f;
    private const float BodyStartDegrees = 0f;
    private const float BodySweepDegrees = 270f;

    private const float TailHalfPosition = 0.7f;
    private const float TailGradientPadding = 2f;

    private static readonly PointF TailGradientStart = new(8.4f, 0.35f);
    private static readonly PointF TailGradientEnd = new(13.3f, 7f);

    private readonly Timer timer = new() { Interval = FrameIntervalMs };
    private int frameIndex;
    private Image[]? frames;
    private readonly Size frameSize;
    private readonly Action frameChanged;

    public bool IsRunning => this.timer.Enabled;
    /// <summary>
    /// Null until Start first renders the frames. After Stop it still returns the frame shown last.
    /// </summary>
    public Image? CurrentFrame => this.frames?[this.frameIndex];

    public RibbonSpinnerAnimation(Size frameSize, Action frameChanged)
    {
        // Both dimensions must be positive, since every frame is a bitmap of this size.
        if (frameSize.Width <= 0 || frameSize.Height <= 0)
        {
            throw new ArgumentOutOfRangeException(nameof(frameSize));
        }

        this.frameSize = frameSize;
        this.frameChanged = frameChanged;

        this.timer.Tick += this.OnTick;
    }

    public void Dispose()
    {
        this.timer.Tick -= this.OnTick;
        this.timer.Dispose();

        foreach (Image frame in this.frames ?? Array.Empty<Image>())
        {
            frame.Dispose();
        }
    }

    public void Start()
    {
        if (this.IsRunning)
        {
            return;
        }

        // Frames are built once and reused by later Start calls. Frame n is rotated 360 * n / 12
        // degrees, so frame 3 sits at 90 degrees.
        if (this.frames == null)
        {
            this.frames = Enumerable
                .Range(0, FrameCount)
                .Select(frame => this.CreateFrame(FullTurnDegrees * frame / FrameCount))
                .ToArray();
        }

        // A restart always begins at the unrotated frame.
        this.frameIndex = 0;
        this.timer.Start();
        this.frameChanged();
    }

    public void Stop()
    {
        if (!this.IsRunning)
        {
            return;
        }

        this.timer.Stop();
        this.frameChanged();
    }

    private void OnTick(object? sender, EventArgs e)
    {
        // Wraps from frame 11 back to frame 0.
        this.frameIndex = (this.frameIndex + 1) % FrameCount;
        this.frameChanged();
    }

    private Image CreateFrame(float rotationDegrees)
    {
        var image = new Bitmap(this.frameSize.Width, this.frameSize.Height);
        using var graphics = Graphics.FromImage(image);
        graphics.SmoothingMode = SmoothingMode.AntiAlias;
        graphics.PixelOffsetMode = PixelOffsetMode.HighQuality;

        // Fits the design square inside the smaller side, less a one-pixel margin on each side. A
        // 16 by 16 frame gives (16 - 2) / 14 = 1.
        float scale = (Math.Min(this.frameSize.Width, this.frameSize.Height)
                       - 2 * MarginPixels) / DesignSize;
        // GDI+ applies these transforms to points in reverse order. The design centre moves to the
        // origin, then the shape is scaled, then rotated, then moved to the frame centre, so the
        // ring turns about its own centre.
        graphics.TranslateTransform(this.frameSize.Width / 2f, this.frameSize.Height / 2f);
        graphics.RotateTransform(rotationDegrees);
        graphics.ScaleTransform(scale, scale);
        graphics.TranslateTransform(-DesignSize / 2f, -DesignSize / 2f);

        // The body covers 270 degrees clockwise from the right-hand side. The tail covers the
        // remaining 90 degrees, from the top back to the right.
        using var bodyPath = CreateRingSegment(BodyStartDegrees, BodySweepDegrees);
        using var tailPath = CreateRingSegment(BodyStartDegrees + BodySweepDegrees,
                                               360f - BodySweepDegrees);
        using var sharedBrush = new SolidBrush(ColorTranslator.FromHtml("#0098EB"));
        using var tailBrush = CreateTailBrush();

        graphics.FillPath(sharedBrush, bodyPath);
        graphics.FillPath(tailBrush, tailPath);
        // A circle of ring width at the top of the ring, where the body ends and the tail begins.
        // It spans x 6 to 8, so it is centred at 7 in the 14-unit square.
        graphics.FillEllipse(sharedBrush, HeadLeft, 0f, RingWidth, RingWidth);
        return image;
    }

    private static GraphicsPath CreateRingSegment(float startDegrees, float sweepDegrees)
    {
        var path = new GraphicsPath();

        float innerDiameter = DesignSize - 2 * RingWidth;

        // The outer arc runs forward and the inner arc, of diameter 14 - 2 * 2 = 10, runs
        // backward. Closing the figure joins them into a band two units thick.
        path.AddArc(0f, 0f, DesignSize, DesignSize, startDegrees, sweepDegrees);
        path.AddArc(RingWidth, RingWidth, innerDiameter, innerDiameter,
                    startDegrees + sweepDegrees, -sweepDegrees);
        path.CloseFigure();
        return path;
    }

    private static LinearGradientBrush CreateTailBrush()
    {
        // Maps a position on the given gradient segment onto the padded line, which is 1 + 2 * 2 =
        // 5 segment lengths long. Position 0 becomes 0.4, 0.7 becomes 0.54 and 1 becomes 0.6.
        float Stretched(float position) => (TailGradientPadding + position)
                                         / (1 + 2 * TailGradientPadding);

        var direction = new PointF(
            TailGradientEnd.X - TailGradientStart.X,
            TailGradientEnd.Y - TailGradientStart.Y);
        // Extends the line two segment lengths past each end of the given segment. The outer
        // stretches then hold the first and last colours of the blend.
        var start = new PointF(
            TailGradientStart.X - TailGradientPadding * direction.X,
            TailGradientStart.Y - TailGradientPadding * direction.Y);
        var end = new PointF(
            TailGradientEnd.X + TailGradientPadding * direction.X,
            TailGradientEnd.Y + TailGradientPadding * direction.Y);

        var transparentBlue = ColorTranslator.FromHtml("#000098EB");
        var halfTransparentBlue = ColorTranslator.FromHtml("#800098EB");
        var blue = ColorTranslator.FromHtml("#0098EB");
        var brush = new LinearGradientBrush(start, end, transparentBlue, blue);
        // Five stops: the first colour up to the start of the given segment, the second at 70
        // percent along it, and the third from its end onward.
        brush.InterpolationColors = new ColorBlend()
        {
            Colors =
            [
                transparentBlue, transparentBlue, halfTransparentBlue, blue, blue
            ],
            Positions =
            [
                0f, Stretched(0f), Stretched(TailHalfPosition), Stretched(1f), 1f
            ]
        };
        return brush;
    }
}
