/*
 * Forwards log messages to the bootstrapper engine at standard or error level, formatting them
 * with string.Format when arguments are given.
 */
using WixToolset.BootstrapperApplicationApi;

namespace ElbeLia.Bootstrapper.Application
{
    internal sealed class Logger : ILogger
    {
        private readonly IEngine engine;
        public Logger(IEngine engine) => this.engine = engine;
        
        /// <summary>
        /// The single-string overloads pass the text through unformatted, so braces in the message
        /// need no escaping.
        /// </summary>
        public void Log(string message) => Log(LogLevel.Standard, message);
        public void Log(string formatString, params object[] formatArguments) => Log(LogLevel.Standard, formatString, formatArguments);

        public void LogError(string message) => Log(LogLevel.Error, message);
        
        public void LogError(string formatString, params object[] formatArguments) => Log(LogLevel.Error, formatString, formatArguments);

        private void Log(LogLevel logLevel, string message) => engine.Log(logLevel, message);
        /// <summary>
        /// string.Format throws FormatException when a placeholder has no matching argument, and
        /// that exception reaches the caller.
        /// </summary>
        private void Log(LogLevel logLevel, string formatString, params object[] formatArguments) => engine.Log(logLevel, string.Format(formatString, formatArguments));

    }
}
