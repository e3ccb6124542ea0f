/*
 * Orders import errors by source line, then by column, by comparing value tuples; for example,
 * (3,5) sorts before (3,9), which sorts before (4,1).
 */
using System;
using System.Collections.Generic;

namespace ElbeLia.Import.QuestionFile
{
    class QuestionImportErrorComparer : IComparer<QuestionImportError>
    {
        public int Compare(QuestionImportError x, QuestionImportError y)
        {
            return (x.SourceLine.Line, x.SourceLine.Column).CompareTo((y.SourceLine.Line, y.SourceLine.Column));
        }
    }
}
