/*
 * Outcomes of testing a URL: none, timeout, navigation or frame error, or success.
 */
namespace Zaldaren.Design
{
    public enum UrlTestResult
    {
        None,
        Timeout,
        NavigationError,
        FrameError,
        Success
    }
}
