using Autofac;
using System;
using System.IO;
using System.Threading.Tasks;
using Zaldaren.Design;
using Zaldaren.Design.Ai.Audio;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.ThreeSixtyDegreeMedia.Model;
using System.Linq;
using Zaldaren.Design.Commands.Ribbon;
using Zaldaren.Doubles.IO;
using Zaldaren.Model;

namespace ElbeLia.AI.Audio;

/// <summary>
/// Opens the AI audio dialog and puts the audio it returns into the project: a new sound on the
/// target slide, or the new asset on the target sound, slide marker or 360 marker.
/// </summary>
internal sealed class AiAudioManager(Lazy<IAiAudioDialogLauncher> dialogLauncher) : IAiAudioManager
{
    public async Task LaunchDialogAsync(nint parentWindowHandle, AiAudioDialogLaunchOptions launchOptions)
    {
        var result = await dialogLauncher.Value.LaunchAsync(parentWindowHandle, launchOptions).ConfigureAwait(true);
        if (result is null || result.IsEmpty)
        {
            return;
        }

        // Edit replaces the audio of the selected shape; New puts a new sound on the current slide.
        var slide = ProjectProvider.CurrentSlideBase;
        var isEdit = launchOptions.DialogLaunchMode == AiAudioDialogLaunchMode.Edit;
        var target = AiAudioResultTarget.Create(isEdit ? slide?.SelectedShapes.FirstOrDefault() ?? (object)slide : slide);
        var audioResult = new AiAudioResult(isEdit ? AiAudioResultType.ReplaceExisting : AiAudioResultType.InsertNew,
            result.FileName, result.DisplayName, result.SoundType, result.GenerationData, target, result.CaptionsFileName,
            result.AssetGuid, result.WordTimings);
        await TryApplyAsync(audioResult, true).ConfigureAwait(true);
    }

    public async Task<AiAudioApplyResult> TryApplyAsync(AiAudioResult result, bool deleteSourceFile = false)
    {
        var project = ProjectFile.Current?.Project;
        if (project is null || result?.Target is null || !File.Exists(result.FileName))
        {
            return AiAudioApplyResult.Failed;
        }

        var asset = project.Assets.CreateAudioAsset(result.FileName, null, AudioImportSource.Ai, mutableAudioAsset =>
        {
            if (!string.IsNullOrEmpty(result.DisplayName))
            {
                mutableAudioAsset.DisplayName = result.DisplayName;
            }

            mutableAudioAsset.GenerationData = result.GenerationData;
            mutableAudioAsset.WordTimings = result.WordTimings;
            if (!string.IsNullOrEmpty(result.CaptionsFileName) && File.Exists(result.CaptionsFileName))
            {
                var captionsService = new ClosedCaptionsFileService(project, new PathWrapper(), new FileSystemWrapper());
                mutableAudioAsset.ClosedCaptionsAsset = captionsService.CreateClosedCaptionsAsset(result.CaptionsFileName, null);
                mutableAudioAsset.HasClosedCaptions = mutableAudioAsset.ClosedCaptionsAsset != null;
            }
        });

        if (asset is null)
        {
            return AiAudioApplyResult.Failed;
        }

        IShape shape;
        var target = result.Target;
        switch (target.Type)
        {
            case AiAudioResultTargetType.Sound:
                target.Sound.ChangeAsset(asset);
                shape = target.Sound;
                break;
            case AiAudioResultTargetType.Slide:
                // A new sound, made as the sound command makes one, keeps the asset's generation data.
                var sound = Zaldaren.Configuration.ContainerFactoryBase.Container.Resolve<ICompositeSound>();
                ShapeFactory.Initialize(sound, s => s.Initialize(target.Slide, asset, result.GenerationData));
                shape = Command.GetCommand<RibbonSoundFromFileCommand>().AddSoundToSlide(sound, asset, target.Slide);
                if (!string.IsNullOrEmpty(result.ShapeName))
                {
                    shape.Name = result.ShapeName;
                }

                break;
            case AiAudioResultTargetType.Marker:
                target.Marker.MediaAsset = asset;
                shape = target.Marker;
                break;
            case AiAudioResultTargetType.ThreeSixtyDegreeMediaMarker:
                await target.ThreeSixtyDegreeMediaMarker.SetAudioAssetAsync(asset, MediaSelectionSource.TextToSpeech).ConfigureAwait(true);
                shape = target.ThreeSixtyDegreeMediaMarker;
                break;
            default:
                return AiAudioApplyResult.Failed;
        }

        if (deleteSourceFile)
        {
            File.Delete(result.FileName);
        }

        return AiAudioApplyResult.Success(shape?.UniqueKey, asset.Guid.ToString());
    }
}
