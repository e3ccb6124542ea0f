/*
 * A sound shape whose audio comes from synthesized text. The model holds the text, the voice, a
 * caption-generation flag and the guid of a closed-captions asset that is currently disassociated.
 * Setters mark the shape dirty, and the voice wrapper and disassociated asset are resolved lazily
 * and cached. The disassociated asset takes part in asset lists, replacement and usage counting,
 * and Associate and Disassociate swap it with the active captions asset. Writing XML can run an
 * experiment comparison, and legacy binary keys map into the model.
 */
namespace Zaldaren.Design.DataModel.Shapes
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using System.Xml.Linq;
    using Zaldaren.Configuration;
    using Zaldaren.DataModel.Design.Shapes;
    using Zaldaren.DataModel.SimpleTypes;
    using Zaldaren.Design.Accessibility;
    using Zaldaren.Design.Document;
    using Zaldaren.Design.ErrorList.Issues;
    using Zaldaren.Design.Shapes;
    using Zaldaren.Design.TextToSpeech;
    using Zaldaren.Design.TextToSpeech.ViewModel;
    using Zaldaren.Globalization;
    using Zaldaren.Model;
    using Zaldaren.Runtime.Serialization;
    using Zaldaren.Undo;
    using Scientist = Experiments.Experiment<Zaldaren.Design.Shapes.ITextToSpeechSoundShape>;

    [Serializable]
    public sealed class TextToSpeechSound : Sound<TextToSpeechShapeModel>, ITextToSpeechSoundShape, ITextToSpeechSound
    {
        /// <summary>
        /// Wrapper built from the model's voice on the first Voice read; the legacy voice load
        /// clears it so the next read rebuilds it.
        /// </summary>
        private IVoice voice;
        /// <summary>
        /// Resolved from the model guid on the first read that has Assets available.
        /// </summary>
        private IAsset disassociatedClosedCaptionsAsset;

        /// <summary>
        /// Text and voice go straight into the model here, without MakeDirty.
        /// </summary>
        public TextToSpeechSound(string synthesizedText, IVoice voice) : this()
        {
            Model.TextToSpeechProperties.SynthesizedText = synthesizedText;
            Model.TextToSpeechProperties.Voice = new DataModel.TextToSpeech.Voice(voice).Model;
        }

        public TextToSpeechSound()
            : base(new TextToSpeechShapeModel())
        {
        }

        public TextToSpeechSound(TextToSpeechShapeModel model)
            : base(model)
        {
        }

        private TextToSpeechSound(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// The base element is always returned. Only when the writer allows the ScientistSound
        /// experiment is a candidate built from that element, inside an EmptyStreamingContext
        /// disposed after construction, and compared with this shape.
        /// </summary>
        public override XElement CreateXElement(IXWriter writer, XName name = null)
        {
            var xtts = base.CreateXElement(writer, name);

            //Run a sub-experiment in scientist mode only
            if (writer.CanRunExperiment(Features.ScientistSound))
            {
                ITextToSpeechSoundShape candidate;
                using (var context = new EmptyStreamingContext(false))
                {
                    candidate = new Zaldaren.Design.Shapes.TextToSpeechSound(xtts, context);
                }
                Scientist.RunExperiment(this, candidate, xtts);
            }
            return xtts;
        }

        /// <summary>
        /// Adds the disassociated captions guid to the base list only when it is not empty.
        /// </summary>
        public override List<Guid> GetAssetGuids()
        {
            var guids = base.GetAssetGuids();
            if (Model.TextToSpeechProperties.DisassociatedClosedCaptionsGuid != Guid.Empty)
            {
                guids.Add(Model.TextToSpeechProperties.DisassociatedClosedCaptionsGuid);
            }
            return guids;
        }

        /// <summary>
        /// After the base replacement, a disassociated captions asset that matches the old asset is
        /// pointed at the new one. Going through the property setter registers undo and marks the
        /// shape dirty.
        /// </summary>
        public override void ReplaceAsset(IReplacementAssetInfo replacementAssetInfo)
        {
            base.ReplaceAsset(replacementAssetInfo);
            if (Model.TextToSpeechProperties.DisassociatedClosedCaptionsGuid == replacementAssetInfo.OldAsset.Guid)
            {
                DisassociatedClosedCaptionsAsset = replacementAssetInfo.NewAsset;
            }
        }

        /// <summary>
        /// The disassociated captions guid is registered as a weak reference, and it is passed even
        /// when it is empty.
        /// </summary>
        public override void AddAssetReference(IAssetUsageCalculator calculator)
        {
            base.AddAssetReference(calculator);
            calculator.AddWeakReference(this, Model.TextToSpeechProperties.DisassociatedClosedCaptionsGuid);
        }

        protected override string DefaultTypeName
        {
            get { return Properties.Resources.TextToSpeech; }
        }

        public string SynthesizedText
        {
            get { return Model.TextToSpeechProperties.SynthesizedText; }
            set
            {
                // Only identical text does not count as a change, so the text is not
                // marked dirty and the audio is not treated as stale.
                if (string.Compare(Model.TextToSpeechProperties.SynthesizedText, value, StringComparison.Ordinal) == 0)
                {
                    return;
                }

                Model.TextToSpeechProperties.SynthesizedText = value;
                MakeDirty();
            }
        }

        /// <summary>
        /// The setter compares through the getter, so it can build the cached wrapper first. Only a
        /// different voice is wrapped, stored in the model, cached and marked dirty.
        /// </summary>
        public IVoice Voice
        {
            get { return voice ?? (voice = new DataModel.TextToSpeech.Voice(Model.TextToSpeechProperties.Voice)); }
            set
            {
                if (Voice.Equals(value))
                {
                    return;
                }

                var newVoice = new DataModel.TextToSpeech.Voice(value);
                Model.TextToSpeechProperties.Voice = newVoice.Model;
                voice = newVoice;
                MakeDirty();
            }
        }

        /// <summary>
        /// Unlike the text and voice setters, this marks the shape dirty on every set, even when
        /// the value is unchanged.
        /// </summary>
        public bool GenerateCaptions
        {
            get { return Model.TextToSpeechProperties.GenerateCaptions; }
            set
            {
                Model.TextToSpeechProperties.GenerateCaptions = value;
                MakeDirty();
            }
        }

        /// <summary>
        /// Looks only at the active captions asset; a disassociated asset does not count.
        /// </summary>
        public bool HasCaptions
        {
            get { return ((IClosedCaptionedMedia<IClosedCaptionedAudio>)this).ClosedCaptionsAsset != null; }
        }

        /// <summary>
        /// A failed lookup leaves the cache null, so the lookup runs again on the next read.
        /// </summary>
        public IAsset DisassociatedClosedCaptionsAsset
        {
            get
            {
                if (disassociatedClosedCaptionsAsset == null && Assets != null)
                {
                    disassociatedClosedCaptionsAsset = Assets.FindAsset(Model.TextToSpeechProperties.DisassociatedClosedCaptionsGuid);
                }
                return disassociatedClosedCaptionsAsset;
            }
            // Undo is registered before any comparison. A new value updates the cache and guid,
            // with Guid.Empty for null. Passing null when the guid is set but the lookup found
            // nothing still clears the guid and marks the shape dirty.
            set
            {
                this.RegisterUndo("Disassociated CC Asset", "DisassociatedClosedCaptionsAsset");
                if (DisassociatedClosedCaptionsAsset != value)
                {
                    disassociatedClosedCaptionsAsset = value;
                    Model.TextToSpeechProperties.DisassociatedClosedCaptionsGuid = disassociatedClosedCaptionsAsset?.Guid ?? Guid.Empty;
                    MakeDirty();
                    return;
                }
                if (Model.TextToSpeechProperties.DisassociatedClosedCaptionsGuid != Guid.Empty && value == null)
                {
                    Model.TextToSpeechProperties.DisassociatedClosedCaptionsGuid = Guid.Empty;
                    MakeDirty();
                }
            }
        }


        /// <summary>
        /// The base Initialize runs first with a generated display name and the TextToSpeech import
        /// source. The text is then written straight to the model, while the voice goes through its
        /// setter and marks the shape dirty if it differs.
        /// </summary>
        public void Initialize(string ttsText, IVoice ttsVoice, ISlideBase slide, string soundFilePath)
        {
            Initialize(slide, soundFilePath, AssetNameCalculator.CalculateDisplayName(Properties.Resources.TextToSpeechAssetName), AudioImportSource.TextToSpeech);

            Model.TextToSpeechProperties.SynthesizedText = ttsText;
            Voice = ttsVoice;
        }

        /// <summary>
        /// The checks run in turn and the first match returns true, so later checks are skipped.
        /// Loading a voice also clears the cached wrapper so it is rebuilt from the model.
        /// </summary>
        protected override bool LegacySetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
        {
            if (base.LegacySetObjectData(entry, c, context)) return true;
            if (Serialization.GetString(entry, c, SerializationConstants.SynthesizedText, Model.TextToSpeechProperties.SynthesizedText)) return true;
            if (Serialization.GetValue(entry, SerializationConstants.Voice, out IVoice v))
            {
                Model.TextToSpeechProperties.Voice = new DataModel.TextToSpeech.Voice(v).Model;
                voice = null;
                return true;
            }
            if (Serialization.GetBoolean(entry, c, SerializationConstants.GenerateCaptions, Model.TextToSpeechProperties.GenerateCaptions)) return true;
            if (Serialization.GetGuid(entry, c, SerializationConstants.DisassociatedClosedCaptionsGuid, Model.TextToSpeechProperties.DisassociatedClosedCaptionsGuid)) return true;
            return false;
        }

        /// <summary>
        /// The disassociated asset is read into the active slot before it is cleared; in the
        /// reverse order null would be moved.
        /// </summary>
        public void AssociateClosedCaptions()
        {
            ((IClosedCaptionedMedia<IClosedCaptionedAudio>)this).ClosedCaptionsAsset = DisassociatedClosedCaptionsAsset;
            DisassociatedClosedCaptionsAsset = null;
        }

        /// <summary>
        /// The active asset is read before that slot is cleared; clearing it first would move null.
        /// </summary>
        public void DisassociateClosedCaptions()
        {
            DisassociatedClosedCaptionsAsset = ((IClosedCaptionedMedia<IClosedCaptionedAudio>)this).ClosedCaptionsAsset;
            ((IClosedCaptionedMedia<IClosedCaptionedAudio>)this).ClosedCaptionsAsset = null;
        }

        void IShape.AddHistory(string actionName)
        {
            AddHistory(actionName);
        }

        /// <summary>
        /// Keys used in old binary streams; renaming them would stop that data from being read.
        /// </summary>
        private static class SerializationConstants
        {
            public const string SynthesizedText = "synthTxt";
            public const string Voice = "voice";
            public const string GenerateCaptions = "generateCC";
            public const string DisassociatedClosedCaptionsGuid = "daccG";
        }
    }
}
