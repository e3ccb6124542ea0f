using Enums = Zaldaren.Enums;
using System;
using System.Linq;
using Zaldaren.Collections;
using Zaldaren.Design;
using Zaldaren.Design.Ai.Audio;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.ThreeSixtyDegreeMedia.Model;
using ElbeLia.AI.Audio.AudioV2.Voices;

namespace ElbeLia.AI.Chat.Tools.AiAudioV2.Models;

/// <summary>
/// Shape-level audio metadata distilled from a Studio <see cref="IShape"/> and its resolved
/// audio asset (including markers and sound shapes).
/// Exposes audio in a form an LLM can reason about.
/// </summary>
/// <param name="ShapeId">
/// Id of the shape, taken from its <see cref="ICollectionItem.UniqueKey"/>.
/// </param>
/// <param name="AssetId">
/// Id of the resolved audio asset (GUID), or <see langword="null"/> when no asset resolved.
/// </param>
/// <param name="AudioKind">Which kind of audio this shape holds.</param>
/// <param name="Container">
/// Where the audio lives — directly on the shape, or inside a marker (<see cref="AudioMarker"/> /
/// <see cref="ThreeSixtyMarker"/>).
/// </param>
/// <param name="DisplayName">Display name of the shape (marker or audio shape).</param>
/// <param name="AssetFileName">Display name of the resolved audio asset, when an asset exists.</param>
/// <param name="Scene">Name of the enclosing scene.</param>
/// <param name="SceneIndex">Index of the enclosing scene.</param>
/// <param name="Slide">Name of the enclosing slide (the root slide for 360 markers).</param>
/// <param name="SlideIndex">Index of the enclosing slide.</param>
/// <param name="Layer">
/// Name of the enclosing 360 sub-slide or backing slide, when this shape lives on one; otherwise
/// <see langword="null"/>.
/// </param>
/// <param name="Location">
/// Human-readable composite location, e.g. <c>"Scene > Slide > Layer"</c>. Empty parts
/// are dropped and the remainder joined with <c>" > "</c>.
/// </param>
/// <param name="AiTts">
/// AI-TTS payload, populated for <see cref="AudioKind.AiTts"/> shapes whose generation data is an
/// <see cref="AiAudioTtsGenerationData"/>; <see langword="null"/> for every other kind.
/// </param>
/// <param name="AiSfx">
/// AI text-to-SFX payload, populated for <see cref="AudioKind.AiSfx"/> shapes whose generation data is an
/// <see cref="AiAudioSfxGenerationData"/>; <see langword="null"/> for every other kind.
/// </param>
/// <param name="LegacyTts">
/// Legacy TTS payload, populated for <see cref="AudioKind.LegacyTts"/> shapes;
/// <see langword="null"/> for every other kind.
/// </param>
internal sealed record AudioShapeModel(
    string ShapeId,
    string? AssetId,
    AudioKind AudioKind,
    AudioContainer Container,
    string? DisplayName,
    string? AssetFileName,
    string? Scene,
    int SceneIndex,
    string? Slide,
    int SlideIndex,
    string? Layer,
    string Location,
    AiTtsModel? AiTts,
    AiSfxModel? AiSfx,
    LegacyTtsModel? LegacyTts)
{
    /// <summary>
    /// Builds a shape model for <paramref name="shape"/> if it holds audio (including audio markers
    /// and sound shapes), or returns <see langword="null"/> if the shape is not an audio shape.
    /// </summary>
    /// <param name="shape">Shape to inspect.</param>
    /// <param name="voicesManager">
    /// Voices source, passed on to resolve display names for AI-TTS shapes. May be <see langword="null"/>.
    /// </param>
    /// <param name="now">
    /// Timestamp passed on to the AI-TTS model. Passed in (rather than read internally)
    /// so callers can stamp every shape in a snapshot with the same moment.
    /// </param>
    public static AudioShapeModel? TryCreate(IShape shape, IAiVoicesManager? voicesManager, DateTimeOffset now)
    {
        if (!TryGetAudioContext(shape, out var container, out var asset))
            return null;

        var audioKind = ClassifyAudioKind(shape, asset);
        // Location is read from the shape's own slide, so a shape without a slide gets null names,
        // zero indexes and an empty Location.
        var (scene, sceneIndex, slide, slideIndex, layer, location) = GetLocation(shape.Slide);

        return new AudioShapeModel(
            ShapeId: shape.UniqueKey,
            AssetId: asset?.Guid.ToString(),
            AudioKind: audioKind,
            Container: container,
            DisplayName: shape.DisplayName,
            AssetFileName: asset?.DisplayName,
            Scene: scene,
            SceneIndex: sceneIndex,
            Slide: slide,
            SlideIndex: slideIndex,
            Layer: layer,
            Location: location,
            AiTts: audioKind == AudioKind.AiTts
                ? AiTtsModel.From(asset?.GenerationData as AiAudioTtsGenerationData, voicesManager, now)
                : null,
            AiSfx: audioKind == AudioKind.AiSfx
                ? AiSfxModel.From(asset?.GenerationData as AiAudioSfxGenerationData)
                : null,
            LegacyTts: audioKind == AudioKind.LegacyTts
                ? LegacyTtsModel.From(shape, asset)
                : null);
    }

    /// <summary>
    /// Walks the three audio-bearing shape flavours — audio marker (<see cref="IMarkerShape"/> and
    /// <see cref="IThreeSixtyDegreeMediaMarker"/>) and sound shape (<see cref="ISound"/>) — to
    /// surface the resolved <paramref name="asset"/> and which <paramref name="container"/> it lives in.
    /// </summary>
    /// <param name="shape">Shape to inspect; all three flavours share <see cref="IShape"/>.</param>
    /// <param name="container">Receives the matching container tag, or <see cref="AudioContainer.AudioShape"/> when none matches.</param>
    /// <param name="asset">Receives the resolved asset or <see langword="null"/> when the shape has no resolved audio asset.</param>
    /// <returns>
    /// <see langword="true"/> if <paramref name="shape"/> is a marker (regardless of whether an asset
    /// resolved) or a sound shape with a present asset; <see langword="false"/> otherwise, in which
    /// case the shape should be skipped by callers.
    /// </returns>
    private static bool TryGetAudioContext(IShape shape, out AudioContainer container, out IAsset? asset)
    {
        switch (shape)
        {
            // The 360 marker case must come before IMarkerShape so a shape implementing both is
            // tagged ThreeSixtyMarker rather than AudioMarker.
            case IThreeSixtyDegreeMediaMarker tsm:
            {
                container = AudioContainer.ThreeSixtyMarker;
                var marker = tsm.AudioAsset;
                // A 360 marker's audio counts only when the marker reports an asset, the asset is
                // non-null and it is not missing; otherwise the marker is still reported, with a
                // null asset and kind Empty.
                asset = marker?.HasAsset == true && marker.Asset != null && marker.Asset.IsMissing == false ? marker.Asset : null;
                return true;
            }
            case IMarkerShape markerShape:
                container = AudioContainer.AudioMarker;
                // Only an IAudioAsset that is not missing is kept; any other asset type on a
                // marker leaves the asset null, so the marker is classified as Empty.
                asset = ((IShape)markerShape).Asset is IAudioAsset audioAsset && ((IShape)markerShape).Asset.IsMissing == false ? audioAsset : null;
                return true;
            // Sound shapes without an asset, or whose asset is missing, fall through to the
            // default and are skipped entirely, unlike markers.
            case ISound when shape.Asset is { IsMissing: false } soundAsset:
                container = AudioContainer.AudioShape;
                asset = soundAsset;
                return true;
            default:
                // The container is still assigned because out parameters must be set on every
                // path, even when the shape is rejected.
                container = AudioContainer.AudioShape;
                asset = null;
                return false;
        }
    }

    /// <summary>
    /// Classifies <paramref name="shape"/> into one of the <see cref="AudioKind"/> buckets,
    /// using the asset's generation-data type as the primary signal and falling back to the shape
    /// type for text-to-speech sound shapes.
    /// </summary>
    /// <remarks>
    /// Without an asset the kind is <see cref="AudioKind.Empty"/>. Otherwise the generation data decides:
    /// <see cref="AiAudioTtsGenerationData"/> → AI TTS, <see cref="AiAudioSfxGenerationData"/> → SFX,
    /// <see cref="ITextToSpeechGenerationData"/> → legacy TTS. Any other asset on a
    /// <see cref="ITextToSpeechSoundShape"/> whose source is text-to-speech is legacy TTS as well;
    /// everything else is plain audio.
    /// </remarks>
    private static AudioKind ClassifyAudioKind(IShape shape, IAsset? asset)
    {
        if (asset == null)
            return AudioKind.Empty;

        // Generation data decides first, so an AI TTS asset on a text-to-speech sound shape is
        // AiTts, not LegacyTts.
        return asset.GenerationData switch
        {
            AiAudioTtsGenerationData => AudioKind.AiTts,
            AiAudioSfxGenerationData => AudioKind.AiSfx,
            ITextToSpeechGenerationData => AudioKind.LegacyTts,
            _ when shape is ITextToSpeechSoundShape tts && tts.SoundSourceType == Enums.SoundSourceType.TextToSpeech
                => AudioKind.LegacyTts,
            _ => AudioKind.Audio
        };
    }

    /// <summary>
    /// Decomposes <paramref name="slide"/> into the six location fields stored on
    /// <see cref="AudioShapeModel"/>. For 360 sub-slides and backing slides the scene and slide
    /// come from the enclosing slide, and the sub-slide or backing slide becomes the layer.
    /// </summary>
    /// <param name="slide">Slide to describe; <see langword="null"/> yields the empty/absent tuple.</param>
    /// <returns>
    /// A tuple of <c>(Scene, SceneIndex, Slide, SlideIndex, Layer, Location)</c>. <c>Location</c> is
    /// the non-empty parts joined with <c>" > "</c>; <c>Layer</c> is non-<see langword="null"/> only
    /// when <paramref name="slide"/> is a 360 sub-slide or backing slide.
    /// </returns>
    private static (string? Scene, int SceneIndex, string? Slide, int SlideIndex, string? Layer, string Location)
        GetLocation(ISlideBase? slide)
    {
        if (slide == null)
            return (null, 0, null, 0, null, string.Empty);

        string? scene;
        int sceneIndex;
        string? slideDisplayName;
        int slideIndex;
        string? layer;

        switch (slide)
        {
            // 360 sub-slide: scene and slide come from the slide that holds it.
            case ISubSlide subSlide:
            {
                var holder = subSlide.Slide;
                scene = holder?.Scene?.Name;
                sceneIndex = holder?.Scene?.Index ?? 0;
                slideDisplayName = holder?.DisplayName;
                // A sub-slide without a holding slide keeps its layer name, with null scene and
                // slide names and zero indexes.
                slideIndex = holder?.Index ?? 0;
                layer = subSlide.DisplayName;
                break;
            }
            // Backing 360 slide: scene and slide come from its root slide.
            case IThreeSixtyDegreeMediaBackingSlide backing:
            {
                var rootSlide = backing.RootSlide;
                scene = rootSlide?.Scene?.Name;
                sceneIndex = rootSlide?.Scene?.Index ?? 0;
                slideDisplayName = rootSlide?.DisplayName;
                // The cast reads Index through ICollectionItem; a null root slide yields index 0.
                slideIndex = (ICollectionItem?)rootSlide is { } asItem ? asItem.Index : 0;
                layer = backing.DisplayName;
                break;
            }
            // Any other slide.
            default:
            {
                // Non-ISlide slides still get a name and index, but their scene is null and its
                // index 0.
                var plain = slide as ISlide;
                scene = plain?.Scene?.Name;
                sceneIndex = plain?.Scene?.Index ?? 0;
                slideDisplayName = slide.DisplayName;
                // This cast assumes every other slide is an ICollectionItem and throws
                // InvalidCastException if not.
                slideIndex = ((ICollectionItem)slide).Index;
                layer = null;
                break;
            }
        }

        // Null or empty parts are dropped so no stray separators appear; for example scene
        // "Intro", slide "Welcome" and no layer give "Intro > Welcome", and only a layer gives
        // just its name.
        var parts = new[] { scene, slideDisplayName, layer }
            .Where(p => !string.IsNullOrEmpty(p));

        return (scene, sceneIndex, slideDisplayName, slideIndex, layer, string.Join(" > ", parts));
    }
}
