/*
 * Offers a static logging call whose empty body ignores every line passed.
 */
namespace Zaldaren.Audio.Design
{
    public static class AudioLogger
    {
        public static void AddLogEntry(string line)
        {
        }
    }
}
