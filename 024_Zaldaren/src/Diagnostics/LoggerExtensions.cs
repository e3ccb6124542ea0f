using System.Runtime.CompilerServices;
using Microsoft.Extensions.Logging;

namespace Zaldaren.Diagnostics
{
    /// <summary>
    /// Method entry and exit tracing on the area loggers.
    /// </summary>
    public static class LoggerExtensions
    {
        public static void LogEnter(this ILogger logger, string typeName = null, [CallerMemberName] string methodName = null, params object[] args)
        {
            logger.LogTrace("Enter {TypeName}.{MethodName} {Args}", typeName, methodName, args);
        }

        public static void LogExit(this ILogger logger, string typeName = null, [CallerMemberName] string methodName = null, params object[] args)
        {
            logger.LogTrace("Exit {TypeName}.{MethodName} {Args}", typeName, methodName, args);
        }

        public static void Trace(this ILogger logger, string message, params object[] args)
        {
            logger.LogTrace(message, args);
        }
    }
}
