/*
 * Extension giving a description for an ExceptionCode; every code returns the same StackedText
 * resource.
 */
using ElbeLia.Properties;

namespace ElbeLia.Import.PowerPoint
{
    internal static class ExceptionCodeInfo
    {
        public static string GetDescription(this ExceptionCode exceptionCode)
        {
            return Resources.StackedText;
        }
    }
}
