/*
 * Adapts the bootstrapper engine's logging to ILogger. The public methods choose Standard or Error
 * level, and each routes through one of two private overloads that call engine.Log, formatting
 * with string.Format first when arguments are given.
 */
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace Zaldaren.Bootstrapper.Application
{
    internal sealed class Logger : ILogger
    {
        private readonly IEngine engine;

        public Logger(IEngine engine)
        {
            this.engine = engine;
        }

        public void Log(string message)
        {
            Log(LogLevel.Standard, message);
        }

        public void Log(string formatString, params object[] formatArguments)
        {
            Log(LogLevel.Standard, formatString, formatArguments);
        }

        public void LogError(string message)
        {
            Log(LogLevel.Error, message);
        }

        public void LogError(string formatString, params object[] formatArguments)
        {
            Log(LogLevel.Error, formatString, formatArguments);
        }

        private void Log(LogLevel logLevel, string message)
        {
            engine.Log(logLevel, message);
        }

        private void Log(LogLevel logLevel, string formatString, params object[] formatArguments)
        {
            // For example, "Error:\n{0}" with argument "x" logs "Error:\nx". A placeholder beyond
            // the supplied arguments, such as {1} with a single argument, makes string.Format
            // throw a FormatException.
            engine.Log(logLevel, string.Format(formatString, formatArguments));
        }
    }
}
