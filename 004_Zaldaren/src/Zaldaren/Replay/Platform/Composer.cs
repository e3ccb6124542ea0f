/*
 * Drives playback and seeking of a loaded project by coordinating a native playback graph, a
 * visual compositor, a metronome, video and audio renderers and a background seek thread. It
 * reports presentation, position and play-state changes through events. Position writes are queued
 * to the seek thread, which runs seek: while playing it moves the graph, and while paused it seeks
 * the compositor, renders one frame at once and remembers the target so the next Play starts
 * there. Rendered-frame notifications go through positionChanged, which clamps and publishes the
 * position and pauses at the end. Separate locks guard the compositor, the play state and the
 * position.
 */
using Zaldaren.Drawing;
using Zaldaren.Replay.Model;
using Zaldaren.Replay.Model.Drawing;
using Zaldaren.Replay.Model.Media.Encoder;
using Zaldaren.Replay.Model.Project;
using Zaldaren.Replay.Model.Threading;
using System;
using System.Drawing;
using Interop;

namespace Zaldaren.Replay.Platform
{
    internal class Composer : IComposer
    {
        public virtual event EventHandler<ComposerPresentationEventArgs> PresentationChanged;
        /// <summary>
        /// Has no backing field: subscriptions are added to and removed from the video renderer's
        /// own event, so handlers are called whenever that renderer raises it.
        /// </summary>
        public virtual event EventHandler<ComposerStateEventArgs> FrameRendered 
        {
            add { m_videoRenderer.FrameRendered += value; }
            remove { m_videoRenderer.FrameRendered -= value; }
        }
        public virtual event EventHandler<ComposerStateEventArgs> PositionChanged;
        public virtual event EventHandler<ComposerStateEventArgs> PlayStateChanged;

        /// <summary>
        /// Passed as the interval value of metronome interval 1 in seekInternal; 250 ms is
        /// 2,500,000 ticks.
        /// </summary>
        private static readonly RationalTime FirstFramePosition = RationalTime.FromMilliseconds(250);

        private readonly Graph m_graph;
        private readonly CompositionHandle m_visualCompositor;
        private readonly MetronomePointerBase m_metronome;
        private SeekDelegate m_seekDelegate;
        private readonly ComposerVideoRenderer m_videoRenderer;
        private readonly ComposerAudioRenderer m_audioRenderer;
        private readonly SeekThreadHandle m_backgroundSeek; 

        /// <summary>
        /// Guards m_isPlaying and m_firstFramePosition together, so a seek cannot read the play
        /// flag while Play or Pause is changing it.
        /// </summary>
        private readonly object m_isPlayingSyncRoot;
        private bool m_isPlaying;
        /// <summary>
        /// Target of the last seek made while paused; Play seeks the graph here once and clears it
        /// before starting.
        /// </summary>
        private TimeSpan? m_firstFramePosition;

        /// <summary>
        /// Guards m_currentPosition and m_playingBackwardsStopPosition.
        /// </summary>
        private readonly object m_positionSyncRoot;
        private TimeSpan m_currentPosition;
        /// <summary>
        /// Set by every Position write; while non-null, positionChanged ignores notifications that
        /// are more than one frame duration from it and clears it once one comes close enough.
        /// </summary>
        private TimeSpan? m_playingBackwardsStopPosition;

        private unsafe delegate void SeekDelegate(TimeSpan position, void* abortHandle);

        public virtual RationalTime FrameDuration
        {
            get 
            {
                // These reads lock the compositor handle itself, which seekInternal also holds
                // while seeking, so a reader waits for a seek that is in progress.
                lock (m_visualCompositor)
                    return m_visualCompositor.Get().FrameDuration;
            }
        }
        public virtual TimeSpan Duration
        {
            get
            {
                lock (m_visualCompositor)
                {
                    TimeRange range = m_visualCompositor.Get().Range;
                    return range.Duration;
                }
            }
        }
        public virtual AspectRatio AspectRatio
        {
            get
            {
                lock (m_visualCompositor)
                {
                    return m_visualCompositor.Get().AspectRatio;
                }
            }
        }

        public virtual TimeSpan Position
        { 
            get
            {
                lock (m_positionSyncRoot)
                    return m_currentPosition; 
            }
            // The getter does not change here: the value becomes the stop position and the seek is
            // queued. PositionChanged is raised at once with the requested value, and
            // m_currentPosition follows only when a frame near it is rendered.
            set 
            {
                lock (m_positionSyncRoot)
                    m_playingBackwardsStopPosition = value;
                
                m_backgroundSeek.get().EnqueueSeek(value);
                raise_PositionChanged(this, new ComposerStateEventArgs(value, IsPlaying, false));
            }
        }
        public virtual double AudioGain 
        {
            get { return m_graph.AudioGain; }
            set { m_graph.AudioGain = value; }
        }
        
        public virtual bool IsPlaying 
        {
            get { lock (m_isPlayingSyncRoot) return m_isPlaying; }
        }
        /// <summary>
        /// Returns without raising an event when already playing. The pending first-frame seek, the
        /// graph start and the flag change share one lock so a concurrent seek cannot fall between
        /// them; the event is raised after the lock is released.
        /// </summary>
        public virtual void Play()
        {
            lock (m_isPlayingSyncRoot)
            {
                if (m_isPlaying)
                    return;
                    
                if (m_firstFramePosition != null)
                {
                    TimeSpan seekPosition = m_firstFramePosition.Value;
                    m_graph.Seek(seekPosition);
                    m_firstFramePosition = null;
                }

                m_graph.Play();
                m_isPlaying = true;
            }
            
            TimeSpan currentPosition = Position;
            raise_PlayStateChanged(this, new ComposerStateEventArgs(currentPosition, true, false));
        }
        /// <summary>
        /// Mirrors Play: returns silently when already paused and raises the event outside the
        /// lock.
        /// </summary>
        public virtual void Pause()
        {
            lock (m_isPlayingSyncRoot)
            {
                if (!m_isPlaying)
                    return;

                m_graph.Pause();
                m_isPlaying = false;
            }

            TimeSpan currentPosition = Position;
            raise_PlayStateChanged(this, new ComposerStateEventArgs(currentPosition, false, false));
        }
        /// <summary>
        /// Re-renders the current frame only while paused; while playing it returns without
        /// rendering.
        /// </summary>
        public virtual void Refresh()
        {
            lock (m_isPlayingSyncRoot)
            {
                if (m_isPlaying)
                    return;
            }

            m_videoRenderer.Refresh();
        }
        public virtual void Resize(Size newSize)
        {
            m_videoRenderer.OnResize();
        }

        /// <summary>
        /// Copying the event to a local before the null check keeps a handler removed on another
        /// thread from making the invoke hit null after the check passed.
        /// </summary>
        protected virtual void raise_PresentationChanged(object sender,
                                                         ComposerPresentationEventArgs e)
        {
            EventHandler<ComposerPresentationEventArgs> presentationChanged = PresentationChanged;
            if (presentationChanged != null)
                presentationChanged(sender, e);
        }
        protected virtual void raise_PositionChanged(object sender, ComposerStateEventArgs e)
        {
            EventHandler<ComposerStateEventArgs> positionChanged = PositionChanged;
            if (positionChanged != null)
                positionChanged(sender, e);
        }
        protected virtual void raise_PlayStateChanged(object sender, ComposerStateEventArgs e)
        {
            EventHandler<ComposerStateEventArgs> playStateChanged = PlayStateChanged;
            if (playStateChanged != null)
                playStateChanged(sender, e);
        }

        /// <summary>
        /// Null unloads the project, as OnDispose does. If the compositor reports that the graph
        /// was rebuilt, the current position is clamped to the new duration and the call blocks on
        /// the seek thread's IdleEvent until that seek has run.
        /// </summary>
        public virtual void Load(IProject project)
        {
            bool graphLoaded;
            
            m_visualCompositor.Get().Load(project, out graphLoaded);
            if (graphLoaded)
            {
                TimeSpan currentPosition = Position;
                
                // A null project counts as zero duration, so the seek goes to 0; a 90 s position
                // with a 60 s project seeks to 60 s.
                TimeSpan projectDuration = (project != null ? project.Duration : TimeSpan.Zero);
                TimeSpan seekPosition = TimeSpanMath.Min(currentPosition, projectDuration);
                
                m_backgroundSeek.get().EnqueueSeek(seekPosition);
                m_backgroundSeek.get().IdleEvent.WaitOne();
            }

            AspectRatio aspectRatio = m_visualCompositor.Get().AspectRatio;
            
            TimeRange range = m_visualCompositor.Get().Range;
            TimeSpan duration = range.Duration;
            RationalTime frameDuration = m_visualCompositor.Get().FrameDuration;
            // Presentation info is raised on every load, even when the graph was not rebuilt.
            raise_PresentationChanged(this, new ComposerPresentationEventArgs(frameDuration,
                                                                               duration,
                                                                               aspectRatio));
            
            Refresh();
        }
        public virtual IJob CreateEncoderJob(IEncoderParameters parameters)
        {
            return m_videoRenderer.CreateEncoderJob(parameters);
        }

        /// <summary>
        /// Called by the background seek thread. The play flag is read and, when paused, the target
        /// is stored under the same lock, so Play later seeks the graph to it.
        /// </summary>
        private unsafe void seek(TimeSpan position, void* abortHandle)
        {
            bool isPlaying;
            lock (m_isPlayingSyncRoot)
            {
                isPlaying = m_isPlaying;
                if (!isPlaying)
                    m_firstFramePosition = position;
            }

            if (isPlaying)
            {
                m_graph.Seek(position);
            }
            else
            {
                seekInternal(position, abortHandle);
                
                // With a zero timeout, WaitForSingleObject returns 0 only when the abort handle is
                // signalled; any other result means the seek was not aborted, so the frame at the
                // position is rendered now.
                if (Win32.WaitForSingleObject(abortHandle, 0) != 0)
                {
                    m_videoRenderer.RenderImmediate(position);
                }
            }
        }
        /// <summary>
        /// Seeks the compositor while holding its lock; only when that seek rebuilds the graph are
        /// both metronome intervals set again and PresentationChanged raised.
        /// </summary>
        private unsafe void seekInternal(TimeSpan position, void* abortHandle)
        {
            RationalTime seekPosition = (RationalTime)position;

            bool graphChanged;
            lock (m_visualCompositor)
                m_visualCompositor.Get().Seek(seekPosition, out graphChanged, abortHandle);

            if (graphChanged)
            {
                TimeSpan duration = Duration;
                RationalTime frameDuration = FrameDuration;
                // Interval 0 gets the frame duration and the total duration in ticks; a 40 ms
                // frame passes 400,000.
                NativeMethods.SetMetronomeInterval(((StreamBufferOwner)m_metronome).get(), 0,
                                                   frameDuration.ToTimeSpan().Ticks, duration.Ticks);

                TimeSpan rasterDuration = Duration;
                // Interval 1 gets the fixed FirstFramePosition in place of the frame duration,
                // with the same total duration.
                NativeMethods.SetMetronomeInterval(((StreamBufferOwner)m_metronome).get(), 1,
                                                   FirstFramePosition.ToTimeSpan().Ticks, rasterDuration.Ticks);

                AspectRatio aspectRatio = m_visualCompositor.Get().AspectRatio;
                
                TimeRange range = m_visualCompositor.Get().Range;
                TimeSpan rangeDuration = range.Duration;
                RationalTime rangeFrameDuration = m_visualCompositor.Get().FrameDuration;
                raise_PresentationChanged(this, 
                                          new ComposerPresentationEventArgs(rangeFrameDuration, 
                                                                            rangeDuration,
                                                                            aspectRatio));
            }
        }
        /// <summary>
        /// Handles rendered-frame notifications. FrameDuration and Duration take the compositor
        /// lock while the position lock is held.
        /// </summary>
        private void positionChanged(object sender, ComposerStateEventArgs e)
        {
            bool reachedEnd;
            lock (m_positionSyncRoot)
            {
                if (m_playingBackwardsStopPosition != null)
                {
                    RationalTime epsilonPosition = (RationalTime)TimeSpanMath.Epsilon(m_playingBackwardsStopPosition.Value,
                                                                                      e.Position);
                    if (FrameDuration < epsilonPosition)
                        return;

                    m_playingBackwardsStopPosition = null;
                }

                // Clamps to the range 0 to Duration: -1 s becomes 0, and 70 s with a 60 s duration
                // becomes 60 s, which counts as reaching the end.
                m_currentPosition = TimeSpanMath.Max(TimeSpan.Zero, 
                                                     TimeSpanMath.Min(e.Position, Duration));

                raise_PositionChanged(this, e);

                reachedEnd = m_currentPosition >= Duration;
            }

            if (!reachedEnd)
                return;

            // At the end, the graph is paused and PlayStateChanged is raised with the end flag
            // set, after the position lock has been released.
            lock (m_isPlayingSyncRoot)
            {
                m_graph.Pause();
                m_isPlaying = false;
            }

            TimeSpan duration = Duration;
            raise_PlayStateChanged(this, new ComposerStateEventArgs(duration, false, true));
        }
        /// <summary>
        /// When the graph finishes, renders the frame at Duration.
        /// </summary>
        private void graphCompleted(object sender, EventArgs e)
        {
            TimeSpan duration = Duration;
            m_videoRenderer.RenderImmediate(duration);
        }

        /// <summary>
        /// The nested try/finally blocks make each Dispose run even if an earlier one throws. The
        /// order is OnDispose, then the seek thread, audio, video, metronome, compositor and
        /// finally the graph.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    this.OnDispose();
                }
                finally
                {
                    try
                    {
                        m_backgroundSeek.Dispose();
                    }
                    finally
                    {
                        try
                        {
                            m_audioRenderer.Dispose();
                        }
                        finally
                        {
                            try
                            {
                                m_videoRenderer.Dispose();
                            }
                            finally
                            {
                                try
                                {
                                    m_metronome.Dispose();
                                }
                                finally
                                {
                                    try
                                    {
                                        m_visualCompositor.Dispose();
                                    }
                                    finally
                                    {
                                        m_graph.Dispose();
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// Unloads the project first, which may block on a final seek, then clears the seek thread,
        /// stops the graph, detaches both handlers and stops metronome interval 0.
        /// </summary>
        private unsafe void OnDispose()
        {
            Load(null);
            m_backgroundSeek.reset((SeekThread)null);
            m_graph.Stop();
            m_graph.Complete -= this.graphCompleted;
            m_videoRenderer.FrameRendered -= this.positionChanged;
            NativeMethods.StopMetronome(((StreamBufferOwner)m_metronome).get(), 0);
        }
    }
}
