namespace Zaldaren.Text.Platform.DirectWrite
{
    internal static class BidiLevelExtensions
    {
        /// <summary>
        /// Odd bidi levels run right to left.
        /// </summary>
        public static bool IsRightToLeft(this int bidiLevel)
        {
            return (bidiLevel & 1) == 1;
        }
    }
}
