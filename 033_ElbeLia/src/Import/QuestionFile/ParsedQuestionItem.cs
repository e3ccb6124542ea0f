using System;
using System.Linq;
using System.Text.RegularExpressions;

namespace ElbeLia.Import.QuestionFile
{
    public sealed class ParsedQuestionItem
    {
        /// <summary>
        /// Matches a // comment up to and including the line break, so removing it also removes the
        /// line it was on.
        /// </summary>
        public static Regex _commentLine = new Regex("//[^\\n]*\\n?", RegexOptions.Compiled);

        // Text read from question file
        public readonly string Text;

        // For text file the line number, for excel the cell location
        public readonly string Location;

        // For text files this is the exact line the question was read on. For Excel files it is not
        // used.
        public readonly long Line;

        // for excel files the value is the cell column identifier
        public readonly long Column;

        /// <summary>
        /// For text files the line number serves as both the Location text and Line.
        /// </summary>
        public ParsedQuestionItem(string text, long location)
        {
            Text = text;
            Location = location.ToString();
            Line = location;
        }

        public ParsedQuestionItem(string text, string location, long column, long line)
        {
            Text = text;
            Location = location;
            Line = line;
            Column = column;
        }

        public string GetCleanText()
        {
            if (Text is not null)
            {
                return _commentLine.Replace(Text, "");
            }

            return null;
        }

        /// <summary>
        /// Only the first comment is returned; a null Text throws here, unlike GetCleanText.
        /// </summary>
        public string GetCommentText()
        {
            var match = _commentLine.Match(Text);
            if (match.Success)
            {
                return match.Value;
            }

            return string.Empty;
        }

        public bool HasComment()
        {
            return _commentLine.IsMatch(Text);
        }
    }
}
