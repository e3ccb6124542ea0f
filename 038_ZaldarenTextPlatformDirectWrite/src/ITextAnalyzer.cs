/*
 * Produces an ITextAnalysis for a string and a base flow direction.
 */
using Zaldaren.Enums;

namespace Zaldaren.Text.Platform.DirectWrite;

internal interface ITextAnalyzer: IScriptAnalyzer
{
	ITextAnalysis AnalyzeText(string text, FlowDirection baseFlowDirection);
}
