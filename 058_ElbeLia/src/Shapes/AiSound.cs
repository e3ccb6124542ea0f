/*
 * Represents an AI-generated sound on a slide, built on the closed-captions sound. Its kind is not
 * stored. SoundType is recomputed on each read from the type of generation data on the asset. That
 * value selects the default type name, the timeline icon (together with whether captions exist)
 * and the sound type that AiSoundProperties writes out. AttachGenerationData keeps only AI
 * generation data, so the data attached there decides the kind. The displayed name follows the
 * asset's display name.
 */
using Zaldaren;
using Zaldaren.Design.Ai.Captions;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Collections.Generic;
using Zaldaren.Design;
using Zaldaren.Design.Ai;
using Zaldaren.Design.Ai.Audio;
using Zaldaren.Design.Commands;
using Zaldaren.Design.ErrorList.Issues;
using Zaldaren.Design.Publish;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.WordTimings;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Enums;
using Zaldaren.Globalization;
using Zaldaren.Model;
using Zaldaren.Runtime.Serialization;
using ElbeLia.Shared;
using Zaldaren.Timeline.Model;

namespace ElbeLia.Shapes;

[Serializable]
public sealed class AiSound : ClosedCaptionsSound, IAiSound, ISound, IShape, IShapeItem, Zaldaren.Collections.ICollectionItem, ISerializable, ICloneable, IXSerializable, IXElementCreator, IDeserializationCallback, IDisposable, IHistoryData, ITimeCollectionItem, ITimeManagerCollectionItem, IAssetUser, IAssetConsumer, ITranslationItemsProvider, IScoringDataProvider, IManifestFeatureData, IAiSubInputProvider, IIssueProviders, IIssueProvider, IClosedCaptionsSound
{
    public new const string LocalName = "aisound";

    /// <summary>
    /// Only AiAudioTtsGenerationData counts as text-to-speech. A missing asset, null generation
    /// data or any other data type all give SoundEffects.
    /// </summary>
    public AiSoundType SoundType
    {
        get
        {
            object? obj = Asset?.GenerationData;
            if (!(obj is Zaldaren.Design.Ai.Audio.AiAudioTtsGenerationData))
            {
                return AiSoundType.SoundEffects;
            }
            return AiSoundType.TextToSpeech;
        }
    }

    public override SoundSourceType SoundSourceType => SoundSourceType.Ai;

    /// <summary>
    /// Adds the AI audio feature name to the set from the base property and returns that same set.
    /// </summary>
    public override System.Collections.Generic.ISet<string> ManifestFeatureNames
    {
        get
        {
            System.Collections.Generic.ISet<string> manifestFeatureNames = base.ManifestFeatureNames;
            manifestFeatureNames.Add(ManifestFeatures.AiAudio.FeatureName);
            return manifestFeatureNames;
        }
    }

    protected override XName XName => "aisound";

    protected override string DefaultTypeName
    {
        get
        {
            if (SoundType != AiSoundType.TextToSpeech)
            {
                return global::ElbeLia.Properties.CaptureResources.Resources.AiSoundEffectsTypeName;
            }
            return global::ElbeLia.Properties.CaptureResources.Resources.AiTextToSpeechTypeName;
        }
    }

    /// <summary>
    /// Picks one of four icons from two tests: captions or not, then text-to-speech or sound
    /// effects. For example, a text-to-speech sound with captions gets AiAudioTTSCcTimeline16x16.
    /// </summary>
    public override Image TimeLayerImage
    {
        get
        {
            bool isTts = SoundType == AiSoundType.TextToSpeech;
            if (!base.HasCaptions)
            {
                if (!isTts)
                {
                    return SR.GetSharedImage(SharedImages.AiAudioSFXTimeline16x16);
                }
                return SR.GetSharedImage(SharedImages.AiAudioTTSTimeline16x16);
            }
            if (!isTts)
            {
                return SR.GetSharedImage(SharedImages.AiAudioSFXCcTimeline16x16);
            }
            return SR.GetSharedImage(SharedImages.AiAudioTTSCcTimeline16x16);
        }
    }

    /// <summary>
    /// A non-empty asset display name wins over the stored name. The setter writes only the base
    /// name, so while such a display name exists, setting Name does not change what the getter
    /// returns.
    /// </summary>
    public override string Name
    {
        get
        {
            IAsset? asset = Asset;
            if (asset != null && !string.IsNullOrEmpty(asset.DisplayName))
            {
                return asset.DisplayName;
            }
            return base.Name;
        }
        set
        {
            base.Name = value;
        }
    }

    public AiSound(XElement xelement, IXContext context)
        : base(xelement, context)
    {
    }

    public AiSound()
    {
    }

    public AiSound(AiSound other, CopyOptions copyOptions)
        : base((ClosedCaptionsSound)other, copyOptions)
    {
    }

    private AiSound(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }

    /// <summary>
    /// Binds the properties to this sound; they read its SoundType when writing their attribute.
    /// </summary>
    protected override SoundProperties CreateSoundProperties()
    {
        return new AiSoundProperties(this);
    }

    public void Initialize(ISlideBase slide, string soundFilePath, string? displayName, IAiGenerationData generationData, WordTiming[]? wordTimings)
    {
        // Always records Ai as the import source for sounds made here.
        Initialize(slide, soundFilePath, displayName, AudioImportSource.Ai, generationData, wordTimings);
    }

    /// <summary>
    /// Name can come from the asset's display name, so after the base handles the change, listeners
    /// get the old name and the current DisplayName.
    /// </summary>
    public override void OnAssetChanged(string oldName)
    {
        base.OnAssetChanged(oldName);
        NotifyNameChanged(oldName, base.DisplayName);
    }

    /// <summary>
    /// Data that is not IAiGenerationData, or any data when there is no asset, is dropped without
    /// error. What is kept here is what SoundType inspects.
    /// </summary>
    protected override void AttachGenerationData(IGenerationData generationData)
    {
        if (Asset != null && generationData is IAiGenerationData aiGenerationData)
        {
            Asset.GenerationData = aiGenerationData;
        }
    }

    protected override Type LayerType => typeof(AiSoundLayer);

    /// <summary>
    /// Raises the selection-changed notification once the base has restored the recorded state.
    /// </summary>
    public override void Restore(IHistoryState state)
    {
        base.Restore(state);
        Command.NotifyShapeSelectionChanged();
    }
}
