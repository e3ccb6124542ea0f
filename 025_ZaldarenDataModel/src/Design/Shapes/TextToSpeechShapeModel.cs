/*
 * Sound shape named "tts" that holds one text-to-speech properties child and declares an extra
 * manifest feature when the model is written.
 */
using Zaldaren.DataModel.SchemaManagement;

namespace Zaldaren.DataModel.Design.Shapes
{
    [ChildElementInfo(typeof(TextToSpeechPropertiesModel))]
    [SchemaAttribute("tts")]
    public sealed class TextToSpeechShapeModel : SoundShapeModel
    {
        public TextToSpeechPropertiesModel TextToSpeechProperties
        {
            get
            {
                return this.GetElement<TextToSpeechPropertiesModel>();
            }
            set
            {
                this.SetElement<TextToSpeechPropertiesModel>(value);
            }
        }

        /// <summary>
        /// Calls the base first so inherited features are still recorded, then adds "TextToSpeech"
        /// through the writer participant.
        /// </summary>
        internal override void AddManifestFeatureNames(IModelWriterParticipant modelWriterParticipant)
        {
            base.AddManifestFeatureNames(modelWriterParticipant);
            modelWriterParticipant.AddManifestFeature("TextToSpeech");
        }

        protected override ModelElement CloneModel(bool deep)
        {
            return this.CloneModel<TextToSpeechShapeModel>(deep);
        }
    }
}
