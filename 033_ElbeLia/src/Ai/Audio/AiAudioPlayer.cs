/*
 * Plays one PlayableAudio at a time through a single MediaPlayer and copies playback state into
 * that clip's IsPlaying, TotalTime and ElapsedTime. Load makes a clip current and first unloads
 * the previous one, which resets that clip's state. Play loads the clip, then starts the player
 * and a 100 ms timer; each timer tick copies the player position onto the clip through the
 * player's dispatcher. MediaOpened fills in the duration and MediaEnded resets the clip. Every
 * Stop variant goes through Unload, so the clip it releases ends with IsPlaying false and zero
 * elapsed time.
 */
using System.Timers;
using System.Windows.Media;
using ElbeLia.Ai.Audio.ViewModel;
using Timer = System.Timers.Timer;
using System;

namespace ElbeLia.Ai.Audio;

internal class AiAudioPlayer : ElbeLia.AI.Audio.IAiAudioPlayer
{
    /// <summary>
    /// Timer period in milliseconds between position updates.
    /// </summary>
    private const double Interval = 100;

    private static AiAudioPlayer? instance;
    private readonly MediaPlayer player;
    private readonly Timer timer;
    private PlayableAudio? audio;

    /// <summary>
    /// Created on first access; every caller shares this one player and its current clip.
    /// </summary>
    public static AiAudioPlayer Instance => instance ??= new AiAudioPlayer();

    private AiAudioPlayer()
    {
        player = new MediaPlayer();
        player.MediaOpened += HandleMediaOpened;
        player.MediaEnded += HandleMediaEnded;

        timer = new Timer(Interval);
        timer.Elapsed += HandleTimerElapsed;
    }

    private void HandleMediaOpened(object? sender, EventArgs e)
    {
        if (audio is null)
        {
            return;
        }

        audio.TotalTime = player.NaturalDuration.HasTimeSpan
            ? player.NaturalDuration.TimeSpan
            : TimeSpan.Zero;

        audio.ElapsedTime = TimeSpan.Zero;
    }

    private void HandleMediaEnded(object? sender, EventArgs e)
    {
        player.Stop();
        timer.Stop();

        if (audio is null)
        {
            return;
        }

        audio.IsPlaying = false;
        audio.ElapsedTime = TimeSpan.Zero;
    }

    private void HandleTimerElapsed(object? sender, ElapsedEventArgs e)
    {
        // System.Timers.Timer raises Elapsed on a thread-pool thread, so the position is read and
        // the clip is updated on the player's dispatcher thread.
        player.Dispatcher?.Invoke(() =>
        {
            if (audio is not null && player.HasAudio)
            {
                audio.ElapsedTime = player.Position;
            }
        });
    }

    public void Load(PlayableAudio playableAudio, bool force = false)
    {
        // The current clip is not reloaded unless force is set, so Play on it resumes from the
        // paused position instead of reopening the file.
        if (ReferenceEquals(playableAudio, audio) && !force)
        {
            return;
        }

        Unload();

        audio = playableAudio;
        // A clip that cannot play still becomes the current one, but no file is opened for it.
        if (playableAudio.CanPlay)
        {
            player.Open(new Uri(playableAudio.File));
        }
    }

    private void Unload()
    {
        player.Stop();
        player.Close();
        timer.Stop();

        if (audio is null)
        {
            return;
        }

        audio.IsPlaying = false;
        audio.ElapsedTime = TimeSpan.Zero;
    }

    public void Play(PlayableAudio playableAudio, bool force = false)
    {
        Load(playableAudio, force);
        playableAudio.IsPlaying = true;
        player.Play();
        timer.Start();
    }

    public void Pause()
    {
        if (!player.HasAudio || audio is null)
        {
            return;
        }

        player.Pause();
        timer.Stop();
        audio.IsPlaying = false;
    }

    public void Seek(PlayableAudio playableAudio, double percent)
    {
        if (!player.HasAudio || !ReferenceEquals(audio, playableAudio))
        {
            return;
        }

        // percent is a fraction of the length: 0.5 on a 40-second clip gives 20,000 ms.
        player.Position = TimeSpan.FromMilliseconds(percent * audio.TotalTime.TotalMilliseconds);
        audio.ElapsedTime = player.Position;
    }

    public void Seek(double percent)
    {
        Seek(audio!, percent);
    }

    public void Stop()
    {
        Unload();
    }

    /// <summary>
    /// Stops only when the given clip is the one loaded.
    /// </summary>
    public void Stop(PlayableAudio playableAudio)
    {
        if (ReferenceEquals(audio, playableAudio))
        {
            Unload();
        }
    }

    /// <summary>
    /// Stops only when the clip loaded is of the given kind.
    /// </summary>
    public void StopIfCurrentIs<T>() where T : PlayableAudio
    {
        if (audio is T)
        {
            Unload();
        }
    }

    /// <summary>
    /// Stops unless the clip loaded is of the given kind.
    /// </summary>
    public void StopIfCurrentIsNot<T>() where T : PlayableAudio
    {
        if (audio is not T)
        {
            Unload();
        }
    }
}
