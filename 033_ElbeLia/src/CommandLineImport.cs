/*
 * Runs a command-line import that turns a PowerPoint source file into a new project saved at the
 * target path. The import proceeds only after the remoting host loads, inside an application
 * context for the resolved main form. A command-line timeline service provider is installed before
 * the story is built from the slides.
 */
using Zaldaren.Design;
using Autofac;
using Zaldaren.Configuration;
using Zaldaren.Diagnostics;
using ElbeLia.Import.PowerPoint;
using Zaldaren.Text;
using Zaldaren.Timeline.Interfaces.Model;
using Zaldaren.Timeline.Model;
using Zaldaren.Windows.Forms;
using Zaldaren;
// ReSharper disable StringLiteralTypo

namespace ElbeLia
{
    public sealed class CommandLineImport : CommandLineOperation
    {
        protected override string OperationName => "Import";

        public CommandLineImport(ICommandLineParser commandLineParser) : base(commandLineParser)
        {
        }

        /// <summary>
        /// Import prepares no output folder; the result is written straight to the parsed target
        /// path.
        /// </summary>
        protected override string CreateOutputFolder()
        {
            return string.Empty;
        }

        protected override void InitializeCommon()
        {
        }

        protected override void InitializeThreeSixty()
        {
        }

        protected override CommandLineExitCode ExecuteCore()
        {         
            // With the commands: the new story gets its first slide through the New Slide command.
            if (Runtime.Remoting.Host.Load())
            {
                using (new ApplicationContextEx(ContainerFactoryBase.Container.Resolve<Forms.exMainForm>()))
                {
                    if (PowerPointImporter.IsPowerPointFile(CommandLineParser.Source))
                    {
                        TimelineContext.TimelineServiceProvider = new CommandLineTimelineServiceProvider();

                        PowerPointImporter.CommandLineCreateStoryFromPowerPoint(CommandLineParser.Source);

                        ProjectFile.Current.SaveToFile(CommandLineParser.Target, true);

                        return CommandLineExitCode.Success;
                    }
                }
            }
            // Reached when the host fails to load or the source is not recognized as a PowerPoint
            // file.
            return CommandLineExitCode.UnexpectedError;
        }
    }
}
