using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Zaldaren.Bridgewater.Common;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Bridgewater.Player.Objects.Data;
using Zaldaren.Bridgewater.Player.Objects.StageObjects;
using Zaldaren.Bridgewater.Player.Objects.VarText.LanguageStrings;
using Zaldaren.Globalization;
using Zaldaren.Player;
using Zaldaren.Translation;
using System;
using System.Threading;

namespace Zaldaren.Design.Publish;

public static class LanguageReferenceHelper
{
    private static readonly ThreadLocal<MD5> Md5 = new(MD5.Create);
    /// <summary>
    /// A new random key is used on every call, so repeated calls never share a reference. slide.Id
    /// is read before the null check, so a null slide throws unless stringTableId is given.
    /// </summary>
    public static bwLanguageTextReference CreateLanguageTextReference(IPlayerService service, bwSlide slide, Func<ILanguage?,string> getTextFunc, string? stringTableId = null)
    {
        var reference = new bwLanguageTextReference(CommonUtils.GetUniqueKey() ?? "", stringTableId ?? slide.Id);
        if (slide != null)
            foreach (var lang in service.PublishSettings.Languages)
                slide.AddLanguageString(lang, new bwLanguageString(reference.StringId, getTextFunc.Invoke(lang), TextType.NonObject));
        else
            foreach (var lang in service.PublishSettings.Languages)
                service.Content.AddLanguageString(lang, new bwLanguageString(reference.StringId, getTextFunc.Invoke(lang), TextType.NonObject));

        return reference;
    }

    public static bwLanguageTextReference CreateLanguageHtml5TextReference(IPlayerService service, bwSlide slide, Func<ILanguage?, ILanguageStringValue> getLanguageStringFunc, string? stringTableId = null) => 
        CreateLanguageHtml5TextReference(service, null, slide, getLanguageStringFunc, stringTableId);

    /// <summary>
    /// The id is a hash of the text content, so the same text in every language reuses an existing
    /// reference on the shape instead of adding duplicate strings.
    /// </summary>
    public static bwLanguageTextReference CreateLanguageHtml5TextReference(IPlayerService service, bwVectorShape? vectorShape, bwSlide slide, Func<ILanguage?, ILanguageStringValue> getLanguageStringFunc, string? stringTableId = null)
    {
        var html5StringDictionary = service.PublishSettings.Languages.ToDictionary(lang => lang, getLanguageStringFunc);
        var stringTableToLookIn = stringTableId ?? slide.Id;
        // The values are joined in order of language name, so the same set of texts always gives
        // the same id whatever order the languages come in.
        var textReferenceId = Convert.ToBase64String(Md5.Value.ComputeHash(Encoding.UTF8.GetBytes(string.Join(",", html5StringDictionary
            .OrderBy(html5String => html5String.Key.Name) // order by language name so the hash is stable
            .Select(html5String => html5String.Value.Html5Value)))));

        var reference = vectorShape?.GetTextReference(stringTableToLookIn,textReferenceId);
        // Strings are added to the slide only when the shape has no reference with this id. With
        // no shape, they are added on every call.
        if (reference == null) // create new string table reference
        {
            reference = new bwLanguageTextReference(textReferenceId,stringTableToLookIn);
            foreach (var languageTextValue in html5StringDictionary)
            {
                slide.AddLanguageString(languageTextValue.Key,new bwLanguageString(reference.StringId,languageTextValue.Value, TextType.Default));
            }
            
            vectorShape?.AddTextReference(reference);
        }
        // else use existing string table text reference

        return reference;
    }
}
