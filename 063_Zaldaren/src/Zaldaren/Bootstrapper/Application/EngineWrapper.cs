/*
 * Adapts the WiX bootstrapper Engine to IEngine. Planning, applying, logging and embedded progress
 * forward directly to the engine. Variable access goes through two typed wrappers built once in
 * the constructor.
 */
using System.Diagnostics.CodeAnalysis;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace Zaldaren.Bootstrapper.Application
{
    [ExcludeFromCodeCoverage]
    internal sealed class EngineWrapper : IEngine
    {
        private readonly Engine engine;

        /// <summary>
        /// Created once in the constructor, so StringVariables returns the same wrapper instance on
        /// every read.
        /// </summary>
        private readonly IEngineVariables<string> engineStringVariables;
        public IEngineVariables<string> StringVariables
        {
            get { return engineStringVariables; }
        }

        /// <summary>
        /// Wraps the engine's numeric variable store as long values, built alongside the string
        /// wrapper.
        /// </summary>
        private readonly IEngineVariables<long> engineNumericVariables;
        public IEngineVariables<long> NumericVariables
        {
            get { return engineNumericVariables; }
        }

        public EngineWrapper(Engine engine)
        {
            this.engine = engine;
            engineStringVariables = new EngineVariablesWrapper<string>(engine.StringVariables);
            engineNumericVariables = new EngineVariablesWrapper<long>(engine.NumericVariables);
        }

        public void Plan(LaunchAction action)
        {
            engine.Plan(action);
        }

        /// <summary>
        /// The window handle is forwarded unchanged to the engine's Apply.
        /// </summary>
        public void Apply(System.IntPtr hWnd)
        {
            engine.Apply(hWnd);
        }

        public void Log(LogLevel logLevel, string message)
        {
            engine.Log(logLevel, message);
        }

        /// <summary>
        /// Returns the engine's own result code for the progress message without interpreting it.
        /// </summary>
        public int SendEmbeddedProgress(int progressPercentage, int overallPercentage)
        {
            return engine.SendEmbeddedProgress(progressPercentage, overallPercentage);
        }  
    }
}
