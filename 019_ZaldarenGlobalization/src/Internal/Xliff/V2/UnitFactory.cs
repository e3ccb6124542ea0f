/*
 * Picks the XLIFF 2.0 unit builder from the translation unit's format.
 */
#nullable enable
using System;
using System.Collections.Generic;

using Localization.Xliff.OM.Core;

namespace Zaldaren.Globalization.Internal.Xliff.V2
{
    internal static class UnitFactory
    {
        public static Unit Create(
            ITranslationTextUnit translationUnit,
            Func<string, IEnumerable<Text.Range>>? doNotTranslate = null,
            XliffVersion xliffVersion = XliffVersion.V2_0)
        {
            // Document-format units are built from SourceDocument. Every other format is exported
            // as plain SourceText.
            return translationUnit.TranslationUnitFormat == TranslationUnitFormat.Document
                ? DocumentStateUnitBuilder.Create(translationUnit.Id, translationUnit.SourceDocument, xliffVersion)
                : PlainTextUnitBuilder.Create(translationUnit.Id, translationUnit.SourceText);
        }
    }
}
