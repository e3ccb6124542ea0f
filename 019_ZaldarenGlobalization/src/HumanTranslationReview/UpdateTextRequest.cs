/*
 * A review request that writes its NewValue into a translation unit as the target for one
 * language. Execute takes the unit, the language, a property name and a list. It appends a
 * TranslationArgs to that list, then picks a setter by the runtime type of NewValue. ImportedValue
 * records the text that was applied.
 */
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace Zaldaren.Globalization.HumanTranslationReview
{
    public class UpdateTextRequest<T> : ReviewRequest, IImportableString
    {
        public T OldValue { get; set; }
        public T NewValue { get; set; }
       
        /// <summary>
        /// Does nothing when the arguments are not exactly a unit, a language, a property string
        /// and an IList, in that order.
        /// </summary>
        public override void Execute(params object[] values)
        {
            if (values.Length != 4)
            {
                return;
            }

            if (!(values[0] is ITranslationTextUnit translationTextUnit))
            {
                return;
            }
            if (!(values[1] is Zaldaren.Translation.ILanguage language))
            {
                return;
            }
            if (!(values[2] is string property))
            {
                return;
            }

            if (!(values[3] is IList translationArgsList))
            {
                return;
            }

            // make result
            ImportedValue = null;

            // The args go into the caller's list before their Value is known. ImportedValue is
            // null here, so a NewValue of an unhandled type leaves it null.
            var args = new Zaldaren.Translation.TranslationArgs(translationTextUnit, language, ImportedValue, property);
            translationArgsList.Add(args);

            switch (NewValue)
            {
                case List<(JObject script, int layer)> list:

                    // Caption script lists apply only to caption units. For other units nothing is
                    // set, and ImportedValue stays null.
                    if (translationTextUnit.Path.PlayerObjectType != PlayerObjectType.Captions)
                    {
                        break;
                    }

                    // The script list is combined with the unit's current localized document for
                    // this language to build the captions XML.
                    ImportedValue = args.Value = PlayerJsonParser.MapPlayerJsonToCaptionsXml(list, translationTextUnit.GetLocalizedDocumentForLanguage(language));

                    translationTextUnit.SetTargetDocumentForLanguage(args);

                    break;
                case JObject jObject:

                    ImportedValue = args.Value = PlayerJsonParser.MapPlayerJsonToXmlDocument(jObject);

                    translationTextUnit.SetTargetDocumentForLanguage(args);

                    break;

                case string stringValue:

                    ImportedValue = args.Value = stringValue;

                    // Plain strings set the target text, while the two other cases set the target
                    // document.
                    translationTextUnit.SetTargetTextForLanguage(args);
                    break;
            }

            // This runs after the switch, so the flag is added even when no value was set.
            args.Status |= Zaldaren.Translation.TranslationStatus.SourceAlignmentValidationSkipped;
        }

        public string ImportedValue { get; private set; }
    }
}
