/*
 * Sound shape whose audio is produced by text-to-speech. Its text, voice, caption flag and
 * checksum live in a TextToSpeechSoundProperties object reached through a cast of Properties, and
 * the public setters write there and then call MakeDirty. Initialize hands the text, voice, slide,
 * file path and word timings to that object, which also initializes the underlying sound. The
 * shape adds the text-to-speech feature to its base manifest features and uses tts as its XML
 * name.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Collections;
using Zaldaren.Design.Ai;
using Zaldaren.Design.Ai.Captions;
using Zaldaren.Design.ErrorList.Issues;
using Zaldaren.Design.TextToSpeech;
using Zaldaren.Design.TextToSpeech.ViewModel;
using Zaldaren.Drawing;
using Zaldaren.Enums;
using Zaldaren.Model;
using Zaldaren.QuizmakerImport.Model;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Timeline.Interfaces.Model;

namespace Zaldaren.Design.Shapes
{
    /// <summary>
    /// Class for text-to-speech sound shapes.
    /// </summary>
    [Serializable]
    public sealed class TextToSpeechSound : ClosedCaptionsSound, ITextToSpeechSoundShape
    {
        /// <summary>
        /// Name of the element when serializing to XML.
        /// </summary>
        public const string LocalName = "tts";

        /// <summary>
        /// The as cast gives null when Properties holds any other type, and every accessor below
        /// would then throw NullReferenceException.
        /// </summary>
        private TextToSpeechSoundProperties TextToSpeechSoundProperties => Properties as TextToSpeechSoundProperties;
        public override SoundSourceType SoundSourceType => SoundSourceType.TextToSpeech;

        #region CreateSoundProperties

        /// <summary>
        /// Returns the properties subtype that the accessor above casts to.
        /// </summary>
        protected override SoundProperties CreateSoundProperties()
        {
            return new TextToSpeechSoundProperties(this);
        }

        #endregion

        #region SynthesizedText Property

        public string SynthesizedText
        {
            get => TextToSpeechSoundProperties.SynthesizedText;
            set
            {
                // Only identical text is not a change; a change in letter case is stored and marks
                // the shape dirty.
                if (string.Compare(SynthesizedText, value, StringComparison.Ordinal) == 0)
                {
                    return;
                }

                TextToSpeechSoundProperties.SynthesizedText = value;
                MakeDirty();
            }
        }

        #endregion

        #region ITextToSpeechSound



        /// <summary>
        /// Explicit implementation; unlike the public setters, setting the checksum does not call
        /// MakeDirty.
        /// </summary>
        string ITextToSpeechSound.SourceChecksum
        {
            get => TextToSpeechSoundProperties.SourceChecksum;
            set => TextToSpeechSoundProperties.SourceChecksum = value;
        }

        #endregion

        #region Voice Property

        public IVoice Voice
        {
            get => TextToSpeechSoundProperties.Voice;
            set
            {
                // Static object.Equals treats two nulls as equal and otherwise uses the voice's
                // Equals, so assigning an equal voice leaves the shape clean.
                if (Equals(Voice, value))
                {
                    return;
                }

                TextToSpeechSoundProperties.Voice = value;
                MakeDirty();
            }
        }

        #endregion

        #region GenerateCaptions Property

        public bool GenerateCaptions
        {
            get => TextToSpeechSoundProperties.GenerateCaptions;
            // This setter has no equality check, so assigning the current value still calls
            // MakeDirty.
            set
            {
                TextToSpeechSoundProperties.GenerateCaptions = value;
                MakeDirty();
            }
        }

        #endregion

        #region ManifestFeature Properties

        /// <summary>
        /// Adds to the set the base returns; adding a name that is already present leaves an ISet
        /// unchanged.
        /// </summary>
        public override ISet<string> ManifestFeatureNames
        {
            get
            {
                var set = base.ManifestFeatureNames;
                set.Add(ManifestFeatures.TextToSpeech.FeatureName);
                return set;
            }
        }

        #endregion

        #region XML Serialization #####################################################

        protected override XName XName => LocalName;

        #endregion

        #region Constructors ##########################################################

        public TextToSpeechSound()
        { }

        /// <summary>
        /// Writes straight to the properties, so construction does not call MakeDirty.
        /// </summary>
        public TextToSpeechSound(string synthesizedText, IVoice voice)
        {
            TextToSpeechSoundProperties.SynthesizedText = synthesizedText;
            TextToSpeechSoundProperties.Voice = voice;
        }

        public TextToSpeechSound(TextToSpeechSound other, CopyOptions copyOptions)
          : base(other, copyOptions)
        { }

        public TextToSpeechSound(XElement xelement, IXContext context)
          : base(xelement, context)
        { }

        private TextToSpeechSound(SerializationInfo info, StreamingContext context)
          : base(info, context)
        { }

        #endregion

        #region TypeName Property

        protected override string DefaultTypeName => Zaldaren.Design.Properties.Resources.TextToSpeech;

        #endregion

        #region Initialize

        /// <summary>
        /// Delegates to the properties object, which initializes the sound before storing the text
        /// and voice.
        /// </summary>
        public void Initialize(string ttsText, IVoice ttsVoice, ISlideBase slide, string soundFilePath, WordTiming[] wordTimings)
        {
            TextToSpeechSoundProperties.Initialize(ttsText, ttsVoice, slide, soundFilePath, wordTimings);
        }

        #endregion
    }
}
