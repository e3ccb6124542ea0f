/*
 * Returns an empty analysis for null or empty text and a full ScriptAnalysis otherwise; Refresh
 * does nothing.
 */
using Zaldaren.Enums;

namespace Zaldaren.Text.Platform
{
    public class ScriptAnalyzer : IScriptAnalyzer
    {
        public virtual IScriptAnalysis Analyze(string text, FlowDirection baseFlowDirection)
        {
            return string.IsNullOrEmpty(text) ? new EmptyScriptAnalysis() : new ScriptAnalysis(text, baseFlowDirection);
        }

        public virtual void Refresh()
        {
        }
    }
}
