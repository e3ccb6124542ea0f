/*
 * Plays a media source through optional video and audio pumps, converting project time into media
 * time before each pump call. Seek clamps the position to the stored texture range, converts it,
 * and forwards it to whichever pumps exist; texture and audio requests convert the position
 * without clamping it. CanSetInline and SetInline let one instance take over the range, the time
 * mapping and the pump state of a compatible instance. The nested loadable wrappers route
 * ILoadableSeekable calls to protected virtual hooks.
 */
namespace Zaldaren.Replay.Platform
{
using System;
using System.Drawing;
using System.Collections.Generic;

abstract partial class RenderablePump : RenderableBase
{
    public override void SetChildOfSequence(bool value)
    {
    }

    /// <summary>
    /// With no video pump, the duration falls back to the maximum time and the aspect ratio falls
    /// back to its minimum value.
    /// </summary>
    public override RationalTime FrameDuration => this.videoPump.get()?.Info.FrameDuration ?? RationalTime.MaxValue;
    public override Zaldaren.Drawing.AspectRatio AspectRatio => this.videoPump.get()?.Info.FrameSize.AspectRatio ?? Zaldaren.Drawing.AspectRatio.MinValue;

    /// <summary>
    /// Widens or heightens the native frame to match the requested aspect without shrinking either
    /// side: a 1920x1080 source at 16:9 asked for 2.0 scales width by 1.125 to 2160x1080, and asked
    /// for 4:3 scales height by about 1.333 to 1920x1440.
    /// </summary>
    public override SizeF GetNativeResolution(Zaldaren.Drawing.AspectRatio aspectRatio, bool secondary)
    {
        // A secondary source reports no size unless the caller is asking for secondary sources.
        if (this.IsSecondary && !secondary)
            return SizeF.Empty;

        var size = (SizeF)this.Size;
        if (size == SizeF.Empty)
            return SizeF.Empty;

        var sourceAspect = this.AspectRatio;
        if (sourceAspect == aspectRatio)
            return size;
        else if (sourceAspect < aspectRatio)
        {
            double widthScale = (float)(aspectRatio / sourceAspect);
            var preferred = new SizeF((float)(size.Width * widthScale), size.Height);
            return preferred;
        }
        else
        {
            double heightScale = (float)(sourceAspect / aspectRatio);
            var preferred = new SizeF(size.Width, (float)(size.Height * heightScale));
            return preferred;
        }
    }

    public bool IsSecondary { get; set; }

    public Size Size => this.videoPump.get()?.Info.FrameSize.Resolution ?? Size.Empty;
    public override IEnumerable<ILoadableSeekable> VideoLoadables { get { return this.videoLoadables; } }
    public override IEnumerable<ILoadableSeekable> AudioLoadables { get { return this.audioLoadables; } }
    public override unsafe void Seek(RationalTime position, void* abortHandle)
    {
        // Clamps into the texture range first, so with a range of 0 to 10 a seek to 12 becomes 10
        // and a seek to -1 becomes 0.
        var clamped = position < (RationalTime)this.textureRange.Begin
            ? (RationalTime)this.textureRange.Begin
            : (RationalTime)this.textureRange.End < position
                ? (RationalTime)this.textureRange.End
                : position;
        position = clamped;

        if (this.videoPump.get() != null)
        {
            var mediaTime = this.ToMediaTime(position);
            this.videoPump.get().Seek(mediaTime, abortHandle);
        }
        if (this.audioPump.get() != null)
        {
            var mediaTime = this.ToMediaTime(position);
            this.audioPump.get().Seek(mediaTime, abortHandle);
        }
    }
    public unsafe ITexture GetTexture(Device device, RationalTime position, void* abortHandle)
    {
        // Returns null when there is no video pump; the position is converted but not clamped.
        return this.videoPump.get()?.GetTexture(device,
            this.ToMediaTime(position), abortHandle);
    }
    public override unsafe void RenderAudioFrame(AudioSample* targetBuffer, int targetBufferCount, RationalTime position, float targetRms, void* abortHandle)
    {
        // Passes 1.0 at both ends so the automatic gain is applied unchanged.
        this.RenderAudioFrame(targetBuffer, targetBufferCount, position, targetRms, 1.0, 1.0, abortHandle);
    }
    public unsafe void RenderAudioFrame(AudioSample* targetBuffer, int targetBufferCount, RationalTime position, float targetRms, double scaleBegin, double scaleEnd, void* abortHandle)
    {
        if (this.audioPump.get() != null)
        {
            var scale = this.GetAudioScale(targetRms);
            var mediaTime = this.ToMediaTime(position);
            // The pump receives the automatic gain multiplied by each caller factor, so scale 2
            // with factors 0 and 1 yields 0 and 2.
            this.audioPump.get().RenderAudioFrame(targetBuffer, targetBufferCount,
                mediaTime, scale * scaleBegin, scale * scaleEnd, abortHandle);
        }
    }

    public override bool CanSetInline(IRenderable other)
    {
        if (!base.CanSetInline(other))
            return false;

        var casted = other as RenderablePump;
        if (casted == null)
            return false;

        // Pumps must match slot by slot: present pumps must accept each other, and an absent pump
        // matches only an absent one.
        var videoMatches = this.videoPump.get() != null
            ? this.videoPump.get().CanSetInline(casted.videoPump.get())
            : casted.videoPump.get() == null;
        if (!videoMatches)
            return false;
        var audioMatches = this.audioPump.get() != null
            ? this.audioPump.get().CanSetInline(casted.audioPump.get())
            : casted.audioPump.get() == null;

        return audioMatches;
    }
    public override void SetInline(IRenderable other)
    {
        base.SetInline(other);

        // The cast throws for an argument that is not a RenderablePump, so callers must check
        // CanSetInline first.
        var casted = (RenderablePump)other;
        // The range and time mapping are taken over before the pumps, so later seeks through this
        // instance follow the other instance's timeline.
        this.textureRange = casted.textureRange;
        this.toMediaTime = casted.toMediaTime;

        if (this.videoPump.get() != null)
            this.videoPump.get().SetInline(casted.videoPump.get());
        if (this.audioPump.get() != null)
            this.audioPump.get().SetInline(casted.audioPump.get());
    }

    public override bool Equals(object obj) { return this.Equals(obj as RenderablePump); }
    public override int GetHashCode()
    {
        var result = base.GetHashCode();
        result = (result * 397) ^ (this.videoPump.get() != null ? this.videoPump.get().GetHashCode() : 0);
        result = (result * 397) ^ (this.audioPump.get() != null ? this.audioPump.get().GetHashCode() : 0);
        result = (result * 397) ^ (this.toMediaTime != null ? this.toMediaTime.GetHashCode() : 0);
        return result;
    }

    protected RationalTime ToMediaTime(RationalTime projectTime)
    {
        // Reading the field once means the delegate that was null-checked is the one invoked; with
        // no mapping, media time equals project time.
        var toMediaTime = this.toMediaTime;
        var mediaTime = toMediaTime != null ? toMediaTime(projectTime) : projectTime;
        return mediaTime;
    }

    protected virtual void LoadVideo()
    {
        this.videoPump.get()?.Load();
    }
    /// <summary>
    /// Unlike Seek, this passes the position to the pump unchanged, neither clamped nor converted.
    /// </summary>
    protected virtual unsafe void SeekVideo(RationalTime position, void* abortHandle)
    {
        this.videoPump.get()?.Seek(position, abortHandle);
    }

    protected virtual void LoadAudio()
    {
        this.audioPump.get()?.Load();
    }
    protected virtual void UnloadAudio()
    {
        this.audioPump.get()?.Unload();
    }
    protected virtual unsafe void SeekAudio(RationalTime position, void* abortHandle)
    {
        this.audioPump.get()?.Seek(position, abortHandle);
    }

    float GetAudioScale(float targetRms)
    {
        // Matches loudness to the target, capped at Limits.MaxAutoAudioScale: a target of 0.2 over
        // a measured 0.1 gives 2, and an unknown (NaN) level gives 1 before the cap.
        var scale = float.IsNaN(this.audioRms) ? 1 : targetRms / this.audioRms;
        return Math.Min(scale, (float)Limits.MaxAutoAudioScale);
    }

    void ConditionallyUpdateDevice(Device device)
    {
        if (this.videoPump.get() != null)
        {
            // A null device maps to IntPtr.Zero, so switching to no device also counts as a
            // change.
            var id = device != null ? device.Id : IntPtr.Zero;
            var idMatches = this.deviceIdentifier == id;
            if (!idMatches)
            {
                this.deviceIdentifier = id;
                // The cached texture and screen belong to the old device, so both are dropped, and
                // a screen is rebuilt only for a non-null device.
                this.staticTexture = null;
                if (device != null)
                    this.screen.reset(new Screen(device));
                else
                    this.screen.reset(null);
            }
        }
    }
    /// <summary>
    /// Adapter that exposes the video side as an ILoadableSeekable by forwarding to the owner's
    /// video hooks; new hides a base member of the same name.
    /// </summary>
    new class VideoLoadable : ILoadableSeekable
    {
        readonly RenderablePump renderable;

        public VideoLoadable(RenderablePump renderable)
        {
            this.renderable = renderable;
        }

        public virtual void Load()
        {
            this.renderable.LoadVideo();
        }
        public virtual void Unload()
        {
            this.renderable.UnloadVideo();
        }
        public virtual unsafe void Seek(RationalTime position, void* abortHandle)
        {
            this.renderable.SeekVideo(position, abortHandle);
        }
    }
    new class AudioLoadable : ILoadableSeekable
    {
        readonly RenderablePump renderable;

        public AudioLoadable(RenderablePump renderable)
        {
            this.renderable = renderable;
        }

        public virtual void Load()
        {
            this.renderable.LoadAudio();
        }
        public virtual void Unload()
        {
            this.renderable.UnloadAudio();
        }
        public virtual unsafe void Seek(RationalTime position, void* abortHandle)
        {
            this.renderable.SeekAudio(position, abortHandle);
        }
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            // base.Dispose runs inside the using scopes, after which the screen, critical section,
            // audio pump and video pump are disposed in that order.
            using (this.videoPump)
            using (this.audioPump)
            using (this.criticalSection)
            using (this.screen)
                base.Dispose(disposing);
        }
        else
        {
            base.Dispose(disposing);
        }
    }
    TimeRange textureRange;
    /// <summary>
    /// Measured level of the source; NaN turns off automatic gain.
    /// </summary>
    protected float audioRms;
    readonly Interop.TexturePumpHandle videoPump;
    readonly Interop.AudioPumpHandle audioPump;
    TimeMap toMediaTime;
    readonly IEnumerable<ILoadableSeekable> videoLoadables;
    readonly IEnumerable<ILoadableSeekable> audioLoadables;
    readonly AutoCritSec criticalSection;
    nint deviceIdentifier;
    readonly Interop.ScreenHandle screen;
    ITexture staticTexture;
}
}
