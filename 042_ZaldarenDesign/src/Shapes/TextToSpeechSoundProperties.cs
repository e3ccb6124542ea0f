/*
 * Stores a sound's text-to-speech settings (script text, per-language scripts, voice, caption flag
 * and checksum) and carries them through copying, XML and binary serialization. The static
 * AddProperties overloads write the XML form for any ITextToSpeechGenerationData, and
 * GetProperties reads it back. GetObjectData and SetObjectData handle the same fields for binary
 * serialization, with SetObjectData taking one entry per call. GetScriptForLanguage and
 * GetVoiceForLanguage switch to per-language values only for a translated language in a
 * multi-language project.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Design.Ai.Captions;
using Zaldaren.Design.Localization;
using Zaldaren.Design.Localization.Properties;
using Zaldaren.Design.TextToSpeech;
using Zaldaren.Model;
using Zaldaren.Package;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Translation;

namespace Zaldaren.Design.Shapes
{

    [Serializable]
    public sealed class TextToSpeechSoundProperties : ClosedCaptionsSoundProperties, ITextToSpeechGenerationData
    {



        public string SynthesizedText { get; set; }

        LocalizedString localizedSynthesizedText;
        /// <summary>
        /// Created on first read, so this property never returns null. The field can still be null
        /// until then: AddProperties writes nothing for it, and GetObjectData stores null.
        /// </summary>
        public LocalizedString LocalizedSynthesizedText => localizedSynthesizedText ?? (localizedSynthesizedText = new LocalizedString());

        public bool GenerateCaptions { get; set; }

        public IVoice Voice { get; set; }

        public string SourceChecksum { get; set; }

        #region Constructors ##########################################################

        public TextToSpeechSoundProperties(ISound sound) : base(sound)
        { }


        /// <summary>
        /// Builds the object from XML alone: no sound is attached, and GetProperties runs with a
        /// null context.
        /// </summary>
        public TextToSpeechSoundProperties(XElement element)
          : base(null)
        {
            GetProperties(element, null);
        }

        public TextToSpeechSoundProperties(TextToSpeechSoundProperties other, CopyOptions copyOptions)
          : base(other, copyOptions)
        {
            SynthesizedText = other.SynthesizedText;
            // The strings and bool are assigned directly, while the localized text and the voice
            // go through ObjectCloner with the same copy options. Reading
            // other.LocalizedSynthesizedText creates an empty value on the source if it had none.
            localizedSynthesizedText = ObjectCloner.CloneMember(other.LocalizedSynthesizedText, copyOptions);
            Voice = ObjectCloner.CloneMember(other.Voice, copyOptions);
            GenerateCaptions = other.GenerateCaptions;
            SourceChecksum = other.SourceChecksum;
        }

        #endregion

        #region Initialization Methods ################################################

        public void Initialize(
          string ttsText,
          IVoice ttsVoice,
          ISlideBase slide,
          string soundFilePath,
          WordTiming[] wordTimings)
        {
            // AssetNameCalculator derives the sound's display name from the script text. The sound
            // is initialized first, and the script and voice are stored afterwards.
            Sound.Initialize(
                    slide,
                    soundFilePath,
                    AssetNameCalculator.CalculateDisplayNameFromText(ttsText),
                    AudioImportSource.TextToSpeech,
                    null,
                    wordTimings);
            SynthesizedText = ttsText;
            Voice = ttsVoice;
        }

        #endregion

        #region Methods ################################################################
        /// <summary>
        /// A translated language in a multi-language project gets the localized script, looked up
        /// with string.Empty as the indexer's second argument, even when SynthesizedText is set.
        /// Every other case returns SynthesizedText, with null turned into an empty string.
        /// </summary>
        public string GetScriptForLanguage(ILanguage language)
        {
            var script = SynthesizedText;

            if (ProjectProvider.Current.IsMultiLanguageProject &&
              language != null &&
              ProjectProvider.Current.Languages.IsTranslated(language))
            {
                return LocalizedSynthesizedText[language, string.Empty];
            }

            if (!string.IsNullOrEmpty(script))
            {
                return script;
            }

            return string.Empty;
        }

        /// <summary>
        /// Gets a voice for a script for a specified language.
        /// </summary>
        /// <param name="language">Language is the language you want to translate to.</param>
        /// <returns>A voice from the <c>language</c> pack.</returns>
        public IVoice GetVoiceForLanguage(ILanguage language)
        {
            IVoice voice = Voice;

            if (ProjectProvider.Current.IsMultiLanguageProject &&
              language != null &&
              ProjectProvider.Current.Languages.IsTranslated(language))
            {
                // The language's default voice is looked up with the current Voice passed along;
                // in every other case Voice itself is returned, which may be null.
                voice = TextToSpeechGenerationDataTranslatableString.GetDefaultVoiceForCultureInfo(language, Voice);
            }

            return voice;
        }

        #endregion

        #region Serialization Methods ##################################################

        private static class SerializationConstants
        {
            public const string SynthesizedText = "synthTxt";
            public const string LocalizedSynthesizedText = "localizedSynthTxt";
            public const string Voice = "voice";
            public const string GenerateCaptions = "generateCC";
            public const string SourceChecksum = "checksum";
        }

        /// <summary>
        /// Reads every field from the generation data and forwards it to the full overload below.
        /// </summary>
        public static void AddProperties(
          IXWriter writer,
          XElement propsElement,
          ITextToSpeechGenerationData generationData)
        {
            AddProperties(writer, propsElement, generationData.SynthesizedText, generationData.Voice, generationData.GenerateCaptions, generationData.SourceChecksum, generationData.LocalizedSynthesizedText);
        }



        public static void AddProperties(
          IXWriter writer,
          XElement propsElement,
          string synthesizedText,
          IVoice voice,
          bool generateCaptions,
          string sourceChecksum, LocalizedString localizedSynthesizedText)
        {
            // Null or empty text and checksum are left out, and a null voice adds no element.
            // generateCC is always written, so reading a saved value never falls back to
            // GetProperties' default of true.
            if (!string.IsNullOrEmpty(synthesizedText))
            {
                propsElement.Add(new XAttribute(SerializationConstants.SynthesizedText, synthesizedText));
            }

            if (voice != null)
            {
                propsElement.Add(voice.CreateXElement(writer, SerializationConstants.Voice));
            }

            propsElement.Add(new XAttribute(SerializationConstants.GenerateCaptions, generateCaptions));

            if (!string.IsNullOrEmpty(sourceChecksum))
            {
                propsElement.Add(new XAttribute(SerializationConstants.SourceChecksum, sourceChecksum));
            }

            // Per-language scripts are written only when the writer has no target language and at
            // least one value exists. Adding the feature reference then requires the writer to be
            // an IModelWriter; otherwise the cast throws InvalidCastException.
            if (writer.Language == null)
            {
                if (localizedSynthesizedText != null && localizedSynthesizedText.Values.Any())
                {
                    propsElement.Add(localizedSynthesizedText.CreateXElement(writer, SerializationConstants.LocalizedSynthesizedText));

                    ((IModelWriter)writer).AddFeatureReference("LocalizationTextToSpeechScripts");
                }
            }
        }

        protected override void AddProperties(IXWriter writer, XElement propsElement)
        {
            AddProperties(writer, propsElement, SynthesizedText, Voice, GenerateCaptions, SourceChecksum, localizedSynthesizedText);
        }

        /// <summary>
        /// Missing attributes leave the text and checksum null and set GenerateCaptions to true.
        /// Voice and the localized text are replaced only when their elements are present, so
        /// earlier values are kept otherwise.
        /// </summary>
        protected override void GetProperties(XElement propsElement, IXContext context)
        {
            SynthesizedText = propsElement.Attribute(SerializationConstants.SynthesizedText, (string)null);
            GenerateCaptions = propsElement.Attribute(SerializationConstants.GenerateCaptions, true);
            SourceChecksum = propsElement.Attribute(SerializationConstants.SourceChecksum, (string)null);

            if (propsElement.HasElement(SerializationConstants.Voice))
            {
                Voice = new Voice(propsElement.Element(SerializationConstants.Voice), context);
            }

            var spElement = propsElement.Element(SerializationConstants.LocalizedSynthesizedText);
            if (spElement != null)
            {
                localizedSynthesizedText = new LocalizedString(spElement, context);
            }
        }

        public void WriteToXElement(IXWriter writer, XElement propsElement)
        {
            this.AddProperties(writer, propsElement);
        }




        #endregion

        #region GetObjectData

        /// <summary>
        /// Unlike the XML writer, this adds every field even when it is null or empty, using the
        /// same names as the XML constants.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);

            info.AddValue(SerializationConstants.SynthesizedText, SynthesizedText);
            info.AddValue(SerializationConstants.Voice, Voice);
            info.AddValue(SerializationConstants.GenerateCaptions, GenerateCaptions);


            info.AddValue(SerializationConstants.SourceChecksum, SourceChecksum);

            info.AddValue(SerializationConstants.LocalizedSynthesizedText, localizedSynthesizedText);
        }

        #endregion

        #region SetObjectData

        /// <summary>
        /// Called once per serialized entry. The base gets the first chance, then each field here
        /// is tried by name, and the first match takes the entry. A return of false means no field
        /// claimed it.
        /// </summary>
        public override bool SetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
        {
            if (base.SetObjectData(entry, c, context))
            {
                return true;
            }

            string s;
            if (entry.TryGetString(c, SerializationConstants.SynthesizedText, out s))
            {
                SynthesizedText = s;
                return true;
            }

            IVoice v;
            if (entry.TryGetValue(SerializationConstants.Voice, out v))
            {
                Voice = v;
                return true;
            }

            bool gc;
            if (entry.TryGetBoolean(c, SerializationConstants.GenerateCaptions, out gc))
            {
                GenerateCaptions = gc;
                return true;
            }

            string sc;
            if (entry.TryGetString(c, SerializationConstants.SourceChecksum, out sc))
            {
                SourceChecksum = sc;
                return true;
            }

            LocalizedString lp;
            if (entry.TryGetValue(SerializationConstants.LocalizedSynthesizedText, out lp))
            {
                localizedSynthesizedText = lp;
                return true;
            }

            return false;
        }

        #endregion

        /// <summary>
        /// Reading or writing Text through this interface reads or replaces SynthesizedText itself.
        /// </summary>
        string ITranslatableGenerationData.Text
        {
            get => SynthesizedText;
            set => SynthesizedText = value;
        }

        ILocalizedString ITranslatableGenerationData.LocalizedText => LocalizedSynthesizedText;

        /// <summary>
        /// Exposes GenerateCaptions under the closed-caption interface's name.
        /// </summary>
        bool IClosedCaptionedGenerationData.GenerateClosedCaptions => GenerateCaptions;
    }
}
