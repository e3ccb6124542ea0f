/*
 * Exposes DirectWrite-backed script analysis through two analyzer interfaces. Each Analyze or
 * AnalyzeText call builds a new ScriptAnalysis over the given text and base flow direction, using
 * the single factory passed to the constructor.
 */
using Zaldaren.Enums;
using SharpDX.DirectWrite;
using FlowDirection = Zaldaren.Enums.FlowDirection;

namespace Zaldaren.Text.Platform.DirectWrite
{
    internal sealed class ScriptAnalyzer : ITextAnalyzer, IScriptAnalyzer
    {
        private readonly Factory factory;

        public ScriptAnalyzer(Factory factory)
        {
            this.factory = factory;
        }

        public IScriptAnalysis Analyze(string text, FlowDirection baseFlowDirection)
        {
            return AnalyzeText(text, baseFlowDirection);
        }

        public ITextAnalysis AnalyzeText(string text, FlowDirection baseFlowDirection)
        {
            return new ScriptAnalysis(text, baseFlowDirection, factory);
        }

        public void Refresh()
        {
            // do nothing
        }
    }
}
