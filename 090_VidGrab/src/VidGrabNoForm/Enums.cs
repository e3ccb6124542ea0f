/*
 * Declares the integer-backed option and state enumerations used by the VideoGrabber wrapper:
 * display, recording and streaming modes, player and seek states, media subtypes, pixel formats,
 * input pins, video standards and similar settings. Several of them arrive as callback arguments
 * in VideoGrabber, such as TPlayerState in OnPlayerStateChangedCb, TLogType in OnLogCb,
 * TFormatType in the raw sample callbacks and TFrameCaptureDest in OnFrameCaptureCompletedCb. For
 * those, the numbers matter as much as the names, because an incoming integer is read through
 * these declarations. Most members have explicit values; TTVTunerMode and TVideoRotation count up
 * from zero implicitly.
 */
namespace VidGrabNoForm {
    using System;

    /// <summary>
    /// OnAuthenticationNeededCb receives this and copies it into the event args, so a subscriber
    /// sees which scheme asked for credentials before filling them in.
    /// </summary>
    public enum TAuthenticationType
    {
        Http = 0,
        Rtsp = 1
    }

    public enum TCertificateMode
    {
        RejectInvalid = 0,
        AcceptInvalid = 1
    }

    public enum TDisplayMode
    {
        Embedded = 0,
        Windowed = 1,
        VMR7 = 2,
        EVR = 3,
        VMR9Windowless = 4,
        VMR9Renderless = 5,
        VRM9Manual = 6
    }

    /// <summary>
    /// OnLogCb receives this next to a free-text Severity string. The enum sorts messages by
    /// source, while severity is not limited to a fixed set.
    /// </summary>
    public enum TLogType
    {
        Module = 0,
        Exception = 1,
        DaemonCommunication = 2,
        Misc = 3
    }

    /// <summary>
    /// Manual is 0, so a field of this type that was never assigned reads as Manual, not None.
    /// </summary>
    public enum TProxyMode
    {
        Manual = 0,
        None = 1,
        System = 2
    }

    public enum TAVGrabberStreamingType
    {
        None = 0,
        UrlBase = 1,
        AspDaemon = 2,
        PhpDaemon = 3,
        Direct = 4
    }
    
    public enum TFilterType
    {
        Video = 0,
        AudioDevice = 1,
        AudioVideo = 2,
        TV = 3,
        VHF = 4,
        Crossbar = 5,
        Raw = 6
    }

    /// <summary>
    /// None is 3 rather than 0, so a zero-initialised field of this type reads as Playback, not
    /// None.
    /// </summary>
    public enum TFilterGraph
    {
        Playback = 0,
        Preview = 1,
        Record = 2,
        None = 3
    }

    /// <summary>
    /// Travels with the pFormat pointer in OnRawAudioSampleCb and OnRawVideoSampleCb, which forward
    /// both unchanged.
    /// </summary>
    public enum TFormatType
    {
        WavEx = 0,
        VideoInfo = 1,
        VideoInfo2 = 2
    }

    public enum TFrameCaptureDest
    {
        File = 0,
        Buffer = 1,
        ByteArray = 2,
        ClipboardBmp = 3,
        ClipboardJpg = 4
    }

    /// <summary>
    /// Values run without gaps from 0 to 50, and Unknown = 0 is the default. Inserting a member
    /// anywhere but the end renumbers every member after it.
    /// </summary>
    public enum TMediaSubType
    {
        Unknown = 0,
        I420 = 1,
        MPEG2_Video = 2,
        MPEG2_Audio = 3,
        YV12 = 4,
        RGB32 = 5,
        RGB24 = 6,
        RGB555 = 7,
        RGB565 = 8,
        RGB8 = 9,
        Overlay = 10,
        YUY2 = 11,
        YUYV = 12,
        ARGB32 = 13,
        AYUV = 14,
        Y411 = 15,
        Y41P = 16,
        Y211 = 17,
        YVYU = 18,
        UYVY = 19,
        MJPG = 20,
        IYUV = 21,
        YVU9 = 22,
        Y800 = 23,
        Y8 = 24,
        GREY = 25,
        I440 = 26,
        YV16 = 27,
        NV12 = 28,
        DVC_NTSC_420 = 29,
        DVC_NTSC_411 = 30,
        DVC_PAL_420 = 31,
        DVC_PAL_411 = 32,
        HDYC = 33,
        H264 = 34,
        x264 = 35,
        Yuy2Yv12 = 36,
        Uyvy2Yv12 = 37,
        Rgb555Yv12 = 38,
        Rgb565Yv12 = 39,
        Rgb24Yv12 = 40,
        Rgb32Yv12 = 41,
        Argb32Yv12 = 42,
        Yui2Nv12 = 43,
        Uyvy2Nv12 = 44,
        Rgb555Nv12 = 45,
        Rgb565Nv12 = 46,
        Rgb24Nv12 = 47,
        Rgb32Nv12 = 48,
        Argb32Nv12 = 49,
        iPhoto = 50
    }

    public enum TPanVideoOption
    {
        Pan360 = 0,
        Pan180 = 1,
        Pan120 = 2,
        Pan90 = 3
    }

    /// <summary>
    /// Agree64bppARGB and PixelFormat64bppARGB share 0x34400D, and Agree64bppPARGB and
    /// PixelFormat64bppPARGB share 0x1C400E. Each pair compares equal, and ToString on either value
    /// may print either name. No member is 0, so default(TPixelFormat) matches no name.
    /// </summary>
    public enum TPixelFormat
    {
        PixelFormat1bppIndexed = 0x30101,
        PixelFormat4bppIndexed = 0x30402,
        PixelFormat8bppIndexed = 0x30803,
        PixelFormat16bppGrayScale = 0x101004,
        PixelFormat16bppRGB555 = 0x21005,
        PixelFormat16bppRGB565 = 0x21006,
        PixelFormat16bppARGB1555 = 0x61007,
        PixelFormat24bppRGB = 0x21808,
        PixelFormat32bppRGB = 0x22009,
        PixelFormat32bppARGB = 0x26200A,
        PixelFormat32bppPARGB = 0xE200B,
        Agree64bppARGB = 0x34400D,
        Agree64bppPARGB = 0x1C400E,
        PixelFormat48bppRGB = 0x10300C,
        PixelFormat64bppARGB = 0x34400D,
        PixelFormat64bppPARGB = 0x1C400E,
    }

    /// <summary>
    /// OnPlayerStateChangedCb reports both ends of a transition with these values, e.g. Playing (1)
    /// to Paused (2).
    /// </summary>
    public enum TPlayerState
    {
        Stopped = 0,
        Playing = 1,
        Paused = 2,
        Buffering = 3
    }
    
    public enum TRecordingFormat
    {
        Avi = 0,
        Http = 1,
        Shout = 2,
        Rtmp = 3,
        Previewer = 4
    }

    public enum TRecordVideoField
    {
        AllFields = 0,
        Field1 = 1,
        Field2 = 2,
        Alternating = 3
    }

    public enum TSeekStatus
    {
        JumpBeforeBegining = 0,
        StillPlaying = 1,
        JumpAfterEnd = 2,
        HoldingEndFrame = 3
    }
    
    public enum TShoutEncoderLibrary
    {
        Internal = 0,
        External = 1
    }

    /// <summary>
    /// Values are implicit: TV = 0, Cable = 1.
    /// </summary>
    public enum TTVTunerMode { TV, Cable }
    
    public enum TVideoInputPin
    {
        Null = 0,
        Tuner = 1,                      // PhysConn_Video_Tuner
        Composite = 2,                  // PhysConn_Video_Composite
        SVideo = 3,                     // PhysConn_Video_SVideo
        RGB_SCART = 4,                  // PhysConn_Video_RGB
        YRYBY = 5,                      // PhysConn_Video_YRYBY
        SerialDigital = 6,              // PhysConn_Video_SerialDigital
        ParallelDigital = 7,            // PhysConn_Video_ParallelDigital
        SCSI = 8,                       // PhysConn_Video_SCSI
        AUX = 9,                        // PhysConn_Video_AUX
        FireWire = 10,                  // PhysConn_Video_1394
        USB = 11                        // PhysConn_Video_USB
    }
    
    /// <summary>
    /// Each standard is a single bit, so several fit in one value with bitwise OR. For example,
    /// PAL_B | PAL_G is 1 | 4 = 5, and (v &amp; PAL_G) != 0 tests for one of them. There is no
    /// [Flags] attribute, so ToString on 5 prints "5" rather than the names.
    /// </summary>
    public enum TVideoStandard
    {
        None = 0,
        PAL_B = 1,
        PAL_D = 2,
        PAL_G = 4,
        PAL_H = 8,
        PAL_I = 16,
        PAL_M = 32,
        PAL_N = 64,
        PAL_60 = 128,
        SECAM_B = 256,
        SECAM_D = 512,
        SECAM_G = 1024,
        SECAM_H = 2048,
        SECAM_K = 4096,
        SECAM_K1 = 8192,
        SECAM_L = 16384,
        SECAM_60 = 32768
    }

    public enum TVideoVRMode
    {
        Normal = 0,
        OpenGlNormal = 1,
        OpenGlFlat90 = 2,
        OpenGlFlat120 = 3,
        OpenGlFlat180 = 4,
        OpenGlFlat360 = 5,
        OpenGlSphere = 6,
        OpenGlLittlePlanet = 7,
        OpenGlCubeFragment = 8,
        OpenGlCubeStrip = 9,
        OpenGlCubeCross = 10
    }
    
    public enum TVideoResizerLib
    {
        Internal = 0,
        External = 1
    }

    /// <summary>
    /// Values are implicit, from none = 0 through r270 = 3, in the order the angles are listed.
    /// </summary>
    public enum TVideoRotation { none, r90, r180, r270 }

    public enum TVideoWindowState
    {
        Normal = 0,
        Minimized = 1,
        Maximized = 2,
        FullScreen = 3
    }
}
