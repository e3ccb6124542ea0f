/*
 * Extracts AI question data from one slide.
 */
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.Design.Ai;

public interface IAiContentExporter
{
    AiConnectQuestionsResponseOutputData GetQuestionData(ISlide slide);
}
