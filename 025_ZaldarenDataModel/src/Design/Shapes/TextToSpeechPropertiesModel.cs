/*
 * Text-to-speech settings stored under "ttsPrps": the synthesized text, a captions flag, an
 * optional closed-caption GUID and one voice child. When media references are gathered, it adds
 * its caption GUID to the shared set after the base's entries.
 */
using System;
using System.Collections.Generic;

using Zaldaren.DataModel.SchemaManagement;

namespace Zaldaren.DataModel.Design.Shapes
{
    [ChildElementInfo(typeof(VoiceModel))]
    [SchemaAttribute("ttsPrps")]
    public sealed class TextToSpeechPropertiesModel : ModelCompositeElement
    {
        public VoiceModel Voice
        {
            get
            {
                return this.GetElement<VoiceModel>();
            }
            set
            {
                this.SetElement<VoiceModel>(value);
            }
        }

        /// <summary>
        /// Base references go in first; the GuidValue is cast to Guid for the set, and an ISet
        /// ignores a GUID already present, so repeated calls add no duplicates.
        /// </summary>
        internal override void AddMediaReferences(ISet<Guid> mediaReferences)
        {
            base.AddMediaReferences(mediaReferences);
            mediaReferences.Add((Guid)DisassociatedClosedCaptionsGuid);
        }

        protected override ModelElement CloneModel(bool deep)
        {
            return this.CloneModel<TextToSpeechPropertiesModel>(deep);
        }

        [SchemaAttribute("synthTxt")]
        public SimpleTypes.StringValue SynthesizedText { get; set; } = "";

        [SchemaAttribute("generateCC")]
        public SimpleTypes.BooleanValue GenerateCaptions { get; set; } = false;

        [SchemaAttribute("daccG")]
        [NotRequired]
        public SimpleTypes.GuidValue DisassociatedClosedCaptionsGuid { get; set; } = Guid.Empty;
    }
}
