/*
 * Builds fixed JSON result strings shaped like imported question and summary data, chosen by a
 * result-type name. Question results are one AiQuestionResponse wrapped in an array, holding one
 * or five generated questions. Summary results are a five-block array of custom text, paragraph,
 * list, paragraph and custom text, whose list length depends on the export option in the supplied
 * context JSON. Both are serialized through JsonHelper.
 */
using System;
using System.Collections.Generic;
using ElbeLia.Ai.Export.Json;

namespace ElbeLia.Ai.Import.Json
{
    internal static class TestJsonFactory
    {
        /// <summary>
        /// The quiz kinds yield five questions, the single-question kinds one, and both summary
        /// kinds the same summary; contextJson is read only for summaries.
        /// </summary>
        public static string GetTestJson(string resultType, string contextJson)
        {
            switch (resultType)
            {
                case "Quiz":
                    return GetQuestionsJson(5);
                case "QuestionBankQuiz":
                    return GetQuestionsJson(5);
                case "KnowledgeCheck":
                    return GetQuestionsJson(1);
                case "Summary":
                    return GetSummaryJson(contextJson);
                case "TextSummary":
                    return GetSummaryJson(contextJson);

                case "ModifyQuestion":
                    return GetQuestionsJson(1);
                case "AddQuestion":
                    return GetQuestionsJson(1);
                default:
                    // Any other name, including null, throws rather than returning empty JSON.
                    throw new ArgumentException("Invalid result type: " + resultType, nameof(resultType));
            }
        }

        private static string GetSummaryJson(string contextJson)
        {
            // The context is parsed only here, so malformed context JSON affects summary requests
            // alone.
            var context = AiImportContext.FromJson(contextJson);

            var response = new List<AiSummaryData>();
            response.Add(new AiSummaryData
            {
                Type = AiSummaryData.CustomTextTypeName,
                Content = new[] { "Summary (custom text)" },
            });

            response.Add(new AiSummaryData
            {
                Type = AiSummaryData.ParagraphTypeName,
                Content = new[] { "This is the summary intro paragraph for testing purposes." },
            });

            var list = new List<string>();
            // An ExportOption of exactly "Project" gives a 12-item list and any other value gives
            // 3; the bound is re-evaluated on each pass but cannot change.
            for (int i = 0; i < (context.ExportOption == "Project" ? 12 : 3); i++)
            {
                list.Add($"Item {i + 1} is exactly ten words long for testing purposes.");
            }

            response.Add(new AiSummaryData
            {
                Type = AiSummaryData.ListTypeName,
                Content = list.ToArray(),
            });

            response.Add(new AiSummaryData
            {
                Type = AiSummaryData.ParagraphTypeName,
                Content = new[] { "This is the summary conclusion paragraph for testing purposes." }
            });

            response.Add(new AiSummaryData
            {
                Type = AiSummaryData.CustomTextTypeName,
                Content = new[] { "Conclusion (custom text)" },
            });

            return ElbeLia.AI.Utils.JsonHelper.SerializeToJson(response.ToArray());

        }

        /// <summary>
        /// Questions are numbered from index 0, and the single response is wrapped in a one-element
        /// array before serializing.
        /// </summary>
        private static string GetQuestionsJson(int count)
        {
            var response = new AiQuestionResponse();
            for (int i = 0; i < count; i++)
            {
                response.Data.Add(CreateQuestion(i));
            }

            return ElbeLia.AI.Utils.JsonHelper.SerializeToJson(new[] { response });
        }

        private static AiQuestionData CreateQuestion(int index)
        {
            // Even indexes become multiple-response and odd ones multiple-choice, so five
            // questions give three multiple-response (1, 3, 5) and two multiple-choice (2, 4).
            var isMultiResponse = index % 2 == 0;
            var questionType = isMultiResponse ? AiQuestionData.MultipleResponseQuestionTypeName : AiQuestionData.MultipleChoiceQuestionTypeName;

            return new AiQuestionData
            {
                Type = questionType,
                Question = $"Question {index + 1}: {questionType}",
                Answers = new[]
                    {
                        new AiQuestionAnswer
                        {
                            // The first answer is always correct and the third never is. The
                            // second is correct only for multiple-response, so those questions
                            // have two correct answers and multiple-choice ones have one.
                            Correct = true,
                            Value = "This is correct",
                            Explanation = $"This is the explanation for the correct answer"
                        },
                        new AiQuestionAnswer
                        {
                            Correct = isMultiResponse,
                            Value = isMultiResponse ? "This is also correct" : "This is incorrect",
                            Explanation = $"This is the explanation for the other {(isMultiResponse ? "correct" : "incorrect")} answer"
                        },
                        new AiQuestionAnswer
                        {
                            Correct = false,
                            Value = "This is incorrect",
                            Explanation = $"This is the explanation for the incorrect answer"
                        },
                    }
            };
        }
    }
}
