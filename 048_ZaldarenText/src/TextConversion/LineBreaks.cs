/*
 * String constants for the three line-break sequences, plus the class names cr and crlf for the
 * two carriage-return forms.
 */
namespace Zaldaren.Text.TextConversion
{
    public static class LineBreaks
    {
        public const string LineFeed = "\n";
        public const string CarriageReturn = "\r";
        public const string CarriageReturnLineFeed = "\r\n";

        public const string CarriageReturnClass = "cr";
        public const string CarriageReturnLineFeedClass = "crlf";
    }
}
