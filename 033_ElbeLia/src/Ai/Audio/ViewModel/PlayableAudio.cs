/*
 * Base view model for audio items played through the shared AiAudioPlayer. It holds the file, the
 * playback flags and the timing values that the UI binds to. Selecting an item can load it and
 * start playback. PlayCommand first awaits the OnBeforePlayAsync hook and then calls Play. It
 * passes a one-shot reload flag, set by ForceReload, and clears it afterwards.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Zaldaren.Wpf;

namespace ElbeLia.Ai.Audio.ViewModel;

internal abstract class PlayableAudio : NotifyPropertyChangedSource
{
    /// <summary>
    /// Lets subclasses stop playback from starting automatically when the item is selected, while
    /// loading still happens.
    /// </summary>
    protected bool skipPlayOnSelection;

    private string file;
    private bool isPreparing;
    private bool isPlaying;
    private bool isSelected;
    private bool isError;
    private TimeSpan totalTime;
    private TimeSpan elapsedTime;

    private bool forceReloadOnNextPlay;

    public string File
    {
        get => file;
        protected set
        {
            file = value;
            NotifyPropertyChanged();
            // CanPlay depends on File, so bindings to it are refreshed as well.
            NotifyPropertyChanged(nameof(CanPlay));
        }
    }

    public bool IsPreparing
    {
        get => isPreparing;
        set
        {
            isPreparing = value;
            NotifyPropertyChanged();
        }
    }

    public bool IsPlaying
    {
        get => isPlaying;
        set
        {
            isPlaying = value;
            NotifyPropertyChanged();
        }
    }

    public bool IsSelected
    {
        get => isSelected;
        set
        {
            isSelected = value;

            // Only selecting triggers work, loading first and then playing. Deselecting just
            // stores the value and notifies.
            if (isSelected)
            {
                if (LoadsOnSelection)
                {
                    AiAudioPlayer.Instance.Load(this, false);
                }

                if (PlaysOnSelection && !skipPlayOnSelection)
                {
                    PlayCommand.Execute(null);
                }
            }

            NotifyPropertyChanged();
        }
    }

    public bool IsError
    {
        get => isError;
        set
        {
            isError = value;
            NotifyPropertyChanged();
            NotifyPropertyChanged(nameof(CanPlay));
        }
    }

    public ICommand PlayCommand { get; }

    public ICommand PauseCommand { get; }

    public bool CanPlay => System.IO.File.Exists(File) && !IsError;

    public TimeSpan TotalTime
    {
        get => totalTime;
        set
        {
            totalTime = value;

            NotifyPropertyChanged();
            NotifyPropertyChanged(nameof(IsLoaded));
        }
    }

    /// <summary>
    /// True once a nonzero TotalTime has been set.
    /// </summary>
    public bool IsLoaded => TotalTime != TimeSpan.Zero;

    public TimeSpan ElapsedTime
    {
        get => elapsedTime;
        set
        {
            elapsedTime = value;

            NotifyPropertyChanged();
            NotifyPropertyChanged(nameof(Percentage));
        }
    }

    public double Percentage
    {
        get
        {
            // Prevents division by zero before the length is known. For example, 30 s elapsed of
            // 120 s gives 0.25.
            if (TotalTime == TimeSpan.Zero)
            {
                return 0d;
            }

            return ElapsedTime.TotalMilliseconds / TotalTime.TotalMilliseconds;

        }
        // The setter stores nothing and forwards the value to the player's Seek. The getter
        // changes only when ElapsedTime or TotalTime is assigned.
        set => AiAudioPlayer.Instance.Seek(this, value);
    }

    public virtual bool PlaysOnSelection => true;

    public virtual bool LoadsOnSelection => true;

    protected PlayableAudio()
    {
        PlayCommand = new AsyncCommand(PlayAsync);
        PauseCommand = new Command(_ => AiAudioPlayer.Instance.Pause());
    }

    protected virtual Task OnBeforePlayAsync() => Task.CompletedTask;

    private async Task PlayAsync()
    {
        await OnBeforePlayAsync().ConfigureAwait(true);

        AiAudioPlayer.Instance.Play(this, forceReloadOnNextPlay);

        // Cleared after the Play call, so a ForceReload affects only the next play.
        forceReloadOnNextPlay = false;
    }

    public void ForceReload()
    {
        forceReloadOnNextPlay = true;
    }
}
