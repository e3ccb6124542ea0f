/*
 * Maps a question type code from the spreadsheet to an ImportedQuestion subtype and creates a
 * fresh instance of it. Codes are trimmed and upper-cased with the invariant culture before an
 * ordinal dictionary lookup, so " mc " and "MC" both yield a multiple-choice question.
 * IsValidQuestionTypeIdentifier lets a caller test a code beforehand; GetImportedQuestion returns
 * null for an unknown code.
 */
using System;
using System.Collections.Generic;

namespace ElbeLia.Import.QuestionFile.Model
{
    /// <summary>
    /// Handles type lookup and instantiation of the questions.
    /// </summary>
    /// <remarks>
    /// This class might be overkill, but provides the capacity to lookup type by the variety of ways customers might enter them
    /// into the spreadsheet.
    /// </remarks>
    class ImportedQuestionFactory
    {
        /// <summary>
        /// Keys must be stored in upper case, because lookups upper-case the input and compare
        /// ordinally. Each type needs a public parameterless constructor so that Activator can
        /// create it.
        /// </summary>
        static readonly Dictionary<string, Type> questionTypes = new Dictionary<string, Type>(StringComparer.Ordinal)
        {
            { "MC"   , typeof(ImportedMultipleChoiceQuestion    ) },
            { "MR"   , typeof(ImportedMultipleResponseQuestion  ) },
            { "FIB"  , typeof(ImportedFillInBlankQuestion       ) },
            { "WB"   , typeof(ImportedWordBankQuestion          ) },
            { "MD"   , typeof(ImportedMatchDragQuestion         ) },
            { "SD"   , typeof(ImportedSequenceDragDropQuestion  ) },
            { "SDN"  , typeof(ImportedSequenceDropDownQuestion  ) },
            { "MDN"  , typeof(ImportedMatchDropDownQuestion     ) },
            { "NUM"  , typeof(ImportedNumericQuestion           ) },
            { "PO"   , typeof(ImportedPickOneQuestion           ) },
            { "PM"   , typeof(ImportedPickManyQuestion          ) },
            { "WW"   , typeof(ImportedWhichWordQuestion         ) },
            { "SA"   , typeof(ImportedShortAnswerQuestion       ) },
            { "ESS"  , typeof(ImportedEssayQuestion             ) },
            { "RD"   , typeof(ImportedRankingDragDropQuestion   ) },
            { "RDN"  , typeof(ImportedRankingDropDownQuestion   ) },
            { "HM"   , typeof(ImportedHowManyQuestion           ) },
            { "TF"   , typeof(ImportedTrueFalseQuestion         ) },
            { "LIK"  , typeof(ImportedLikeRTQuestion            ) },
        };

        internal static bool IsValidQuestionTypeIdentifier(string importedQuestionTypeIdentifier)
        {
            var key = FormatQuestionTypeForLookup(importedQuestionTypeIdentifier);

            return questionTypes.ContainsKey(key);
        }

        internal static ImportedQuestion GetImportedQuestion(string importedQuestionTypeIdentifier)
        {
            var key = FormatQuestionTypeForLookup(importedQuestionTypeIdentifier);

            if (questionTypes.ContainsKey(key))
            {
                // Creates a new instance on every call, so each question block gets its own
                // answers and errors.
                return (Activator.CreateInstance(questionTypes[key])) as ImportedQuestion;
            }
            return null;
        }

        private static string FormatQuestionTypeForLookup(string importedQuestionTypeIdentifier)
        {
            // The identifier must not be null, since Trim is called on it.
            return importedQuestionTypeIdentifier.Trim().ToUpperInvariant();
        }
    }
}
