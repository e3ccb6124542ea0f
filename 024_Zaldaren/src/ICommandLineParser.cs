/*
 * Exposes parsed command-line options: automation and splash switches, source, target and log
 * paths, output mode flags, LMS settings, and activation and registration switches with a serial.
 */
namespace Zaldaren
{
    public interface ICommandLineParser
    {
        bool Automated { get; }
        bool NoSplash { get; }
        string Source { get; }
        string Target { get; }
        string LogFilePath { get; }

        bool Html5 { get; }

        bool IOS { get; }

        bool Offline { get; }

        bool Lms { get; }

        string LmsXml { get; }

        bool TinCan { get; }

        bool Import { get; }

        bool Activate { get; }

        bool Deactivate { get; }

        string Serial { get; }

        bool Register { get; }

        bool Unregister { get; }

        /// <summary>
        /// Decision properties for which command-line operation to run, kept separate from the raw
        /// switches above.
        /// </summary>
        bool ShouldPerformCommandLineOperation { get; }
        bool ShouldCommandLineImport { get; }
        bool ShouldCommandLineActivate { get; }
        bool ShouldCommandLineDeactivate { get; }
        bool ShouldCommandLineRegister { get; }
        bool ShouldCommandLineUnregister { get; }
        void WriteToConsole();
    }
}
