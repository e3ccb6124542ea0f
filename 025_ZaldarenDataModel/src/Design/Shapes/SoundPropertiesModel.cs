/*
 * Holds playback settings for a sound shape: volume, mute, loop, play-all, advance mode,
 * compression and an optional closed-captions asset. Compression is written only when switched
 * off. Turning compression off or attaching captions also adds a manifest feature. The captions
 * guid is reported among the media references, and an optional original-file-name child can be
 * attached.
 */
using System;
using System.Collections.Generic;
using Zaldaren.DataModel.Enums;
using Zaldaren.DataModel.Package;
using Zaldaren.DataModel.SimpleTypes;
using Guid = System.Guid;

using Zaldaren.DataModel.SchemaManagement;

namespace Zaldaren.DataModel.Design.Shapes
{
    [ChildElementInfo(typeof(SoundPropertiesOriginalFileNameModel))]
    [Schema("sndProps")]
    public sealed class SoundPropertiesModel : ModelCompositeElement
    {
        [Schema("volume")]
        public Int32Value Volume { get; set; } = (Int32Value) 50;

        [Schema("mute")]
        public BooleanValue Mute { get; set; } = (BooleanValue)false;

        [Schema("loop")]
        public BooleanValue Loop { get; set; } = (BooleanValue)false;

        /// <summary>
        /// Unlike the neighbouring attributes, this default is assigned from a bare bool with no
        /// explicit cast.
        /// </summary>
        [Schema("playAll")]
        public BooleanValue PlayAll { get; set; } = false;

        [Schema("advMode")]
        public EnumValue<AdvanceMode> AdvanceMode { get; set; } = Enums.AdvanceMode.Automatically;

        /// <summary>
        /// The default is true, and CanAddAttribute writes the attribute only when it is false, so
        /// output from default settings carries no compression attribute.
        /// </summary>
        [Schema("compressOnPublish")]
        public BooleanValue CompressOnPublish { get; set; } = (BooleanValue)true;

        [Schema("ccG"), NotRequired]
        public GuidValue ClosedCaptionsAssetGuid { get; set; } = (GuidValue) Guid.Empty;

        /// <summary>
        /// The original-file-name child is read with FindElement and is marked NotRequired.
        /// </summary>
        [NotRequired]
        public SoundPropertiesOriginalFileNameModel OriginalFileName { get { return FindElement<SoundPropertiesOriginalFileNameModel>(); } set { SetElement(value); } }

        internal override bool CanAddAttribute(ElementPropertyCollection<SimpleType>.PropertyEntry attr,
            Zaldaren.Package.IModelWriter writer)
        {
            switch ( attr.Property.PropertyName )
            {
                case nameof(CompressOnPublish):
                    return !CompressOnPublish;
                default:
                    return base.CanAddAttribute(attr, writer);
            }
        }

        internal override void AddManifestFeatureNames(IModelWriterParticipant modelWriterParticipant)
        {
            base.AddManifestFeatureNames(modelWriterParticipant);
            // Uses the same test as CanAddAttribute: when the attribute is written,
            // SoundCompressionOption is reported too.
            if ( !CompressOnPublish )
            {
                modelWriterParticipant.AddManifestFeature("SoundCompressionOption");
            }
            // Any guid other than Guid.Empty counts as attached captions.
            if (ClosedCaptionsAssetGuid!= Guid.Empty )
            {
                modelWriterParticipant.AddManifestFeature("ClosedCaptions");
            }
        }

        internal override void AddMediaReferences(ISet<Guid> mediaReferences)
        {
            base.AddMediaReferences(mediaReferences);
            // Adds the captions guid to the shared set after the base references.
            mediaReferences.Add((Guid)ClosedCaptionsAssetGuid);
        }

        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<SoundPropertiesModel>(deep);
        }
    }
}
