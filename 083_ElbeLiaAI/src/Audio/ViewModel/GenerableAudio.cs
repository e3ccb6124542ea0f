using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using ElbeLia.Ai.Audio.ViewModel;
using Zaldaren;
using Zaldaren.Design;
using Zaldaren.Design.Ai;
using Zaldaren.Design.Ai.Captions;
using Zaldaren.ThreeSixty.Model;

namespace ElbeLia.AI.Audio.ViewModel;

/// <summary>
/// A clip the dialog generates through AI Connect: GenerateAsync runs DoGenerateAsync, which sets
/// File; a failed or cancelled run marks the clip as an error.
/// </summary>
internal abstract class GenerableAudio : PlayableAudio
{
    protected readonly IAiConnect aiConnect;
    protected IGenerableAiAudioService service;
    private string display;

    protected GenerableAudio(IAiConnect aiConnect)
    {
        this.aiConnect = aiConnect;
    }

    /// <summary>
    /// Raised when the clip was saved to the media library.
    /// </summary>
    public event EventHandler OnAddToMediaLibrary;

    public int GenerateAttempt { get; protected set; }

    public IGenerationData GenerationData { get; protected set; }

    public WordTiming[] WordTimings { get; protected set; }

    public string Display
    {
        get => display;
        protected set => SetField(ref display, value);
    }

    public abstract string AssetDisplayName { get; }

    public virtual string? CaptionsFile => null;

    public abstract string GenerationDataSummary { get; }

    public abstract bool GenerateClosedCaptions { get; }

    public abstract bool DisplayClosedCaptionsIcon { get; }

    public async Task GenerateAsync(CancellationToken cancellationToken)
    {
        IsError = false;
        IsPreparing = true;

        try
        {
            await DoGenerateAsync(cancellationToken).ConfigureAwait(true);
        }
        catch (OperationCanceledException)
        {
            IsError = true;
        }
        catch (Exception ex)
        {
            IsError = true;
            Zaldaren.Instances.ErrorReporter.SendSilentlyAsync(ex).Forget();
        }
        finally
        {
            IsPreparing = false;
        }
    }

    protected abstract Task DoGenerateAsync(CancellationToken cancellationToken);

    public abstract void FillSelectionProperties(Dictionary<string, object> properties);

    /// <summary>
    /// Adds this clip's own properties to the media-library-saved event.
    /// </summary>
    protected virtual void FillAddToMediaLibraryProperties(Dictionary<string, object> properties)
    {
    }

    /// <summary>
    /// Selects the clip (it loads) without starting to play it.
    /// </summary>
    public void SelectWithoutPlaying()
    {
        skipPlayOnSelection = true;
        IsSelected = true;
        skipPlayOnSelection = false;
    }

    public virtual void FillContentPreviewedProperties(IDictionary<string, object> properties)
    {
    }

    protected override Task OnBeforePlayAsync()
    {
        service?.TrackContentPreviewed(this);
        return Task.CompletedTask;
    }
}
