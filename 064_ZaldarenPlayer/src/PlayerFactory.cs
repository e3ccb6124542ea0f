/*
 * Creates player data objects. The text and vector methods return new bwTextData or bwVectorData.
 * The text-reference methods create a unique key, call the supplied callback for each published
 * language, and register one bwLanguageString per language under that key, either on a slide or on
 * the service content.
 */
using System;
using System.Collections.Generic;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Collections.Generic;
using System.Runtime.Serialization;
using Zaldaren.Bridgewater.Player.Objects.Data;
using Zaldaren.Bridgewater.Common;

namespace Zaldaren.Player
{
    internal sealed class PlayerFactory : InfiniteLifetimeMarshalByRefObject, IPlayerFactory
    {
        public bwVectorData CreateVectorData()
        {
            return new bwVectorData();
        }

        public bwTextData CreateTextData()
        {
            return new bwTextData();
        }

        public bwTextData CreateTextData(string translationUnitId)
        {
            return new bwTextData(translationUnitId);
        }

        public bwTextData CreateTextData(string textId, string linkId, string translationUnitId)
        {
            return new bwTextData(textId, linkId, translationUnitId);
        }

        public bwTextData CreateTextData(string textId, string vartext, string html5vartext, int width, int height, Zaldaren.Bridgewater.Player.eVAlign valign, bool wordwrap, bool textShadow, bool scrollOnOverflow, string linkId, bool useDeviceFont, string translationUnitId)
        {
            // This constructor call does not take the link id or the device-font flag, so both are
            // set through the object initializer after construction.
            return new bwTextData(textId, vartext, html5vartext, width, height, valign, wordwrap, textShadow, scrollOnOverflow, translationUnitId)
            {
                LinkId = linkId,
                UseDeviceFont = useDeviceFont
            };
        }

        public bwLanguageTextReference CreateLanguageTextReference(IPlayerService service, bwSlide slide, Func<Zaldaren.Translation.ILanguage, string> getTextFunc, string stringTableId = null)
        {
            // The reference's string id is a fresh unique key, or empty if none is returned. Its
            // table id defaults to the slide id, which is read whenever stringTableId is null, so
            // a null slide needs an explicit stringTableId.
            var textRef = new bwLanguageTextReference(CommonUtils.GetUniqueKey() ?? "", stringTableId ?? slide.Id);
            if (slide != null)
            {
                service.PublishSettings.Languages.ForEach(lang =>
                {
                    slide.AddLanguageString(lang, new bwLanguageString(textRef.StringId, getTextFunc(lang), TextType.Flash));
                });
            }
            else
            {
                // Without a slide, the strings go into the content-wide table, and every language
                // still shares the reference's StringId.
                service.PublishSettings.Languages.ForEach(lang =>
                {
                    service.Content.AddLanguageString(lang, new bwLanguageString(textRef.StringId, getTextFunc(lang), TextType.Flash));
                });
            }
            return textRef;
        }

        public bwLanguageTextReference CreateLanguageHtml5TextReference(IPlayerService service, bwSlide slide, Func<Zaldaren.Translation.ILanguage, string> getTextFunc, string stringTableId = null)
        {
            var textRef = new bwLanguageTextReference(CommonUtils.GetUniqueKey() ?? "", stringTableId ?? slide.Id);
            service.PublishSettings.Languages.ForEach(lang =>
            {
                // Unlike the Flash variant, the text goes into Html5Value with a null plain value,
                // and the strings are always added to the slide.
                slide.AddLanguageString(lang, new bwLanguageString(textRef.StringId, null, TextType.Html5Text) { Html5Value = getTextFunc(lang) });
            });
            return textRef;
        }
    }

    /// <summary>
    /// The empty namespace keeps the serialized list free of an XML namespace.
    /// </summary>
    [CollectionDataContract(Namespace = "")]
    public class TextDataListManifest : List<bwTextData>
    {
    }
}
