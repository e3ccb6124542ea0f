/*
 * Text kinds, each tagged by a Description attribute with its lower-camel-case string form.
 */
using System.ComponentModel;

namespace Zaldaren.Globalization.HumanTranslationReview;

public enum TranslationsTextType
{
    [Description("text")]
    Text,
    
    [Description("playerJson")]
    PlayerJson,

    [Description("unknown")]
    Unknown
}
