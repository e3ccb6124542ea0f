using System;
using System.Threading.Tasks;
using System.Windows.Input;
using ElbeLia.Ai.Audio.ViewModel;
using Zaldaren.Design;
using Zaldaren.Design.Ai;
using Zaldaren.Design.ThreeSixtyDegreeMedia.Model;
using Zaldaren.Wpf;

namespace ElbeLia.AI.Audio.ViewModel;

/// <summary>
/// An audio shape of the project listed in the dialog: plays the asset's file, and its navigate
/// command shows the shape in the project.
/// </summary>
internal class ProjectAudio : PlayableAudio
{
    private readonly Action? onInProjectContentPreviewed;
    private bool isNew;

    protected ProjectAudio(ProjectAudio other)
    {
        Target = other.Target;
        DisplayName = other.DisplayName;
        GenerationData = other.GenerationData;
        SceneIndex = other.SceneIndex;
        SlideIndex = other.SlideIndex;
        isNew = other.isNew;
        onInProjectContentPreviewed = other.onInProjectContentPreviewed;
        NavigateCommand = other.NavigateCommand;
        File = other.File;
    }

    private ProjectAudio(IShape shape, IAsset asset, IProjectNavigator projectNavigator, Action? onInProjectContentPreviewed)
    {
        Target = shape;
        DisplayName = shape.DisplayName;
        GenerationData = asset.GenerationData;
        SceneIndex = (shape.Slide as ISlide)?.Scene?.Index ?? 0;
        SlideIndex = (shape.Slide as Zaldaren.Collections.ICollectionItem)?.Index ?? 0;
        this.onInProjectContentPreviewed = onInProjectContentPreviewed;
        NavigateCommand = new Command(() => projectNavigator?.ShowShape(shape));
        File = asset.WorkingFilename;
    }

    public IShape Target { get; }

    public string DisplayName { get; }

    public IGenerationData? GenerationData { get; }

    public int SceneIndex { get; }

    public int SlideIndex { get; }

    /// <summary>
    /// True for the entry of audio not yet inserted into the project.
    /// </summary>
    public bool IsNew
    {
        get => isNew;
        set => SetField(ref isNew, value);
    }

    public ICommand NavigateCommand { get; }

    /// <summary>
    /// Null when the shape holds no audio asset with a file.
    /// </summary>
    public static ProjectAudio? Create(IShape shape, IProjectNavigator projectNavigator, Action? onInProjectContentPreviewed = null)
    {
        var asset = shape is IThreeSixtyDegreeMediaMarker marker ? marker.AudioAsset?.Asset : shape.Asset;
        if (asset is not IAudioAsset || asset.IsMissing)
        {
            return null;
        }

        return new ProjectAudio(shape, asset, projectNavigator, onInProjectContentPreviewed);
    }

    protected override Task OnBeforePlayAsync()
    {
        onInProjectContentPreviewed?.Invoke();
        return Task.CompletedTask;
    }
}
