/*
 * Declares the contract the player uses to build text data, vector data and per-language text
 * references. PlayerFactory in this document implements it.
 */
using System;
using Zaldaren.Bridgewater.Player.Objects.Data;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Bridgewater.Player;

namespace Zaldaren.Player
{
    public interface IPlayerFactory
    {
        bwTextData CreateTextData();
        bwTextData CreateTextData(string translationUnitId);
        bwTextData CreateTextData(string textId, string linkId, string translationUnitId);
        bwTextData CreateTextData(string textId, string vartext, string html5vartext, int width, int height, eVAlign valign, bool wordwrap, bool textShadow, bool scrollOnOverflow, string linkId, bool useDeviceFont, string translationUnitId);
        bwVectorData CreateVectorData();
        /// <summary>
        /// The text callback is called once for each published language. The slide and the optional
        /// string table id decide where the resulting strings are stored.
        /// </summary>
        bwLanguageTextReference CreateLanguageTextReference(IPlayerService service, bwSlide slide, Func<Zaldaren.Translation.ILanguage, string> getTextFunc, string stringTableId = null);
        bwLanguageTextReference CreateLanguageHtml5TextReference(IPlayerService service, bwSlide slide, Func<Zaldaren.Translation.ILanguage, string> getTextFunc, string stringTableId = null);
    }
}
