/*
 * Reads the process command line once, at construction, into flags and path values. From these it
 * derives whether a command-line import, registration or unregistration should run. Switch
 * matching is case-insensitive, while values after a colon keep their original case, with double
 * quotes stripped. Errors are written to the console instead of being thrown.
 */
using System;
using System.IO;
using Zaldaren.Configuration;

namespace Zaldaren.Internal
{
    internal sealed class CommandLineParser : ICommandLineParser
    {
        private readonly IBuildConfiguration buildConfiguration;

        public bool Automated { get; private set; }

        public bool NoSplash { get; private set; }

        public string Source { get; private set; }

        public string Target { get; private set; }

        public string LogFilePath { get; private set; }

        public bool Html5 { get; private set; }

        public bool IOS { get; private set; }

        public bool Offline { get; private set; }

        public bool Lms { get; private set; }

        public string LmsXml { get; private set; }

        public bool TinCan { get; private set; }

        public bool Import { get; private set; }

        public bool Activate { get; private set; }

        public bool Deactivate { get; private set; }

        public string Serial { get; private set; }

        public bool Register { get; private set; }

        public bool Unregister { get; private set; }

        /// <summary>
        /// True when anything beyond the program path was passed. Each check that can become true
        /// requires it.
        /// </summary>
        private bool HasArgs { get; set; }

        /// <summary>
        /// Only import, register and unregister can make this true, because the activate and
        /// deactivate checks are constant false.
        /// </summary>
        public bool ShouldPerformCommandLineOperation =>
            this.ShouldCommandLineImport ||
            this.ShouldCommandLineActivate ||
            this.ShouldCommandLineDeactivate ||
            this.ShouldCommandLineRegister ||
            this.ShouldCommandLineUnregister;

        /// <summary>
        /// Import needs both /s: and /t: values, so "/import /s:a /t:b" gives true while /import
        /// alone gives false.
        /// </summary>
        public bool ShouldCommandLineImport => this.HasArgs &&
                                               this.Import &&
                                               !string.IsNullOrEmpty(this.Source) &&
                                               !string.IsNullOrEmpty(this.Target);

        /// <summary>
        /// Stays false whatever Activate holds. This parser sets none of Activate, Deactivate or
        /// Serial.
        /// </summary>
        public bool ShouldCommandLineActivate => false;

        public bool ShouldCommandLineDeactivate => false;

        public bool ShouldCommandLineRegister => this.HasArgs && this.Register;

        public bool ShouldCommandLineUnregister => this.HasArgs && this.Unregister;

        public CommandLineParser(IBuildConfiguration buildConfiguration)
        {
            this.buildConfiguration = buildConfiguration;
            this.ParseCommandLineArgs();
        }

        private void ParseCommandLineArgs()
        {
            try
            {
                // The first element is the program path, and it is matched against the switches
                // like every other element.
                var args = Environment.GetCommandLineArgs();

                this.HasArgs = args.Length > 1;

                // Every check runs for every argument; for a repeated value switch such as /s:,
                // the last one wins.
                foreach (var arg in args)
                {
                    // The lowercased copy is used only for matching. Values are cut from the
                    // original arg, so /S:MyCourse gives Source MyCourse.
                    var normalizedArg = arg.ToLowerInvariant();

                    if (normalizedArg.StartsWith("/a:"))
                    {
                        this.Automated = true;
                    }

                    if (normalizedArg == "/nosplash")
                    {
                        this.NoSplash = true;
                    }

                    if (normalizedArg == "/h" || normalizedArg == "/html5")
                    {
                        this.Html5 = true;
                    }

                    if (normalizedArg == "/i" || normalizedArg == "/ios")
                    {
                        this.IOS = true;
                    }

                    if (normalizedArg == "/offline")
                    {
                        this.Offline = true;
                    }

                    if (normalizedArg.StartsWith("/lms:"))
                    {
                        // Lms is set only after the file is read. If reading fails, the error is
                        // written to the console and the remaining arguments are still parsed.
                        try
                        {
                            // Quotes are removed from the path before reading, so
                            // /lms:"course.xml" reads course.xml and stores its whole text in
                            // LmsXml.
                            this.LmsXml = File.ReadAllText(arg.Substring("/lms:".Length).Replace("\"", ""));
                            this.Lms = true;
                        }
                        catch (Exception exc)
                        {
                            Console.WriteLine(exc);
                        }
                    }

                    if (normalizedArg == "/tincan" || normalizedArg == "/xapi")
                    {
                        this.TinCan = true;
                    }

                    if (normalizedArg == "/import")
                    {
                        this.Import = true;
                    }

                    if (normalizedArg.StartsWith("/s:"))
                    {
                        this.Source = arg.Substring("/s:".Length);
                        this.Source = this.Source.Replace("\"", "");
                    }

                    if (normalizedArg.StartsWith("/t:"))
                    {
                        this.Target = arg.Substring("/t:".Length);
                        this.Target = this.Target.Replace("\"", "");
                    }

                    if (normalizedArg.StartsWith("/log:"))
                    {
                        this.LogFilePath = arg.Substring("/log:".Length).Replace("\"", "");
                    }

                    // This is a prefix match, so any argument starting with /r, such as /register,
                    // sets Register. /u works the same way for Unregister.
                    if (normalizedArg.StartsWith("/r"))
                    {
                        this.Register = true;
                    }

                    if (normalizedArg.StartsWith("/u"))
                    {
                        this.Unregister = true;
                    }
                }
            }
            catch (Exception exc)
            {
                // An exception here ends the loop, so switches after the failing argument are not
                // parsed.
                Console.WriteLine(exc);
            }
        }

        /// <summary>
        /// Prints the import-related settings between **** lines; the register, automated and
        /// splash flags are not shown.
        /// </summary>
        public void WriteToConsole()
        {
            Console.WriteLine("****");
            Console.WriteLine("  Source:   {0}", this.Source);
            Console.WriteLine("  Target:   {0}", this.Target);
            Console.WriteLine("  Log:      {0}", String.IsNullOrEmpty(this.LogFilePath) ? "None" : this.LogFilePath);
            Console.WriteLine("  HTML5     {0}", this.Html5);
            Console.WriteLine("  iOS       {0}", this.IOS);
            Console.WriteLine("  Offline   {0}", this.Offline);
            Console.WriteLine("  Lms       {0}", this.Lms);
            // Prints the same TinCan value, labelled xAPI when the LrsSupport feature is
            // available.
            Console.WriteLine(Features.LrsSupport.IsAvailable() ? "  xAPI      {0}" : "  TinCan    {0}", this.TinCan);
            Console.WriteLine("****");
        }
    }
}
