/*
 * Holds the encoder settings shared by every video encoding method and pushes them onto an
 * IVideoEncoder. Values come either from the explicit constructor or from AssemblySettings keys in
 * the parameterless one, and the properties let callers change them afterwards. Two setters clear
 * a paired absolute or relative value. PrepareForEncoding then copies the settings to the encoder,
 * treating zero or negative numbers and a 0x0 size as unset. Derived classes supply ContentEquals
 * and can extend PrepareForEncoding.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Xml.Serialization;
using Zaldaren.Runtime;

namespace Zaldaren.Video.Encoding;

/// <summary>
/// XmlInclude lets XmlSerializer write and read the three derived methods through a property or
/// list typed as this abstract base.
/// </summary>
[XmlInclude(typeof(BitRateVideoEncodingMethod))]
[XmlInclude(typeof(ConstantQualityVideoEncodingMethod))]
[XmlInclude(typeof(LosslessVideoEncodingMethod))]
public abstract class VideoEncodingMethod
{
    private int bufferingTime;
    private VideoDeinterlacing deinterlacing;
    private float frameRate;
    /// <summary>
    /// 0x0 is the unset marker checked in PrepareForEncoding; the parameterless constructor reads
    /// no frame size, so there it stays 0x0.
    /// </summary>
    private Size frameSize = new(0, 0);
    private int keyFramePeriod;
    private bool lastFrameIsKeyFrame;
    private float relativeFrameRate;
    private float relativeFrameSize;
    private float relativeKeyFramePeriod;
    private bool useDeblocking;

    protected VideoEncodingMethod(int bufferingTime,
        bool useDeblocking,
        VideoDeinterlacing deinterlacing,
        float frameRate,
        float relativeFrameRate,
        Size frameSize,
        float relativeFrameSize,
        int keyFramePeriod,
        float relativeKeyFramePeriod,
        bool lastFrameIsKeyFrame)
    {
        this.bufferingTime = bufferingTime;
        this.useDeblocking = useDeblocking;
        this.deinterlacing = deinterlacing;
        this.frameRate = frameRate;
        this.relativeFrameRate = relativeFrameRate;
        this.frameSize = frameSize;
        this.relativeFrameSize = relativeFrameSize;
        this.keyFramePeriod = keyFramePeriod;
        this.relativeKeyFramePeriod = relativeKeyFramePeriod;
        this.lastFrameIsKeyFrame = lastFrameIsKeyFrame;
    }

    /// <summary>
    /// Reads each default from AssemblySettings, parsing numbers with the invariant culture so that
    /// "29.97" parses the same on every machine. A malformed int or float throws FormatException,
    /// bool.Parse accepts only true or false in any letter case, and Enum.Parse needs an exact,
    /// case-sensitive VideoDeinterlacing name.
    /// </summary>
    protected VideoEncodingMethod()
    {
        bufferingTime = int.Parse(AssemblySettings.Default["VideoBufferingTime"],
            CultureInfo.InvariantCulture);
        useDeblocking = bool.Parse(AssemblySettings.Default["VideoUseDeblocking"]);
        deinterlacing = (VideoDeinterlacing)Enum.Parse(typeof(VideoDeinterlacing),
            AssemblySettings.Default["VideoDeinterlacing"]);
        frameRate = float.Parse(AssemblySettings.Default["VideoFrameRate"],
            CultureInfo.InvariantCulture);
        relativeFrameRate = float.Parse(AssemblySettings.Default["VideoRelativeFrameRate"],
            CultureInfo.InvariantCulture);
        relativeFrameSize = float.Parse(AssemblySettings.Default["VideoRelativeFrameSize"],
            CultureInfo.InvariantCulture);
        keyFramePeriod = int.Parse(AssemblySettings.Default["VideoKeyFramePeriod"],
            CultureInfo.InvariantCulture);
        relativeKeyFramePeriod = float.Parse(AssemblySettings.Default["VideoRelativeKeyFramePeriod"],
            CultureInfo.InvariantCulture);
        lastFrameIsKeyFrame = bool.Parse(AssemblySettings.Default["VideoLastFrameIsKeyFrame"]);
    }

    public int BufferingTime
    {
        get => bufferingTime;
        set => bufferingTime = value;
    }

    public bool UseDeblocking
    {
        get => useDeblocking;
        set => useDeblocking = value;
    }

    public VideoDeinterlacing Deinterlacing
    {
        get => deinterlacing;
        set => deinterlacing = value;
    }

    public float FrameRate
    {
        get => frameRate;
        set => frameRate = value;
    }

    public float RelativeFrameRate
    {
        get => relativeFrameRate;
        // Setting a relative rate zeroes the absolute rate, so PrepareForEncoding then passes only
        // the relative one; setting FrameRate does not clear this value.
        set
        {
            relativeFrameRate = value;
            frameRate = 0;
        }
    }

    public Size FrameSize
    {
        get => frameSize;
        // Setting an absolute size zeroes the relative size; for example, FrameSize=640x360 with
        // RelativeFrameSize 0.5 leaves only 640x360 to be sent. Setting RelativeFrameSize does not
        // reset the size.
        set
        {
            frameSize = value;
            relativeFrameSize = 0;
        }
    }

    public float RelativeFrameSize
    {
        get => relativeFrameSize;
        set => relativeFrameSize = value;
    }

    public int KeyFramePeriod
    {
        get => keyFramePeriod;
        set => keyFramePeriod = value;
    }

    public float RelativeKeyFramePeriod
    {
        get => relativeKeyFramePeriod;
        set => relativeKeyFramePeriod = value;
    }

    public bool LastFrameIsKeyFrame
    {
        get => lastFrameIsKeyFrame;
        set => lastFrameIsKeyFrame = value;
    }

    /// <summary>
    /// Numbers are concatenated using the current culture, so the float values may show a comma
    /// decimal separator, unlike the invariant parsing in the constructor.
    /// </summary>
    public override string ToString()
    {
        return GetType().Name +
               ", buffering time=" + BufferingTime +
               ", use deblocking=" + UseDeblocking +
               ", deinterlacing=" + Deinterlacing +
               ", frame rate=" + FrameRate +
               ", rel. frame rate=" + RelativeFrameRate +
               ", frame size=" + FrameSize +
               ", rel. frame size=" + RelativeFrameSize +
               ", keyframe period=" + KeyFramePeriod +
               ", rel. keyframe period=" + RelativeKeyFramePeriod +
               ", last frame is keyframe=" + LastFrameIsKeyFrame;
    }

    /// <summary>
    /// Copies the settings onto the encoder, skipping zero or negative numbers and a 0x0 size so
    /// that the encoder keeps its own value; the two booleans and the deinterlacing mode are copied
    /// unconditionally. Example: frameRate 0 and relativeFrameRate 0.5 set only RelativeFrameRate,
    /// and if both were positive, both setters would run, absolute first.
    /// </summary>
    internal virtual void PrepareForEncoding(IVideoEncoder videoEncoder)
    {
        // The buffering time is copied only when the configured value is positive.
        if (bufferingTime > 0)
        {
            videoEncoder.BufferingTime = bufferingTime;
        }

        videoEncoder.UseDeblocking = useDeblocking;
        videoEncoder.Deinterlacing = deinterlacing;

        if (frameRate > 0)
        {
            videoEncoder.FrameRate = frameRate;
        }

        if (relativeFrameRate > 0)
        {
            videoEncoder.RelativeFrameRate = relativeFrameRate;
        }

        if (!frameSize.Equals(new Size(0, 0)))
        {
            videoEncoder.FrameSize = frameSize;
        }

        if (relativeFrameSize > 0)
        {
            videoEncoder.RelativeFrameSize = relativeFrameSize;
        }

        if (keyFramePeriod > 0)
        {
            videoEncoder.KeyFramePeriod = keyFramePeriod;
        }

        if (relativeKeyFramePeriod > 0)
        {
            videoEncoder.RelativeKeyFramePeriod = relativeKeyFramePeriod;
        }

        videoEncoder.LastFrameIsKeyFrame = lastFrameIsKeyFrame;
    }

    /// <summary>
    /// Compares settings rather than reference identity; each derived method decides which fields
    /// count.
    /// </summary>
    public abstract bool ContentEquals(object obj);
}
