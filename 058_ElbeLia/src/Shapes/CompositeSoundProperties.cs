/*
 * Stores composite-sound settings: an automatic type name, per-language caption GUID lookups and
 * writing of generation-specific properties. The type name round-trips through binary
 * serialization and XML attributes, while AddProperties writes AI or text-to-speech properties for
 * the asset being written.
 */
using Zaldaren;
using System;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Design;
using Zaldaren.Design.Ai;
using Zaldaren.Design.Ai.Audio;
using Zaldaren.Design.Shapes;
using Zaldaren.Enums;
using Zaldaren.Package;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Translation;
using Microsoft.VisualStudio.Threading;

namespace ElbeLia.Shapes
{
	[Serializable]
	public class CompositeSoundProperties : ClosedCaptionsSoundProperties
	{
		public string AutoTypeName { get; set; }

		#region Constructors and Destructor

		public CompositeSoundProperties(ICompositeSound sound)
			: base(sound)
		{
		}

		public CompositeSoundProperties(CompositeSoundProperties other, CopyOptions copyOptions)
			: base(other, copyOptions)
		{
			// Copy constructor carries AutoTypeName on top of what the base copies.
			AutoTypeName = other.AutoTypeName;
		}

		#endregion

		public Guid GetClosedCaptionsAssetGuidForLanguage(ILanguage language)
		{
			// A null language or the primary language uses the shape-level captions GUID.
			if (language is null || object.Equals(Sound.Project.Languages.PrimaryLanguage, language))
				return ClosedCaptionsAssetGuid;

			var assetForLang = Sound.GetAssetForLanguage(language) as IMediaAsset;
			// A language asset with its own captions supplies its GUID; otherwise the shape-level
			// GUID is returned.
			if (assetForLang is not null && assetForLang.HasClosedCaptions)
				return assetForLang.ClosedCaptionsAssetGuid;

			// fall back to the composite sound's primary caption file
			return ClosedCaptionsAssetGuid;
		}

		public override Guid GetDisassociatedClosedCaptionsAssetGuidForLanguage(ILanguage language)
		{
			if (language is null || object.Equals(Sound.Project.Languages.PrimaryLanguage, language))
				return DisassociatedClosedCaptionsAssetGuid;

			// For a non-primary language, an asset that has a captions asset but reports no
			// captions yields that asset's GUID as disassociated; otherwise the shape-level value
			// is used.
			if (Sound.GetAssetForLanguage(language) is IMediaAsset assetForLang
				&& !assetForLang.HasClosedCaptions
				&& assetForLang.ClosedCaptionsAsset is not null)
				return assetForLang.ClosedCaptionsAsset.Guid;

			return DisassociatedClosedCaptionsAssetGuid;
		}
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);
			info.AddValue("autoTypeName", AutoTypeName);
		}

		public override bool SetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
		{
			// Base entries are consumed first; returns false when neither base nor "autoTypeName"
			// matches the entry.
			if (base.SetObjectData(entry, c, context))
				return true;

			if (Serialization.TryGetString(entry, c, "autoTypeName", out string autoTypeName))
			{
				AutoTypeName = autoTypeName;
				return true;
			}

			return false;
		}

		protected override void AddProperties(IXWriter writer, XElement propsElement)
		{
			// An empty or null name writes no attribute, and reading back then yields null.
			if (!string.IsNullOrEmpty(AutoTypeName))
				propsElement.Add(new XAttribute("autoTypeName", AutoTypeName));

			if (Sound is not CompositeSound compSound)
				return;

			// A language-neutral write of a shape with variants skips generation properties;
			// otherwise they come from the asset for the writer's language.
			if (!compSound.HasVariants || writer.Language is not null)
			{
				var generationData = compSound.GetAssetForLanguage(writer.Language)?.GenerationData;
				try
				{
					if (generationData is IAiGenerationData)
					{
						// A source-type mismatch throws inside the try, is tagged with language
						// and data type, and is reported silently, so writing the element
						// continues without these properties.
						if (compSound.GetSoundSourceTypeForLanguage(writer.Language) == SoundSourceType.TextToSpeech)
							throw new Exception("Writing AI sound properties on a TextToSpeech sound!");

						AiSoundProperties.AddProperties(writer, propsElement,
							generationData is Zaldaren.Design.Ai.Audio.AiAudioSfxGenerationData
								? AiSoundType.SoundEffects
								: AiSoundType.TextToSpeech);
					}
					else if (generationData is ITextToSpeechGenerationData)
					{
						if (compSound.GetSoundSourceTypeForLanguage(writer.Language) == SoundSourceType.Ai)
							throw new Exception("Writing TextToSpeech sound properties on an AI sound!");
						TextToSpeechSoundProperties.AddProperties(writer, propsElement, (ITextToSpeechGenerationData)generationData);
					}
				}
				catch (Exception e)
				{
					e.Data.Add("Language", writer.Language?.Name);
					e.Data.Add("GenDataType", generationData?.GetType().Name);
					Zaldaren.JoinableTaskExtensions.Forget(Zaldaren.Instances.ErrorReporter.SendSilentlyAsync(e));
				}
			}
		}

		protected override void GetProperties(XElement propsElement, IXContext context)
		{
			// A missing attribute resets AutoTypeName to null.
			AutoTypeName = propsElement.HasAttribute("autoTypeName") ? (string)propsElement.Attribute("autoTypeName") : null;
		}

		private static class SerializationConstants
		{
			public const string AutoTypeName = "autoTypeName";
		}
	}
}
