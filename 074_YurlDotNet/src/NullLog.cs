/*
 * Supplies a logger whose writes do nothing, used when no logger is given.
 */
namespace YurlDotNet
{
    internal class NullLog : ILog
    {
        public void WriteLine(string formatString, params object[] formatArguments)
        {
        }
    }
}
