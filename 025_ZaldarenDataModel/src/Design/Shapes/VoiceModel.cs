/*
 * Leaf element "voice" describing a voice by id, gender, language code, language name and voice
 * name, all strings starting empty; the class is unsealed.
 */
namespace Zaldaren.DataModel.Design.Shapes
{
    [SchemaAttribute("voice")]
    public class VoiceModel : ModelLeafElement
    {

        [SchemaAttribute("id")]
        public SimpleTypes.StringValue Id { get; set; } = "";

        [SchemaAttribute("gender")]
        public SimpleTypes.StringValue Gender { get; set; } = "";

        [SchemaAttribute("langCode")]
        public SimpleTypes.StringValue LanguageCode { get; set; } = "";

        [SchemaAttribute("langName")]
        public SimpleTypes.StringValue LanguageName { get; set; } = "";

        [SchemaAttribute("voiceName")]
        public SimpleTypes.StringValue Name { get; set; } = "";

        /// <summary>
        /// The only field with no initializer and marked NotRequired, so it starts without a value,
        /// unlike the empty-string fields above.
        /// </summary>
        [NotRequired]
        [SchemaAttribute("recordedEngine")]
        public SimpleTypes.StringValue RecordedEngine { get; set; }

        protected override ModelElement CloneModel(bool deep)
        {
            return this.CloneModel<VoiceModel>(deep);
        }
    }
}
