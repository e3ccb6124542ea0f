/*
 * Models a sound shape whose audio comes from a plain file, text-to-speech generation or AI
 * generation, and that may hold per-language asset variants. Its source type is derived from the
 * generation data on the current asset, and that type drives the default type name, timeline icon,
 * XML element name and manifest feature references. Closed captions come from the shape in
 * single-language projects and from the primary asset otherwise. Text-to-speech data read from a
 * "tts" element is held until deserialization completes, then moved onto the asset. Per-language
 * queries go through AssetReference.PrimaryAsset and its variants.
 */
using MessagePack;
using Zaldaren;
using Zaldaren.Design.Ai.Captions;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Zaldaren.ApplicationDispatcher;
using Zaldaren.Collections;
using Zaldaren.Configuration;
using Zaldaren.Design;
using Zaldaren.Design.Ai;
using static Zaldaren.Design.Shape.Messages;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.TextToSpeech;
using Zaldaren.Design.TextToSpeech.ViewModel;
using Zaldaren.Design.WordTimings;
using Zaldaren.Enums;
using Zaldaren.Model;
using Zaldaren.Package;
using Zaldaren.Runtime.Serialization;
using ElbeLia.Shared;
using Zaldaren.Timeline.Interfaces.Model;
using Zaldaren.Timeline.Model;
using Zaldaren.Translation;
using Zaldaren.Undo;
using Zaldaren.Windows.Forms;

namespace ElbeLia.Shapes
{
	[Serializable]
	public sealed class CompositeSound : Sound, ICompositeSound, ITextToSpeechSoundShape, ITextToSpeechSound, IClosedCaptionsSound, IAiSound, ILocalizableSound
	{
		public const string LocalName = "compSound";

		/// <summary>
		/// Last type name returned by DefaultTypeName, kept so a NameChanged message is dispatched
		/// only when the derived name actually changes.
		/// </summary>
		private string lastDefaultTypeName;
		/// <summary>
		/// Holds text-to-speech data parsed by ReadXElement until OnDeserializationComplete can
		/// attach it to the resolved asset; it is null outside that window.
		/// </summary>
		private TextToSpeechSoundProperties textToSpeechSoundProperties;

		public override SoundSourceType SoundSourceType => SoundSourceTypeForAsset(Asset);

		/// <summary>
		/// Only SFX generation data counts as sound effects; any other data, including none,
		/// reports TextToSpeech, so read this only when SoundSourceType is Ai.
		/// </summary>
		public AiSoundType SoundType => Asset?.GenerationData is Zaldaren.Design.Ai.Audio.AiAudioSfxGenerationData
			? AiSoundType.SoundEffects
			: AiSoundType.TextToSpeech;

		public string AutoTypeName
		{
			get => CompositeSoundProperties.AutoTypeName;
			set
			{
				// Equal values return early so that no dirty mark is raised for a no-op
				// assignment.
				if (CompositeSoundProperties.AutoTypeName == value) return;
				CompositeSoundProperties.AutoTypeName = value;
				MakeDirty();
			}
		}

		public override string Name
		{
			get
			{
				IAsset asset = Asset;
				// A non-empty asset display name wins; otherwise the shape's own stored name is
				// used.
				return asset is not null && !string.IsNullOrEmpty(asset.DisplayName) ? asset.DisplayName : base.Name;
			}
			set => base.Name = value;
		}

		public override string TimelineRowDisplayName
		{
			get
			{
				string typeName = TypeName;
				// Only when a multi-language project shows a non-primary language and the current
				// asset is a variant rather than the primary asset does the row name get a suffix,
				// for example "Name (FR)".
				if ((Project?.IsMultiLanguageProject ?? false) && !Project.Languages.IsDisplayingPrimaryLanguage())
				{
					if (Asset != AssetReference?.PrimaryAsset)
						typeName = $"{typeName} ({Project.Languages.DisplayLanguage.TwoLetterName.ToUpper()})";
				}

				return typeName;
			}
		}

		public override Image TimeLayerImage =>
			SoundSourceType == SoundSourceType.Ai
				? AiTimeLayerImage
				: base.TimeLayerImage;

		public bool HasVariants
		{
			get
			{
				var assetReference = AssetReference as CultureSpecificAssetReference;
				// True only when the reference is culture-specific, has a primary asset and that
				// asset reports variants.
				return assetReference is not null
					&& assetReference.PrimaryAsset is not null
					&& assetReference.PrimaryAsset.Variants.HasVariants;
			}
		}

		public override bool SupportsCultureSpecificMedia => true;

		public override IAsset ClosedCaptionsAsset
		{
			get
			{
				if (Assets is null) return null;
				var asset = base.ClosedCaptionsAsset;
				// Falls back to the primary asset's promoted captions when the shape has none, or
				// when the project is multi-language (or absent) and the localization feature is
				// available.
				if (asset is null || (!SupportsShapeSpecificCaptions && Zaldaren.Configuration.Features.Localization.IsAvailable(false)))
					return GetAssetLevelClosedCaptionsAsset();
				return asset;
			}
			set
			{
				// Assigning the value already in place does nothing, so no undo entry or
				// notifications are produced.
				if (ClosedCaptionsAsset == value) return;
				using IUndoGroup undoGroup = UndoManager?.BeginUndoGrouping(Zaldaren.Design.Properties.Resources.SetClosedCaptionsAssetTransactionName);
				base.ClosedCaptionsAsset = value;
				// The same captions are pushed onto a mutable primary asset, registered in the
				// undo group first so undo restores the asset too.
				if (AssetReference.PrimaryAsset is IMutableMediaAsset mutableAsset)
				{
					undoGroup?.Add(mutableAsset);
					mutableAsset.ClosedCaptionsAsset = value;
				}

				MakeDirty();
				NotifyClosedCaptionsChanged();
				TimeLayerContext?.Invalidate();
			}
		}

		public string SynthesizedText
		{
			get => Asset?.GenerationData?.GetSynthesizedText();
			// Writing goes through TextToSpeechGenerationData, which may replace the asset's
			// generation data; Asset must be non-null.
			set => TextToSpeechGenerationData.SynthesizedText = value;
		}

		public IVoice Voice
		{
			get => (Asset?.GenerationData as ITextToSpeechGenerationData)?.Voice;
			set => TextToSpeechGenerationData.Voice = value;
		}

		bool IClosedCaptionsSound.HasCaptions => HasCaptions;

		IAsset IClosedCaptionsSound.DisassociatedClosedCaptionsAsset
		{
			get => CompositeSoundProperties.DisassociatedClosedCaptionsAsset;
			set => CompositeSoundProperties.DisassociatedClosedCaptionsAsset = value;
		}

		string ITextToSpeechSound.SourceChecksum
		{
			get => (Asset?.GenerationData as ITextToSpeechGenerationData)?.SourceChecksum;
			set => TextToSpeechGenerationData.SourceChecksum = value;
		}

		bool ITextToSpeechSound.GenerateCaptions
		{
			get => (Asset?.GenerationData as ITextToSpeechGenerationData)?.GenerateCaptions ?? false;
			set => TextToSpeechGenerationData.GenerateCaptions = value;
		}

		protected override Type LayerType => typeof(CompositeSoundLayer);

		protected override string DefaultTypeName
		{
			get
			{
				// With variants the type is taken over all assets, so mixed sources fall back to
				// the plain sound name.
				var defaultTypeName = DefaultTypeNameFromSoundSourceType(
					HasVariants ? SoundSourceTypeForAllAssets() : SoundSourceType);

				// This getter has a side effect: the first read, and each later read that yields a
				// different name, dispatches NameChanged.
				if (lastDefaultTypeName != defaultTypeName)
				{
					lastDefaultTypeName = defaultTypeName;
					Zaldaren.ApplicationDispatcher.Messages.Dispatch(new NameChanged(this));
				}

				return defaultTypeName;
			}
		}

		private static string TextToSpeechDefaultTypeName => Zaldaren.Design.Properties.Resources.TextToSpeech;
		private string AiSoundDefaultTypeName => SoundType == AiSoundType.TextToSpeech
			? ElbeLia.Properties.CaptureResources.Resources.AiTextToSpeechTypeName
			: ElbeLia.Properties.CaptureResources.Resources.AiSoundEffectsTypeName;

		private CompositeSoundProperties CompositeSoundProperties => Properties as CompositeSoundProperties;
		internal bool HasCaptions => ClosedCaptionsAsset is not null;

		/// <summary>
		/// A single-language project keeps captions on the shape; a multi-language one takes them
		/// from the asset (as Video does).
		/// </summary>
		private bool SupportsShapeSpecificCaptions => Project is { IsMultiLanguageProject: false };

		/// <summary>
		/// Null unless the primary asset is a media asset; otherwise captions are resolved through
		/// the consolidator for closed-captioned audio.
		/// </summary>
		private IAsset GetAssetLevelClosedCaptionsAsset() =>
			AssetReference.PrimaryAsset is IMediaAsset primaryAudioAsset
				? Zaldaren.Design.ClosedCaptions.ClosedCaptionsConsolidator.ResolvePromotedCaptions<IClosedCaptionedAudio>(primaryAudioAsset)
				: null;

		private Image AiTimeLayerImage
		{
			get
			{
				bool isTextToSpeech = SoundType == AiSoundType.TextToSpeech;
				// Four icons: text-to-speech or sound effects, each with or without a caption
				// badge.
				if (HasCaptions)
					return SR.GetSharedImage(isTextToSpeech ? SharedImages.AiAudioTTSCcTimeline16x16 : SharedImages.AiAudioSFXCcTimeline16x16);
				return SR.GetSharedImage(isTextToSpeech ? SharedImages.AiAudioTTSTimeline16x16 : SharedImages.AiAudioSFXTimeline16x16);
			}
		}

		private ITextToSpeechGenerationData TextToSpeechGenerationData
		{
			get
			{
				// Non-text-to-speech data, including AI data, is replaced by a new
				// TextToSpeechSoundProperties bound to this shape, so any setter using this turns
				// the asset into a text-to-speech source.
				if (Asset.GenerationData is not ITextToSpeechGenerationData)
					Asset.GenerationData = new TextToSpeechSoundProperties(this);
				return Asset.GenerationData as ITextToSpeechGenerationData;
			}
		}

		#region Constructors and Destructor

		public CompositeSound()
		{
		}

		public CompositeSound(CompositeSound other, CopyOptions copyOptions)
			: base(other, copyOptions)
		{
		}

		public CompositeSound(XElement xelement, IXContext context)
			: base(xelement, context)
		{
		}

		private CompositeSound(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
			: base(info, context)
		{
		}

		#endregion

		/// <summary>
		/// Plain file import path: the asset is created from the file with the given generation
		/// data and word timings.
		/// </summary>
		public void Initialize(ISlideBase slide, string soundFilePath, string displayName, IAiGenerationData generationData, WordTiming[] wordTimings)
		{
			base.Initialize(slide, soundFilePath, displayName, AudioImportSource.File, generationData, wordTimings);
		}

		public SoundSourceType GetSoundSourceTypeForLanguage(ILanguage language)
		{
			return SoundSourceTypeForAsset(GetAssetForLanguage(language));
		}

		public string GetSynthesizedTextForLanguage(ILanguage language)
		{
			// Queries the primary asset, so this works the same whether or not the current display
			// language is primary; AssetReference must be non-null.
			return AssetReference.PrimaryAsset.GetSynthesizedTextForLanguage(language);
		}

		public IVoice GetVoiceForLanguage(ILanguage language)
		{
			return AssetReference.PrimaryAsset.GetVoiceForLanguage(language);
		}

		public bool HasVariantForLanguage(ILanguage language)
		{
			// False for non-culture-specific references, a missing primary asset or missing
			// variants.
			return AssetReference is CultureSpecificAssetReference assetReference
				&& assetReference.PrimaryAsset?.Variants?.HasVariantForLanguage(language) == true;
		}

		public void RemoveVariantForLanguage(ILanguage language)
		{
			// Only culture-specific references hold variants; anything else returns without an
			// undo group.
			if (AssetReference is not CultureSpecificAssetReference assetReference) return;

			using var undoGroup = UndoManager.BeginUndoGrouping(Zaldaren.Design.Properties.Resources.ChangeAudioTransactionName);
			undoGroup.Add(this);

			// Clearing the variant leaves that language falling back to the primary asset.
			assetReference.PrimaryAsset.Variants.SetAssetForLanguage(language, null);

			if (assetReference.PrimaryAsset is IAudioAsset primaryAudio)
			{
				// The language's duration is reset to the primary audio's duration scaled by 1000
				// and truncated, for example 2.5 becomes 2500, then the slide recalculates that
				// language's timing.
				TimeLayerContext.SetDurationForLanguage(language, (int)(primaryAudio.AudioProperties.Duration * 1000));
				Slide?.RecalculateTimingForLanguage(language);
			}

			// Empty names still notify listeners so the row label and type name are recomputed.
			NotifyNameChanged(string.Empty, string.Empty);
			MakeDirty(false);
		}

		public override void OnAssetChanged(string oldName)
		{
			base.OnAssetChanged(oldName);
			NotifyNameChanged(oldName, DisplayName);
		}

		public override List<Guid> GetAssetGuids()
		{
			var guids = base.GetAssetGuids();

			// Guid.Empty means no disassociated captions, so nothing is added in that case.
			if (CompositeSoundProperties.DisassociatedClosedCaptionsAssetGuid != Guid.Empty)
				guids.Add(CompositeSoundProperties.DisassociatedClosedCaptionsAssetGuid);

			return guids;
		}

		public override void AddAssetReference(IAssetUsageCalculator calculator)
		{
			base.AddAssetReference(calculator);

			// The disassociated captions of the calculator's language are counted as a weak
			// reference, separate from the strong references the base adds.
			calculator.AddWeakReference(this,
				CompositeSoundProperties.GetDisassociatedClosedCaptionsAssetGuidForLanguage(calculator.Language));
		}

		public override XElement CreateXElement(IXWriter writer)
		{
			void AddFeatureReferenceForSoundType(SoundSourceType soundSourceType)
			{
				switch (soundSourceType)
				{
					case SoundSourceType.TextToSpeech:
						((IModelWriter)writer).AddFeatureReference(ManifestFeatures.TextToSpeech.FeatureName);
						break;
					case SoundSourceType.Ai:
						((IModelWriter)writer).AddFeatureReference(ManifestFeatures.AiAudio.FeatureName);
						break;
				}
			}

			// With variants, every asset's source type is referenced, so a mixture of
			// text-to-speech and AI assets adds both features; a writer with no language also adds
			// the multi-language media feature.
			if (HasVariants)
			{
				if (writer.Language is null)
					((IModelWriter)writer).AddFeatureReference(ManifestFeatures.MultiLanguageMediaSupport.FeatureName);

				if (AssetReference is CultureSpecificAssetReference reference)
				{
					foreach (var asset in reference.GetAssets())
						AddFeatureReferenceForSoundType(SoundSourceTypeForAsset(asset));
				}
			}
			else
			{
				AddFeatureReferenceForSoundType(SoundSourceType);
			}

			// Feature references are added before the base writes the element.
			return base.CreateXElement(writer);
		}

		public override void ReadXElement(XElement xelement, IXContext context)
		{
			base.ReadXElement(xelement, context);
			// Only a "tts" element carries text-to-speech data here; the asset is not resolvable
			// yet, so the data is held in a field.
			if (xelement.Name == "tts")
			{
				textToSpeechSoundProperties = new TextToSpeechSoundProperties(this);
				textToSpeechSoundProperties.ReadXElement(xelement, context);
			}
		}

		public override void OnDeserializationComplete(object sender)
		{
			base.OnDeserializationComplete(sender);

			// Runs after ReadXElement; without pending data there is nothing to attach.
			if (textToSpeechSoundProperties is null) return;

			var asset = Assets?.FindAsset(AssetGuid);
			// Existing text-to-speech data on the asset is kept; only assets lacking it receive
			// the parsed data, and the field is cleared either way.
			if (asset is not null && asset.GenerationData is not ITextToSpeechGenerationData)
				asset.GenerationData = textToSpeechSoundProperties;

			textToSpeechSoundProperties = null;
		}

		void IClosedCaptionsSound.DisassociateClosedCaptions()
		{
			CompositeSoundProperties.DisassociateClosedCaptions();
		}

		void IClosedCaptionsSound.AssociateClosedCaptions()
		{
			CompositeSoundProperties.AssociateClosedCaptions();
		}

		void ITextToSpeechSoundShape.Initialize(
			string ttsText, IVoice ttsVoice, ISlideBase slide, string soundFilePath, WordTiming[] wordTimings)
		{
			// Display name is derived from the text with the audio type's description as
			// extension; generation data starts null and is created by the SynthesizedText and
			// Voice setters below, which need the asset that base.Initialize sets up.
			base.Initialize(
				slide,
				soundFilePath,
				Path.ChangeExtension(AssetNameCalculator.CalculateDisplayNameFromText(ttsText),
					Common.DescriptionOfEnum(AssetType.Audio)),
				AudioImportSource.TextToSpeech,
				null,
				wordTimings);

			SynthesizedText = ttsText;
			Voice = ttsVoice;
		}

		protected override SoundProperties CreateSoundProperties()
		{
			return new CompositeSoundProperties(this);
		}

		protected override void CheckIfFeatureAvailable()
		{
		}

		protected override void AttachGenerationData(IGenerationData generationData)
		{
			// Generation data lives on the asset, not the shape, so switching assets switches
			// source type.
			Asset.GenerationData = generationData;
		}

		protected override void OnAssetChanging(IAsset oldAsset, IAsset newAsset)
		{
			// Base handling runs only when leaving the primary asset; moving away from a language
			// variant skips it.
			if (oldAsset == AssetReference.PrimaryAsset)
				base.OnAssetChanging(oldAsset, newAsset);
		}

		protected override IAsset GetClosedCaptionsAssetForLanguage(ILanguage language)
		{
			// A variant with its own captions wins; otherwise the base lookup decides.
			if (AssetReference.PrimaryAsset is IMediaAsset primaryAsset
				&& primaryAsset.Variants.GetAssetForLanguage(language) is IMediaAsset variantAsset
				&& variantAsset.HasClosedCaptions)
				return variantAsset.GetClosedCaptionsForAsset();

			return base.GetClosedCaptionsAssetForLanguage(language);
		}

		protected override XName GetXNameForWriter(IXWriter writer)
		{
			// A language-neutral write of a shape with variants uses "compSound", for example;
			// otherwise the name follows the source type of the asset being written, which for a
			// language writer is that language's asset.
			if (writer.Language is null && HasVariants)
				return LocalName;

			var soundSourceType = SoundSourceType;
			if (writer.Language is not null)
				soundSourceType = SoundSourceTypeForAsset(GetAssetForLanguage(writer.Language));

			return soundSourceType switch
			{
				SoundSourceType.TextToSpeech => (XName)"tts",
				SoundSourceType.Ai => (XName)"aisound",
				_ => (XName)"sound",
			};
		}

		private static SoundSourceType SoundSourceTypeForAsset(IAsset asset)
		{
			var generationData = asset?.GenerationData;
			// AI data is tested first, so data matching both interfaces counts as Ai; a null asset
			// or data gives Sound.
			return generationData switch
			{
				Zaldaren.Design.Ai.IAiGenerationData => SoundSourceType.Ai,
				ITextToSpeechGenerationData => SoundSourceType.TextToSpeech,
				_ => SoundSourceType.Sound,
			};
		}

		private SoundSourceType SoundSourceTypeForAllAssets()
		{
			SoundSourceType soundSourceType = SoundSourceType;
			// If any asset differs from the current asset's type, the result is Sound; for example
			// a text-to-speech primary with one plain file variant yields Sound.
			return AssetReference is CultureSpecificAssetReference reference
				? reference.GetAssets().All(asset => SoundSourceTypeForAsset(asset) == soundSourceType)
					? soundSourceType
					: SoundSourceType.Sound
				: soundSourceType;
		}

		private string DefaultTypeNameFromSoundSourceType(SoundSourceType soundSourceType)
		{
			return soundSourceType switch
			{
				SoundSourceType.TextToSpeech => TextToSpeechDefaultTypeName,
				SoundSourceType.Ai => AiSoundDefaultTypeName,
				_ => base.DefaultTypeName,
			};
		}
	}
}
