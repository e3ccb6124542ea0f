/*
 * Analyzes text for a given base flow direction, plus a Refresh hook.
 */
using Zaldaren.Enums;

namespace Zaldaren.Text {

    public interface IScriptAnalyzer {
        IScriptAnalysis Analyze(string text, FlowDirection baseFlowDirection);
        void Refresh();
    }
}
