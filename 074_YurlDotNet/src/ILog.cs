/*
 * Defines the logging sink, a formatted-line writer, that uploader diagnostics go through.
 */
namespace YurlDotNet
{
    public interface ILog
    {
        void WriteLine(string formatString, params object[] formatArguments);
    }
}
