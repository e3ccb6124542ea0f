/*
 * Entry points for building each kind of var text. FromModifiedJObject passes its escaper on as
 * the encoder, which is applied to a deep copy of the object.
 */
using Zaldaren.Bridgewater.Player.Objects.VarText.LanguageStrings;
using Newtonsoft.Json.Linq;
using System;

namespace Zaldaren.Bridgewater.Player.Objects.VarText
{
    public static class VarTextDataHelper
    {
        public static IVarTextData FromNull() => new NullVarTextData();

        public static IVarTextData FromHtml5String(string html5) => new Html5VarTextData(html5);

        public static IVarTextData FromModifiedJObject(JObject jObject, Action<JObject> escaper)
            => new JObjectVarTextData(jObject, escaper);
    }
}
