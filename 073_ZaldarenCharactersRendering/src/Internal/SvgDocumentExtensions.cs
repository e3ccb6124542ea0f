/*
 * Stores the crop size and the head's horizontal centre as custom attributes on an SVG document,
 * and reads the size back. Numbers are formatted and parsed with the invariant culture, so the
 * decimal point stays the same whatever the current culture is. SvgCharacterRenderer reads the
 * same attribute names from the saved XML.
 */
using System.Drawing;
using System.Globalization;
using Svg;

namespace Zaldaren.Characters.Rendering.Internal
{
    internal static class SvgDocumentExtensions
    {
        internal const string CharacterWidthAttributeName = "CharacterWidth";
        internal const string CharacterHeightAttributeName = "CharacterHeight";
        internal const string CharacterHeadHorizontalCenterAttributeName =
            "CharacterHeadHorizontalCenter";

        /// <summary>
        /// Parses the two size attributes that SaveCharacterSize wrote.
        /// </summary>
        internal static SizeF GetCharacterSize(this SvgDocument svgDocument)
        {
            var characterWidthString = svgDocument.CustomAttributes[CharacterWidthAttributeName];
            var characterHeightString = svgDocument.CustomAttributes[CharacterHeightAttributeName];
            return new SizeF(float.Parse(characterWidthString, CultureInfo.InvariantCulture), float.Parse(characterHeightString, CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Writes the width and height as two separate invariant-culture strings. Example: 464.5
        /// becomes "464.5".
        /// </summary>
        internal static void SaveCharacterSize(this SvgDocument svgDocument, SizeF characterSize)
        {
            svgDocument.CustomAttributes.Add(CharacterWidthAttributeName, characterSize.Width.ToString(CultureInfo.InvariantCulture));
            svgDocument.CustomAttributes.Add(CharacterHeightAttributeName, characterSize.Height.ToString(CultureInfo.InvariantCulture));
        }

        internal static void SaveCharacterHeadHorizontalCenter(
            this SvgDocument svgDocument,
            float characterHeadHorizontalCenter)
        {
            svgDocument.CustomAttributes.Add(
                CharacterHeadHorizontalCenterAttributeName,
                characterHeadHorizontalCenter.ToString(CultureInfo.InvariantCulture));
        }
    }
}
